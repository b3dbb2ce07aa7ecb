// Stand-in for the ShareSDK plug-in: a client is always present, and a share is shown to the
// player and reported to shareHandler as a success.
using System;
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChat,
        WeChatMoments,
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel,
    }

    public static class ContentType
    {
        public const int Image = 2;
    }

    public class ShareContent
    {
        internal string text;
        internal string title;
        internal string imagePath;

        public void SetText(string text)
        {
            this.text = text;
        }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetImagePath(string path)
        {
            imagePath = path;
        }

        public void SetUrl(string url)
        {
        }

        public void SetShareType(int type)
        {
        }

        public void SetShareContentCustomize(PlatformType platform, ShareContent content)
        {
        }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;

        public bool IsClientValid(PlatformType platform)
        {
            return true;
        }

        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            // Only platforms[0] is shared, and x and y are unused, whereas the real list lets the
            // player pick among all the given platforms.
            Console.WriteLine("[share] " + platforms[0] + ": " + content.title + " / " + content.text + " / " + content.imagePath);
            shareHandler?.Invoke(1, ResponseState.Success, platforms[0], null);
        }
    }
}
