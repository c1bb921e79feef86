// Stand-in for the publisher SDK's base object: made on first use on its own GameObject; rating
// pages and toasts are printed.
using BelviNia.Rate;
using UnityEngine;

public class TJSDKBase : MonoBehaviour
{
    private static TJSDKBase instance;

    public static TJSDKBase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TJSDK").AddComponent<TJSDKBase>();
            }
            return instance;
        }
    }

    public void RateGame(RateApp.Channel channel)
    {
        Debug.Log("[TJSDK] rating page opened: " + channel);
    }

    public void ShowToast(string text)
    {
        Debug.Log("[TJSDK] toast: " + text);
    }
}
