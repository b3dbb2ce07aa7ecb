/*
 * Runs one crossword level in a Unity scene. On enable it slides the menu bar down, reads the
 * level, its tiles and its words from a SimpleSQL database, builds one tile button per tile row
 * under tilePanel, fills in solved words and adds click listeners for unsolved ones. The tiles of
 * a word are found through multi-tags named after the word ID. tilesData and tileslist share
 * indices, so a tile object's index in tileslist finds its database row. A tile click selects a
 * word and shows its clue; ConfirmBtnClick checks the typed answer, writes letters, stores solved
 * words and crossing words, and unlocks or advances levels in PlayerPrefs. Coins, paid clues,
 * sharing and the banner layout go through PlayerPrefs and the other managers.
 */
using System.Collections;
using System.Collections.Generic;
using MenuBarouch;
using System;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.UI;
using AppAdvisory.SharingSystem;
using DG.Tweening;

public class CrossManager : MonoBehaviour
{

    public SimpleSQL.SimpleSQLManager dbManager;
    public RateUsManager ratesManager;
    public SoundManager soundManager;
    public ShareManager shareManager;
    /// <summary>
    /// Cached by the wordManagerAlgorithm property on first access.
    /// </summary>
    private CrosswordsAlgorithm _wordManagerAlgorithm;
    private MenuBarouch.MenuManager _menuManager;


    public GameObject tile;

    public GameObject tilePanel;

    public ParticleSystem coinsParticle;

    public GameObject myParticleSystem;
    private List<Vector2> allPostions = new List<Vector2>();
    /// <summary>
    /// Index-aligned with tilesData: createTile appends in tilesData order, so tileslist[i] is the
    /// object for tilesData[i]. ClickTile, ConfirmBtnClick and ChangeWordsColor depend on this.
    /// </summary>
    private List<GameObject> tileslist = new List<GameObject>();
    private List<SingleTile> tilesData = new List<SingleTile>();
    /// <summary>
    /// Filled in StartLevel in query order; this order decides which unsolved word
    /// SelectDefaultWord and ClickTile pick first.
    /// </summary>
    private List<SingleWord> allWords = new List<SingleWord>();

    public Button shareBtn;
    public Button clueBtn;
    public Button buyBtn;

    public GameObject cluePanel;
    public Text levelText;
    public Text coinsText;
    public InputField inputField;
    public int selectedLevel;
    public Texture2D shareImage;
    private AllLevel currentLevel;

    private int currentSelectTileIndex;
    /// <summary>
    /// Index into allWords. ClickTile leaves it at -1 when the clicked tile belongs to no unsolved
    /// word.
    /// </summary>
    private int currentSelectWordIndex;

    /// <summary>
    /// Looks up the first CrosswordsAlgorithm in the scene once, then reuses it. dbManager is
    /// assigned again on every get, so the algorithm always uses this manager's current database.
    /// </summary>
    public CrosswordsAlgorithm wordManagerAlgorithm{
        get{
            if (_wordManagerAlgorithm == null){
                _wordManagerAlgorithm = UnityEngine.Object.FindObjectOfType<CrosswordsAlgorithm>();
            }
            _wordManagerAlgorithm.dbManager = dbManager;
            return _wordManagerAlgorithm;
        }

    }

    public MenuBarouch.MenuManager menuManager{
        get{
            if (_menuManager == null){
                _menuManager = UnityEngine.Object.FindObjectOfType<MenuBarouch.MenuManager>();
            }
            return _menuManager;
        }

    }

    /// <summary>
    /// Destroys every tile object and empties all lists. It also nulls currentLevel and resets both
    /// selection indices to 0, so the caller must reload anything it needs afterwards.
    /// </summary>
    public void CleanLevel(){
        foreach(GameObject tile in tileslist){
            Destroy(tile);
        }
        tileslist.Clear();
        allPostions.Clear();
        tilesData.Clear();
        allWords.Clear();
        currentLevel = null;
        currentSelectTileIndex = 0;
        currentSelectWordIndex = 0;
    }

    public GameObject MenuBar;
    public GameObject TopReminder;

    /// <summary>
    /// Both objects move by TopReminder's height over 0.8 s and are inserted at time 0, so they
    /// move in parallel. The moves are relative, so down then up returns them to the start. For
    /// example, with a height of 120, OnEnable moves both by -120 and OnDisable moves them back by
    /// +120.
    /// </summary>
    public void MenuBarMove(bool down){
        Sequence sq = DOTween.Sequence ();
        float menuBarHeight = TopReminder.GetComponent<RectTransform>().rect.height;
        float time = 0.8f;
        if(down){
            sq.Insert (0, MenuBar.transform.DOBlendableLocalMoveBy (new Vector3 (0, -1*menuBarHeight, 0), time));
            sq.Insert (0, TopReminder.transform.DOBlendableLocalMoveBy (new Vector3 (0, -1*menuBarHeight, 0), time));
        }
        else{
            sq.Insert (0, MenuBar.transform.DOBlendableLocalMoveBy (new Vector3 (0, menuBarHeight, 0), time));
            sq.Insert (0, TopReminder.transform.DOBlendableLocalMoveBy (new Vector3 (0, menuBarHeight, 0), time));
        }
    }

    /// <summary>
    /// Each enable rebuilds the level from the database through StartLevel.
    /// </summary>
    void OnEnable(){
        UnityEngine.Application.targetFrameRate = 60;
        MenuBarMove(true);
        StartLevel ();
    }

    void OnDisable(){
        MenuBarMove(false);
    }

    /// <summary>
    /// Shows the stored coin count, which is 0 when the key is unset.
    /// </summary>
    public void setCoins(){
        coinsText.text = ""+PlayerPrefs.GetInt("coins");
    }

    public void playCoinParticles(){
        soundManager.BtnClickCoins();
        coinsParticle.Play();
    }

    public void AskFriendShare ()
    {
        // The handler is subscribed before the capture starts so that it receives this screenshot.
        VSSHARE.OnScreenshotTaken += OnScreenShotDelegate;
        VSSHARE.DOTakeScreenShot();
    }

    void OnScreenShotDelegate(Texture2D tex){
        // Unsubscribing first means one share request gives one share dialog, even if later
        // screenshots are taken. The current word's clue is passed as both text arguments.
        VSSHARE.OnScreenshotTaken -= OnScreenShotDelegate;
        SingleWord currentWord = allWords[currentSelectWordIndex];
        menuManager.ShowShare(currentWord.clue, currentWord.clue, tex);
    }

    private void StartLevel(){
        // When gift coins are granted, the coin particles play and the reward type key is set to
        // 999.
        if(Util.GetGiftCoins()){
            playCoinParticles();
            PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, 999);
        }
        UpdateMenuIcons();
        setCoins();
        Umeng.GA.StartLevel(""+selectedLevel);
        // Level 0 is treated as a first start: the current and the latest unlocked level are both
        // set to 1.
        if(selectedLevel == 0){
            PlayerPrefs.SetInt("level", 1);
            PlayerPrefs.SetInt (Util.LATEST_LEVEL_KEY, 1);
            selectedLevel = 1;
        }
        PlayerPrefs.SetInt ("level", selectedLevel);
        levelText.text =  "第"+selectedLevel+"关";
        bool found;
        string getCurrentLevelQuery = "select * from AllLevel where LevelID = ?";
        currentLevel = dbManager.QueryFirstRecord<AllLevel>(out found, getCurrentLevelQuery, selectedLevel);
        // The clue panel text is changed only when the level exists and is already marked done.
        if(found && currentLevel.done){
            cluePanel.GetComponent<Text>().text = "您已完成了本关！";
        }
        if(found){
            wordManagerAlgorithm.SetupTiledDB(currentLevel);
        }
        else{
            ratesManager.btnYes.GetComponentInChildren<Text>().text = "OK";
            ratesManager.promtTitle.text = "您已完成了所有关卡，更多关卡正在制作中，敬请期待！";
            ratesManager.YesMethod = menuManager.GoToMenu;
            ratesManager.neverText = null;
            ratesManager.laterText = null;
            ratesManager.btnNever.gameObject.SetActive(false);
            ratesManager.btnLater.gameObject.SetActive(false);
            ratesManager.PromptPopup();
        }
        // Must run before the word loop because the loop finds tiles by the tags createTile adds.
        // It also clears allWords and currentLevel, so allWords is queried again afterwards.
        SetupTiled();
        allWords = dbManager.Query<SingleWord>("select * from SingleWord where LevelID = ?", selectedLevel);
        foreach(SingleWord word in allWords){
            if(word.done){
                var allTiles = MultiTags.FindGameObjectsWithMultiTag(""+word.WordID);
                // Sorting by GridRanking puts the tiles in reading order, so the i-th tile gets
                // WordKey[i].
                var sortedTilesForWord = (from go in allTiles
                                orderby GridRanking(go.transform.localPosition)
                                select go).ToArray();
                for(int i = 0; i< sortedTilesForWord.Length;i++){
                    sortedTilesForWord[i].GetComponentInChildren<Text>().text = ""+word.WordKey[i];

                }
                // Turns the word's tiles to the solved colour, shows their letters and removes
                // their click listeners. A tile shared with an unsolved word loses its listener if
                // the solved word comes later in allWords.
                ChangeWordsColor(word, false);
            }
            else{
                AddWordListner(word);
            }
        }
        // Selects and highlights the first unsolved word, if any.
        SelectDefaultWord();
        showADReminder();
    }

    private void SetupTiled(){
        // Removes the previous level's tiles so repeated enables do not stack objects.
        CleanLevel();
        string selectWordTilesQuery = "select * from SingleTile where LevelID = ?";
        tilesData = dbManager.Query<SingleTile>(selectWordTilesQuery, selectedLevel);
        foreach(var sTile in tilesData){
            createTile(sTile);
        }
    }

    private void createTile(SingleTile sTile){
        GameObject newTile = Instantiate(tile); //instantiate a tile,save it for late use
        MultiTagsHelperMethods.AddTag(newTile, ""+sTile.word1);
        // word2 == 0 marks a tile that belongs to only one word, so no second tag is added.
        if(sTile.word2 != 0){
            MultiTagsHelperMethods.AddTag(newTile, ""+sTile.word2);
        }
        Vector2 newTilePosition = new Vector2( sTile.x, sTile.y ); //need to read the Tiles's x and y info from the database
        // The position is set while the tile has no parent. SetParent with false keeps the values,
        // so x and y become local coordinates under tilePanel.
        newTile.transform.position = newTilePosition;
        newTile.transform.localScale = new Vector3(1, 1, 1);
        newTile.transform.SetParent(tilePanel.transform,false);
        Text myText = newTile.GetComponentInChildren<Text>();
        myText.text = "";
        // Letters stay hidden until the word is solved or an answer is typed.
        myText.enabled = false;
        tileslist.Add(newTile);

    }
    private void AddWordListner(SingleWord word){
        var allTiles = MultiTags.FindGameObjectsWithMultiTag(""+word.WordID);
        for(int i = 0;i<allTiles.Length;i++){
            var tile = allTiles[i];
            // Declared inside the loop, so each lambda captures its own index.
            int tileIndexAtList = tileslist.IndexOf(tile);
            // Clears earlier listeners so a tile in two unsolved words gets only one. ClickTile
            // then works out the word itself from the tile's data.
            tile.GetComponent<Button>().onClick.RemoveAllListeners();
            tile.GetComponent<Button>().onClick.AddListener(() => ClickTile(tileIndexAtList));
        }
    }

    private void ClickTile(int tileListIndex){
        soundManager.PlaySoundBtn();
        // Stays -1 if no unsolved word contains the clicked tile.
        currentSelectWordIndex = -1;
        var selectedWord = "";

        // First resets every tile to hidden with no frame, then recolours solved words. The SUCC
        // colouring also removes those tiles' listeners.
        foreach(GameObject tile in tileslist){
            tile.transform.Find("Frame").gameObject.SetActive(false);
            ChangeTileColor(tile ,TileColor.HIDE);
        }
        foreach(SingleWord word in allWords){
            if(word.done){
                var sameWordTiles = MultiTags.FindGameObjectsWithMultiTag(""+word.WordID);
                foreach(var go in sameWordTiles){
                    ChangeTileColor(go, TileColor.SUCC);
                }
            }
        }

        SingleTile clickedTile = tilesData[tileListIndex];
        // Runs to Count inclusive. When no matching unsolved word is found, the method returns
        // here, so the clue text and currentSelectTileIndex stay as they were.
        for(int i = 0; i < allWords.Count +1; i++){
            if(i == allWords.Count){
                return;
            }
            SingleWord word = allWords[i];
            // The first unsolved word in allWords order that contains the tile wins. For a
            // crossing tile, that is the word listed first.
            if(clickedTile.word1 == word.WordID || clickedTile.word2 == word.WordID){//if the current word contains the Tile ... {
                if(!word.done){
                    // A horizontal word takes the tile's xClue and a vertical word its yClue.
                    if(word.horizontal){
                        selectedWord = clickedTile.xClue;
                    }
                    else{
                        selectedWord = clickedTile.yClue;
                    }
                    var sameWordTiles = MultiTags.FindGameObjectsWithMultiTag(""+word.WordID);
                    var sortedTilesForWord = (from go in sameWordTiles
                                    orderby GridRanking(go.transform.localPosition)
                                    select go).ToArray(); 

                    for (int j = 0; j < sortedTilesForWord.Length; j++)
                    {
                        var go = sortedTilesForWord[j];
                        ChangeTileColor(go, TileColor.CLICK);
                        
                        // Only the first tile in reading order gets the frame, marking where the
                        // word starts.
                        if (j==0) 
                        {
                            go.transform.Find("Frame").gameObject.SetActive(true);
                        }
                    }
                    currentSelectWordIndex = i;
                    break;
                }
            }
        }
        currentSelectTileIndex = tileListIndex;
        Text clueText = cluePanel.GetComponentInChildren<Text>();
        clueText.DOFade(0, .5f);
        clueText.DOFade(.2f, .5f);
        clueText.text = selectedWord;
        clueText.DOFade(1, .5f);
    }

    /// <summary>
    /// Selects the first unsolved word by clicking its first tag-found tile. If every word is done,
    /// nothing is selected.
    /// </summary>
    private void SelectDefaultWord(){
        foreach(SingleWord word in allWords){
            if(!word.done){
                var sameWordTiles = MultiTags.FindGameObjectsWithMultiTag(""+word.WordID);
                ClickTile(tileslist.IndexOf(sameWordTiles[0]));
                break;
            }
        }
    }

    /// <summary>
    /// Unlocks only when the current level is the latest unlocked one. For example, latest 5 and
    /// level 5 gives latest 6; replaying level 3 changes nothing. After one unlock the two keys
    /// differ, so repeated calls in the same level do nothing.
    /// </summary>
    private void unlockNextLevel(){
        if(PlayerPrefs.GetInt (Util.LATEST_LEVEL_KEY, 1) == PlayerPrefs.GetInt ("level"))
        {
            unlockedNextLevel = true;

            int lastLevel = PlayerPrefs.GetInt (Util.LATEST_LEVEL_KEY, 1);
            PlayerPrefs.SetInt (Util.LATEST_LEVEL_KEY, lastLevel + 1);
        }
    }

    /// <summary>
    /// Reads the level row again and saves it with done set.
    /// </summary>
    private void storeLevelDone(){
        bool found;
        AllLevel doneLevel = dbManager.QueryFirstRecord<AllLevel>(out found, "select * from AllLevel where LevelID = ?", selectedLevel);
        doneLevel.done = true;
        dbManager.UpdateTable(doneLevel);
    }

    public void ConfirmBtnClick(){
        string answerInput = inputField.text;
        inputField.text = "";
        // Needs a valid selection; the index must point into allWords.
        SingleWord selectedWord = allWords[currentSelectWordIndex];
        var allTiles = MultiTags.FindGameObjectsWithMultiTag(""+ selectedWord.WordID);
        // Reading order lines tile i up with WordKey[i] and answerInput[i].
        var sortedTilesForWord = (from go in allTiles
                                    orderby GridRanking(go.transform.position)
                                    select go).ToArray(); 
        // Only as many tiles as both the word and the input cover are written. For example, with
        // WordKey ABC and input AX, tiles 0 and 1 are written and tile 2 is untouched.
        for(int i = 0; i< Math.Min(sortedTilesForWord.Length,answerInput.Length);i++){
            sortedTilesForWord[i].transform.Find("Frame").gameObject.SetActive(false);
            // A wrong character is shown in red, in upper case. A tile already tagged done by a
            // crossing word keeps its correct letter in dark text even when the input differs
            // there. For example, ABC with input AXC gives A dark, X red, C dark.
            if (answerInput[i].CompareTo(selectedWord.WordKey[i]) != 0 && !MultiTagsHelperMethods.HasTag(sortedTilesForWord[i], "done"))
                {
                sortedTilesForWord[i].GetComponentInChildren<Text>().text = ""+char.ToUpper(answerInput[i]);
                sortedTilesForWord[i].GetComponentInChildren<Text>().color = new Color32(164, 27, 0, 255);
                }else
                {
                    sortedTilesForWord[i].GetComponentInChildren<Text>().text = "" + char.ToUpper(selectedWord.WordKey[i]);
                    sortedTilesForWord[i].GetComponentInChildren<Text>().color = new Color32(29, 49, 63, 255);
                }
            sortedTilesForWord[i].GetComponentInChildren<Text>().enabled = true;
        }

        // The answer counts if it matches WordKey exactly, or WordKeyPY after the input is
        // lowercased.
        bool writtenSimple = selectedWord.WordKey.Equals(answerInput) ;
        bool writtenPY = selectedWord.WordKeyPY.Equals(answerInput.ToLower());
        if(writtenSimple || writtenPY){
            soundManager.PlaySoundGood();
            // This loop runs over every tile and reads WordKey[i], so WordKey must be at least as
            // long as the word's tile count.
            for(int i = 0; i< sortedTilesForWord.Length;i++){
                GameObject tileGo = sortedTilesForWord[i];
                tileGo.GetComponentInChildren<Text>().text = ""+char.ToUpper(selectedWord.WordKey[i]);
                tileGo.GetComponentInChildren<Text>().color = new Color32(29, 49, 63, 255);
                ChangeTileColor(tileGo, TileColor.SUCC);
                // The done tag keeps these letters from being overwritten by later wrong answers
                // on crossing words.
                MultiTagsHelperMethods.AddTag(tileGo, "done");
            }
            PlayParticle(""+selectedWord.WordID);
            selectedWord.done = true;
            dbManager.UpdateTable(selectedWord);
            int wordCounts = 0;
            foreach(SingleWord word in allWords)
            {
                if(word.done)
                {
                    wordCounts += 1;
                }
            }
            // Decimal division rounded to two places. 3 of 5 gives 0.60 and unlocks; 5 of 9 gives
            // 0.56 and does not.
            if(Math.Round((decimal)wordCounts/(decimal)allWords.Count,2) >= .6M)
            {
                unlockNextLevel ();
            }
            // With every word solved, the next-level query only sets nextLevelExists. The level is
            // then stored as done, "level" goes up by one and the latest level is raised if lower.
            // The success screen opens after a delay, and the return skips the crossing check.
            if(wordCounts == allWords.Count){//if all word complete, next level
                bool nextLevelExists;
                             
                string nexLevelQuery = "select * from AllLevel where LevelID = ?";
                dbManager.QueryFirstRecord<AllLevel>(out nextLevelExists, nexLevelQuery, selectedLevel + 1);

                storeLevelDone();
                int level = PlayerPrefs.GetInt("level") + 1;
                PlayerPrefs.SetInt("level", level);
                // If unlockNextLevel already raised the latest level to this value, the comparison
                // is false and the value is not raised twice.
                if (level > PlayerPrefs.GetInt(Util.LATEST_LEVEL_KEY))
                {
                    PlayerPrefs.SetInt(Util.LATEST_LEVEL_KEY, level);
                }
                StartCoroutine(delay(nextLevelExists));
                return;
            }

            foreach(var go in sortedTilesForWord){
                //check the tile we just touched
                int goIndex = tileslist.IndexOf(go);
                SingleTile tileSingle = tilesData[goIndex];

                // Only tiles shared by two words can finish the other word as a side effect.
                if(tileSingle.word1 != 0 && tileSingle.word2 != 0){

                    //might have gotten crossword
                    int secondWordID;
                    if(tileSingle.word1 == selectedWord.WordID){
                        secondWordID = tileSingle.word2;
                    }else{
                        secondWordID = tileSingle.word1;
                    }
                    var allTiles2 = MultiTags.FindGameObjectsWithMultiTag(secondWordID+"");
                    // The crossing word's letters are rebuilt from its tiles' current text in
                    // reading order. Tiles with empty text make the string shorter, so it cannot
                    // match.
                    var sortedTilesForWord2 = (from go2 in allTiles2
                                            orderby GridRanking(go2.transform.position)
                                            select go2).ToArray();
                    string myWordGroup = "";
                    foreach(GameObject go2 in sortedTilesForWord2){
                        myWordGroup += go2.GetComponentInChildren<Text>().text;
                    }
                    foreach(SingleWord sWord in allWords){
                        if(sWord.WordID == secondWordID){
                            if(myWordGroup.Equals(sWord.WordKey) && !sWord.done){
                                PlayParticle(""+sWord.WordID);
                                // The crossing word is stored as done here. Its tiles are
                                // recoloured later by the ClickTile call that SelectDefaultWord
                                // makes.
                                sWord.done = true;
                                dbManager.UpdateTable(sWord);
                                
                                int wordCounts2 = 0;
                                foreach(SingleWord word in allWords){
                                    if(word.done){
                                        wordCounts2 += 1;
                                    }
                                }
                                if(Math.Round((decimal)wordCounts2/(decimal)allWords.Count,2) >= .6M)
                                {
                                    unlockNextLevel ();
                                }
                                // Same completion steps as above, but without a return, so the
                                // loop and SelectDefaultWord still run.
                                if(wordCounts2 == allWords.Count){//if all word complete, next level
                                    bool nextLevelExists;
                             
                                    string nexLevelQuery = "select * from AllLevel where LevelID = ?";
                                    dbManager.QueryFirstRecord<AllLevel>(out nextLevelExists, nexLevelQuery, selectedLevel + 1);

                                    storeLevelDone();
                                    int level = PlayerPrefs.GetInt("level") + 1;
                                    PlayerPrefs.SetInt("level", level);
                                    if (level > PlayerPrefs.GetInt(Util.LATEST_LEVEL_KEY))
                                    {
                                        PlayerPrefs.SetInt(Util.LATEST_LEVEL_KEY, level);
                                    }
                                    StartCoroutine(delay(nextLevelExists));
                                }
                            }
                            // Word IDs are looked up one at a time, so the search stops at the
                            // first match.
                            break;
                        }
                    }
                }
            }
            // Moves the selection to the next unsolved word and refreshes all tile colours.
            SelectDefaultWord();
        }
        else{
            soundManager.PlaySoundFalse();
        }
        
    }

    /// <summary>
    /// Ranks tiles by x minus y, which orders a straight word left to right or top to bottom.
    /// Horizontal tiles at x 0, 100, 200 with y 0 rank 0, 100, 200. Vertical tiles at y 0, -100,
    /// -200 with x 0 also rank 0, 100, 200.
    /// </summary>
    private float GridRanking(Vector3 Pos){
            return (Pos.x+Pos.y*-1);
        }

    private void ChangeWordsColor(SingleWord word, bool shouldPlayParticle){
        // Finds the word's tiles through the tilesData rows instead of tags, relying on the shared
        // indices.
        for (int itr=0; itr < tilesData.Count; itr++) {
            SingleTile tileSingle = tilesData[itr];
            if(tileSingle.word1 == word.WordID || tileSingle.word2 == word.WordID){
                ChangeTileColor(tileslist[itr], TileColor.SUCC);
            }
        }
        if (shouldPlayParticle) PlayParticle(""+word.WordID);
    }

    private void ChangeTileColor(GameObject tile, TileColor tileColor){
        switch (tileColor){
            // HIDE and SUCC set the colour at once. CLICK and WRONG tween to the same orange over
            // 0.5 s.
            case TileColor.HIDE:
                tile.GetComponent<Image>().color = new Color32(92, 97, 96, 240);
                break;
            case TileColor.CLICK:
                tile.GetComponent<Image>().DOColor(new Color32(225, 146, 26, 240), .5f).SetEase(Ease.InOutCubic);
                break;
            case TileColor.WRONG:
                tile.GetComponent<Image>().DOColor(new Color32(225, 146, 26, 240), .5f).SetEase(Ease.InOutCubic);
                break;
            case TileColor.SUCC:
                tile.GetComponent<Image>().color = new Color32(241,228,206, 240);
                tile.GetComponentInChildren<Text>().enabled = true;
                // Removing listeners makes solved tiles stop responding to clicks.
                tile.GetComponent<Button>().onClick.RemoveAllListeners();
                break;
        }
    }

    public void PlayParticle(string objectTag){
        List<GameObject> particles = new List<GameObject>();
        
        // Reading order makes the sparkles run along the word.
        var allTiles = MultiTags.FindGameObjectsWithMultiTag(objectTag);
        var sortedTiles = (from go in allTiles
                                orderby GridRanking(go.transform.position)
                                select go).ToArray(); 
        foreach(GameObject tile in sortedTiles){
            var obj = Instantiate(myParticleSystem);
            obj.transform.localScale = new Vector3(1, 1, 1);
            // With false, each particle object keeps its unit scale and local position under its
            // tile.
            obj.transform.SetParent(tile.transform,false);
            particles.Add(obj);
        }
        Sequence st = DOTween.Sequence();
        int i = 0;
        foreach(GameObject particle in particles){
            ParticleSystem p = particle.transform.Find("Sparkles").gameObject.GetComponentInChildren<ParticleSystem>();
            // Start delays are staggered by 0.1 s per tile: for three tiles, 0, 0.1 and 0.2 s.
            p.startDelay = (i*.1f);
            i++;
            if(!p.isPlaying){
                p.Play();
            }
        }
    }

    public enum TileColor
    {
        HIDE,
        CLICK,
        SUCC,
        WRONG
    }

    void Update(){
        // Edge detection: the focus sound plays once each time the field gains focus, not every
        // frame.
        if(inputField.isFocused && !inputFocused){
            soundManager.PlaySoundFocus();
            inputFocused = true;
        }
        if(!inputField.isFocused){
            inputFocused = false;
        }
    }

    private bool inputFocused = false;
    private bool unlockedNextLevel = false;

    public void useCoins(){
        SingleWord currentWord = allWords[currentSelectWordIndex];
        int coins = PlayerPrefs.GetInt("coins");
        // A clue costs 10 coins, or 5 while the half-price clue offer is active.
        int useCoinsNumber = 10;
        if(Util.HalfClue()){
            useCoinsNumber = 5;
        }
        // With too few coins, the purchase view opens and the method returns before the analytics
        // call and the coin refresh.
        if(coins < useCoinsNumber){
            menuManager.ShowPurchase("down");
            return;
        }
        // The answer is typed in for the player and confirmed through the normal path, so it
        // always matches WordKey. Coins are taken only after that, and only for an unsolved word.
        if(!currentWord.done && coins >= useCoinsNumber){
            inputField.text = currentWord.WordKey;
            ConfirmBtnClick();
            PlayerPrefs.SetInt("coins", coins - useCoinsNumber);
        }
        // Logged even when the word was already done and no coins were spent.
        Umeng.GA.Use("CLUE", 1, useCoinsNumber);
        setCoins();
    }

    public void PopGetClues(){
        soundManager.BtnClickNormal();
        // The prompt's yes action spends coins through useCoins. The title is switched to the
        // lower price when the offer is active.
        ratesManager.YesMethod = useCoins;
        ratesManager.title = "您要使用十枚金币解锁一个词语吗？";
        ratesManager.yesText = "使用金币";
        ratesManager.neverText = "我再想想";
        ratesManager.laterText = null;
        if(Util.HalfClue()){
            ratesManager.title = "您要使用五枚金币解锁一个词语吗？";
        }
        ratesManager.PromptPopup();
    }

    public void FinishInput(InputField input)
    {
        // Ignores empty input and edits cancelled by the player.
        if(input.text.Length>0 && !input.wasCanceled){
            ConfirmBtnClick();
        }
    }

    /// <summary>
    /// Badges are only switched on, never off, so a badge stays until something else hides it.
    /// </summary>
    public void UpdateMenuIcons(){
        if(Util.ShareGift()){
            shareBtn.transform.Find("gift").gameObject.SetActive(true);
        }
        if(Util.HalfClue()){
            clueBtn.transform.Find("gift").gameObject.SetActive(true);
        }
        if(Util.DoubleCoins()){
            buyBtn.transform.Find("gift").gameObject.SetActive(true);
        }
    }

    void OnApplicationQuit(){
    }

    void OnApplicationPause(bool pauseStatus){
    }

    public void GameAdHandler(){
        // Measured before any layout changes and used to place the bottom bar relative to the
        // canvas edge.
        float canvasHeight = this.transform.GetComponent<RectTransform>().rect.height;
        
        // don't let it get too close to other tiles as iPad's top gallary might hide some tiles
        if(Util.isIPad()){
            tilePanel.transform.localPosition = new Vector3(0, -100, 0);
        }

        // The paid version records the no-ad state and returns before the bottom bar is moved.
        if(!Util.freeVersion){
            Util.SetNoAds();
            return;
        }
        Transform bottomRef = this.transform.Find("Bottom");
        float adHeight = bottomRef.GetComponent<RectTransform>().rect.height;
        
        // With a banner, the bottom bar sits one ad height above the edge; without one, it rests
        // on the edge. For a 1920 canvas and a 100 bar, that gives -810 with a banner and -910
        // without.
        if(!Util.isIPad() && Util.BannerAdEnabled()){
            bottomRef.localPosition = new Vector3(0, -1*canvasHeight/2 + adHeight*1.5f, bottomRef.localPosition.z);
            Util.BannerShow();
        }else{
            bottomRef.localPosition = new Vector3(0, -1*canvasHeight/2 + adHeight/2, bottomRef.localPosition.z);
            Util.BannerHide();
        }
    }

    private void showADReminder(){
        string date = PlayerPrefs.GetString(Util.DAILY_SHARE_REMINDER_DATE);
        // Compared against today's date string, so the reminder is shown at most once per day.
        bool already = (date.Equals(Util.TodayDateString()));//是不是今天已经提示过了
        if(Util.DailyShareReminder() && Util.BannerAdEnabled() && !already){
            // Today's date is stored before the popup is shown, so the reminder is not repeated
            // that day even if it is dismissed.
            PlayerPrefs.SetString(Util.DAILY_SHARE_REMINDER_DATE, Util.TodayDateString());
            ratesManager.YesMethod    = shareMethod;
            ratesManager.NeverMethod   = notRemind;
            ratesManager.title = "每日分享一次,即可去除当日广告";
            ratesManager.yesText = "马上分享";
            ratesManager.neverText = "不再提示";
            ratesManager.laterText = "知道了";
            ratesManager.btnLater.enabled = true;
            ratesManager.PromptPopup();
        }
    }
    void shareMethod(){
        shareManager.imageTexture = shareImage;
        shareManager.shareTitle = "好玩的中文填词";
        shareManager.shareContent = "你也来试试吧！";
        shareManager.ShareTo();
    }
    void notRemind(){
        // Stores the player's choice not to be reminded about sharing again.
        PlayerPrefs.SetInt(Util.DAILY_SHARED_REMINDER, 1);
    }
    /// <summary>
    /// Waits 1.5 s so the success sound and particles can play. selectedLevel is still the
    /// completed level here, because ConfirmBtnClick changes only the "level" key.
    /// </summary>
    IEnumerator delay(bool exist){
        yield return new WaitForSeconds(1.5f);
        menuManager.GoToSucc(selectedLevel, exist);
    }
}
