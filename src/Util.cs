/*
 * Gathers the game's shared static helpers. It holds PlayerPrefs key names and tuning values, and
 * gates ads through the AdsManager singleton together with a stored ad-removed flag. It answers
 * daily-gift and daily-share checks by comparing a stored date string with `TodayDateString`. It
 * provides random numbers from one shared `System.Random`, schedules local notifications and
 * handles the native rating result. Most methods read or write PlayerPrefs directly. The
 * daily-gift methods (`ShareGift`, `HalfClue`, `DoubleCoins`, `GetGiftCoins`) all depend on
 * `DAILY_LOGIN_DATE_KEY` holding today's date string.
 */
using System;

using UnityEngine;
using Random = System.Random;
using EasyMobile;
using AppAdvisory.Ads;

public static class Util
{
	/// <summary>
	/// A single shared instance, so successive calls continue one random sequence instead of
	/// creating generators that may share a seed.
	/// </summary>
	private static Random Random = new Random();

	public static float TileWidth = 75.0f;

    public static int DailyGiftRewardCoins = 50;

    public static string LandingPage = "http://chengyu.telvalia.com";
    public static string SHARE_TITLE = "一起来玩飞花令吧！";

    public static string LATEST_LEVEL_KEY = "latestlevel";

    public static string DAILY_LOGIN_DATE_KEY = "DAILYLOGINKEY";

    public static string DAILY_LOGIN_REWARD_TYPE_KEY = "DAILYLOGINREWAREDTYPE";

    public static string DAILY_SHARED = "DAILYSHARED";

    public static string DAILY_SHARED_REMINDER = "dailysharereminder";

    public static string DAILY_SHARE_REMINDER_DATE = "dailysharedreminderdate";

    public static string AD_REMOVED = "adremoved";

    public static string FIRST_TIME = "firsttime";

    /// <summary>
    /// BannerShow shows the banner only while this is true.
    /// </summary>
    public static bool SHICI = false;

    public static bool SandBox = false;

    public static string AliPayPrexUrl = "http://alipay.telvalia.com/alipay_get_orderinfo/";
    public static string WxPayPrexUrl = "http://alipay.telvalia.com/wxpay_get_orderinfo/";
    public static string WxAppID = "YOUR_WECHAT_APP_ID";

    public static string LevelRecordedUpdateKey = "levelrecordeupdate";

    /// <summary>
    /// When false, BannerAdEnabled always reports no banner and marks the ads manager as no-ads.
    /// </summary>
    public static bool freeVersion = true;


    /// <summary>
    /// Stored in PlayerPrefs as its int value (Coins 0, ShareRewards 1, PurchaseDiscount 2,
    /// ClueHalf 3); an unset key reads back as 0, that is Coins.
    /// </summary>
    public enum DailyGiftType
    {
        Coins,

        ShareRewards,

        PurchaseDiscount,

        ClueHalf,

    }



    public static string TapTapID = "YOUR_TAPTAP_APP_ID";

    public static bool BannerAdEnabled()
    {
        var adremoved = PlayerPrefs.GetInt(AD_REMOVED);

        // The saved flag or a paid build disables banners and also tells the ads manager that no
        // ads were purchased.
        if (adremoved == 1 || !freeVersion)
        {
            SetNoAds();
            return false;
        }
        else
        {
            // When only the ads manager knows ads are removed, the flag is saved, so later calls
            // take the first branch.
            if (IsAdRemoved())
            {
                PlayerPrefs.SetInt(AD_REMOVED, 1);
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public static bool IsUpdatedLevelRecordMethod()
    {
        // Any non-zero stored value counts as updated; a missing key defaults to 0.
        int updated = PlayerPrefs.GetInt(Util.LevelRecordedUpdateKey,0);
        if (updated == 0)
        {
            return false;
        }
        return true;

    }

    public static bool IsRewardVideoReady()
    {
        return AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.IsReadyRewardedVideo();
    }

    public static bool IsInterstitalReady()
    {
        // Counts as ready when either an interstitial or a video ad is loaded.
        return AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.IsReadyInterstitial() || AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.IsReadyVideoAds();
    }

    public static void SetNoAds()
    {
        AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.SetNoAdsPuschased();
    }

    public static bool IsAdRemoved()
    {
        Debug.Log(" is ad removed !");
        return AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.isNoAds;
    }


    public static bool ratedAnyVersion()
    {
        int ratechecked = PlayerPrefs.GetInt("UniRateRatedVersionChecked");
        if (ratechecked == 0)
        {
            return false;
        }
        return true;
    }

    public static bool FirstTime()
    {
        // Returns true unless the stored value is exactly 1; a missing key reads as 0 and
        // therefore counts as a first time.
        int firstTime = PlayerPrefs.GetInt(Util.FIRST_TIME);
        if (firstTime == 1)
        {
            return false;
        }

        Debug.Log("==== First Time ===" + firstTime);
        return true;
    }


    public static bool ShareReminder()
    {
        int iShareHint = PlayerPrefs.GetInt(Util.DAILY_SHARED_REMINDER);

        // No reminder once the flag is 1, or while banners are disabled for any reason in
        // BannerAdEnabled.
        if (iShareHint == 1 || !BannerAdEnabled())
        {
            return false;
        }

        return true;
    }


    public static bool DailyShareReminder()
    {
        int iShareHint = PlayerPrefs.GetInt(Util.DAILY_SHARED_REMINDER);

        // Unlike ShareReminder, this checks only the flag; a missing key gives 0 and therefore
        // true.
        if (iShareHint == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public static float RandomValue()
    {
        return (float)Random.NextDouble();
    }

    public static void InitShow()
    {
        // Video ads take priority over interstitials; when neither is ready nothing is shown.
        if (AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.IsReadyVideoAds())
        {
            AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowVideoAds();
        }
        else if (AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.IsReadyInterstitial())
        {
            AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowInterstitial();
        }
    }

    public static void BannerShow()
    {
        if (SHICI)
        {
            AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowBanner();
        }
    }

    public static void BannerHide()
    {
        AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.HideBanner();
    }

    public static bool isIPad()
    {
        // Always returns false.
        return false;
    }

    public static bool TodayGift()
    {
        string lastDate = PlayerPrefs.GetString(DAILY_LOGIN_DATE_KEY);
        // A plain string comparison with the culture's short date format. A missing key returns an
        // empty string, which never matches today.
        if (TodayDateString().Equals(lastDate))
        {
            return true;
        }

        return false;
    }

    public static bool ShareGift()
    {
        // Any stored int is cast without a range check; a value outside 0–3, such as 999, matches
        // no gift type and so returns false.
        DailyGiftType giftType = (DailyGiftType)PlayerPrefs.GetInt(DAILY_LOGIN_REWARD_TYPE_KEY);

        if (TodayGift() && giftType == DailyGiftType.ShareRewards)
        {
            return true;
        }

        return false;
    }

    public static bool HalfClue()
    {
        DailyGiftType giftType = (DailyGiftType)PlayerPrefs.GetInt(DAILY_LOGIN_REWARD_TYPE_KEY);

        if (TodayGift() && giftType == DailyGiftType.ClueHalf)
        {
            return true;
        }

        return false;
    }

    public static bool DoubleCoins()
    {
        DailyGiftType giftType = (DailyGiftType)PlayerPrefs.GetInt(DAILY_LOGIN_REWARD_TYPE_KEY);

        // True on a day with a stored PurchaseDiscount gift.
        if (TodayGift() && giftType == DailyGiftType.PurchaseDiscount)
        {
            return true;
        }

        return false;
    }

    public static bool GetGiftCoins()
    {
        DailyGiftType giftType = (DailyGiftType)PlayerPrefs.GetInt(DAILY_LOGIN_REWARD_TYPE_KEY);

        if (TodayGift() && giftType == DailyGiftType.Coins)
        {
            return true;
        }

        return false;
    }

    public static string TodayDateString()
    {
        // Depends on the device's current culture; the same date stored under another culture's
        // format will not match.
        return DateTime.Now.ToShortDateString();
    }

    public static float RandomRange(float min, float max)
    {
        // Scales a value in [0, 1) into [min, max); for min 2 and max 5, a draw of 0.5 gives 2 +
        // 0.5 * 3 = 3.5.
        return min + (float)Random.NextDouble() * (max - min);
    }

    public static int RandomRange(int min, int max)
    {
        // The upper bound is exclusive, so RandomRange(0, 3) returns 0, 1 or 2.
        return Random.Next(min, max);
    }

    public static void AddLocalPush(string reminderText)
    {
        Debug.Log("==== start add local push ====");

        // All pending notifications are cancelled first, so calling this again replaces the
        // schedule rather than adding to it.
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("", reminderText, 86400);
    }

    public static void AddLocalPush(SingleWord word = null)
    {
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
       
        // The word hint is scheduled only when a word is passed; the three fixed reminders below
        // are always scheduled.
        if(word != null)
        {
            SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("", "其中一个词语:"+ word.clue + " -- "+ word.WordKey, 60 * 60 * 24 * 2);
        }
        // 86400 equals 60 * 60 * 24, so the later reminders come at twice and four times this
        // first delay.
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("", "来领取你的每日礼物吧!", 86400);
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("", "据科学研究,文化会提升一个人的气质,快来填词吧!", 60 * 60 * 24 * 2);
        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("", "今天还差一个学霸,你是吗,来填词吧!", 60 * 60 * 24 * 4);
    }

    public static void TapTapRatingCallback(MobileNativeRatingRequest.UserAction action)
    {
        // Refuse and Rate both store the current application version under "versionnumber";
        // Postpone and Feedback change nothing.
        switch (action)
        {
            // User clicked No, Thanks (we should not nag the user again).
            case MobileNativeRatingRequest.UserAction.Refuse:
                // After a refusal the native rating request is disabled, and SuccManager checks
                // that state before it prompts again.
                MobileNativeRatingRequest.DisableRatingRequest();
                PlayerPrefs.SetString("versionnumber", Application.version);
                break;

            // User clicked Remind Me Later.
            case MobileNativeRatingRequest.UserAction.Postpone:
                break;

            // User clicked Send Feedback.
            case MobileNativeRatingRequest.UserAction.Feedback:
                break;

            // User clicked Rate.
            case MobileNativeRatingRequest.UserAction.Rate:
                // Opens the app page built from TapTapID in the system browser.
                Application.OpenURL("https://www.taptap.com/app/" + Util.TapTapID + "/");
                PlayerPrefs.SetString("versionnumber", Application.version);
                break;
        }
    }


}
