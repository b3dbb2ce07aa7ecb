/*
 * Sells hint packs and grants free hints for rewarded videos, from a panel that slides in and out
 * with DOTween. purchaseCoins stores the chosen product name and price in selecttedIAP and
 * selecttedPrice and opens the ChinaPay panel. ClickAliPay or ClickWxPay then builds a request URL
 * from those two fields, and the SendGet coroutine fetches order info and hands it to an Android
 * Java plugin. The store handlers, PayCallBackSucc and OnPurchaseFlowFinishedAction all end in
 * PaySucc, which maps a product name to a hint count and saves it through
 * gameManager.AddHintsAndSave.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using EasyMobile;
using DG.Tweening;

using AppAdvisory.SharingSystem;
using AppAdvisory.Ads;
using Umeng;

public class WordPurchaseManager : MonoBehaviour
{
    public SoundManager soundManager;
    public GameObject canvasOb;
    public GameObject freeButton;
    public WordShareManager shareManager;
    public GameManager gameManager;
    public GameObject gameOb;
    /// <summary>
    /// Set true after a rewarded video or a successful store purchase, and cleared again by
    /// onShowCompleter.
    /// </summary>
    public bool purchased = false;

    public GameObject ChinaPay;
    public bool ChinaRewardLoaded = false;

    /// <summary>
    /// Set by purchaseCoins and sent in the pay URL. Each product's value is 100 times the figure
    /// PaySucc reports for it, for example 2500 against 25 for "450coins".
    /// </summary>
    private int selecttedPrice = 0;
    private String selecttedIAP = String.Empty;
    

    /// <summary>
    /// Set true on a rewarded video and reset at the end of payAdReward, so it stays true only
    /// during that call.
    /// </summary>
    private bool adRewarded = false;
    /// <summary>
    /// Hints granted for each completed rewarded video.
    /// </summary>
    private int freeHints = 10;

    void Start()
    {
    }


    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Only the four known product names are mapped. Any other name leaves iap empty, and PaySucc
    /// then plays the coin sound but adds 0 hints.
    /// </summary>
    private void WordPurchaseCompletedHandler(IAPProduct product)
    {
        string iap = string.Empty;
        switch (product.Name)
        {
            case "100coins":
                iap = "100coins";
                break;
            case "450coins":
                iap = "450coins";
                break;
            case "1250coins":
                iap = "1250coins";
                break;
            case "2000coins":
                iap = "2000coins";
                break;

        }

        PaySucc(iap);

        Debug.Log(""+iap+" was purchased! ");
    }

    private void WordPurchaseFailedHandler(IAPProduct product)
    {
        Debug.Log("The purchase of product " + product.Name + " has failed.");
    }



    private void onBillingConnectionFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("IAP connect succ");
        }
        else
        {
            Debug.Log("IAP connect failed");
        }
        // The handler unsubscribes itself, so it runs once for each subscription.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= onBillingConnectionFinishedAction;
    }

    void onShowCompleter()
    {
        if (purchased)
        {
            purchased = false;
        }
    }

    public void showView(){
        show(true);
    }

    public void hidView(){
        show(false);
    }

    private void SetFreeBtn()
    {
        // The free-hint button is shown only while a rewarded video is ready. It is refreshed
        // after each ad attempt so that it follows the new availability.
        freeButton.SetActive(Util.IsRewardVideoReady());

    }

    /// <summary>
    /// The object is activated first in both directions so the tween can run. With down true, the
    /// panel slides to local y 0 in 0.3 s and gameOb is hidden. With down false, it slides up by
    /// its own rect height, for example to y 1920 for a 1920-high panel, and OnPurchaseHide
    /// re-enables gameOb when the tween completes.
    /// </summary>
    public void show(bool down)
    {
        soundManager.BtnClickNormal();
        SetFreeBtn();

        gameObject.SetActive(true);


        RectTransform rectTransform = (RectTransform)this.transform;

        float mvHeight = rectTransform.rect.height;
        if (!down)
        {
            // Lays out the banner and bottom menu again before the game view returns.
            shareManager.GameAdHandler();
            transform.DOLocalMoveY(mvHeight, 0.3f).OnComplete(OnPurchaseHide);
            return;
        }
        else
        {
            mvHeight = 0.0f;
            gameOb.SetActive(false);
        }
        transform.DOLocalMoveY(mvHeight, 0.3f);
    }

    private void OnPurchaseHide()
    {
        gameOb.SetActive(true);
    }

    public void showRewardVideo()
    {
        soundManager.BtnClickNormal();
        AppAdvisory.Ads.Singleton<AppAdvisory.Ads.AdsManager>.instance.ShowRewardedVideo(rewardVideoCallback);
        SetFreeBtn();
    }

    /// <summary>
    /// On failure no hints are granted; only the free button is refreshed.
    /// </summary>
    private void rewardVideoCallback(bool success)
    {
        Debug.Log(" reward video call back with result : " + success);
        if (success)
        {
            adRewarded = true;
            payAdReward();
        }
        else
        {
            SetFreeBtn();
        }
    }

    private void payAdReward() {
        gameManager.AddHintsAndSave(freeHints);
        soundManager.BtnClickCoins();

        GA.Bonus(freeHints, GA.BonusSource.Source2);
        SetFreeBtn();
        purchased = true;
        adRewarded = false;
    }

    void Update()
    {
        if (adRewarded)
        {
        }
    }

    /// <summary>
    /// On a request error the response is only logged. On success the preloader is hidden and the
    /// response text is passed as order info to AliPay or WxPay, depending on the alipay flag.
    /// </summary>
    IEnumerator SendGet(string _url, string iap, bool alipay)
    {
        Debug.Log(_url);

        WWW getData = new WWW(_url);
        yield return getData;

        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);

            MNP.HidePreloader();

            if (alipay)
            {
                AliPay(getData.text, iap);
            }
            else
            {
                WxPay(getData.text, iap);
            }
            

        }

    }

    private void AliPay(String orderInfo, String iap) {

        AndroidJavaObject vplugin = null;
        AndroidJavaClass myJavaClass = new AndroidJavaClass("com.telvalia.lialipay.MyAliPay");
        // The plugin instance is fetched with this object's name plus a sandbox flag, 1 or 0, and
        // is then asked to pay with the order info and the product name.
        vplugin = myJavaClass.CallStatic<AndroidJavaObject>("GetInstance", gameObject.name, Util.SandBox ? 1 : 0);
        vplugin.Call("Pay", orderInfo, iap);

    }

    private void WxPay(String orderInfo, String iap)
    {

        AndroidJavaObject vplugin = null;
        AndroidJavaClass myJavaClass = new AndroidJavaClass(Application.identifier + ".wxapi.WXPayEntryActivity");
        // Unlike AliPay, this plugin class is named from the app identifier and gets no sandbox
        // flag.
        vplugin = myJavaClass.CallStatic<AndroidJavaObject>("GetInstance", gameObject.name);
        vplugin.Call("PayWX", orderInfo, iap);

    }

    private void PayCallBackSucc(String iap)
    {
        Debug.Log("alipay result iap is " + iap);
        PaySucc(iap);
    }

    private void PayCallBackFail(String iap)
    {
        Debug.Log("alipay result iap is " + iap);
    }







    /// <summary>
    /// An unknown name leaves the price at 0, but the name is still stored and the pay panel still
    /// opens. "ads" gets a price of 1200, but PaySucc has no "ads" case, so it would add 0 hints.
    /// </summary>
    public void purchaseCoins(string iap){
        soundManager.BtnClickNormal();

        Debug.Log(" iap name " + iap);
        selecttedPrice = 0;
        selecttedIAP = iap;
        switch (iap){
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
            case "ads":
                selecttedPrice = 1200;
                break;
            default:
                
                break;

        }

        ChinaPay.SetActive(true);
    }



    public void ClickAliPay(){

        int sandBoxPara = 0;
        if (Util.SandBox)
        {
            sandBoxPara = 1;
        }

        bool alipay = true;
        // Requires an app identifier with at least three dot-separated parts; with fewer, the
        // index is out of range. Example: identifier "a.b.c" gives "c", and "100coins" outside
        // sandbox yields prefix + "c/600/100coins/0".
        string pkey = Application.identifier.Split('.')[2];
        StartCoroutine(SendGet(Util.AliPayPrexUrl + pkey + "/" + selecttedPrice + "/" + selecttedIAP + "/" + sandBoxPara, selecttedIAP, alipay));

        ChinaPay.SetActive(false);
        MNP.ShowPreloader("请稍等……", string.Empty);     //show a loading symbol on the screen

    }


    public void ClickWxPay()
    {
        bool alipay = false;

        int bei = 1;
        if (Util.SandBox)
        {
            bei = 100;
        }

        // Integer division overwrites the stored price, for example 2500 to 25 in sandbox. The
        // reduced value stays until purchaseCoins sets the price again.
        selecttedPrice = selecttedPrice/bei;

        string pkey = Application.identifier.Split('.')[2];
        StartCoroutine(SendGet(Util.WxPayPrexUrl + pkey + "/" + selecttedPrice + "/" + selecttedIAP, selecttedIAP, alipay));

        ChinaPay.SetActive(false);
        MNP.ShowPreloader("请稍等……", string.Empty);     //show a loading symbol on the screen

    }

    public void CloseChinaPay(){
        ChinaPay.SetActive(false);
    }


    /// <summary>
    /// Maps a product name to a hint count and a reported amount, for example "1250coins" gives
    /// 1250 hints and 73. Unknown names give 0 for both.
    /// </summary>
    private void PaySucc(String iap){
        int price = 0;
        double rmb = 0;
        switch (iap){
            case "100coins":
                rmb = 6;
                price=100;
                break;
            case "450coins":
                rmb = 25;
                price=450;
                break;
            case "1250coins":
                rmb = 73;
                price=1250;
                break;
            case "2000coins":
                rmb = 98;
                price=2000;
                break;

        }
        soundManager.BtnClickCoins();

        // The GA.Pay call is skipped in sandbox mode, but hints are still added.
        if (!Util.SandBox)
        {
            GA.Pay(rmb, GA.PaySource.支付宝, price); //充值来自支付宝
        }
        gameManager.AddHintsAndSave(price);
    }


    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        //hide a loading symbol on the screen
        MNP.HidePreloader();

        // The handler unsubscribes before checking the result, so each purchase flow is handled
        // once.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess)
        {

            soundManager.PlaySoundGood();
            purchased = true;

            Debug.Log("Product " + result.product.id + " purchase Success");

            // The store product id must equal one of PaySucc's four names for any hints to be
            // granted.
            PaySucc(result.product.id);

        }
        else
        {
            //say to user that it is wrong
            new MobileNativeMessage("出错了", "请稍后重试.");

            Debug.Log("Product " + result.product.id + " purchase Failed");
        }
    }




}
