/*
 * Starts the Android ad library once and calls its init again after thirty minutes. It also sets
 * up a tracker that registers, logs in and reports both inits.
 */
using BelviNia.Data;
using BelviNia.EvviTec.Analyze;
using UnityEngine;


namespace BelviNia.EvviTec.Ads
{
    public class WuganAds : AdsBase
    {
        private AnalyzeReyun reyun;

        public override void Init(params string[] key)
        {
            // Only the first call proceeds, since later calls see jo already set.
            if (jo != null)
                return;
            jo = new AndroidJavaObject("com.wugan.Main");
            jo.Call("init");
            // The coroutine waits before using reyun, so assigning reyun after this line is still
            // in time.
            TJSDKBase.Instance.StartCoroutine(WaitForCheck());
            reyun = new AnalyzeReyun();
            string reyunAPIKey = string.Empty;
            try
            {
                reyunAPIKey = jo.Call<string>("getReyunKey");
            }
            catch
            {
                // If the Java lookup throws, a fixed literal key is used instead.
                reyunAPIKey = "YOUR_REYUN_APP_KEY";
            }
            finally
            {
                reyun.Init(reyunAPIKey,
                    SDKData.ChannelId);
            }
            reyun.Register();
            reyun.Login();
            reyun.Event("Wugan Init");
        }

        private System.Collections.IEnumerator WaitForCheck()
        {
            // 30 * 60 gives 1800 seconds.
            yield return new WaitForSeconds(30 * 60);
            jo.Call("init");
            reyun.Event("Wugan Reinit");
        }
    }
}
