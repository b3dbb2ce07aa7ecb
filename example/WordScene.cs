using System;
using System.Collections;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using static Editor;

/// <summary>
/// The word scene: the category, level, board and completed screens of ScreenUIManager, the
/// board itself, the hint shop, sharing, recommendations and the tour.
/// </summary>
public static partial class Scenes
{
    public static void BuildWordScene()
    {
        GameObject managers = Make("Managers");
        SimpleSQLManager db = managers.AddComponent<SimpleSQLManager>();
        db.databaseFile = Util.SHICI ? PoemDatabase : Database;
        SoundManager sounds = Sounds(managers);
        ShareSDK ssdk = managers.AddComponent<ShareSDK>();
        GameManager gm = managers.AddComponent<GameManager>();

        GameObject canvas = Make("Canvas", null, Screen.width, Screen.height);
        Transform c = canvas.transform;
        ScreenUIManager ui = canvas.AddComponent<ScreenUIManager>();
        GameObject categoryScreen = Panel("Categories", c);
        GameObject levelScreen = Panel("Levels", c);
        GameObject boardScreen = Panel("Board", c);
        GameObject completedScreen = Panel("Completed", c, 0, false);
        GameObject shop = Panel("Purchase", c, Screen.height);
        GameObject sharePanel = Panel("SharePanel", c, Screen.height);
        WordPurchaseManager purchase = shop.AddComponent<WordPurchaseManager>();
        WordShareManager share = sharePanel.AddComponent<WordShareManager>();

        ui.soundManager = sounds;
        ui.shareManager = share;
        ui.topView = Make("TopView", categoryScreen.transform);
        Label(ui.topView.transform, "Title", "成语分类");
        Set(ui, "categoryListContainer", Make("List", categoryScreen.transform).transform);
        Set(ui, "categoryListItemPrefab", CategoryItemPrefab());
        Button(categoryScreen.transform, "Back", "返回", ui.OnWordBackButtonClicked);
        Button(categoryScreen.transform, "Help", "帮助", gm.HelpBtnClicked);
        share.menuShareBtn = Button(categoryScreen.transform, "Share", "分享", share.AskFriendShare).gameObject;

        GameObject levelTopView = Make("LevelTopView", levelScreen.transform);
        Set(ui, "levelIcon", Picture(levelScreen.transform, "Icon"));
        Set(ui, "LevelDesc", Label(levelScreen.transform, "Desc"));
        GameObject levelList = Make("List", levelScreen.transform);
        Make("LevelTop", levelList.transform);
        Set(ui, "levelListContainer", levelList.transform);
        Set(ui, "levelListItemPrefab", LevelItemPrefab());
        Button(levelScreen.transform, "Back", "返回", ui.OnLevelScreenBackButtonClicked);

        GameObject game = Make("Game", boardScreen.transform);
        Transform topBar = Make("TopBar", game.transform, Screen.width, 100, 590).transform;
        Set(ui, "topBarCategoryText", Label(topBar, "Category"));
        Set(ui, "topBarLevelText", Label(topBar, "Level"));
        Set(ui, "topBarIconImage", Picture(topBar, "Icon"));
        Set(ui, "selectedWordText", Label(game.transform, "Selected"));
        WordGrid grid = Make("WordGrid", game.transform, 600, 400, 320).AddComponent<WordGrid>();
        grid.letterCellPrefab = Make("Cell").AddComponent<Text>();
        Host.Prefab(grid.letterCellPrefab.gameObject);
        LetterBoard board = Make("LetterBoard", game.transform, 600, 600, -200).AddComponent<LetterBoard>();
        board.letterContainer = (RectTransform)board.transform;
        Set(ui, "letterBoard", board);
        Transform bottom = Make("Bottom", game.transform, Screen.width, 120, -580).transform;
        Set(ui, "hintButtonText", Button(bottom, "Hint", "提示", gm.DisplayNextHint).GetComponentInChildren<Text>());
        Button(bottom, "Restart", "重来", gm.RestartBoard);
        gm.coinsBtn = Button(bottom, "Unlock", "解锁整首", gm.ShowAllPoems).gameObject;
        gm.infoBtn = Button(bottom, "Info", "关卡信息", gm.ShowLevelInfo).gameObject;
        gm.infoBtn.SetActive(false);
        Button(bottom, "Shop", "商店", purchase.showView);
        share.gameShareBtn = Button(bottom, "Share", "拍照分享", share.AskFriendShare).gameObject;
        Button<ButtonWordRefresh>(bottom, "Refresh", "换一换");
        Button(bottom, "Back", "返回", ui.OnGameScreenBackButtonClicked);

        Set(ui, "completedCategoryText", Label(completedScreen.transform, "Category"));
        Set(ui, "completedLevelText", Label(completedScreen.transform, "Level"));
        Set(ui, "completedIconImage", Picture(completedScreen.transform, "Icon"));
        Set(ui, "plueOneHintText", Label(completedScreen.transform, "PlusOneHint"));
        ui.ShiciView = Make("ShiciView", completedScreen.transform);
        Set(ui, "title", Label(ui.ShiciView.transform, "Title"));
        Set(ui, "author", Label(ui.ShiciView.transform, "Author"));
        Set(ui, "full", Label(ui.ShiciView.transform, "Full"));
        Set(ui, "desc", Label(ui.ShiciView.transform, "Desc"));
        ui.CYView = Make("CYView", completedScreen.transform);
        Set(ui, "cyListContainer", Make("List", ui.CYView.transform).transform);
        Set(ui, "cyListItemPrefab", IdiomItemPrefab());
        Set(ui, "nextBtn", Button(completedScreen.transform, "Next", "下一关", () => gm.ClickNextLevel(true)).gameObject);
        Button(completedScreen.transform, "Back", "返回", () => gm.ClickNextLevel(false));
        share.succShareBtn = Button(completedScreen.transform, "Share", "分享", share.AskFriendShare).gameObject;

        GameObject transition = Panel("Transition", c);
        transition.transform.localPosition = new Vector3(Screen.width, 0, 0);
        Set(ui, "transitionLevelScreen", transition.transform);
        Set(ui, "screenTransitionSpeed", 300);
        Set(ui, "screens", ScreenList(new Dictionary<string, GameObject>
        {
            { ScreenUIManager.CategoryListScreenId, categoryScreen },
            { ScreenUIManager.LevelListScreenId, levelScreen },
            { ScreenUIManager.BoardScreenId, boardScreen },
            { ScreenUIManager.CompletedScreenId, completedScreen },
        }));

        TuiJian tuijian = Make("TuiJian", c).AddComponent<TuiJian>();
        ui.tuijianManager = tuijian;
        tuijian.TopView = ui.topView;
        tuijian.LevelTopView = levelTopView;
        tuijian.TuijianContainer = Button(categoryScreen.transform, "Recommend", null, tuijian.ButtonClicked).gameObject;
        tuijian.rt = (RectTransform)tuijian.TuijianContainer.transform;
        tuijian.Icon = Picture(tuijian.rt, "Icon");
        tuijian.Title = Label(Make("TextContainer", tuijian.rt).transform, "DescText");
        tuijian.TuijianContainer.SetActive(false);

        GameObject tour = Panel("Tour", c, 0, false);
        Label(tour.transform, "Text", "按住一个字，滑过相邻的字连成成语，松开即可");
        Button(tour.transform, "OK", "知道了", gm.TourClicked);
        Button(tour.transform, "Close", "关闭", gm.HelpCloseBtnClicked);

        purchase.soundManager = sounds;
        purchase.canvasOb = canvas;
        purchase.shareManager = share;
        purchase.gameManager = gm;
        purchase.gameOb = game;
        purchase.freeButton = Button(shop.transform, "Free", "看视频送10个提示", purchase.showRewardVideo).gameObject;
        foreach (string pack in new[] { "100coins", "450coins", "1250coins", "2000coins" })
        {
            Button(shop.transform, pack, pack.Replace("coins", "个提示"), () => purchase.purchaseCoins(pack));
        }
        Button(shop.transform, "Close", "关闭", purchase.hidView);
        purchase.ChinaPay = PayChoice(shop.transform, purchase.ClickAliPay, purchase.ClickWxPay, purchase.CloseChinaPay);

        share.ssdk = ssdk;
        share.soundManager = sounds;
        share.canvasOb = canvas;
        share.gameOb = game;
        share.BottomMenu = bottom;
        share.wordGrid = grid;
        share.showImage = Picture(sharePanel.transform, "Photo");
        Button(sharePanel.transform, "ShareTo", "分享到微信", share.ShareTo);
        Button(sharePanel.transform, "Close", "关闭", share.CloseShareUI);

        gm.dbManager = db;
        gm.tour = tour;
        gm.bottomObject = bottom.gameObject;
        gm.shareManager = share;
        gm.purchaseManager = purchase;
        gm.myParticle = SparklePrefab();
        Set(gm, "letterBoard", board);
        Set(gm, "wordGrid", grid);
        Set(gm, "screenUIManager", ui);
        Set(gm, "letterTilePrefab", LetterTilePrefab());
        Set(gm, "startingHints", 5);
        Set(gm, "boardFilesDirectory", Util.SHICI ? "PoemBoards" : "Boards");
    }

    private static CategoryListItem CategoryItemPrefab()
    {
        GameObject go = Prefab("Category");
        CategoryListItem item = go.AddComponent<CategoryListItem>();
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(item.OnClick);
        Set(item, "categoryText", Label(go.transform, "Name"));
        Set(item, "infoText", Label(go.transform, "Info"));
        Set(item, "descText", Label(go.transform, "Desc"));
        Set(item, "iconImage", Picture(go.transform, "Icon"));
        Set(item, "completedImage", Picture(go.transform, "Completed"));
        return item;
    }

    private static LevelListItem LevelItemPrefab()
    {
        GameObject go = Prefab("Level");
        LevelListItem item = go.AddComponent<LevelListItem>();
        go.AddComponent<Image>();
        item.btn = go.AddComponent<Button>();
        item.btn.onClick.AddListener(item.OnClick);
        item.levelText = Label(go.transform, "Level");
        item.wordsText = Label(go.transform, "Words");
        item.completedImage = Picture(go.transform, "Completed");
        item.lockImage = Picture(go.transform, "Lock");
        return item;
    }

    private static ChengYuListItem IdiomItemPrefab()
    {
        GameObject go = Prefab("Idiom");
        ChengYuListItem item = go.AddComponent<ChengYuListItem>();
        item.word = Label(go.transform, "Word");
        item.content = Label(go.transform, "Content");
        item.derivation = Label(go.transform, "Derivation");
        item.samples = Label(go.transform, "Samples");
        return item;
    }

    private static LetterTile LetterTilePrefab()
    {
        GameObject go = Prefab("LetterTile");
        ((RectTransform)go.transform).sizeDelta = new Vector2(140, 140);
        go.AddComponent<Image>();
        LetterTile tile = go.AddComponent<LetterTile>();
        tile.letterText = Label(go.transform, "Letter");
        tile.foundMark = Label(go.transform, "Found", "✓").gameObject;
        return tile;
    }
    private static IList ScreenList(Dictionary<string, GameObject> screens)
    {
        Type screenType = typeof(ScreenUIManager).GetNestedType("Screen", System.Reflection.BindingFlags.NonPublic);
        IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(screenType));
        foreach (KeyValuePair<string, GameObject> screen in screens)
        {
            object entry = Activator.CreateInstance(screenType, true);
            Set(entry, "id", screen.Key);
            Set(entry, "screenRect", (RectTransform)screen.Value.transform);
            Set(entry, "worldObjects", new List<GameObject>());
            list.Add(entry);
        }
        return list;
    }
}
