using UnityEngine;

namespace BelviNia.EvviTec.Ads
{
    public abstract class AdsBase
    {
        // The Android side of the ad plug-in; null until Init has run.
        protected AndroidJavaObject jo;

        public abstract void Init(params string[] key);
    }
}
