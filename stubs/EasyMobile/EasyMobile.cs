// Stand-in for the EasyMobile plug-in: native alerts and the rating request open dialogs that
// wait for the player; the disabled flag of rating requests is kept in PlayerPrefs.
using System;
using Stubs;
using UnityEngine;

namespace EasyMobile
{
    public class MobileNativeAlert
    {
        public event Action<int> OnComplete;

        internal void Answer(int button)
        {
            OnComplete?.Invoke(button);
        }
    }

    public static class MobileNativeUI
    {
        public static MobileNativeAlert ShowTwoButtonAlert(string title, string message, string button1, string button2)
        {
            var alert = new MobileNativeAlert();
            NativeDialogs.Show(title, message, new[] { button1, button2 }, alert.Answer);
            return alert;
        }

        public static MobileNativeAlert Alert(string title, string message, string button)
        {
            var alert = new MobileNativeAlert();
            NativeDialogs.Show(title, message, new[] { button }, alert.Answer);
            return alert;
        }
    }

    public static class MobileNativeRatingRequest
    {
        // The game reads this flag as "rated any version" (Util.ratedAnyVersion).
        private const string DisabledKey = "UniRateRatedVersionChecked";

        public enum UserAction
        {
            Refuse,
            Postpone,
            Feedback,
            Rate,
        }

        /// <summary>
        /// Buttons 0, 1, 2 answer Rate, Postpone, Refuse. Without a callback, Rate opens the store
        /// page and both Rate and Refuse stop further requests. Nothing opens once requests are disabled.
        /// </summary>
        public static void RequestRating(object content = null, Action<UserAction> callback = null)
        {
            if (IsRatingRequestDisabled())
            {
                return;
            }
            NativeDialogs.Show("评价", "喜欢这个游戏吗？给个好评吧！", new[] { "去评价", "稍后", "不了" }, b =>
            {
                UserAction action = new[] { UserAction.Rate, UserAction.Postpone, UserAction.Refuse }[b];
                if (callback != null)
                {
                    callback(action);
                }
                else if (action != UserAction.Postpone)
                {
                    if (action == UserAction.Rate)
                    {
                        Application.OpenURL("market://details?id=" + Application.identifier);
                    }
                    DisableRatingRequest();
                }
            });
        }

        public static void DisableRatingRequest()
        {
            PlayerPrefs.SetInt(DisabledKey, 1);
        }

        public static bool IsRatingRequestDisabled()
        {
            return PlayerPrefs.GetInt(DisabledKey) == 1;
        }
    }

    public class IAPProduct
    {
        public string Name;
    }
}
