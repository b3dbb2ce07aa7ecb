/*
 * Drives the word game's scenes end to end and checks the screen, the save file, the player prefs,
 * native dialogs and printed side-effect lines after each step. Helpers build scripted steps for
 * `Do`: `Enter` reaches the category list, `Play` opens a level, and `Drag` traces tiles. Other
 * helpers read back the found rows, the hint label and the raw save text. Many tests restart the
 * scene to check what survives in the save file and prefs. Hint counts are traced from a start of
 * five: a free shop pack or an accepted rating adds ten, a hint costs one, and a whole-level
 * unlock costs five.
 */
using System.IO;
using System.Linq;
using SimpleSQL;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts from the state `GameTest` provides. Tests that write the save file or prefs
    /// do it before `Open` or `Restart`, because the scene reads them only while it starts.
    /// </summary>
    public class WordTests : GameTest
    {
        /// <summary>
        /// Root of the level screen; the shop and the completion panel sit outside it, so
        /// `Shown(Board)` being false shows that another panel has replaced it.
        /// </summary>
        private const string Board = "Canvas/Board/Game";
        /// <summary>
        /// Tile 0 is this bare path and later tiles carry a bracketed index, as the direct `Tiles`
        /// and `Tiles + "[1]"` lookups show, so `Tiles + Nth(t)` addresses tile t.
        /// </summary>
        private const string Tiles = Board + "/LetterBoard/LetterTile";
        private const string Shop = "Canvas/Purchase";

        /// <summary>The word scene with its tour closed and the start's rating request put off.</summary>
        private void Enter()
        {
            // The tour only has to be closed here because it opens on the word scene's first run.
            Open(Scenes.WordScene);
            Do("wait 1", "click Canvas/Tour/OK");
            PutOffRating();
        }

        /// <summary>
        /// Category and level are zero-based positions in their lists; each click waits a second
        /// for the next list or board to appear.
        /// </summary>
        private static void Play(int category, int level)
        {
            Do("click Canvas/Categories/List/Category" + Nth(category), "wait 1",
                "click Canvas/Levels/List/Level" + Nth(level), "wait 1");
        }

        /// <summary>
        /// The tiles are visited in the order given, so `Drag(0, 6, 1, 2, 5)` and `Drag(0, 1, 2,
        /// 5)` trace different paths over the same tiles.
        /// </summary>
        private static string Drag(params int[] tiles)
        {
            return "drag " + string.Join(" ", tiles.Select(t => Tiles + Nth(t)));
        }

        /// <summary>花 level 1: 锦上添花, 百花齐放, 花好月圆, row by row.</summary>
        private static void SolveFirstLevel()
        {
            // Tiles run row-major over the board text 锦上添花百花齐放花好月圆, so 0–3, 4–7 and 8–11 each
            // spell one idiom.
            Do(Drag(0, 1, 2, 3), Drag(4, 5, 6, 7), Drag(8, 9, 10, 11), "wait 1");
        }

        private static string Row(int word)
        {
            // Joins the texts of the row's child labels, so a row with no letters revealed reads
            // as "" and a hinted row shows only the letters given so far.
            return string.Concat(Player.Find(Board + "/WordGrid/Row" + Nth(word)).GetComponentsInChildren<Text>().Select(t => t.text));
        }

        private static string Hints
        {
            // The label is formatted as "提示!\n(n)", with n the current hint count.
            get { return Text(Board + "/Bottom/Hint/Text"); }
        }

        private static string Category(int n)
        {
            return Text("Canvas/Categories/List/Category" + Nth(n) + "/Name");
        }

        private static string Saved
        {
            // Raw save text; tests match JSON fragments in it rather than parsing it.
            get { return File.ReadAllText(GameManager.SaveDataPath); }
        }

        [Fact]
        public void PlayLoadsCategoriesAndTheTourClosesForGood()
        {
            Open("MathGame");
            Do("click Canvas/Menu/FirstTime/Play", "wait 1");
            // The category label shows "name - completed/total", so every category starts at 0/2.
            Assert.Equal(new[] { "花 - 0/2", "树 - 0/2", "山 - 0/2" }, Enumerable.Range(0, 3).Select(Category));
            Assert.Equal("和 树有关的成语", Text("Canvas/Categories/List/Category[1]/Desc"));
            Assert.True(Shown("Canvas/Tour/Text"));

            Do("click Canvas/Tour/OK");
            Assert.False(Shown("Canvas/Tour/Text"));
            Do("click Canvas/Categories/Help");
            Assert.True(Shown("Canvas/Tour/Text"));
            Do("click Canvas/Tour/Close");
            Assert.False(Shown("Canvas/Tour/Text"));

            // After a restart the tour stays closed, so closing it is remembered beyond the scene.
            Restart(Scenes.WordScene);
            Do("wait 1");
            Assert.False(Shown("Canvas/Tour/Text"));
        }

        [Fact]
        public void LevelListOpensLevelsInTurnAndRatingOnceUnlocksOtherCategories()
        {
            Enter();
            Do("click Canvas/Categories/List/Category", "wait 1");
            Assert.Equal("和 花有关的成语", Text("Canvas/Levels/Desc"));
            Assert.Equal("第1关", Text("Canvas/Levels/List/Level/Level"));
            // Only level 0 is playable at first; level 1 is both disabled and shows a lock until
            // level 0 is done.
            Assert.DoesNotContain("Canvas/Levels/List/Level [disabled]", Screen);
            Assert.Contains("Canvas/Levels/List/Level[1] [disabled]", Screen);
            Assert.True(Shown("Canvas/Levels/List/Level[1]/Lock"));

            Do("click Canvas/Levels/Back", "wait 1", "click Canvas/Categories/List/Category[2]", "wait 1");
            // Opening a category other than the first asks for a rating instead of opening its
            // levels.
            Assert.False(Shown("Canvas/Levels/Desc"));
            Assert.Equal("解锁关卡", NativeDialogs.Open.Single().title);
            // Accepting the rating unlocks 山 and adds ten hints, so 5 becomes 15.
            Do("dialog 0");

            Play(2, 0);
            Assert.Equal("山", Text(Board + "/TopBar/Category"));
            Assert.Equal("提示!\n(15)", Hints);
            Assert.Empty(NativeDialogs.Open);

            // After an update the rating asks again, and rating opens the store page.
            PlayerPrefs.SetString("versionnumber", "0.9");
            Do("click " + Board + "/Bottom/Back", "wait 1", "click Canvas/Levels/Back", "wait 1", "click Canvas/Categories/List/Category[2]", "wait 1");
            Assert.Equal("感谢您的升级，五星好评我们会赠送您10个提示！", NativeDialogs.Open.Single().message);
            // Called on its own to drain earlier output, so the next check only sees what
            // accepting the dialog prints.
            Printed();
            Do("dialog 0");
            Assert.Contains("[open] http://a.app.qq.com/o/simple.jsp?pkgname=YOUR_ANDROID_PACKAGE_NAME", Printed());
        }

        [Fact]
        public void LevelsTakeTheirIdiomsByTheStoredLevelIndex()
        {
            Open(Scenes.WordScene);
            // Renumbers every 树 idiom's level index in the database, which shows that the level
            // list groups idioms by the stored column rather than by row order.
            GameManager.Instance.dbManager.Query<int>("update poems set pindex = pindex + 1 where pkey = ?", "树");
            PlayerPrefs.SetInt("树", 0);
            // Rewritten before the restart so that it starts from a known hint count and no
            // earlier progress.
            File.WriteAllText(GameManager.SaveDataPath, "{\"currentHints\":5}");
            Restart(Scenes.WordScene);
            Do("wait 1", "click Canvas/Tour/OK");
            PutOffRating();
            Do("click Canvas/Categories/List/Category[1]", "wait 1");
            Assert.Equal("玉树临风 火树银花 独树一帜 ", Text("Canvas/Levels/List/Level/Words"));
        }

        [Fact]
        public void InReviewOtherCategoriesOpenWithoutRating()
        {
            string main = System.Environment.GetEnvironmentVariable("GAME_SERVER");
            Directory.CreateDirectory(Path.Combine(Data, "www", "params"));
            // The server serves this file as the review flag; while it reads true, the rating gate
            // on other categories is skipped.
            File.WriteAllText(Path.Combine(Data, "www", "params", "chengyu"), "true");
            using (GameServer review = GameServer.Start(Path.Combine(Data, "www")))
            {
                // The server address is swapped only around `Enter` and the click, because the
                // flag is fetched then. It is restored in `finally` so that a failure does not
                // point later tests at this temporary server.
                System.Environment.SetEnvironmentVariable("GAME_SERVER", review.Url);
                try
                {
                    Enter();
                    Do("click Canvas/Categories/List/Category[2]", "wait 1");
                }
                finally
                {
                    System.Environment.SetEnvironmentVariable("GAME_SERVER", main);
                }
            }
            // The 山 levels open directly with no rating dialog, unlike in the first unlock test.
            Assert.Empty(NativeDialogs.Open);
            Assert.Equal("和 山有关的成语", Text("Canvas/Levels/Desc"));
        }

        [Fact]
        public void LevelLoadsItsBoardRowsTopBarAndNotification()
        {
            Enter();
            // Drains output printed while entering, so the notification check below only matches
            // what loading the level prints.
            Printed();
            Play(0, 0);
            Assert.Equal("花", Text(Board + "/TopBar/Category"));
            Assert.Equal("第 1 关", Text(Board + "/TopBar/Level"));
            Assert.Contains(Board + "/TopBar/Icon <picture>", Screen);
            Assert.Equal("锦上添花百花齐放花好月圆", string.Concat(Enumerable.Range(0, 12).Select(t => Text(Tiles + Nth(t) + "/Letter"))));
            // One grid row per idiom, and no row shows a letter until its idiom is found.
            Assert.Equal(3, Player.Find(Board + "/WordGrid").transform.childCount);
            Assert.Equal("", Row(0) + Row(1) + Row(2));
            Assert.Equal("提示!\n(5)", Hints);
            // Loading a level schedules a notification one day ahead (86400 s) that lists the
            // level's idioms.
            Assert.Contains("[notification in 86400 s] 锦上添花 百花齐放 花好月圆", Printed());
        }

        [Fact]
        public void DragShowsTheSelectionFindsIdiomsAndSaysWhenStuck()
        {
            Enter();
            Play(0, 0);
            Printed();
            // Pointer events are called directly to select just two tiles. This is a partial drag
            // the drag command is not used for, and it shows the running selection before release.
            Player.Find(Tiles).GetComponent<LetterTile>().OnPointerDown(null);
            Player.Find(Tiles + "[1]").GetComponent<LetterTile>().OnPointerEnter(null);
            Assert.Equal("锦上", Text(Board + "/Selected"));
            Player.Find(Tiles).GetComponent<LetterTile>().OnPointerUp(null);
            // Releasing after two letters matches no idiom, so the selection clears and no row
            // fills; each tile touched plays its own note (do1, then re).
            Assert.Equal("", Text(Board + "/Selected"));
            Assert.Equal("", Row(0));
            Assert.Contains("[sound] do1\n[sound] re\n", Printed());

            Do(Drag(4, 5, 6, 7));
            Assert.Equal("百花齐放", Row(1));
            // Only the tiles of the found idiom get the found mark; tile 0 in row 0 stays
            // unmarked.
            Assert.True(Enumerable.Range(4, 4).All(t => Shown(Tiles + Nth(t) + "/Found")));
            Assert.False(Shown(Tiles + "/Found"));
            // Found state is saved as one flag per idiom in row order, written at once after the
            // match.
            Assert.Contains("\"foundWords\":[false,true,false]", Saved);
            Assert.Empty(NativeDialogs.Open);

            // A three-tile drag and a drag that reuses tile 5, already taken by 百花齐放, both fill
            // nothing and leave the selection empty.
            Do(Drag(8, 9, 10), Drag(0, 1, 2, 5));
            Assert.Equal("", Row(0) + Row(2) + Text(Board + "/Selected"));
            // Restart frees tile 5 again. This drag fills row 0 but uses tile 5 as its last 花 in
            // place of tile 3, and the game then reports the board as stuck.
            Do("click " + Board + "/Bottom/Restart", Drag(0, 6, 1, 2, 5));
            Assert.Equal("锦上添花", Row(0));
            Assert.Equal("似乎没法进行下去了，重置后再换种连法吧", NativeDialogs.Open.Last().message);
        }

        [Fact]
        public void LastIdiomShowsMeaningsAndNextUntilTheCategoryEnds()
        {
            Enter();
            Play(0, 0);
            SolveFirstLevel();
            // The completion panel lists each idiom with its meaning, source and example.
            Assert.Equal("第 1 关", Text("Canvas/Completed/Level"));
            Assert.Equal("锦上添花", Text("Canvas/Completed/CYView/List/Idiom[1]/Word"));
            Assert.Equal("在锦缎上再绣上花，比喻好上加好。", Text("Canvas/Completed/CYView/List/Idiom[1]/Content"));
            Assert.Equal("宋·王安石《即事》诗。", Text("Canvas/Completed/CYView/List/Idiom[1]/Derivation"));
            Assert.Equal("文艺园地里百花齐放。", Text("Canvas/Completed/CYView/List/Idiom[2]/Samples"));
            // Finishing a level posts the level number reached to the leaderboard.
            Assert.Contains("[leaderboard] toplevel 1", Printed());

            Do("click Canvas/Completed/Next", "wait 1");
            Assert.Equal("第 2 关", Text(Board + "/TopBar/Level"));
            // Level 2's idioms do not lie in straight rows, so its paths jump between rows (4, 5,
            // 6, 10).
            Do(Drag(0, 1, 2, 3), Drag(4, 5, 6, 10), Drag(7, 8, 9, 11), "wait 1");
            Assert.Equal("昙花一现", Text("Canvas/Completed/CYView/List/Idiom[2]/Word"));
            // 花 has two levels, so after level 2 there is no next level to offer.
            Assert.False(Shown("Canvas/Completed/Next"));
            Assert.Contains("[leaderboard] toplevel 2", Printed());
        }

        [Fact]
        public void HintShowsTheNextHiddenLetterThenOpensTheShop()
        {
            Enter();
            Play(0, 0);
            // With row 1 already found, hints reveal the hidden letters in grid order: all of row
            // 0, then row 2 from its first letter.
            Do(Drag(4, 5, 6, 7), "click " + Board + "/Bottom/Hint");
            Assert.Equal("锦", Row(0));
            Assert.Equal("提示!\n(4)", Hints);
            Do(Enumerable.Repeat("click " + Board + "/Bottom/Hint", 4).ToArray());
            Assert.Equal("锦上添花", Row(0));
            Assert.Equal("花", Row(2));
            Assert.Equal("提示!\n(0)", Hints);
            // Each hinted letter is saved as "row,column": four in row 0, then 2,0. That spends 5
            // hints, from 5 down to 0.
            Assert.Contains("\"hintLetters\":[\"0,0\",\"0,1\",\"0,2\",\"0,3\",\"2,0\"]", Saved);

            // With zero hints, the hint button opens the shop instead.
            Do("click " + Board + "/Bottom/Hint");
            Assert.True(Shown(Shop + "/100coins"));
            Assert.False(Shown(Board));
        }

        [Fact]
        public void RestartClearsTheBoardAndBackButtonsLeadToTheCrossword()
        {
            Enter();
            Play(0, 0);
            Do(Drag(0, 1, 2, 3), "click " + Board + "/Bottom/Restart");
            Assert.Equal("", Row(0));
            Assert.False(Shown(Tiles + "/Found"));
            // Restart also clears the saved found flags, not just the tiles on screen.
            Assert.Contains("\"foundWords\":[false,false,false]", Saved);

            Do("click " + Board + "/Bottom/Back", "wait 1");
            Assert.True(Shown("Canvas/Levels/List/Level"));
            Do("click Canvas/Levels/Back", "wait 1");
            Assert.True(Shown("Canvas/Categories/List/Category"));
            // Leaving the categories takes longer than the other screens, hence the longer wait.
            Do("click Canvas/Categories/Back", "wait 2.5");
            Assert.True(Shown("Canvas/Menu/FirstTime/Play"));
        }

        [Fact]
        public void UnlockCostsFiveHintsOrOpensTheShop()
        {
            Enter();
            Play(0, 0);
            // One hint leaves 4, below the five an unlock costs, so the unlock confirmation leads
            // to the shop.
            Do("click " + Board + "/Bottom/Hint", "click " + Board + "/Bottom/Unlock");
            Assert.Equal("解锁整首", NativeDialogs.Open.Last().title);
            Do("dialog 0");
            Assert.True(Shown(Shop + "/Free"));

            // The free pack brings 4 to 14, and the unlock then costs five, leaving 9.
            Do("click " + Shop + "/Free", "click " + Shop + "/Close", "click " + Board + "/Bottom/Unlock", "dialog 0", "wait 1");
            // Unlocking completes the level at once; the list is shown without the idioms being
            // found.
            Assert.Equal("花好月圆", Text("Canvas/Completed/CYView/List/Idiom/Word"));
            Assert.False(Shown("Canvas/Completed/Next"));
            Do("click Canvas/Completed/Back", "wait 1");
            Assert.Equal("提示!\n(9)", Hints);
            // The unlocked level is kept across a restart, so opening it again shows the idioms
            // with no second charge or confirmation.
            Restart(Scenes.WordScene);
            Do("click " + Board + "/Bottom/Unlock", "wait 1");
            Assert.True(Shown("Canvas/Completed/CYView/List/Idiom/Word"));
            Assert.DoesNotContain(NativeDialogs.Open, d => d.title == "解锁整首");
        }

        [Fact]
        public void DoneLevelShowsItsInfoAtOnce()
        {
            Enter();
            Play(0, 0);
            SolveFirstLevel();
            // On a solved level the unlock button shows the idioms directly, with no confirmation
            // and no charge.
            Do("click Canvas/Completed/Back", "wait 1", "click " + Board + "/Bottom/Unlock", "wait 1");
            Assert.True(Shown("Canvas/Completed/CYView/List/Idiom/Word"));
            Assert.DoesNotContain(NativeDialogs.Open, d => d.title == "解锁整首");

            Do("click Canvas/Completed/Back", "wait 1", "click " + Board + "/Bottom/Back", "wait 1",
                "click Canvas/Levels/List/Level", "wait 1");
            // Reopening a completed level hides Unlock, and its info button shows the completion
            // panel instead.
            Assert.False(Shown(Board + "/Bottom/Unlock"));
            Do("click " + Board + "/Bottom/Info", "wait 1");
            Assert.Equal("第 1 关", Text("Canvas/Completed/Level"));
            Assert.Equal("花好月圆", Text("Canvas/Completed/CYView/List/Idiom/Word"));
        }

        [Fact]
        public void NextStartResumesTheBoardAndKeepsCompletedLevels()
        {
            Enter();
            Play(0, 0);
            // Found row, hint letter and hint count are all saved before the restart: 5 − 1 + 10 =
            // 14.
            Do(Drag(4, 5, 6, 7), "click " + Board + "/Bottom/Hint", "click " + Board + "/Bottom/Shop", "click " + Shop + "/Free");
            Restart(Scenes.WordScene);
            Assert.Equal("第 1 关", Text(Board + "/TopBar/Level"));
            Assert.Equal("百花齐放", Row(1));
            Assert.Equal("锦", Row(0));
            Assert.True(Shown(Tiles + "[4]/Found"));
            Assert.Equal("提示!\n(14)", Hints);
            // Info stays hidden because this level is not done yet.
            Assert.False(Shown(Board + "/Bottom/Info"));

            // Finishing the level makes the next start resume at level 2.
            Do(Drag(0, 1, 2, 3), Drag(8, 9, 10, 11), "wait 1");
            Restart(Scenes.WordScene);
            Assert.Equal("第 2 关", Text(Board + "/TopBar/Level"));
            Do("click " + Board + "/Bottom/Back", "wait 1");
            // Each listed idiom is followed by a space, the last one included.
            Assert.Equal("花好月圆 锦上添花 百花齐放 ", Text("Canvas/Levels/List/Level/Words"));
            Assert.DoesNotContain("Canvas/Levels/List/Level[1] [disabled]", Screen);
            Do("click Canvas/Levels/Back", "wait 1");
            Assert.Equal("花 - 1/2", Category(0));
        }

        [Fact]
        public void OlderSaveCompletedListIsCarriedOverOnce()
        {
            // The older save lists completed levels as "category;index" strings; 树 level 0 counts
            // as done.
            File.WriteAllText(GameManager.SaveDataPath, "{\"currentHints\":3,\"completedLevels\":[\"树;0\"]}");
            Enter();
            Assert.Equal("树 - 1/2", Category(1));

            // A second older-style list is ignored once the first has been carried over, so 花
            // stays at 0/2.
            File.WriteAllText(GameManager.SaveDataPath, "{\"currentHints\":3,\"completedLevels\":[\"花;1\"]}");
            Restart(Scenes.WordScene);
            Assert.Equal("花 - 0/2", Category(0));
            Assert.Equal("树 - 1/2", Category(1));
        }

        [Fact]
        public void FinishedActiveLevelResumesAtTheNextCategory()
        {
            // The prefs mark 花 as past level 1, so the saved active level is already finished and
            // the board moves on to the next category, 树.
            PlayerPrefs.SetInt("花", 1);
            File.WriteAllText(GameManager.SaveDataPath, "{\"currentHints\":7,\"activeLevelCategory\":\"花\",\"activeLevelIndex\":1}");
            Open(Scenes.WordScene);
            Assert.Equal("树", Text(Board + "/TopBar/Category"));
            Assert.Equal("第 1 关", Text(Board + "/TopBar/Level"));
            // The hint count still comes from the save file.
            Assert.Equal("提示!\n(7)", Hints);
        }

        [Fact]
        public void ShopPacksStayUnpaidAndTheVideoAddsTen()
        {
            Enter();
            Play(0, 0);
            Do("click " + Board + "/Bottom/Shop");
            Assert.False(Shown(Board));
            Do("click " + Shop + "/100coins");
            Assert.True(Shown(Shop + "/ChinaPay/AliPay"));
            // Choosing a pack opens a payment choice, and each payment button closes it. Neither
            // payment changes hints, because no success callback arrives.
            Do("click " + Shop + "/ChinaPay/AliPay", "click " + Shop + "/450coins", "click " + Shop + "/ChinaPay/WxPay");
            Assert.False(Shown(Shop + "/ChinaPay"));
            string printed = Printed();
            // The printed order holds the game, a price, the pack name and a trailing field.
            Assert.Contains("[pay] Pay 100coins: order=chengyu/600/100coins/0", printed);
            Assert.Contains("[pay] PayWX 450coins: order=chengyu/2500/450coins", printed);
            Do("click " + Shop + "/Free", "click " + Shop + "/Close", "wait 1");
            Assert.Equal("提示!\n(15)", Hints);

            // Sending the success message by hand stands in for a completed payment: 15 + 450 =
            // 465.
            Player.Find(Shop).SendMessage("PayCallBackSucc", "450coins");
            Assert.Equal("提示!\n(465)", Hints);
        }

        [Fact]
        public void ShareShowsTheScreenshotAndRewardsOnceADay()
        {
            Enter();
            Play(0, 0);
            Do("click " + Board + "/Bottom/Share");
            Assert.False(Shown(Board));
            Assert.Contains("Canvas/SharePanel/Photo <picture>", Screen);
            Printed();
            Do("click Canvas/SharePanel/ShareTo", "click Canvas/SharePanel/ShareTo");
            // Each share request is printed, but the reward is given once a day, so two shares add
            // ten only once: 5 → 15.
            Assert.Equal(2, Printed().Split('\n').Count(l => l.StartsWith("[share] ")));
            Do("click Canvas/SharePanel/Close", "wait 1");
            Assert.Equal("提示!\n(15)", Hints);
        }

        [Fact]
        public void RecommendationsCycleWithoutThisAppAndOpenTheShownOne()
        {
            Enter();
            const string shown = "Canvas/Categories/Recommend";
            Assert.NotNull(Player.Find(shown + "/Icon").GetComponent<Image>().sprite);
            Assert.Equal("诗词小课堂", Text(shown + "/TextContainer/DescText"));
            // The recommendation rotates on a timer between the other apps, and each click opens
            // the one shown at that moment.
            Do("click " + shown, "wait 7");
            Assert.Equal("汉字拼拼乐", Text(shown + "/TextContainer/DescText"));
            Do("click " + shown, "wait 7");
            Assert.Equal("诗词小课堂", Text(shown + "/TextContainer/DescText"));
            Assert.Equal(new[] { "[open] https://example.com/apps/shici-xiaoketang", "[open] https://example.com/apps/hanzi-pinpinle" },
                Printed().Split('\n').Where(l => l.StartsWith("[open]")));
        }

        [Fact]
        public void PoemFlavourStartsFromTheMenuPlaysPoemRowsAndShowsThePoem()
        {
            // A static flag switches the game to its poem mode. It is reset in `finally` so that
            // tests run after a failure are back in idiom mode.
            Util.SHICI = true;
            try
            {
                Open("MathGame");
                Assert.Equal("诗", Text("Canvas/Menu/FirstTime/Title/M"));
                Do("click Canvas/Menu/FirstTime/Play", "wait 1", "click Canvas/Tour/OK");
                PutOffRating();
                Assert.Equal("花 - 0/2", Category(0));
                Assert.Equal("和 花有关的诗词", Text("Canvas/Categories/List/Category/Desc"));
                Play(0, 0);
                // Ten tiles in poem mode: 夜来风雨花落声知多少, indexed 0–9.
                Assert.Equal("夜来风雨花落声知多少", string.Concat(Enumerable.Range(0, 10).Select(t => Text(Tiles + Nth(t) + "/Letter"))));
                // Tiles 0,1,2,3,6 spell 夜来风雨声 and tiles 4,5,7,8,9 spell 花落知多少, so each line is one
                // five-tile path.
                Do(Drag(0, 1, 2, 3, 6), Drag(4, 5, 7, 8, 9), "wait 1");
                // Poems use their own completion view, with title, author, full text and
                // description, instead of the idiom list.
                Assert.False(Shown("Canvas/Completed/CYView"));
                Assert.Equal("春晓", Text("Canvas/Completed/ShiciView/Title"));
                Assert.Equal("唐 孟浩然", Text("Canvas/Completed/ShiciView/Author"));
                Assert.Equal("春眠不觉晓，处处闻啼鸟。夜来风雨声，花落知多少。", Text("Canvas/Completed/ShiciView/Full"));
                Assert.Equal("春日清晨，听鸟声，想夜来风雨。", Text("Canvas/Completed/ShiciView/Desc"));
                Do("click Canvas/Completed/Next", "wait 1", "click " + Board + "/Bottom/Back", "wait 1");
                Assert.Equal("夜来风雨声 花落知多少 ", Text("Canvas/Levels/List/Level/Words"));
                // The level list in poem mode also numbers levels from 第1关.
                Assert.Equal("第2关", Text("Canvas/Levels/List/Level[1]/Level"));
            }
            finally
            {
                Util.SHICI = false;
            }
        }
    }
}
