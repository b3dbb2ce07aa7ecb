using System;
using System.Collections;
using System.Collections.Generic;
using AppAdvisory.Ads;
using DG.Tweening;
using EasyMobile;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class ScreenUIManager : MonoBehaviour
{
    [Serializable]
    private class Screen
    {
        public RectTransform screenRect; // root rect transform of the screen
        public string id = string.Empty; // id of this screen. Used by Transition() to find screens by id
        public List<GameObject> worldObjects; // a list of non UI objects in this screen
    }

    [SerializeField] public WordShareManager shareManager;

    [SerializeField] public TuiJian tuijianManager;

    [SerializeField] public GameObject topView;

    [SerializeField] public GameObject ShiciView;

    [SerializeField] public GameObject CYView;

    [SerializeField] public bool inReview = true;

    [SerializeField] public SoundManager soundManager;

    [SerializeField] private LetterBoard letterBoard; // the main letter board

    [SerializeField] private RectTransform categoryListContainer; // the container object of all category list items. Items are instantiated as children of this object
    [SerializeField] private CategoryListItem categoryListItemPrefab; // the object that will be instantiated for each item in the category list.

    [SerializeField] private Image levelIcon; // the icon image at the top of the level list screen
    [SerializeField] private Text LevelDesc;

    [SerializeField] private RectTransform levelListContainer; // the container object of all level list items. Items are instantiated as children of this object
    [SerializeField] private LevelListItem levelListItemPrefab; // the object that will be instantiated for each item in the level list.
    [SerializeField] private ChengYuListItem cyListItemPrefab; // the object that will be instantiated for each chengyu in the board screen.
    [SerializeField] private RectTransform cyListContainer; // the container object of all cylist  items. Items are instantiated as children of this object

    [SerializeField] private Text topBarCategoryText; // the category text at the top of the letter board
    [SerializeField] private Text topBarLevelText; // the level text at the top of the letter board'
    [SerializeField] private Image topBarIconImage; // the icon image at the top of the letter board'
    [SerializeField] private Text selectedWordText; // the text used to show the word being selected
    [SerializeField] private Text hintButtonText; // the text used in the hint button

    [SerializeField] private RectTransform transitionLevelScreen; // the screen that appears briefly when the user finsihed completing all levels and the game starts the first level of the next category.

    [SerializeField] private Text completedCategoryText; // the category text in the level completed screen
    [SerializeField] private Text completedLevelText; // the level text in the level completed screen
    [SerializeField] private Image completedIconImage; // the icon image in the level completed screen

    [SerializeField] private Text plueOneHintText; // the text element inform player he get one more hint

    [SerializeField] private Text title;
    [SerializeField] private Text author;
    [SerializeField] private Text full;
    [SerializeField] private Text desc;

    [SerializeField] private GameObject nextBtn;

    [SerializeField] private int screenTransitionSpeed; // the speed by which the screen moves from the current position to the desired position

    [SerializeField] private List<Screen> screens; // a list of all the screens(UI screens and game screens) in the game. The functions Transition() and SetScreenVisibility work with the screens in this list
    public const string BoardScreenId = "board"; // the id of the board screen
    public const string CategoryListScreenId = "category_list"; // the id of the category list screen that shows all completed and incompleted categories
    public const string LevelListScreenId = "level_list"; // the id of the level list screen that shows all completed and incompleted levels for a givien category
    public const string CompletedScreenId = "completed_screen"; // the id of the completed screen that is shown whenever the user completes a level

    private bool transitioning; // true if the screen is currently in the process of transitioning from one screen to another

    private Dictionary<string, CategoryListItem>
        categoryListItems; // a lookup table used to find the CategoryListItem corresponding to a given category name

    private string url = "https://params.telvalia.example/params/shiflower";
    private bool RateBefore;
    private static int adEndTimer = 6;
    private int adtimer;

    private void Start()
    {
        if (!Util.SHICI)
        {
            url = "https://params.telvalia.example/params/chengyu";
        }

        string version = PlayerPrefs.GetString("versionnumber");
        RateBefore = string.IsNullOrEmpty(version) || !string.Equals(version, Application.version);
        Debug.Log(" version is " + Application.version + " v :" + version + " RateBefore is " + RateBefore);
        if (!Util.ratedAnyVersion() || RateBefore)
        {
            WWW www = new WWW(url);
            StartCoroutine(WaitForRequest(www));
        }

        Util.BannerShow();
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            inReview = bool.Parse(www.text);
            configReviewText();
        }
    }

    public void RateVersion()
    {
        // Create a popup dialog:
        var rateUsPopup = new MobileNativeRateUs("解锁关卡",
            "感谢您的使用，请五星好评解锁更多关卡,并且我们会赠送您10个提示！", "去评价", "稍后再说", "不了");

        if (Util.SHICI)
        {
            rateUsPopup.SetAppleId("YOUR_POEMS_APPLE_ID");
        }
        else
        {
            rateUsPopup.SetAppleId("YOUR_IDIOMS_APPLE_ID");
        }

        rateUsPopup.SetAndroidAppUrl(
            "http://a.app.qq.com/o/simple.jsp?pkgname=YOUR_ANDROID_PACKAGE_NAME");
        rateUsPopup.OnComplete += OnRatePopUpClose;
        rateUsPopup.Start();
    }

    private void OnRatePopUpClose(MNDialogResult result)
    {
        // Handle the result:
        switch (result)
        {
            case MNDialogResult.RATE:
                // ... the user wants to rate, take them to the store page...
                Debug.Log("Rate Option pickied");
                if (!Util.ratedAnyVersion())
                {
                    SingletonComponent<GameManager>.Instance.AddHintsAndSave(10);
                }

                MobileNativeRatingRequest.DisableRatingRequest();
                PlayerPrefs.SetString("versionnumber", Application.version);
                break;
            case MNDialogResult.REMIND:
                // ... the user doesn't wat to rate at the moment, asks to be reminded later...
                Debug.Log("Remind Option pickied");
                break;
            case MNDialogResult.DECLINE:
                // ... the user doesn't want to rate...
                Debug.Log("Declined Option pickied");
                break;
        }
    }


    public void RateVersionAgain()
    {
        // Create a popup dialog:
        var rateUsPopup = new MobileNativeRateUs("解锁关卡", "感谢您的升级，五星好评我们会赠送您10个提示！", "去评价", "稍后再说", "不了");

        if (Util.SHICI)
        {
            rateUsPopup.SetAppleId("YOUR_POEMS_APPLE_ID");
        }
        else
        {
            rateUsPopup.SetAppleId("YOUR_IDIOMS_APPLE_ID");
        }

        rateUsPopup.SetAndroidAppUrl(
            "http://a.app.qq.com/o/simple.jsp?pkgname=YOUR_ANDROID_PACKAGE_NAME");
        rateUsPopup.OnComplete += OnRatePopUpCloseAgain;
        rateUsPopup.Start();
    }

    private void OnRatePopUpCloseAgain(MNDialogResult result)
    {
        // Handle the result:
        switch (result)
        {
            case MNDialogResult.RATE:
                // ... the user wants to rate, take them to the store page...
                string version = PlayerPrefs.GetString("versionnumber");
                if (version != Application.version)
                {
                    SingletonComponent<GameManager>.Instance.AddHintsAndSave(10);
                }

                MobileNativeRatingRequest.DisableRatingRequest();
                break;
            case MNDialogResult.REMIND:
                // ... the user doesn't wat to rate at the moment, asks to be reminded later...
                break;
            case MNDialogResult.DECLINE:
                // ... the user doesn't want to rate...
                break;
        }

        PlayerPrefs.SetString("versionnumber", Application.version);
    }

    public void configReviewText()
    {
        if (!inReview)
        {
            MobileNativeRatingRequest.RequestRating();
        }
    }


    private void Awake()
    {
        // register for the Board's SelectionChanged event. This event gets called whenever the player changes the selection of tiles
        letterBoard.OnSelectedWordChanged += OnSelectedWordChanged;

        // clear the selected text
        selectedWordText.text = string.Empty;

        Fader.SetupAsDefaultFader();
    }

    private void OnUserAttemptToRate()
    {
        Debug.Log("Yeh, great, user want to rate us!");
    }

    /// <summary>
    /// Initialize the UI screens
    /// </summary>
    /// <param name="categoryInfos"> an array of CategoryInfo that tells the Category screen what categories to show</param>
    /// <param name="startOnBoardScreen">if true, this function shows the board screen</param>
    public void Initialize(CategoryInfo[] categoryInfos, bool startOnBoardScreen)
    {
        categoryListItems = new Dictionary<string, CategoryListItem>();

        // instantiate and initialize all category list items
        for (int i = 0; i < categoryInfos.Length; ++i)
        {
            CategoryListItem item = Instantiate(categoryListItemPrefab);
            item.Initialize(categoryInfos[i].name, categoryInfos[i].description, categoryInfos[i].icon,
                OnCategoryItemClicked);
            item.transform.SetParent(categoryListContainer, false);
            categoryListItems.Add(categoryInfos[i].name, item);
        }

        // set the visibility as desired
        if (startOnBoardScreen)
        {
            SetScreenVisibility(GetScreen(CategoryListScreenId), false);
            SetScreenVisibility(GetScreen(LevelListScreenId), false);
            SetScreenVisibility(GetScreen(BoardScreenId), true);
        }
        else
        {
            SetScreenVisibility(GetScreen(BoardScreenId), false);
            SetScreenVisibility(GetScreen(LevelListScreenId), false);
            SetScreenVisibility(GetScreen(CategoryListScreenId), true);
        }
    }

    /// <summary>
    /// Intialize the level UI based on the passed parameter 'category' name
    /// </summary>
    public void InitializeLevel(string category)
    {
        foreach (Transform child in levelListContainer.gameObject.transform)
        {
            if (!child.gameObject.name.Equals("LevelTop"))
            {
                Destroy(child.gameObject);
            }
        }

        levelListContainer.transform.DOLocalMoveY(-500, 0.01f);

        levelIcon.sprite = SingletonComponent<GameManager>.Instance.GetCategoryIcon(category);
        LevelDesc.text = SingletonComponent<GameManager>.Instance.GetCategoryDesc(category);

        levelIcon.transform.DOScale(Vector3.zero, 0.01f);
        LevelDesc.transform.DOScale(Vector3.zero, 0.01f);

        levelIcon.transform.DOScale(Vector3.one, 1).SetEase(Ease.InOutSine).SetRelative();
        LevelDesc.transform.DOScale(Vector3.one, 1).SetEase(Ease.InOutSine).SetRelative();
        int completeLevelCount = SingletonComponent<GameManager>.Instance.GetCompletLeveCount(category);
        Sequence s = DOTween.Sequence();
        var allLevelCount = SingletonComponent<GameManager>.Instance.GetAllLevelCount(category);

        for (int i = 0; i < allLevelCount; ++i)
        {
            string levelWord = string.Empty;
            bool isExpand = i <= completeLevelCount + 1;
            if (i < completeLevelCount + 1)
            {
                levelWord = SingletonComponent<GameManager>.Instance.GetLevelWord(category, i);
                Debug.Log(" levelwords " + levelWord);
            }

            LevelListItem item = Instantiate(levelListItemPrefab);
            item.Initialize(category, i, levelWord, OnLevelItemClicked, isExpand);
            item.transform.SetParent(levelListContainer, false);
        }

        levelListContainer.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// This is a generic Dialog Close handler. It handles all callback results from Native Dialogs
    /// </summary>
    /// <param name="result"></param>
    private void OnDialogClose(MNDialogResult result)
    {
        // parse the result
        switch (result)
        {
            case MNDialogResult.YES:
                Debug.Log("Yes button pressed");
                break;
            case MNDialogResult.NO:
                Debug.Log("No button pressed");
                PlayerPrefs.SetInt(Util.DAILY_SHARED_REMINDER, 1);
                break;
        }
    }

    /// <summary>
    /// Handler for Hide Info button click event of the ScreenUiManager
    /// </summary>
    /// <param name="next">if true, the next level is started and the screen transitions with rightward motion. Other wise it transitions with leftward motion</param>
    public void HideInfo(bool next)
    {
        soundManager.BtnClickNormal();
        Util.BannerShow();
        if (next)
        {
            char[] separators = {'#', ' ', ' '};
            String[] sourceArray = completedLevelText.text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            SingletonComponent<GameManager>.Instance.StartLevel(completedCategoryText.text, Int32.Parse(sourceArray[1]));
        }

        if (!Util.SHICI)
        {
            foreach (Transform child in cyListContainer)
            {
                Destroy(child.gameObject);
            }
        }

        Transition(CompletedScreenId, BoardScreenId, !next);
    }

    /// <summary>
    /// Method called by GameManager upon completion of a level
    /// </summary>
    public void ShowBoardInfo(bool showAd, string category, int levelNumber, Sprite icon, int numberOfLevels,
        int totalCompletedLevels, GameManager.Level level, bool fromRemind)
    {
        Util.BannerHide();

        if (!fromRemind)
        {
            UpdateDescriptionText(category, numberOfLevels, totalCompletedLevels);
        }

        ShiciView.SetActive(Util.SHICI);
        CYView.SetActive(!Util.SHICI);

        completedCategoryText.text = category;
        completedLevelText.text = string.Format("第 {0} 关", levelNumber);
        completedIconImage.sprite = icon;
        if (Util.SHICI)
        {
            author.transform.parent.DOLocalMoveY(0, 0);
            author.text = level.levelInfo.dynasty + " " + level.levelInfo.author;
            title.text = level.levelInfo.title;
            desc.text = level.levelInfo.desc;
            full.text = level.levelInfo.full;
        }
        else
        {
            for (int i = 0; i < level.levelInfo.words.Length; ++i)
            {
                ChengYuListItem item = Instantiate(cyListItemPrefab);
                item.Initialize(level.levelInfo.words[i], level.levelInfo.cy_content[i], level.levelInfo.cy_derivation[i],
                    level.levelInfo.cy_sample[i]);
                item.transform.SetParent(cyListContainer, false);
            }
        }

        if (levelNumber == numberOfLevels || fromRemind)
        {
            nextBtn.SetActive(false);
        }
        else
        {
            nextBtn.SetActive(true);
        }


        Transition(BoardScreenId, CompletedScreenId, false);
        Singleton<AdsManager>.instance.numberOfPlayToShowInterstitial = 4;
        Singleton<AdsManager>.instance.ShowAds();
    }

    public void UpdateDescriptionText(string category, int numberOfLevels, int totalCompletedLevels)
    {
        categoryListItems[category].UpdateDescriptionText(numberOfLevels, totalCompletedLevels);
    }

    public void UpdateGameUI(string category, int levelNumber, Sprite icon)
    {
        topBarCategoryText.text = category;
        topBarLevelText.text = string.Format("第 {0} 关", levelNumber);
        topBarIconImage.sprite = icon;
    }

    public void UpdateHintText(int hints)
    {
        hintButtonText.text = string.Format("提示!\n({0})", hints);
    }

    /// <summary>
    /// Handler for Back Button click event of the LetterBoard screen
    /// </summary>
    public void OnGameScreenBackButtonClicked()
    {
        soundManager.PlaySoundBtn();
        SingletonComponent<GameManager>.Instance.ScaleOutTiles();
        Invoke("GameBack",0.7f);
    }

    void GameBack()
    {
        InitializeLevel(SingletonComponent<GameManager>.Instance.activeLevel.category);
        Transition(BoardScreenId, LevelListScreenId, true);
        tuijianManager.SetTopViewToLevel();
    }

    /// <summary>
    /// Handler for Back Button click event of the LevelList screen
    /// </summary>
    public void OnLevelScreenBackButtonClicked()
    {
        soundManager.PlaySoundBtn();
        
        Invoke("LevelBack", 0.7f);
    }

    void LevelBack()
    {
        Transition(LevelListScreenId, CategoryListScreenId, true);
        tuijianManager.SetTopViewToCategory();
    }

    /// <summary>
    /// Handler for the Back Button click event of the WordScreen 
    /// </summary>
    public void OnWordBackButtonClicked()
    {
        soundManager.PlaySoundBtn();
        Util.BannerHide();
        
        // for forming word mode change to MainGame Menu
        Fader.Instance.FadeIn(1f).Pause(1f).LoadLevel("MathGame").FadeOut(0f);
    }

    /// <summary>
    /// This method handles the screens transition from one screen to another
    /// </summary>
    /// <param name="fromScreenId">the id of the screen currently showing. Ids can be any string i.e "game", "index" etc. The id is used to look up the current screen in the "screens" list </param>
    /// <param name="toScreenId">the id of the screen that is to be shown</param>
    /// <param name="fromLeft">if true, this function animates the screen with leftward motion. Other wise it animates the screen with rightward motion</param>
    public bool Transition(string fromScreenId, string toScreenId, bool fromLeft)
    {
        if (transitioning)
        {
            return false;
        }

        transitioning = true;

        // find out the current screen and the screen to transition to
        Screen currentScreen = GetScreen(fromScreenId);
        Screen nextScreen = GetScreen(toScreenId);

        if (currentScreen == null || nextScreen == null)
        {
            Debug.LogError("One of the screen ids doesnt exist");
            return false;
        }

        float screenDirection = (fromLeft) ? -1.0f : 1.0f;
        float startPositionX = 0;
        float endPositionX = -currentScreen.screenRect.rect.width * screenDirection;
        float nextEndPositionX = nextScreen.screenRect.rect.width * screenDirection;
        float nextStartPositionX = 0;

        Tween nextScreenTween = Tween.PositionX(nextScreen.screenRect, Tween.TweenStyle.EaseOut, nextEndPositionX,
            nextStartPositionX, screenTransitionSpeed);
        Tween inScreenTween = Tween.PositionX(currentScreen.screenRect, Tween.TweenStyle.EaseOut, startPositionX,
            endPositionX, screenTransitionSpeed);

        nextScreenTween.SetUseRectTransform(true);
        inScreenTween.SetUseRectTransform(true);
        inScreenTween.SetFinishCallback(OnTweenOutFinished);

        // slide in/out
        nextScreen.screenRect.anchoredPosition = new Vector2(nextEndPositionX, nextScreen.screenRect.anchoredPosition.y);
        nextScreen.screenRect.gameObject.SetActive(true);
        // setup the position and enable any game World objects associated with the screen we are transitioning to
        float nextWorldScreenStart = fromLeft ? -Utilities.WorldWidth : Utilities.WorldWidth;
        for (int i = 0; i < nextScreen.worldObjects.Count; i++)
        {
            Tween.PositionX(nextScreen.worldObjects[i].transform, Tween.TweenStyle.EaseOut, nextWorldScreenStart, 0.0f,
                screenTransitionSpeed);
            nextScreen.worldObjects[i].transform.position = new Vector3(nextWorldScreenStart,
                nextScreen.worldObjects[i].transform.position.y, nextScreen.worldObjects[i].transform.position.z);
            nextScreen.worldObjects[i].SetActive(true);
        }

        // setup the start position and transition any game World objects associated with the current screen
        for (int i = 0; i < currentScreen.worldObjects.Count; i++)
        {
            Tween.PositionX(currentScreen.worldObjects[i].transform, Tween.TweenStyle.EaseOut, 0.0f,
                    -nextWorldScreenStart, screenTransitionSpeed)
                .SetFinishCallback(OnTweenOutFinished);
        }

        return true;
    }

    /// <summary>
    /// Tween finish callback that gets called whenever a tween transition finishes
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="bundleObjects"></param>
    private void OnTweenOutFinished(GameObject obj, object[] bundleObjects)
    {
        transitioning = false;
        obj.SetActive(false);
    }

    /// <summary>
    /// Get the screen corresponding to a give screen id
    /// </summary>
    /// <param name="screenId"></param>
    /// <returns></returns>
    private Screen GetScreen(string screenId)
    {
        for (int i = 0; i < screens.Count; ++i)
        {
            if (screenId == screens[i].id)
            {
                return screens[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Used to set an entire screnn to be visible or invisible
    /// </summary>
    /// <param name="screen"></param>
    /// <param name="visible"></param>
    private void SetScreenVisibility(Screen screen, bool visible)
    {
        screen.screenRect.gameObject.SetActive(visible);

        // set the visibility of all the game World objects in the screen
        for (int i = 0; i < screen.worldObjects.Count; ++i)
        {
            screen.worldObjects[i].SetActive(visible);
        }
    }

    /// <summary>
    /// Called whenever the user clicks a category from the category list screen
    /// </summary>
    /// <param name="categoryName"></param>
    private void OnCategoryItemClicked(string categoryName, bool completed)
    {
        soundManager.BtnClickNormal();
        bool locked = false;
        if (Util.SHICI)
        {
            locked = categoryName != "花" &&
                      categoryName != "雨";
        }
        else
        {
            locked = categoryName != "花" &&
                      categoryName != "树";
        }

        if (locked && !inReview && !Util.ratedAnyVersion())
        {
            Debug.Log(" === rate pop up ====");
            RateVersion();
            return;
        }

        string version = PlayerPrefs.GetString("versionnumber");
        RateBefore = string.IsNullOrEmpty(version) || !string.Equals(version, Application.version);

        if (locked && !inReview && RateBefore)
        {
            Debug.Log(" === rate again pop up ====");
            RateVersionAgain();
            return;
        }

        InitializeLevel(categoryName);
        Transition(CategoryListScreenId, LevelListScreenId, false);
        tuijianManager.SetTopViewToLevel();
    }

    /// <summary>
    /// Called whenever the user clicks a level from the level list screen
    /// </summary>
    /// <param name="categoryName"></param>
    /// <param name="level"></param>
    private void OnLevelItemClicked(string categoryName, int level, bool completed)
    {
        soundManager.BtnClickNormal();
        if (SingletonComponent<GameManager>.Instance.StartLevel(categoryName, level))
        {
            Transition(LevelListScreenId, BoardScreenId, false);
        }
    }

    /// <summary>
    /// Called by the LetterBoard whenever the selected text changes
    /// </summary>
    /// <param name="selectedWord"></param>
    private void OnSelectedWordChanged(string selectedWord)
    {
        selectedWordText.text = selectedWord.ToUpper();
        if (selectedWord != string.Empty)
        {
            soundManager.PlayDoReMi();
        }
    }

    /// <summary>
    /// This function closes the next level screen by playing a transition
    /// </summary>
    /// <param name="categoryName"></param>
    /// <returns></returns>
    private IEnumerator CloseNextLevelScreen(string categoryName)
    {
        yield return new WaitForSeconds(1.0f);
        if (!SingletonComponent<GameManager>.Instance.StartLevel(categoryName, -1))
        {
            Transition(BoardScreenId, CategoryListScreenId, true);
        }

        Tween.PositionX(transitionLevelScreen, Tween.TweenStyle.EaseIn, 0,
                transitionLevelScreen.rect.width, 500)
            .SetUseRectTransform(true);
    }
}

public class TuijianInfo
{
    public string name;
    public string description;
    public string iconLink;
    public Sprite icon;

    public string link;

    public string bundle;
}

public class TuiJian : MonoBehaviour
{
    public GameObject TopView;
    public GameObject LevelTopView;
    public RectTransform rt;
    public UnityEngine.UI.Image Icon;
    public Text Title;

    public GameObject TuijianContainer;

    public bool isReady;
    public bool inCategoryUI;

    private List<TuijianInfo> allTuijian;
    private int iconDownload;
    private int currentTuijianIndex;
    private int nextIndex;
    private bool animationStart;

    private string tuiJianUrl = "https://params.telvalia.example/tuijian/android";

    private void Start()
    {
        WWW www = new WWW(tuiJianUrl);
        StartCoroutine(WaitForRequest(www));
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            string json = www.text;
            JSONArray jsonArray = JSON.Parse(json).AsArray;
            allTuijian = new List<TuijianInfo>();
            for (int i = 0; i < jsonArray.Count; i++)
            {
                if (!string.Equals(jsonArray[i]["bundle"], Application.identifier))
                {
                    TuijianInfo tuijianInfo = new TuijianInfo();
                    tuijianInfo.name = jsonArray[i]["name"];
                    tuijianInfo.description = jsonArray[i]["desc"];
                    tuijianInfo.iconLink = jsonArray[i]["image"];
                    tuijianInfo.link = jsonArray[i]["url"];
                    allTuijian.Add(tuijianInfo);
                }
            }

            for (int i = 0; i < allTuijian.Count; i++)
            {
                Debug.Log("WWW2 link : " + allTuijian[i].iconLink);
                WWW www2 = new WWW(allTuijian[i].iconLink);
                StartCoroutine(GetIcons(www2, i));
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    IEnumerator GetIcons(WWW www, int tuijianIndex)
    {
        yield return www;

        // check for errors

        if (www.error == null)
        {
            allTuijian[tuijianIndex].icon = Sprite.Create(www.texture,
                new Rect(0f, 0f, www.texture.width, www.texture.height),
                new Vector2(0f, 0f));
            iconDownload++;
            Debug.Log("WWW get icon Ok! with name  " + allTuijian[tuijianIndex].name + " icon download " +
                      iconDownload);
            if (iconDownload == allTuijian.Count)
            {
                isReady = true;
            }
        }
        else
        {
            Debug.Log("WWW2 Error: " + www.error);
        }
    }

    private void StartAnimatin(GameObject container)
    {
        Icon.sprite = allTuijian[currentTuijianIndex].icon;
        Title.text = allTuijian[currentTuijianIndex].name;
        Sequence s = DOTween.Sequence();
        container.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 1), 0.2f, 2, 1);
        var leftShake = container.transform.DOPunchRotation(new Vector3(0f, 0f, 8f), 0.4f, 1, 1);
        var rightShake = container.transform.DOPunchRotation(new Vector3(0f, 0f, -8f), 0.4f, 1, 1);
        var deadPoint = container.transform.DOPunchRotation(new Vector3(0f, 0f, 0f), 1.5f, 1, 1);
        var deadPointAndSetIcon = container.transform.DOPunchRotation(new Vector3(0f, 0f, 0f), 1.5f, 1, 1)
            .OnComplete(() => { ChangeIconAndApp(container); });
        var textFadeOut = Title.DOFade(0, 0.4f);
        var textFadeIn = Title.DOFade(1, 0.4f);

        s.Append(leftShake);
        s.Append(rightShake);
        s.Append(deadPoint);
        s.Append(textFadeOut);
        s.Append(textFadeIn);
        s.Append(container.transform.DOPunchRotation(new Vector3(0f, 0f, 0f), 1.5f, 1, 1));
        s.Append(container.transform.DOPunchRotation(new Vector3(0f, 0f, 8f), 0.4f, 1, 1));
        s.Append(container.transform.DOPunchRotation(new Vector3(0f, 0f, -8f), 0.4f, 1, 1));
        s.Append(deadPointAndSetIcon);
        s.SetLoops(-1);
    }

    private void ChangeDesc()
    {
        if (string.Equals(Title.text, allTuijian[currentTuijianIndex].name))
        {
            Title.text = allTuijian[currentTuijianIndex].description;
        }
        else
        {
            Title.text = allTuijian[currentTuijianIndex].name;
        }
    }

    private void ChangeIconAndApp(GameObject container)
    {
        nextIndex++;
        if (nextIndex == allTuijian.Count)
        {
            nextIndex = 0;
        }

        var icon = container.transform.Find("Icon").GetComponent<Image>();
        var descText = container.transform.Find("TextContainer/DescText").GetComponent<Text>();
        icon.sprite = allTuijian[nextIndex].icon;
        descText.text = allTuijian[nextIndex].name;
        currentTuijianIndex = nextIndex;
    }

    public void ButtonClicked()
    {
        Debug.Log(" open link : " + allTuijian[currentTuijianIndex].name + " index is:" + currentTuijianIndex);
        Application.OpenURL(allTuijian[currentTuijianIndex].link);
    }

    public void SetTopViewToLevel()
    {
        TuijianContainer.transform.DOLocalMoveX(0, 0);
        TuijianContainer.transform.SetParent(LevelTopView.transform.parent);
    }

    public void SetTopViewToCategory()
    {
        TuijianContainer.transform.DOLocalMoveX(0, 0);
        TuijianContainer.transform.SetParent(TopView.transform.parent);
    }

    private void Update()
    {
        if (isReady && !animationStart)
        {
            TopView.SetActive(false);
            LevelTopView.SetActive(false);
            TuijianContainer.SetActive(true);
            Icon.sprite = allTuijian[currentTuijianIndex].icon;
            Title.text = allTuijian[currentTuijianIndex].name;
            StartAnimatin(TuijianContainer);

            animationStart = true;
        }
    }
}
