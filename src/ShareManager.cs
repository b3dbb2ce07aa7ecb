/*
 * Shows a preview of a captured texture on a sliding panel and shares it through ShareSDK to
 * WeChat targets, then rewards a successful share. Start sizes the panel to the canvas and hides
 * the three share buttons when the WeChat client is not valid. `show` builds the preview sprite
 * and tweens the panel to one of two heights. `ShareTo` writes the texture to a PNG file and opens
 * the platform list with `ShareResultHandler` as the callback. The handler grants hints at most
 * once per calendar day through the JSON save file, grants the share gift's coins through
 * PlayerPrefs, and refreshes the cross manager's ads and menu icons for every outcome.
 */
using cn.sharesdk.unity3d;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using Umeng;

using EasyMobile;

public class ShareManager : MonoBehaviour
{
    public ShareSDK ssdk;

    public string shareImage;

    public string shareTitle;

    public string shareContent;

    public CrossManager crossWordManager;

    public Texture2D imageTexture;

    public Image showImage;

    public GameObject canvasOb;

    public SoundManager soundManager;

    public GameObject menuShareBtn;

    public GameObject succShareBtn;

    public GameObject gameShareBtn;

    // Use this for initialization
    void Start()
    {
        RectTransform rect = canvasOb.transform as RectTransform;
        RectTransform rt = this.transform as RectTransform;
        // The panel takes the canvas's full size. With a 1080x1920 canvas, its pivot is placed at
        // y = 960, half the canvas height.
        rt.sizeDelta = new Vector2(rect.rect.width, rect.rect.height);
        this.transform.position = new Vector2(0, rect.rect.height/2);

        //check share validable
        bool isAvailable = ssdk.IsClientValid(PlatformType.WeChat);
        if (!isAvailable)
        {
            menuShareBtn.SetActive(false);
            succShareBtn.SetActive(false);
            gameShareBtn.SetActive(false);
        }
    }
    public void show(bool down)
    {
        soundManager.BtnClickNormal();
        gameObject.SetActive(true);
        RectTransform rt = showImage.rectTransform;
        float height = 1000f;
        // The preview is fixed at 1000 units tall, and its width keeps the texture's aspect ratio.
        // A 640x960 texture gives 640 * 1000 / 960 ≈ 666.7.
        rt.sizeDelta = new Vector2(imageTexture.width * height / imageTexture.height, height);
        // The sprite covers the whole texture with a centred pivot and 1 pixel per unit.
        showImage.sprite = Sprite.Create(imageTexture, new Rect(0, 0, imageTexture.width, imageTexture.height), new Vector2(0.5f, 0.5f), 1);
        RectTransform rect = this.transform as RectTransform;
        // The target is half the panel height below the parent's origin when down is true and half
        // above it otherwise; the ad handler and the banner hide apply to these two cases
        // respectively.
        float showTargetY = -1 * (rect.rect.height / 2);

        if (!down)
        {
            showTargetY = rect.rect.height / 2;
            crossWordManager.GameAdHandler();
        }
        else
        {
            Util.BannerHide();
        }
        this.transform.DOLocalMoveY(showTargetY, 0.3f);
    }

    public void ShareTo()
    {
        
        // The PNG always goes to the same file name in persistentDataPath, so each share
        // overwrites the previous image.
        byte[] bytes = imageTexture.EncodeToPNG();
        string file = Application.persistentDataPath + "/" + "share" + ".png";
        
        Debug.Log(" share path :" + file);
        File.WriteAllBytes(file, bytes);

        ShareContent content = new ShareContent();
        content.SetText(shareContent + Util.LandingPage);

        content.SetImagePath(file);
        content.SetTitle(shareTitle);
        //weixin
        content.SetUrl(Util.LandingPage);
        content.SetShareType(ContentType.Image);

        // The callback is set before the platform list opens, so any result of this share reaches
        // ShareResultHandler.
        ssdk.shareHandler = ShareResultHandler;
        ssdk.ShowPlatformList(new PlatformType[] { PlatformType.WeChatMoments, PlatformType.WeChat }, content, 100, 100);
    }

    private void AddHintsAndSave(int hints)
    {
        // Nothing happens when the save file does not exist, so no hints are granted before a
        // first save.
        string saveFilePath = GameManager.SaveDataPath;
        if (File.Exists(saveFilePath))
        {
            string data = File.ReadAllText(saveFilePath);
            var parsedData = SimpleJSON.JSON.Parse(data);
            // The AsInt setter writes the sum back into the parsed JSON node, which is then
            // written over the whole save file.
            parsedData["currentHints"].AsInt += hints;
            File.WriteAllText(saveFilePath, parsedData.ToString());
        }
    }
    
    private void ShareCallBackSucc(string iap)
    {
        // Passes fixed arguments to the shared handler: request 1, WeChat and a null result.
        ShareResultHandler(1, ResponseState.Success, PlatformType.WeChat, null);
    }

    private void ShareCallBackFail(string iap)
    {
        ShareResultHandler(1, ResponseState.Fail, PlatformType.WeChat, null);
    }

    void ShareResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        //result can be "null"
        Debug.Log("share result " + MiniJSON.jsonEncode(result));
        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            string lastDate = PlayerPrefs.GetString(Util.DAILY_SHARED);
            // The stored date is compared with today's short date string, so the 10 hints are
            // granted only on the first successful share of each day; an unset key returns an
            // empty string, which never matches.
            if (lastDate != Util.TodayDateString())
            {
                AddHintsAndSave(10);
                PlayerPrefs.SetString(Util.DAILY_SHARED, Util.TodayDateString());
            }
            // The share gift of the day gives its coins once, then it is used.
            if (Util.ShareGift())
            {
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + Util.DailyGiftRewardCoins);
                // Setting the reward type to 999 matches no DailyGiftType member, so
                // Util.ShareGift returns false for the rest of the day and the coins cannot be
                // claimed twice.
                PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, 999);
                crossWordManager.setCoins();
            }
        }
        else if (state == ResponseState.Fail)
        {
            // The result table may be null, so each field is read only after that check.
            Debug.Log("fail! error code = " + (result != null ? result["error_code"] : null) + "; error msg = " + (result != null ? result["error_msg"] : null));
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
        // These refresh calls run for success, failure and cancel alike.
        crossWordManager.GameAdHandler();
        crossWordManager.UpdateMenuIcons();
    }
	
}
