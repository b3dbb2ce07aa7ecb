/*
 * Runs a coin shop panel that slides in and out, sells coin packs and ad removal through two
 * Android payment plugins, and grants coins for rewarded videos. Choosing an item in purchaseCoins
 * or purchaseAds stores its id and price and opens the ChinaPay chooser. ClickAliPay or ClickWxPay
 * then builds an order URL, and SendGet hands the server's reply to the matching plugin.
 * PayCallBackSucc passes the product id to PaySucc, which credits coins times doubleCoins into the
 * "coins" PlayerPrefs key. PaySucc, rewardVideoCallback and OnPurchaseADFinishedAction set
 * purchased, which onShowCompleter turns into coin particles once a slide tween ends.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class PurchaseManager : MonoBehaviour {

    public SoundManager soundManager;
    public CrossManager crossManager;
    public GameObject canvasOb;

    public GameObject freeButton;

    public GameObject ChinaPay;
    public GameObject AdTestPanel;

    public UnityEngine.UI.Text coin1;
    public UnityEngine.UI.Text coin2;
    public UnityEngine.UI.Text coin3;
    public UnityEngine.UI.Text coin4;
    public bool purchased = false;
    private int doubleCoins = 1;
    private bool setupDouble = false;
    private bool rewardGot = false;

    private string selecttedIAP = string.Empty ;
    private int selecttedPrice = 0;

    private void Start()
    {
        // GetInt returns 0 for a missing key, so 50 coins are granted on first run only, and the
        // flag then blocks any repeat.
        int initedCoins = PlayerPrefs.GetInt("initedcoins");
        if (initedCoins == 0)
        {
            PlayerPrefs.SetInt("initedcoins", 1);
            PlayerPrefs.SetInt("coins", 50);
        }


        //高度和宽度自适应
        RectTransform CanvasSize = canvasOb.transform as RectTransform;
        RectTransform EachPanel = transform as RectTransform;

        EachPanel.sizeDelta = new Vector2(CanvasSize.rect.width, CanvasSize.rect.height);

        // The panel starts half the canvas height up, and show tweens its local Y from there.
        transform.position = new Vector2(0, CanvasSize.rect.height / 2);
    }

    void onBillingConnectionFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("IAP connect succ");
        }
        else
        {
            Debug.Log("IAP connect failed");
        }

        // The handler removes itself, so it runs once per connection attempt.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= onBillingConnectionFinishedAction;
    }

   

    void onShowCompleter()
    {
        if (purchased)
        {
            crossManager.playCoinParticles();
            // Clearing the flag here means each credited reward or purchase plays particles once.
            purchased = false;
        }
    }

    public void show(bool down)
    {
        soundManager.BtnClickNormal();

        freeButton.SetActive(Util.IsRewardVideoReady());

        // setupDouble keeps the X2 suffix from being appended again on every later show.
        if (Util.DoubleCoins() && !setupDouble)
        {
            doubleCoins = 2;
            setupDouble = true;

            coin1.text = coin1.text + "<color=brown>X2</color>";
            coin2.text = coin2.text + "<color=brown>X2</color>";
            coin3.text = coin3.text + "<color=brown>X2</color>";
            coin4.text = coin4.text + "<color=brown>X2</color>";

        }


        gameObject.SetActive(true);
        RectTransform EachPanel = transform as RectTransform;

        // With down true the panel goes to minus half its height and the banner hides, and with
        // false it goes to plus half and the ad handler runs, e.g. height 1920 gives -960 or 960.
        float dropY = -1 * EachPanel.rect.height / 2;
        if (!down)
        {
            dropY = EachPanel.rect.height / 2;
            crossManager.GameAdHandler();
        }
        else
        {
            Util.BannerHide();
        }

        // onShowCompleter runs at the end of the 0.3 second tween in either direction.
        transform.DOLocalMoveY(dropY, 0.3f).OnComplete(onShowCompleter);
    }

    public void showRewardVideo()
    {
        AppAdvisory.Ads.AdsManager.instance.ShowRewardedVideo(rewardVideoCallback);
    }

    void rewardVideoCallback(bool success)
    {
        freeButton.SetActive(Util.IsRewardVideoReady());

        if (success)
        {
            Umeng.GA.Bonus(15, Umeng.GA.BonusSource.Source2);
            // A reward adds a flat 15 coins, not multiplied by doubleCoins, and show(false) then
            // slides the panel so the particles fire when the tween ends.
            purchased = true;
            int coins = PlayerPrefs.GetInt("coins");
            PlayerPrefs.SetInt("coins", coins + 15);
            Debug.Log("++++++ reward coin 15 ,now " + (coins + 15));


            rewardGot = false;

            show(false);

            crossManager.setCoins();

        }
        else
        {
            show(false);
        }
            
    }    

    IEnumerator SendGet(  string _url , string iap , bool alipay)
    {
        Debug.Log(_url);

        
        WWW getData = new WWW(_url);

        yield return getData;
        // On a request error nothing beyond the log happens, so no plugin call is made and no
        // coins are credited.
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            if(alipay)
            {
                AliPay(getData.text , iap);
            }
            else
            {

                WxPay(getData.text, iap);
            }

        }

    }

    private void AliPay(string orderInfo , string iap)
    {
        AndroidJavaObject  jo = null;

        AndroidJavaClass cls = new AndroidJavaClass("com.telvalia.lialipay.MyAliPay");

        // The plugin gets this object's name and 1 or 0 for the sandbox flag.
        jo = cls.CallStatic<AndroidJavaObject>("GetInstance", new object[]{this.gameObject.name, Util.SandBox ? 1 : 0});

        jo.Call("Pay", new object[] { orderInfo  , iap });
    }

    private void WxPay(string orderInfo , string iap)
    {
        AndroidJavaObject jo = null;

        // The WxPay entry class name is built from the app identifier, so it changes with the
        // package id.
        string bundleId = Application.identifier + ".wxapi.WXPayEntryActivity";
        AndroidJavaClass cls = new AndroidJavaClass(bundleId);

        jo = cls.CallStatic<AndroidJavaObject>("GetInstance", new object[] { this.gameObject.name });


        jo.Call("PayWX", new object[] { orderInfo , iap });
    }

    private void PayCallBackSucc(string iap)
    {
        Debug.Log("alipay result iap is " + iap);
        PaySucc(iap);
    }

    private void PayCallBackFail(string iap)
    {
        // A failed payment is only logged and credits nothing.
        Debug.Log("alipay result iap is " + iap);
    }

    public void ClickAliPay()
    {
        int sanbox = 0;

        if (Util.SandBox)
        {
            sanbox = 1;
        }

        bool success = true;

        // castleId is the third dot-separated part of the identifier, e.g. "a.b.c" gives "c", and
        // an identifier with fewer than three parts throws.
        string castleId = Application.identifier.Split(new char[] { '.' })[2];
        // For example, 100coins outside sandbox gives prefix + "c/600/100coins/0", and true sends
        // the reply to AliPay.
        StartCoroutine(SendGet(Util.AliPayPrexUrl + castleId + "/" + selecttedPrice + "/" + selecttedIAP + "/" + sanbox, selecttedIAP , success));

        ChinaPay.SetActive(false);
    }

    

    public void ClickWxPay()
    {
        bool success = false;
        int sanbox = 1;

        if (Util.SandBox)
        {
            sanbox = 100;
        }
        // In sandbox the stored price is divided by 100 (600 becomes 6) and written back to the
        // field. Otherwise it is divided by 1.
        selecttedPrice = selecttedPrice / sanbox;

        string castleId = Application.identifier.Split(new char[] { '.' })[2];
        // This URL has no sandbox segment, and false sends the reply to WxPay.
        StartCoroutine(SendGet(Util.WxPayPrexUrl + castleId + "/" + selecttedPrice + "/" + selecttedIAP , selecttedIAP, success));

        ChinaPay.SetActive(false);
    }

    public void CloseChinaPay()
    {
        ChinaPay.SetActive(false);
    }

    private void PaySucc(string iap)
    {
        int coinAmount = 0;
        double amount = 0;

        // An unknown id leaves both amounts at 0, so only the sound, analytics and purchased flag
        // take effect. noads credits no coins but calls Util.SetNoAds.
        switch (iap)
        {
            case "100coins":
                {
                    amount = 6;
                    coinAmount = 100;
                    break;
                }
            case "450coins":
                {
                    amount = 25;
                    coinAmount = 450;
                    break;
                }
            case "1250coins":
                {
                    amount = 73;
                    coinAmount = 1250;
                    break;
                }
            case "2000coins":
                {
                    amount = 98;
                    coinAmount = 2000;
                    break;
                }
            case "noads":
                {
                    amount = 12;
                    coinAmount = 0;
                    Util.SetNoAds();
                }
                break;
        }

        // For example, 450coins with doubling active credits 900.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + coinAmount * doubleCoins);
        crossManager.setCoins();
        soundManager.BtnClickCoins();
        Umeng.GA.Pay(amount, Umeng.GA.PaySource.AppStore, coinAmount);
        purchased = true;
    }

    public void purchaseCoins(string iap)
    {
        soundManager.BtnClickNormal();

        selecttedIAP = iap;
        // Ids not listed here keep the previously selected price. Each listed price is 100 times
        // the amount PaySucc reports, e.g. 600 against 6.
        switch (iap)
        {
            case "100coins":
                selecttedPrice = 600;
                break;
            case "450coins":
                selecttedPrice = 2500;
                break;
            case "1250coins":
                selecttedPrice = 7300;
                break;
            case "2000coins":
                selecttedPrice = 9800;
                break;
        }
        ChinaPay.SetActive(true);
    }

    public void purchaseAds()
    {
        soundManager.BtnClickNormal();

        selecttedIAP = "noads";
        selecttedPrice = 600;
        ChinaPay.SetActive(true);
    }

    private void OnEnable()
    {
    }


    private void OnDisable()
    {
    }

    #region IAP events

    private void PurchaseCompletedHandler(IAPProduct product)
    {
            // Every completed store product is credited as "noads", whatever product it is.
            PaySucc("noads");

        Debug.Log("GOOGLE PLAY or APP STORE: remove ad was purchased! ");
    }

    private void PurchaseFailedHandler(IAPProduct product)
    {
        Debug.Log("GOOGLE PLAY or APP STORE:The purchase of product " + product.Name + " has failed.");
    }

    void OnPurchaseADFinishedAction(UM_PurchaseResult result)
    {
        // The handler unsubscribes first, so it handles a single purchase result.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseADFinishedAction;

        if (result.isSuccess == true)
        {
            purchased = true;
            Umeng.GA.Pay(3, Umeng.GA.PaySource.AppStore, 3);
            PlayerPrefs.SetInt(Util.AD_REMOVED, 1);
            Util.SetNoAds();

        }
        else
        {
            new MobileNativeMessage("出错了", "请稍后重试.");
            Debug.Log("Product " + result.product.id + " purchase Failed");

        }

        // This runs on success and on failure, so ad handling follows the new state.
        crossManager.GameAdHandler();
    }


    #endregion
}
