// Stand-in for the publisher SDK's plug-ins: the cross-promotion icon, the rating channels, the
// server's ad switch and the Reyun analytics. Each call prints what the SDK would do.
using UnityEngine;

namespace BelviNia.EvviTec.TJMiniAd
{
    public enum ADTYPE
    {
        icon
    }

    public class TJDataItem
    {
        public Sprite iconSprite;
        public string link;
    }

    /// <summary>
    /// The icon is always ready, with a blank sprite and a link.
    /// </summary>
    public class TJMain
    {
        public static readonly TJMain Instance = new TJMain();

        private readonly TJDataItem icon = new TJDataItem { iconSprite = Resources.Load<Sprite>("TJSDK/icon"), link = "market://details?id=com.example.promoted" };

        public bool isIconReady()
        {
            return true;
        }

        public TJDataItem GetIconData()
        {
            return icon;
        }

        public void ShowIconEvent()
        {
            Debug.Log("[TJSDK] icon shown event sent");
        }

        public void OpenIconUrl(TJDataItem item)
        {
            Debug.Log("[TJSDK] link opened: " + item.link);
        }

        public void FreshAdData(ADTYPE type)
        {
            Debug.Log("[TJSDK] " + type + " ad data refreshed");
        }

        public void FreshIcon()
        {
            Debug.Log("[TJSDK] icon refreshed");
        }
    }
}

namespace BelviNia.Rate
{
    public class RateApp
    {
        public enum Channel
        {
            oppo, xiaomi, lenovo, baidu, m4399, vivo, qihoo, jiuyou, haoyou, meizu, taptap
        }
    }
}

namespace BelviNia.SDKPlugin.DataAccess.AutoJson
{
    public static class TJCfg
    {
        // The ad switch that the SDK's server sends; on unless a test says otherwise.
        public static bool adOpen = true;
    }
}

namespace BelviNia.EvviTec.Analyze
{
    public class AnalyzeReyun
    {
        public void Init(string appKey, string channel)
        {
            Debug.Log("[TJSDK] Reyun started, key " + appKey + ", channel " + channel);
        }

        public void Register()
        {
            Debug.Log("[TJSDK] Reyun register");
        }

        public void Login()
        {
            Debug.Log("[TJSDK] Reyun login");
        }

        public void Event(string name)
        {
            Debug.Log("[TJSDK] Reyun event " + name);
        }
    }
}
