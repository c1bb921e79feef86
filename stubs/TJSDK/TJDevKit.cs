// Stand-in for the publisher SDK's ad and analytics kit (TJ.DevKit), which is not on these machines:
// each call prints what the SDK would do. The reward ad is ready unless a test says otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TJ.DevKit
{
    public enum EventType
    {
        发放奖励,
        没有广告
    }

    public static class TJAds
    {
        public static bool rewardReady = true;

        public enum Place
        {
            Middle_Bottom
        }

        public class Param
        {
            public bool extraAd;
            public Place place;
            public Dictionary<EventType, Action> cbi = new Dictionary<EventType, Action>();
        }

        public static void ShowNormal(Param param)
        {
            Debug.Log("[TJSDK] interstitial ad shown, extraAd " + param.extraAd);
        }

        /// <summary>
        /// Calls the param's 发放奖励 action when a reward ad is ready, else its 没有广告 action.
        /// </summary>
        public static void ShowReward(Param param)
        {
            Debug.Log("[TJSDK] reward video " + (rewardReady ? "shown" : "not ready") + ", extraAd " + param.extraAd);
            Action action;
            if (param.cbi.TryGetValue(rewardReady ? EventType.发放奖励 : EventType.没有广告, out action))
            {
                action();
            }
        }

        public static void ShowBanner(Param param)
        {
            Debug.Log("[TJSDK] banner shown at " + param.place);
        }

        public static void RemoveBanner()
        {
            Debug.Log("[TJSDK] banner removed");
        }
    }

    public static class TJGsa
    {
        public class Param
        {
            public string id;
            public Dictionary<string, string> dic = new Dictionary<string, string>();
        }

        public static void LevelStart(Param param)
        {
            Send("LevelStart", param);
        }

        public static void LevelFinish(Param param)
        {
            Send("LevelFinish", param);
        }

        public static void LevelFail(Param param)
        {
            Send("LevelFail", param);
        }

        public static void Event(Param param)
        {
            Send("Event", param);
        }

        private static void Send(string kind, Param param)
        {
            string line = "[TJSDK] analytics " + kind + " " + param.id;
            foreach (KeyValuePair<string, string> pair in param.dic)
            {
                line += " " + pair.Key + "=" + pair.Value;
            }
            Debug.Log(line);
        }
    }

    public static class TJApp
    {
        // One source for the channel: the game's SDK data.
        public static string channel = BelviNia.Data.SDKData.ChannelId;
    }

    public static class TJDK
    {
        public static GameObject GO
        {
            get { return TJSDKBase.Instance.gameObject; }
        }
    }
}
