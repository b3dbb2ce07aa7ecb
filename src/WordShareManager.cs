/*
 * Shares a screenshot to WeChat through ShareSDK and lays out the bottom menu around an optional
 * banner. AskFriendShare subscribes a one-shot screenshot handler, which stores the texture and
 * slides this panel in. ShareTo writes that texture as a PNG and opens the platform list with
 * ShareResultHandler as the callback. A successful share grants 10 hints at most once per day,
 * keyed by a stored date string. GameAdHandler runs at Start and whenever this panel or the
 * purchase panel hides.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using EasyMobile;
using DG.Tweening;
using cn.sharesdk.unity3d;

using AppAdvisory.SharingSystem;
using Umeng;

public class WordShareManager : MonoBehaviour
{

    public ShareSDK ssdk;
    /// <summary>
    /// File path; if the file exists, its bytes are loaded into showImage's current texture each
    /// time the panel opens.
    /// </summary>
    public string shareImage;
    public string shareTitle;
    public string shareContent;
    /// <summary>
    /// Latest screenshot. It must be set before show(true) or ShareTo, since both read its size or
    /// pixels.
    /// </summary>
    public Texture2D imageTexture;
    public Image showImage;
    public GameObject canvasOb;
    public GameObject gameOb;
    public SoundManager soundManager;

    public GameObject menuShareBtn;
    public GameObject succShareBtn;
    public GameObject gameShareBtn;

    public Transform BottomMenu;
    public WordGrid wordGrid;


    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        GameAdHandler();

        // Without a valid WeChat client, all three share buttons are hidden.
        if (!ssdk.IsClientValid(PlatformType.WeChat))
        {
            menuShareBtn.SetActive(false);
            succShareBtn.SetActive(false);
            gameShareBtn.SetActive(false);
        }
    }

    public void AskFriendShare()
    {
        soundManager.BtnTakePhoto();
        // The handler is subscribed before the capture so it receives it, and it unsubscribes
        // itself so repeated clicks do not stack handlers.
        VSSHARE.OnScreenshotTaken += OnScreenShotDelegate;
        VSSHARE.DOTakeScreenShot();
    }

    void OnScreenShotDelegate(Texture2D tex)
    {
        VSSHARE.OnScreenshotTaken -= OnScreenShotDelegate;
        imageTexture = tex;
        show(true);
    }

    public void CloseShareUI()
    {
        show(false);
    }

    private void OnShareHide()
    {
        gameOb.SetActive(true);
    }


    public void show(bool show)
    {
        soundManager.BtnClickNormal();
        gameObject.SetActive(true);
        RectTransform rectTransform = (RectTransform)this.transform;
        float height = rectTransform.rect.height;
        if (!show)     //hide it
        {
            GameAdHandler();
            transform.DOLocalMoveY(height, 0.3f).OnComplete(OnShareHide);
            return;
        }
        else
        {
            //如果share文件已经存在
            if (File.Exists(shareImage))
            {
                byte[] bytes = File.ReadAllBytes(shareImage);
                Texture2D imgTexture = (Texture2D)showImage.mainTexture;
                imgTexture.LoadImage(bytes);
            }

            RectTransform cRec = showImage.rectTransform;
            float h = 1000f;
            // Fixes the height at 1000 and keeps the aspect ratio. For example, a 1080x1920
            // screenshot gets a width of 1080*1000/1920 = 562.5.
            cRec.sizeDelta = new Vector2(imageTexture.width * h / imageTexture.height, h);
            showImage.sprite = Sprite.Create(imageTexture, new Rect(0f, 0f, imageTexture.width, imageTexture.height), new Vector2(0.5f, 0.5f), 1f);

            if (show)
            {
                height = 0f;
            }
            else {
                Util.BannerHide();
            }
            Debug.Log(" move height " + height);

            // The game view stays hidden while the share panel covers it.
            gameOb.SetActive(!show);
            transform.DOLocalMoveY(height, 0.3f);
        }

        
    }

    public void ShareTo()
    {
        soundManager.BtnClickNormal();
        byte[] bytes = imageTexture.EncodeToPNG();
        // The same share.png is overwritten on every share.
        string file = Application.persistentDataPath + "/share.png";
        Debug.Log(" share path :" + file);
        System.IO.File.WriteAllBytes(file, bytes);
        ShareContent content = new ShareContent();
        content.SetText(shareContent + Util.LandingPage);
        content.SetImagePath(file);
        content.SetTitle(Util.SHARE_TITLE);
        content.SetUrl(Util.LandingPage);
        content.SetShareType(ContentType.Image);
        // The same content object is registered as the customization for both WeChat and Moments.
        content.SetShareContentCustomize(PlatformType.WeChat, content);
        content.SetShareContentCustomize(PlatformType.WeChatMoments, content);
        ssdk.shareHandler = this.ShareResultHandler;
        ssdk.ShowPlatformList(new PlatformType[]{PlatformType.WeChatMoments,PlatformType.WeChat}, content, 100, 100);
    }

    /// <summary>
    /// Maps a plugin string callback onto ShareResultHandler with a fixed request id of 1, WeChat
    /// as the platform and a null result.
    /// </summary>
    private void ShareCallBackSucc(String iap)
    {
        Debug.Log(" share back succ !");
        this.ShareResultHandler(1, cn.sharesdk.unity3d.ResponseState.Success, cn.sharesdk.unity3d.PlatformType.WeChat, null);
    }

    private void ShareCallBackFail(String iap)
    {
        Debug.Log(" share back failed !");
        this.ShareResultHandler(1, cn.sharesdk.unity3d.ResponseState.Fail, cn.sharesdk.unity3d.PlatformType.WeChat, null);
    }


    
    /// <summary>
    /// result may be null, as the string callbacks above pass null; the Fail branch checks for this
    /// before reading error fields.
    /// </summary>
    private void ShareResultHandler(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, System.Collections.Hashtable result)
    {
        Debug.Log("share back  !" + MiniJSON.jsonEncode(result));

        if (state == cn.sharesdk.unity3d.ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJSON.jsonEncode(result));

            //如果今天没有share过，给予奖励
            string shareDate = PlayerPrefs.GetString(Util.DAILY_SHARED);
            // Rewards when no date has been stored yet or the stored date differs from today, then
            // stores today so further shares that day give nothing.
            if (shareDate != Util.TodayDateString())
            {
                soundManager.BtnClickCoins();
                SingletonComponent<GameManager>.Instance.AddHintsAndSave(10);
                PlayerPrefs.SetString(Util.DAILY_SHARED, Util.TodayDateString());
            }
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + (result != null ? result["error_code"] : null) + "; error msg = " + (result != null ? result["error_msg"] : null));
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }

    }




    /// <summary>
    /// Does nothing to the layout in the paid version. In the free version with a banner, for
    /// example with canvas height 1920 and menu height 200, the menu moves to y -960 + 160 = -800
    /// and wordGrid moves to y -800 + 280 = -520. Without a banner, the menu moves to y -960.
    /// </summary>
    public void GameAdHandler()
    {
        float mvHeight = ((RectTransform)this.transform).rect.height;
        if (Util.isIPad())
        {
        }
        //this is for banner ads
        if (!Util.freeVersion)
        {
            Util.SetNoAds();
        }
        else
        {
            Transform goTransform = BottomMenu; //Bottom Menu
            float goHeight = ((RectTransform)goTransform).rect.height;
            Debug.Log(" goHeight is " + goHeight);
            Debug.Log(" canvas height is " + mvHeight);


            if (Util.BannerAdEnabled() && Util.SHICI)
            {


                Debug.Log(" init postion y is:" + goTransform.localPosition.y);
                goTransform.localPosition = new Vector3(0.0f, (-1f * mvHeight / 2) + (goHeight * 0.8f), goTransform.localPosition.z);

                wordGrid.transform.localPosition = new Vector3(wordGrid.transform.localPosition.x, goTransform.localPosition.y + goHeight *1.4f, wordGrid.transform.localPosition.z);



                Util.BannerShow();

                Debug.Log(" +++ banner show ++++ ");

            }
            else
            {
                goTransform.localPosition = new Vector3(0.0f, -1f * mvHeight / 2, goTransform.localPosition.z);

                Debug.Log(" +++ banner hide ++++ ");
                Util.BannerHide();

            }
        }
    }


    /// <summary>
    /// Only records today's date, once per day, when the reminder and banner checks pass.
    /// </summary>
    private void showADReminder()
    {
        string adReminderDate = PlayerPrefs.GetString(Util.DAILY_SHARE_REMINDER_DATE);
        bool shown = adReminderDate.Equals(Util.TodayDateString());
        if (Util.DailyShareReminder() && Util.BannerAdEnabled() && !shown)
        {
            PlayerPrefs.SetString(Util.DAILY_SHARE_REMINDER_DATE, Util.TodayDateString());
        }
    }


}
