using SA.Common.Pattern;
using SimpleJSON;
using SimpleSQL;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Manages the game's events.
/// </summary>
public class GameManager : SingletonComponent<GameManager>
{
    [SerializeField]
    public SimpleSQLManager dbManager;

    [SerializeField]
    public GameObject tour;

    [SerializeField]
    public GameObject infoBtn;

    [SerializeField]
    public GameObject coinsBtn;

    [SerializeField]
    public GameObject bottomObject;

    [SerializeField]
    public WordShareManager shareManager;

    [SerializeField]
    public WordPurchaseManager purchaseManager;

    [SerializeField]
    public GameObject myParticle;

    public string LoadOriginalDataPath = "data";

    /// <summary>
    /// The board state for the current active board.
    /// </summary>
    public class BoardState
    {
        public bool poemUnlocked;
        /// <summary>
        /// The id of the WordBoard.
        /// </summary>
        public string wordBoardId;

        /// <summary>
        /// The relates to how many WordTiles are length and wide on the WordGrid. 
        /// This will always be a square.
        /// </summary>
        public int wordBoardSize;

        /// <summary>
        /// All the words that have to be found on the board.
        /// </summary>
        public string[] words;

        /// <summary>
        /// All the words that have already been found.
        /// </summary>
        public bool[] foundWords;

        /// <summary>
        /// The list of WordTileStates of the WordTiles that are part of the WordBoard.
        /// </summary>
        public TileState[] tileStates;

        /// <summary>
        /// The list of characters of the LetterTiles that are part of the WordBoard.
        /// </summary>
        public char[] tileLetters;

        /// <summary>
        /// The words that have ben shown as hints so far.
        /// </summary>
        public int nextHintIndex;

        /// <summary>
        /// The letter positions of the LetterTiles that have been shown as hints.
        /// </summary>
        public List<int[]> hintLettersShown;

        /// <summary>
        /// All possible states for a WordTile.
        /// </summary>
        public enum TileState
        {
            /// <summary>
            /// Tile has no letter and cannot be used.
            /// </summary>
            NotUsed = 0,
            /// <summary>
            /// Tile is part of a word that has been found.
            /// </summary>
            Found,
            /// <summary>
            /// Tile is part of a word that has not been found yet.
            /// </summary>
            UsedButNotFound,
        }
    }

    /// <summary>
    /// A Level is an instance of a WordBoard.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// The index of the level within a category.
        /// </summary>
        public int index;

        /// <summary>
        /// The name of the category the level is part of.
        /// </summary>
        public string category;

        /// <summary>
        /// The icon of the category the level is part of.
        /// </summary>
        public Sprite categoryIcon;

        /// <summary>
        /// The LevelInfo the level is based on.
        /// </summary>
        public LevelInfo levelInfo;

        /// <summary>
        /// Wheter the level was completed or not.
        /// </summary>
        public bool completed;

        /// <summary>
        /// Wheter the level is unlocked or not.
        /// </summary>
        public bool unlocked;
    }

    /// <summary>
    /// A reference to the script that handles drawing lines.
    /// </summary>
    [Tooltip("The GameObject from the Hierarchy that has the LetterBoard component " +
        "attached to it.")]
    [SerializeField]
    private LetterBoard letterBoard;

    /// <summary>
    /// A reference to the script that handles moving the LetterTiles to their positions.
    /// </summary>
    [Tooltip("The GameObject from the Hierarchy that has the WordGrid component " +
        "attached to it.")]
    [SerializeField]
    private WordGrid wordGrid;

    /// <summary>
    /// A reference to the script that handles the UI.
    /// </summary>
    [Tooltip("The GameObject form the Hierarchy that has the SceneUIManager component " +
        "attached to it.")]
    [SerializeField]
    private ScreenUIManager screenUIManager;

    /// <summary>
    /// A reference to the prefab from the Project folder that has the LetterTile component 
    /// attached to it.
    /// </summary>
    [Tooltip("The prefab from the Project folder that has the LetterTile component " +
        "attached to it.")]
    [SerializeField]
    private LetterTile letterTilePrefab;

    /// <summary>
    /// The number of tiles that will be shown as hints when the player starts.
    /// </summary>
    [Tooltip("The number of hints that a player gets when they first start the game.")]
    [SerializeField]
    private int startingHints;

    [Tooltip("Read all data from files ")]
    [SerializeField]
    private bool readFromFiles;

    /// <summary>
    /// All the categories that are in the game. Levels are assigned to categories.
    /// </summary>
    [Tooltip("All the categories that are in the game. Levels are assigned to categories.")]
    [SerializeField]
    private CategoryInfo[] categoryInfos;

    /// <summary>
    /// Where the WordBoard prefabs are saved at to be used later. Relative to the Resource folder.
    /// </summary>
    [Tooltip("The directory that the board data will be written to inside the Resources folder.")]
    [SerializeField]
    private string boardFilesDirectory;

    /// <summary>
    /// The current amount of hint coins the player has.
    /// </summary>
    private int currentHints;

    /// <summary>
    /// The level that is currently active.
    /// </summary>
    public Level activeLevel;

    /// <summary>
    /// The state for the board that is currently active.
    /// </summary>
    private BoardState activeBoardState;

    /// <summary>
    /// All BoardStates that are recorded. While on a board, the state of the board is
    /// recorded. That way progress kept.
    /// </summary>
    private List<BoardState> savedBoardStates;

    /// <summary>
    /// The pool that holds instances of LetterTiles, that way new ones don't need to be
    /// created constantly, so they don't have to be destroyed constantly.
    /// </summary>
    private ObjectPool letterTilePool;

    /// <summary>
    /// All levels in the game based on data from LevelInfos defined on the Unity
    /// Engine inspector.
    /// </summary>
    private Dictionary<string, List<Level>> levels;

    public static string SaveDataPath
    {
        get
        {
            return Application.persistentDataPath + "/save.dat";
        }
    }

    /// <summary>
    /// The directory where all the generated board assets are. Relative to the Resources folder.
    /// </summary>
    public string BoardFilesDirectory
    {
        get
        {
            return boardFilesDirectory;
        }
    }

    /// <summary>
    /// All categories that are in the game.
    /// </summary>
    public CategoryInfo[] CategoryInfos
    {
        get
        {
            return categoryInfos;
        }
    }

    public void TourClicked()
    {
        PlayerPrefs.SetInt(Util.FIRST_TIME, 1);
        Util.BannerHide();
        tour.SetActive(false);
        screenUIManager.soundManager.BtnClickNormal();
    }

    public void HelpBtnClicked()
    {
        Util.BannerHide();
        tour.SetActive(true);
        screenUIManager.soundManager.BtnClickNormal();
    }

    public void HelpCloseBtnClicked()
    {
        PlayerPrefs.SetInt(Util.FIRST_TIME, 1);
        tour.SetActive(false);
        Util.BannerShow();
        screenUIManager.soundManager.BtnClickNormal();
    }

    public void ScaleOutTiles()
    {
        letterBoard.LetterTilesZoom(0);
    }

    private void SetupFromFile()
    {
        if (Util.SHICI)
        {
            SetupForShi();
        }
        else
        {
            SetupForCY();
        }
    }

    private void SetupForCY()
    {
        List<Icon> iconlists = dbManager.Query<Icon>("SELECT * FROM Icons ");

        List<CategoryInfo> categoryinfos = new List<CategoryInfo>(iconlists.Count);

        foreach (Icon icon in iconlists)
        {
            string sql = "SELECT * FROM poems where pkey = ?";

            List<ChengYu> cylist = dbManager.Query<ChengYu>(sql, icon.pkey);

            string sql1 = "SELECT DISTINCT pindex FROM poems where pkey = ?";
            List<int> pindexlist = dbManager.Query<int>(sql1, icon.pkey);

            CategoryInfo categoryinfo = new CategoryInfo();
            categoryinfo.name = icon.pkey;
            categoryinfo.description = "和 " + icon.pkey + "有关的成语";
            categoryinfo.icon = Resources.Load<Sprite>("Icons/" + icon.link);
            categoryinfo.levelInfos = new LevelInfo[pindexlist.Count];
            for (int i = 0; i < pindexlist.Count; i++)
            {
                string sql2 = "SELECT * FROM poems where pkey = ?";
                sql2 += " and pindex = ";
                sql2 += pindexlist[i];
                List<ChengYu> tlist = dbManager.Query<ChengYu>(sql2, icon.pkey);

                string[] cy_words = new string[tlist.Count];
                string[] cy_contents = new string[tlist.Count];
                string[] cy_derivations = new string[tlist.Count];
                string[] cy_samples = new string[tlist.Count];

                for (int j = 0; j < tlist.Count; j++)
                {
                    ChengYu cy = tlist[j];
                    cy_words[j] = cy.words;
                    cy_contents[j] = cy.content;
                    cy_derivations[j] = cy.derivation;
                    cy_samples[j] = cy.samples;
                }

                LevelInfo levelInfo = new LevelInfo();
                levelInfo.words = cy_words;
                levelInfo.cy_content = cy_contents;
                levelInfo.cy_derivation = cy_derivations;
                levelInfo.cy_sample = cy_samples;

                categoryinfo.levelInfos[i] = levelInfo;
            }

            categoryinfos.Add(categoryinfo);
        }
        categoryInfos = categoryinfos.ToArray();
    }

    private void SetupForShi()
    {
        List<Icon> iconlists = dbManager.Query<Icon>("SELECT * FROM Icons ");

        List<CategoryInfo> categoryinfos = new List<CategoryInfo>(iconlists.Count);

        foreach (Icon icon in iconlists)
        {
            string sql = "SELECT * FROM poems where pkey = ?";

            List<Poem> poemlists = dbManager.Query<Poem>(sql, icon.pkey);

            CategoryInfo categoryinfo = new CategoryInfo();
            categoryinfo.name = icon.pkey;
            categoryinfo.description = "和 " + icon.pkey + "有关的诗词";
            categoryinfo.icon = Resources.Load<Sprite>("Icons/" + icon.link);
            categoryinfo.levelInfos = new LevelInfo[poemlists.Count];
            for (int i = 0; i < poemlists.Count; i++)
            {
                Poem poem = poemlists[i];
                LevelInfo levelInfo = new LevelInfo();
                char[] splitChars = new char[] { '#', ' ', ' ' };
                string[] words = poem.words.Trim().Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                levelInfo.words = words;
                levelInfo.author = poem.author;
                levelInfo.title = poem.title;
                levelInfo.dynasty = poem.dynasty;
                levelInfo.desc = poem.desc;
                levelInfo.full = poem.full;

                categoryinfo.levelInfos[i] = levelInfo;
            }
            categoryinfos.Add(categoryinfo);
        }
        categoryInfos = categoryinfos.ToArray();
    }

	private void Start()
	{
		Debug.Log(" Application directory is "  +Application.persistentDataPath);

        SetupFromFile();

		savedBoardStates = new List<BoardState>();

        letterTilePool = new ObjectPool(letterTilePrefab.gameObject, 16, transform);

		// Setup all the levels.
		levels = new Dictionary<string, List<Level>>();
		for(int c = 0; c < categoryInfos.Length; c++)
		{
			string categoryName = categoryInfos[c].name;
			LevelInfo[] levelInfos = categoryInfos[c].levelInfos;
			if(levels.ContainsKey(categoryName))
			{
				Debug.LogWarning("There is more than one CategoryInfo with the same name: "
					+ categoryName + ", they will be merged.");
			}
			else
			{
				levels.Add(categoryName, new List<Level>());
			}
			for(int l = 0; l < levelInfos.Length; l++)
			{
				Level level = new Level();
				level.index = levels[categoryName].Count;
				level.category = categoryName;
				level.categoryIcon = categoryInfos[c].icon;
				level.levelInfo = levelInfos[l];

				levels[categoryName].Add(level);
			}
		}

		// Load the save progress.
		if(!LoadSave())
		{
			currentHints = startingHints;
		}

        // Setup events and manager references.
        letterBoard.Initialize();
		wordGrid.Initialize();
        wordGrid.myParticle = myParticle;
        screenUIManager.Initialize(categoryInfos, activeLevel != null);

        // If there is an active level load it.
        if (activeLevel != null && activeLevel.completed)
        {
            StartNextLevel();
        }
        else if (activeLevel != null && activeBoardState != null)
        {
            SetupActiveBoard();
        }
        for (int cateindex = 0; cateindex < categoryInfos.Length; cateindex++)
        {
            string categoryName = categoryInfos[cateindex].name;
            int completedLevels = GetCompletedLevels(levels[categoryName]);
            screenUIManager.UpdateDescriptionText(categoryName, levels[categoryName].Count, completedLevels);
        }

        letterBoard.OnWordFound += OnWordFound;
        screenUIManager.UpdateHintText(currentHints);

        shareManager.GameAdHandler();
        ShowTour();
    }

    public void ShowTour()
    {
        if (Util.FirstTime())
        {
            tour.SetActive(true);
            Util.BannerHide();
            Debug.Log(" tour  set true ");
        }
        else
        {
            Util.BannerShow();
            tour.SetActive(false);
            Debug.Log(" tour  set false ");
        }

    }
    //new method for displaying next level info
    public void ClickNextLevel(bool next)
    {
        screenUIManager.HideInfo(next);
    }

    /// <summary>
    /// Starts the next level either in the same category or in the next category.
    /// Returns false if there was no active level, or if there was no next level.
    /// </summary>
    /// <returns>Whether it successfully started the next level or not.</returns>
    public bool StartNextLevel()
    {
        if(activeLevel == null)
        {
            Debug.LogError("[GameManager] StartNextLevel was called while there was no activeLevel.");
            return false;
        }

        Level nextLevel = GetNextLevel(activeLevel.category, activeLevel.index);
        if(nextLevel != null)
        {
            StartLevel(nextLevel);
        }
        else
        {
            activeLevel = null;
        }
        return nextLevel != null;
    }

    /// <summary>
    /// Starts a level at a given category and the index of it. Returns false if the level 
    /// doesn't exist.
    /// </summary>
    /// <param name="category">The category the level is in.</param>
    /// <param name="levelInt">The level index.</param>
    /// <returns>Whether it successfully started the level or not.</returns>
    public bool StartLevel(string category, int levelInt)
    {
        if(!levels.ContainsKey(category))
        {
            Debug.LogErrorFormat(
                "[GameManager] Could not start a new level because the category \"{0}\" does not exist.",
                category);
            return false;
        }
        Level level;
        if (levelInt == -1)
        {
            level = GetNextLevel(category, levelInt);
        }
        else { 
            level = levels[category][levelInt];
        }
        if(level != null)
        {
            StartLevel(level);
        }
        return level != null;
    }


    /// <summary>
    /// Displays a hint in the form of a LetterTile on the LetterBoard.
    /// </summary>
    public void DisplayNextHint()
    {
        screenUIManager.soundManager.BtnClickNormal();
        // Only show a hint if there is an active level, if there are still hints and the player
        // didn't run out of hints.
        if(activeBoardState != null && currentHints > 0)
        {
            int positionX;
            int positionY;
            bool success = wordGrid.DisplayNextHint(ref activeBoardState.nextHintIndex, out positionX,
                out positionY);
            if(success)
            {
                currentHints -= 1;
                screenUIManager.UpdateHintText(currentHints);
                activeBoardState.hintLettersShown.Add(new[] { positionX, positionY });
                Save();
            }
        }
        else
        {
            purchaseManager.show(true);
        }
    }

    /// <summary>
    /// Restarts the WordBoard.
    /// </summary>
    public void RestartBoard()
    {
        screenUIManager.soundManager.BtnClickNormal();
        // Only restart if there is an active board state.
        if(activeBoardState != null)
        {
            for(int f = 0; f < activeBoardState.foundWords.Length; f++)
            {
                activeBoardState.foundWords[f] = false;
            }

            for(int i = 0; i < activeBoardState.tileStates.Length; i++)
            {
                activeBoardState.tileStates[i] = activeBoardState.tileLetters[i] == '\0' ? 
                    BoardState.TileState.NotUsed : BoardState.TileState.UsedButNotFound;
            }
            Save();
            SetupActiveBoard();
        }
    }

    public void AddHint()
    {
        AddHintsAndSave(10);
        currentHints += 1;
        screenUIManager.UpdateHintText(currentHints);
        Save();
    }

    /// <summary>
    /// Returns an instance of a LetterTile from the LetterTile pool. 
    /// </summary>
    /// <param name="hintTile"></param>
    /// <returns>A pooled instance of the LetterTile script.</returns>
    public LetterTile GetLetterTileInstance(bool hintTile = false)
    {
        return letterTilePool.GetObject().GetComponent<LetterTile>();
    }

    /// <summary>
    /// Initializes and sets up a level.
    /// </summary>
    /// <param name="level">The level to setup.</param>
    private void StartLevel(Level level)
    {
        string id = Utilities.FormatBoardId(level.category, level.index);
        WordBoard wordBoard = BoardSave.Instance.LoadWordBoard(boardFilesDirectory, id);
        if(wordBoard == null)
        {
            Debug.LogError("Could not load WordBoard with the boardId: " + id);
            return;
        }
        activeLevel = level;

        // Check if the level has been played already and has progress saved in it.
        activeBoardState = GetSavedBoardState(level);
        if(activeBoardState == null)
        {
            activeBoardState = CreateNewBoardState(wordBoard);
            savedBoardStates.Add(activeBoardState);
        }
        Save();
        SetupActiveBoard();

        if (level.completed)
        {
            infoBtn.SetActive(true);
            coinsBtn.SetActive(false);
        }else
        {
            infoBtn.SetActive(false);
            coinsBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Called when the current board is complete.
    /// </summary>
    private void BoardComplete()
    {
        activeLevel.completed = true;
        activeBoardState = null;
        savedBoardStates.Remove(GetSavedBoardState(activeLevel));
        Save();

        string category = activeLevel.category;
        int completedLevels = GetCompletedLevels(levels[category]);
        // Alert that there was a level up after a slight delay so it does not interfere with the
        // last word found animation.
        screenUIManager.soundManager.PlaySoundLevelUp();
        Level infolevel = levels[category][activeLevel.index];
        screenUIManager.ShowBoardInfo(true, category, activeLevel.index + 1, activeLevel.categoryIcon,
            levels[category].Count, completedLevels, infolevel, false);

        int topLevel = PlayerPrefs.GetInt("toplevel");
        topLevel++;
        PlayerPrefs.SetInt("toplevel", topLevel);

        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("toplevel", topLevel);
    }
   
    public void ShowAllPoems()
    {
        //added to show poem info as well.
        if(activeLevel.completed || activeBoardState.poemUnlocked)
        {
            Debug.Log(" Active level unlocked !");
            ShowPoemInfo();
            return;
        }

        screenUIManager.soundManager.BtnClickNormal();
        var myAlert = EasyMobile.MobileNativeUI.ShowTwoButtonAlert("解锁整首", "您愿意用五个线索解锁全部吗？", "解锁", "算了");

        // Check if alert instance successfully created
        if (myAlert != null)
        {
            // Register to receive the method to execute when the alert is dismissed
            myAlert.OnComplete += OnUnlockPoemsAlertCompleteHandler;
        }
    }

    private void ShowPoemInfo()
    {
        string category = activeLevel.category;
        int completedLevels = GetCompletedLevels(levels[category]);
        Level infolevel = levels[category][activeLevel.index];
        screenUIManager.ShowBoardInfo(false, category, activeLevel.index + 1, activeLevel.categoryIcon, 
                        levels[category].Count, completedLevels, infolevel, true);
    }

    private void OnUnlockPoemsAlertCompleteHandler(int buttonIndex)
    { 
        switch (buttonIndex)
        {
            case 0:
                if (currentHints < 5)
                {
                    purchaseManager.show(true);
                }
                else
                {
                    currentHints -= 5;
                    screenUIManager.UpdateHintText(currentHints);
                    activeBoardState.poemUnlocked = true;
                    ShowPoemInfo();
                    Save();
                }
                break;
            case 1:
                break;
            default:
                break;
        }
    }

    void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        if (res.IsSucceeded)
        {
            UM_Score userScore = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);

            Debug.Log("Score submitted, new player high score: " + userScore.LongScore);
        }
        else
        {
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }

    /// <summary>
    /// Called when a word is discovered by the player. By using an action these setup steps can
    /// be called outside of the LetterBoard script while still referencing the right data.
    /// </summary>
    /// <param name="word">The word that was discovered.</param>
    /// <param name="letterTile">The LetterTiles that were used to find the word.</param>
    /// <param name="foundAllWords">Whether all the words were found or not.</param>
    private void OnWordFound(string word, List<LetterTile> letterTile, bool foundAllWords)
    {
        for (int i = 0; i < letterTile.Count; i++)
        {
            activeBoardState.tileStates[letterTile[i].TileIndex]= BoardState.TileState.Found;
        }

        for(int w = 0; w < activeBoardState.words.Length; w ++)
        {
            if(word == activeBoardState.words[w])
            {
                activeBoardState.foundWords[w] = true;
            }
        }

        screenUIManager.soundManager.PlaySoundGood();
        Save();
        if (foundAllWords)
        {
            wordGrid.FoundWord(word, letterTile, (GameObject obj, object[] objs) =>
            {
                BoardComplete();
            });
        }
        else {
            wordGrid.FoundWord(word, letterTile);
        }

        // Check if the board can be played
        if (!CheckBoard())
        {
            // The player does not need to find all the words which can block 
            // progress, this is annoying but ok for now.
            EasyMobile.MobileNativeUI.Alert("再想想",
                "似乎没法进行下去了，重置后再换种连法吧", "OK");
        }
    }

    private bool CheckBoard()
    {
        if (activeBoardState == null)
        {
            return true; // There is no active board;
            
        }
        for(int w = 0; w < activeBoardState.words.Length; w ++)
        {
            if(activeBoardState.foundWords[w])
            {
                continue;
            }
            bool[] used = new bool[activeBoardState.tileLetters.Length];
            bool wordFound = false;

            // Go through all the tiles.
            for(int i = 0; i < activeBoardState.tileLetters.Length; i ++)
            {
                // If the tile is eligible to start a word and the letter matches the first word of
                // the letter we can move on.
                if(activeBoardState.tileStates[i] == BoardState.TileState.UsedButNotFound &&
                   activeBoardState.words[w][0] == activeBoardState.tileLetters[i])
                {
                    // This is the format for recursive functions, the first if checks for the end,
                    // after a certain condition this function will just end up calling itself so that
                    // it can loop through all tiles.
                    if(CheckForWord(used, activeBoardState.words[w].Remove(0, 1), i))
                    {
                        wordFound = true;
                        break;
                    }
                }
            }
            // If this word cannot be connected we have reached a block state.
            if(!wordFound)
            {
                return false;
            }
        }
        return true;
    }

    private bool CheckForWord(bool[] used, string word, int fromIndex)
    {
        // If there is no word found we are good.
        if(string.IsNullOrEmpty(word))
        {
            return true;
        }
        // Mark the current tile as used.
        used[fromIndex] = true;
        // Calculate a box that will include all the surrounding tiles.
        int startRow = Mathf.FloorToInt(fromIndex / activeBoardState.wordBoardSize) - 1;
        int startColumn = fromIndex % activeBoardState.wordBoardSize - 1;
        int endRow = startRow + 3;
        int endColumn = startColumn + 3;
        // Clamp it to not go outside the range of the board.
        startRow = startRow < 0 ? 0 : startRow;
        startColumn = startColumn < 0 ? 0 : startColumn;
        endRow = endRow > activeBoardState.wordBoardSize ? activeBoardState.wordBoardSize : endRow;
        endColumn = endColumn > activeBoardState.wordBoardSize ? activeBoardState.wordBoardSize : endColumn;
        // Check through all the tiles like 2D array even though they are saved in one.
        for(int r = startRow; r < endRow; r ++)
        {
            for(int c = startColumn; c < endColumn; c ++)
            {
                // The actual tile index in the array.
                int tileIndex = r * activeBoardState.wordBoardSize + c;
                if(activeBoardState.tileStates[tileIndex] == BoardState.TileState.UsedButNotFound &&
                   word[0] == activeBoardState.tileLetters[tileIndex] && !used[tileIndex] &&
                   CheckForWord(used, word.Remove(0, 1), tileIndex))
                {
                    return true;
                }
            }
        }
        // Only mark the current tile as not used if the there are no available tiles.
        used[fromIndex] = false;
        return false;
    }

    /// <summary>
    /// Initializes the objects on the screen when switching to the new active board.
    /// </summary>
    private void SetupActiveBoard()
    {
        if(activeBoardState == null)
        {
            Debug.LogError("[GameManager] No activeBoardState when SetupActiveBoard was called.");
            return;
        }
        screenUIManager.UpdateGameUI(activeLevel.category, activeLevel.index + 1, activeLevel.categoryIcon);
        bottomObject.SetActive(true);
        letterBoard.Setup(activeBoardState);
        wordGrid.Setup(activeBoardState);

        string pushWords = string.Empty;
        for(int w = 0; w < letterBoard.currentWords.Count; w ++)
        {
            pushWords += letterBoard.currentWords[w]+ " ";
        }

        PushManager.AddLocalPush(pushWords);
    }

    private Level GetNextLevel(string category, int levelIndex)
    {
        for(int l = levelIndex + 1; ; l ++)
        {
            // go to the next category.
            if(l >= levels[category].Count)
            {
                l = -1;
                category = GetNextCategory(category);
                if(string.IsNullOrEmpty(category))
                {
                    break;
                }
            }
            // Level has not been completed yet
            else if(!levels[category][l].completed)
            {
                return levels[category][l];
            }
        }
        return null;
    }

    private string GetNextCategory(string category)
    {
        for(int c = 0; c < categoryInfos.Length; c ++)
        {
            if(category == categoryInfos[c].name)
            {
                if(c + 1 < categoryInfos.Length)
                {
                    return categoryInfos[c + 1].name;
                }
                else
                {
                    break;
                }
            }
        }
        return null;
    }

    private int GetCompletedLevels(List<Level> slevels)
    {
        int completedLevels = 0;
        for(int i = 0; i < slevels.Count; i ++)
        {
            completedLevels += slevels[i].completed ? 1 : 0;
        }
        return completedLevels;
    }

    private BoardState CreateNewBoardState(WordBoard wordBoard)
    {
        BoardState boardState = new BoardState();
        boardState.wordBoardId = wordBoard.id;
        boardState.wordBoardSize = wordBoard.size;
        boardState.words = wordBoard.words;
        boardState.nextHintIndex = 0;
		boardState.foundWords = new bool[wordBoard.words.Length];

        boardState.tileLetters = new char[wordBoard.wordTiles.Length];
        boardState.tileStates = new BoardState.TileState[wordBoard.wordTiles.Length];
        boardState.hintLettersShown = new List<int[]>();

        for(int t = 0; t < boardState.tileStates.Length; t ++)
        {
            boardState.tileLetters[t] = wordBoard.wordTiles[t].hasLetter ? 
                wordBoard.wordTiles[t].letter : '\0';
            boardState.tileStates[t] = wordBoard.wordTiles[t].hasLetter ?
                BoardState.TileState.UsedButNotFound : BoardState.TileState.NotUsed;
        }
        return boardState;
    }

    private BoardState GetSavedBoardState(Level level)
    {
        string levelId = Utilities.FormatBoardId(level.category, level.index);
        for(int i = 0; i < savedBoardStates.Count; i ++)
        {
            if(levelId == savedBoardStates[i].wordBoardId)
            {
                return savedBoardStates[i];
            }
        }
        return null;
    }

    public Sprite GetCategoryIcon(string categoryName)
    {
        for(int c = 0; c < CategoryInfos .Length; c ++)
        {
            if(categoryName.Equals(CategoryInfos [c].name))
            {
                return CategoryInfos[c].icon;
            }
        }
        return null;
    }

    public string GetCategoryDesc(string categoryName)
    {
        for (int c = 0; c < CategoryInfos.Length; c++)
        {
            if (categoryName.Equals(CategoryInfos[c].name))
            {
                return CategoryInfos[c].description;
            }
        }
        return string.Empty;
    }

    public int GetAllLevelCount(string categoryName)
    {
        return levels[categoryName].Count;
    }

    public int GetCompletLeveCount(string categoryName)
    {
        return GetCompletedLevels(levels[categoryName])-1;
    }

    public string GetLevelWord(string category, int level)
    {
        for (int c = 0; c < CategoryInfos.Length; c++)
        {
            if (category.Equals(CategoryInfos[c].name))
            {
                string words = string.Empty;
                for (int l = 0; l < CategoryInfos[c].levelInfos[level].words.Length; l++)
                {
                    words += CategoryInfos[c].levelInfos[level].words[l]+" ";
                }
                return words;
            }
        }
        return null;
    }

    public void ShowLevelInfo()
    {
        string category = activeLevel.category;
        int completedLevels = GetCompletedLevels(levels[category]);
        screenUIManager.soundManager.PlaySoundBtn();
        Level infolevel = levels[category][activeLevel.index];
        screenUIManager.ShowBoardInfo(false, category, activeLevel.index + 1, activeLevel.categoryIcon,
            levels[category].Count, completedLevels, infolevel, false);
    }

    public void AddHintsAndSave(int hints)
    {
        currentHints = currentHints+hints;
        Save();
        screenUIManager.UpdateHintText(currentHints);
    }

    /// <summary>
    /// Saves all the data to the SaveDataPath.
    /// </summary>
    private void Save()
    {
        Dictionary<string, object> gameDataJson = new Dictionary<string, object>();
        gameDataJson.Add("currentHints", currentHints);
        gameDataJson.Add("activeLevelCategory", activeLevel == null ? string.Empty : activeLevel.category);
        gameDataJson.Add("activeLevelIndex", activeLevel == null ? -1 : activeLevel.index);

        // Used for saving all the board states.
        List<object> savedBoardStatesJson = new List<object>();
        for(int b = 0; b < savedBoardStates.Count; b ++)
        {
            savedBoardStatesJson.Add(ConvertBoardStateToJson(savedBoardStates[b]));
        }

        gameDataJson.Add("savedBoardStates", savedBoardStatesJson);

        // Save completed levels using PlayerRef History way

        SaveLevel();

        File.WriteAllText(SaveDataPath, Utilities.ConvertToJsonString(gameDataJson));
    }

    private void SaveLevel()
    {
        if (activeLevel == null)
        {
            return;
        }
        int topLevel = PlayerPrefs.GetInt(activeLevel.category, -1);
        if (activeLevel.index > topLevel && activeLevel.completed)
        {
            PlayerPrefs.SetInt(activeLevel.category, activeLevel.index);
            PlayerPrefs.Save();
        }
    }


    private void UpdateLevelRecordMethod() {
        
        if (Util.IsUpdatedLevelRecordMethod())
        {
            return;
        }

        if (File.Exists(SaveDataPath))
        {
            string saveData = File.ReadAllText(SaveDataPath);
            JSONNode parsedData = JSON.Parse(saveData);
            JSONArray completedLevelData = parsedData["completedLevels"].AsArray;

            for (int i = 0; i < completedLevelData.Count; i++)
            {
                string[] levelData = completedLevelData[i].Value.Split(';');
                string categoryName = levelData[0];
                int lastCompletedIndex = Convert.ToInt32(levelData[1]);

                int oldLastCompletedIndex = PlayerPrefs.GetInt(categoryName, -1);
                if (lastCompletedIndex > oldLastCompletedIndex)
                {
                    PlayerPrefs.SetInt(categoryName, lastCompletedIndex);
                }
                PlayerPrefs.Save();
            }
        }
        PlayerPrefs.SetInt(Util.LevelRecordedUpdateKey, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Loads all the data stored in the save file.
    /// </summary>
    /// <returns>Whether a save existed that was loaded or not.</returns>
    private bool LoadSave()
    {
        Debug.Log(" SaveDataPath is :" + SaveDataPath);

        if(File.Exists(SaveDataPath))
        {
			string saveData = File.ReadAllText(SaveDataPath);
			JSONNode parsedData = JSON.Parse(saveData);

			Debug.Log(" Save Data is : " + saveData);

            currentHints = parsedData["currentHints"].AsInt;

            JSONArray savedStatesData = parsedData["savedBoardStates"].AsArray;
            savedBoardStates = new List<BoardState>(savedStatesData.Count);
            for(int b = 0; b < savedStatesData.Count; b ++)
            {
                savedBoardStates.Add(CreateBoardStateFromJson(savedStatesData[b]));
            }

            string activeLevelCategory = parsedData["activeLevelCategory"].Value;
            int activeLevelIndex = parsedData["activeLevelIndex"].AsInt;
            if(levels.ContainsKey(activeLevelCategory) && activeLevelIndex < levels[activeLevelCategory].Count)
            {
                activeLevel = levels[activeLevelCategory][activeLevelIndex];
                activeBoardState = GetSavedBoardState(activeLevel);
            }

            UpdateLevelRecordMethod();
            
            for (int i = 0; i < categoryInfos.Length; i++)
            {
                int lastCategoryCompletedLevelIndex = PlayerPrefs.GetInt(categoryInfos[i].name, 
                    -1);
                if(levels.ContainsKey(categoryInfos[i].name)&&
                    lastCategoryCompletedLevelIndex < levels[categoryInfos[i].name].Count)
                {
                    for(int j = 0; j <= lastCategoryCompletedLevelIndex; j ++)
                    {
                        Level tLevel = levels[categoryInfos[i].name][j];
                        if (tLevel != null)
                        {
                            tLevel.completed = true;
                        }
                    }
                }
            }
			return true;
        }
        return false;
    }

    private Dictionary<string, object> ConvertBoardStateToJson(BoardState boardState)
    {
        Dictionary<string, object> boardStateJson = new Dictionary<string, object>();

        // simple parts of the data.
        boardStateJson.Add("wordBoardId", boardState.wordBoardId);
        boardStateJson.Add("wordBoardSize", boardState.wordBoardSize);
        boardStateJson.Add("nextHintIndex", boardState.nextHintIndex);
        boardStateJson.Add("poemUnlocked", boardState.poemUnlocked);

        // Save all word strings.
        List<object> words = new List<object>();
        for (int w = 0; w < boardState.words.Length; w++)
        {
            words.Add(boardState.words[w]);
        }
        boardStateJson.Add("words", words);

        // Save all done words as bool.
        List<object> foundWords = new List<object>();
        for(int w = 0; w < boardState.foundWords.Length; w ++)
        {
            foundWords.Add(boardState.foundWords[w]);
        }
        boardStateJson.Add("foundWords", foundWords);

        // Save all the WordTileStates as ints.
        List<object> tileStates = new List<object>();
        for (int t = 0; t < boardState.tileStates.Length; t++)
        {
            tileStates.Add((int)boardState.tileStates[t]);
        }
        boardStateJson.Add("tileStates", tileStates);

        // Save all the letters as a string, it could still be correctly deserialized when loading.
        List<object> tileLetters = new List<object>();
        for (int t = 0; t < boardState.tileLetters.Length; t++)
        {
            tileLetters.Add(boardState.tileLetters[t].ToString());
        }
        boardStateJson.Add("tileLetters", tileLetters);

        // Save hint letters as strings: "20,5"
        List<object> hintLettersJson = new List<object>();
        for (int h = 0; h < boardState.hintLettersShown.Count; h++)
        {
            hintLettersJson.Add(string.Format("{0},{1}", boardState.hintLettersShown[h][0],
                boardState.hintLettersShown[h][1]));
        }
        boardStateJson.Add("hintLetters", hintLettersJson);

        return boardStateJson;
    }

    private BoardState CreateBoardStateFromJson(JSONNode json)
    {
        BoardState boardState = new BoardState();

        // Load simple data.
        boardState.wordBoardId = json["wordBoardId"].Value;
        boardState.wordBoardSize = json["wordBoardSize"].AsInt;
        boardState.nextHintIndex = json["nextHintIndex"].AsInt;
        boardState.poemUnlocked = json["poemUnlocked"].AsBool;

        // Load words
        JSONArray wordsData = json["words"].AsArray;
        boardState.words = new string[wordsData.Count];
        for (int w = 0; w < wordsData.Count; w++)
        {
            boardState.words[w] = wordsData[w].Value;
        }

        // Load found words
        JSONArray foundWordsData = json["foundWords"].AsArray;
        boardState.foundWords = new bool[foundWordsData.Count];
        for(int f = 0; f < foundWordsData.Count; f ++)
        {
            boardState.foundWords[f] = foundWordsData[f].AsBool;
        }

        // Load tile states
        JSONArray tileStatesData = json["tileStates"].AsArray;
        boardState.tileStates = new BoardState.TileState[tileStatesData.Count];
        for (int t = 0; t < tileStatesData.Count; t++)
        {
            boardState.tileStates[t] = (BoardState.TileState)tileStatesData[t].AsInt;
        }

        // Load tile letters
        JSONArray tileLettersData = json["tileLetters"].AsArray;
        boardState.tileLetters = new char[tileLettersData.Count];
        for (int t = 0; t < tileLettersData.Count; t++)
        {
            boardState.tileLetters[t] = Convert.ToChar(tileLettersData[t].Value);
        }

        // Load hint letters
        JSONArray hintLettersData = json["hintLetters"].AsArray;
        boardState.hintLettersShown = new List<int[]>(hintLettersData.Count);
        for (int h = 0; h < hintLettersData.Count; h++)
        {
            string[] splitData = hintLettersData[h].Value.Split(',');
            boardState.hintLettersShown.Add(new[] 
            {
                Convert.ToInt32(splitData[0]),
                Convert.ToInt32(splitData[1])
            });
        }
        return boardState;
    }
}
