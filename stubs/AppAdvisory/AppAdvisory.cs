// Stand-in for the AppAdvisory ads, sharing and aspect-ratio plug-ins: no ads are served (a
// rewarded video is always ready and reports watched; the no-ads flag is kept in PlayerPrefs),
// and a screenshot is a blank texture of the screen's size.
using System;
using UnityEngine;

namespace AppAdvisory.Ads
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T found;

        /// <summary>The scene's one, else a new one that lives across scenes.</summary>
        public static T instance
        {
            get
            {
                if (found == null)
                {
                    found = FindObjectOfType<T>();
                }
                if (found == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    found = go.AddComponent<T>();
                }
                return found;
            }
        }
    }

    public class AdsManager : Singleton<AdsManager>
    {
        private const string NoAdsKey = "ADS_NO_ADS";

        public int numberOfPlayToShowInterstitial;

        public bool isNoAds
        {
            get { return PlayerPrefs.GetInt(NoAdsKey) == 1; }
        }

        public void SetNoAdsPuschased()
        {
            PlayerPrefs.SetInt(NoAdsKey, 1);
        }

        public bool IsReadyRewardedVideo()
        {
            return true;
        }

        public bool IsReadyInterstitial()
        {
            return false;
        }

        public bool IsReadyVideoAds()
        {
            return false;
        }

        public void ShowRewardedVideo(Action<bool> callback)
        {
            Console.WriteLine("[ad] rewarded video watched");
            callback(true);
        }

        public void ShowVideoAds()
        {
        }

        public void ShowInterstitial()
        {
        }

        public void ShowBanner()
        {
        }

        public void HideBanner()
        {
        }

        public void ShowAds()
        {
        }
    }
}

namespace AppAdvisory.SharingSystem
{
    public static class VSSHARE
    {
        public static event Action<Texture2D> OnScreenshotTaken;

        public static void DOTakeScreenShot()
        {
            OnScreenshotTaken?.Invoke(new Texture2D(Screen.width, Screen.height));
        }
    }
}

namespace AppAdvisory.AspectRatio
{
    internal static class Namespace
    {
    }
}
