using System;
using System.Collections;
using System.Collections.Generic;
using AppAdvisory.Ads;
using cn.sharesdk.unity3d;
using MenuBarouch;
using OneP.InfinityScrollView;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using static Editor;

/// <summary>
/// The game's three scenes as the editor holds them: their objects, the game's components on
/// them, serialized fields and button listeners. Every rule lives in the game's scripts.
/// </summary>
public static partial class Scenes
{
    public const string Database = "idioms";
    public const string PoemDatabase = "poems";
    public const string WordScene = "WordMain";

    public static void Register()
    {
        Host.Register("Splash", BuildSplash);
        Host.Register("MathGame", BuildMathGame);
        Host.Register(WordScene, BuildWordScene);
    }

    public static void BuildSplash()
    {
        GameObject canvas = Make("Canvas", null, Screen.width, Screen.height);
        Image image = Picture(canvas.transform, "Splash");
        image.sprite = Art("splash");
        image.gameObject.AddComponent<FadeInOut>().myImage = image;
    }

    public static void BuildMathGame()
    {
        GameObject managers = Make("Managers");
        SimpleSQLManager db = managers.AddComponent<SimpleSQLManager>();
        db.databaseFile = Database;
        SoundManager sounds = Sounds(managers);
        managers.AddComponent<AdsManager>();
        ShareSDK ssdk = managers.AddComponent<ShareSDK>();
        managers.AddComponent<CrosswordsAlgorithm>().dbManager = db;
        MenuManager menu = managers.AddComponent<MenuManager>();
        menu.wordSceneName = WordScene;
        Make("TestTags").AddComponent<TestTags>();

        GameObject canvas = Make("Canvas", null, Screen.width, Screen.height);
        Transform c = canvas.transform;
        GameObject menuBar = Make("MenuBar", c, Screen.width, 100, 590);
        GameObject topReminder = Make("TopReminder", c, Screen.width, 100, 690);

        GameObject menuPanel = Panel("Menu", c);
        GameObject levels = Panel("Levels", c, 0, false);
        GameObject game = Panel("Game", c, 0, false);
        GameObject succPanel = Panel("Succ", c, Screen.height);
        GameObject giftPanel = Panel("DailyGift", c, Screen.height / 2);
        GameObject shop = Panel("Purchase", c, Screen.height / 2);
        GameObject sharePanel = Panel("Share", c, Screen.height / 2);
        GameObject settings = Panel("Settings", c, 0, false);
        GameObject rate = Panel("RateUs", c, Screen.height);
        foreach (GameObject bottomPivoted in new[] { giftPanel, shop, sharePanel })
        {
            ((RectTransform)bottomPivoted.transform).pivot = new Vector2(0.5f, 0);
        }
        menu.menuPanel = menuPanel;
        menu.levelsPanel = levels;

        RateUsManager rates = rate.AddComponent<RateUsManager>();
        rates.promtTitle = Label(rate.transform, "Title");
        rates.btnYes = Button(rate.transform, "Yes", "好的", rates.ClickYes);
        rates.btnNever = Button(rate.transform, "Never", "不了", rates.ClickNever);
        rates.btnLater = Button(rate.transform, "Later", "以后再说", rates.ClickLater);

        CrossManager cross = game.AddComponent<CrossManager>();
        menu.crossManager = cross;
        cross.dbManager = db;
        cross.ratesManager = rates;
        cross.soundManager = sounds;
        cross.MenuBar = menuBar;
        cross.TopReminder = topReminder;
        cross.tile = TilePrefab();
        cross.myParticleSystem = SparklePrefab();
        cross.tilePanel = Make("TilePanel", game.transform, 640, 640);
        cross.tilePanel.transform.localPosition = new Vector3(-320, 360, 0);
        cross.coinsParticle = Particles(game.transform, "CoinsParticle");
        cross.levelText = Label(game.transform, "Level");
        cross.coinsText = Label(game.transform, "Coins");
        cross.cluePanel = Label(game.transform, "Clue").gameObject;
        InputField input = Make("Input", game.transform).AddComponent<InputField>();
        input.onEndEdit.AddListener(text => cross.FinishInput(input));
        cross.inputField = input;
        Button(game.transform, "Confirm", "确定", cross.ConfirmBtnClick);
        Transform bottom = Make("Bottom", game.transform, Screen.width, 120, -580).transform;
        cross.shareBtn = Button(bottom, "Share", "问朋友", cross.AskFriendShare);
        cross.clueBtn = Button(bottom, "Clue", "提示", cross.PopGetClues);
        cross.buyBtn = Button(bottom, "Buy", "金币", () => menu.ShowPurchase("down"));
        foreach (Button withGift in new[] { cross.shareBtn, cross.clueBtn, cross.buyBtn })
        {
            Label(withGift.transform, "gift", "礼物").gameObject.SetActive(false);
        }
        cross.shareImage = new Texture2D(Screen.width, Screen.height);
        Button(topReminder.transform, "Back", "返回", menu.GoToMenu);

        MenuLogic logic = menuPanel.AddComponent<MenuLogic>();
        logic.ratesManager = rates;
        logic.FirstTimeMenu = Make("FirstTime", menuPanel.transform);
        logic.GameOverMenu = Make("GameOver", menuPanel.transform);
        logic.GameOverMenu.SetActive(false);
        logic.Title = Make("Title", logic.FirstTimeMenu.transform).transform;
        logic.M = Label(logic.Title, "M");
        logic.A = Label(logic.Title, "A");
        logic.T = Label(logic.Title, "T");
        logic.H = Label(logic.Title, "H");
        logic.S = Label(logic.Title, "S");
        Transform first = logic.FirstTimeMenu.transform;
        Button<PlayToday>(first, "PlayToday", "今日挑战");
        Button(first, "Levels", "选择关卡", () => levels.SetActive(true));
        Button<PlayButton>(first, "Play", "成语连连看");
        ButtonSuccShare menuShare = Button<ButtonSuccShare>(first, "Share", "分享");
        Button<RateUsButton>(first, "RateUs", "评价");
        Button<MoreGames>(first, "MoreGames", "更多游戏");
        Button<MoreGamesButton>(first, "MoreGamesButton", "精品推荐");

        LevelsManager levelsManager = levels.AddComponent<LevelsManager>();
        InfinityScrollView scroll = levels.AddComponent<InfinityScrollView>();
        levelsManager.scrollView = scroll;
        levelsManager.dbManager = db;
        levelsManager.itemContent = Make("Content", levels.transform);
        scroll.content = levelsManager.itemContent.transform;
        scroll.itemPrefab = LevelButtonPrefab();
        Button(levels.transform, "Close", "关闭", () => levels.SetActive(false));

        SuccManager succ = succPanel.AddComponent<SuccManager>();
        menu.succManager = succ;
        succ.soundManager = sounds;
        succ.ratesManager = rates;
        succ.succSound = new AudioClip("succSound");
        succ.succParticleSystem = Particles(succPanel.transform, "Particles");
        succ.checkMark = Picture(succPanel.transform, "CheckMark");
        succ.levelText = Label(succPanel.transform, "Level");
        succ.GoodWordsGO = Label(succPanel.transform, "Praise");
        succ.buttons = Make("Buttons", succPanel.transform);
        succ.buttons.SetActive(false);
        Button<ButtonShowTheme>(succ.buttons.transform, "Theme", "回顾");
        ButtonSuccShare succShare = Button<ButtonSuccShare>(succ.buttons.transform, "Share", "分享");
        succ.nextLevelBtn = Button<PlayNextLevel>(succPanel.transform, "Next", "下一关").gameObject;
        succ.nextLevelBtn.SetActive(false);
        succ.noMoreLevel = Label(succPanel.transform, "NoMoreLevel", "更多关卡敬请期待").gameObject;
        succ.noMoreLevel.SetActive(false);

        DailyGiftManager gift = giftPanel.AddComponent<DailyGiftManager>();
        menu.dailyGiftManager = gift;
        gift.menuManager = menu;
        gift.soundManager = sounds;
        gift.canvasOb = canvas;
        gift.particleToPlay = Particles(giftPanel.transform, "Particles");
        gift.buttons_panel = Make("Buttons", giftPanel.transform);
        Button(gift.buttons_panel.transform, "Gift", "领取礼物", gift.clickGift);
        Button(gift.buttons_panel.transform, "Close", "关闭", gift.hide);
        gift.reminders_panel = Make("Reminder", giftPanel.transform);
        gift.reminders_panel.AddComponent<Image>();
        gift.rewardsReminder = Label(gift.reminders_panel.transform, "Reward");
        Button(gift.reminders_panel.transform, "OK", "好的", gift.hide);
        gift.reminders_panel.SetActive(false);
        gift.gotgift_panel = Picture(giftPanel.transform, "GotGift", false).gameObject;
        Button(first, "DailyGift", "每日礼物", () => gift.show(true));

        PurchaseManager purchase = shop.AddComponent<PurchaseManager>();
        menu.purchaseManager = purchase;
        purchase.soundManager = sounds;
        purchase.crossManager = cross;
        purchase.canvasOb = canvas;
        purchase.coin1 = Button(shop.transform, "Coins100", "100金币 ¥6", () => purchase.purchaseCoins("100coins")).GetComponentInChildren<Text>();
        purchase.coin2 = Button(shop.transform, "Coins450", "450金币 ¥25", () => purchase.purchaseCoins("450coins")).GetComponentInChildren<Text>();
        purchase.coin3 = Button(shop.transform, "Coins1250", "1250金币 ¥73", () => purchase.purchaseCoins("1250coins")).GetComponentInChildren<Text>();
        purchase.coin4 = Button(shop.transform, "Coins2000", "2000金币 ¥98", () => purchase.purchaseCoins("2000coins")).GetComponentInChildren<Text>();
        purchase.freeButton = Button(shop.transform, "Free", "看视频送15金币", purchase.showRewardVideo).gameObject;
        Button(shop.transform, "RemoveAds", "去除广告", purchase.purchaseAds);
        Button(shop.transform, "Close", "关闭", () => purchase.show(false));
        purchase.ChinaPay = PayChoice(shop.transform, purchase.ClickAliPay, purchase.ClickWxPay, purchase.CloseChinaPay);
        purchase.AdTestPanel = Make("AdTest", shop.transform);
        purchase.AdTestPanel.SetActive(false);

        ShareManager share = sharePanel.AddComponent<ShareManager>();
        menu.shareManager = share;
        cross.shareManager = share;
        share.ssdk = ssdk;
        share.crossWordManager = cross;
        share.canvasOb = canvas;
        share.soundManager = sounds;
        share.showImage = Picture(sharePanel.transform, "Photo");
        share.menuShareBtn = menuShare.gameObject;
        share.succShareBtn = succShare.gameObject;
        share.gameShareBtn = cross.shareBtn.gameObject;
        Button(sharePanel.transform, "ShareTo", "分享到微信", share.ShareTo);
        Button(sharePanel.transform, "Close", "关闭", () => share.show(false));

        SettingManager setting = settings.AddComponent<SettingManager>();
        setting.RemoveAdBtn = Button(settings.transform, "RemoveAds", "去除广告", () => settings.SetActive(false)).gameObject;
        setting.RemoveAdBtn.GetComponent<Button>().onClick.AddListener(() => purchase.show(true));
        setting.RemoveAdBtn.GetComponent<Button>().onClick.AddListener(purchase.purchaseAds);
        setting.RestoreAdBtn = Button(settings.transform, "Restore", "恢复购买").gameObject;
        Button sound = Button(settings.transform, "Sound", null, sounds.ToggleSound);
        sound.GetComponent<Image>().sprite = sounds.soundOnIcon;
        sounds.soundImage = sound.gameObject;
        Button(settings.transform, "Close", "关闭", () => settings.SetActive(false));
        Button(first, "Settings", "设置", () => settings.SetActive(true));
    }

    internal static GameObject PayChoice(Transform shop, UnityEngine.Events.UnityAction aliPay,
        UnityEngine.Events.UnityAction wxPay, UnityEngine.Events.UnityAction close)
    {
        GameObject pay = Make("ChinaPay", shop);
        Button(pay.transform, "AliPay", "支付宝", aliPay);
        Button(pay.transform, "WxPay", "微信支付", wxPay);
        Button(pay.transform, "Close", "取消", close);
        pay.SetActive(false);
        return pay;
    }

    private static GameObject TilePrefab()
    {
        GameObject tile = Prefab("Tile");
        ((RectTransform)tile.transform).sizeDelta = new Vector2(Util.TileWidth, Util.TileWidth);
        tile.AddComponent<Image>();
        tile.AddComponent<Button>();
        Label(tile.transform, "Text");
        Picture(tile.transform, "Frame", false);
        return tile;
    }

    internal static GameObject SparklePrefab()
    {
        GameObject particle = Prefab("Particle");
        Particles(particle.transform, "Sparkles");
        return particle;
    }

    private static GameObject LevelButtonPrefab()
    {
        GameObject item = Prefab("Level");
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        ButtonClickLevel level = item.AddComponent<ButtonClickLevel>();
        level.levelText = Label(item.transform, "Text");
        level.lockImage = Label(item.transform, "Lock", "未解锁").gameObject;
        return item;
    }
}
