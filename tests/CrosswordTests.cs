/*
 * Plays the game through its UI as a player would. Each test sends click, type, wait, key and
 * dialog commands through Do, reads labels and the screen listing, and checks PlayerPrefs, the
 * save file, the SimpleSQL rows and the printed device output. Most crossword checks rely on level
 * 1's four crossing words, laid out as thirteen tiles. Every test starts on a fresh device from
 * GameTest, where the coin count starts at 50, as the splash test asserts.
 */
using System;
using System.Collections.Generic;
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
    /// Text, Shown, Printed, Nth and PutOffRating come from GameTest; the helpers below only build
    /// paths and read rows.
    /// </summary>
    public class CrosswordTests : GameTest
    {
        /// <summary>
        /// Root of the in-game panel; the tile, clue, coin and bottom-bar paths are built from it.
        /// </summary>
        private const string Game = "Canvas/Game";

        /// <summary>
        /// PutOffRating dismisses whichever rating prompt the scene raised at its start, so the
        /// clicks that follow reach the board.
        /// </summary>
        private void PlayToday()
        {
            Open("MathGame");
            Do("click Canvas/Menu/FirstTime/PlayToday");
            PutOffRating();
        }

        [Fact]
        public void SetupTiledDBWritesEachWordAndCellOnce()
        {
            SimpleSQLManager db = null;
            CrosswordsAlgorithm algorithm = null;
            // The factory runs when the Db scene is opened, and the closure hands the created
            // manager and algorithm back to the test. The algorithm writes through the same
            // manager the test later queries.
            Host.Register("Db", () =>
            {
                GameObject go = new GameObject("Db");
                db = go.AddComponent<SimpleSQLManager>();
                db.databaseFile = Scenes.Database;
                algorithm = go.AddComponent<CrosswordsAlgorithm>();
                algorithm.dbManager = db;
            });
            Open("Db");
            bool found;
            // The found flag is not checked. The first call tiles level 1 from its AllLevel row as
            // stored.
            algorithm.SetupTiledDB(db.QueryFirstRecord<AllLevel>(out found, "select * from AllLevel where LevelID = ?", 1));

            List<SingleWord> words = db.Query<SingleWord>("select * from SingleWord");
            Assert.Equal(new[] { "一心一意", "心花怒放", "怒发冲冠", "冠冕堂皇" }, words.Select(w => w.WordKey));
            Assert.Equal("nufachongguan", words[2].WordKeyPY);
            Assert.Equal(new[] { true, false, true, false }, words.Select(w => w.horizontal));
            List<SingleTile> tiles = db.Query<SingleTile>("select * from SingleTile");
            // Four four-character words give 16 cells. The three shared characters 心, 怒 and 冠 each
            // fill two cells with one tile, so 16 - 3 = 13.
            Assert.Equal(13, tiles.Count);
            SingleTile crossing = tiles.Single(t => t.text == "心");
            // The crossing tile records both of its words, with the horizontal word's clue as
            // xClue and the vertical word's as yClue.
            Assert.Equal(new[] { words[0].WordID, words[1].WordID }, new[] { crossing.word1, crossing.word2 });
            Assert.Equal("心思专一，没有别的念头", crossing.xClue);
            Assert.Equal("心里高兴得像花儿盛开一样", crossing.yClue);
            AllLevel level = db.QueryFirstRecord<AllLevel>(out found, "select * from AllLevel where LevelID = ?", 1);
            Assert.True(level.tiled);

            // The level row now has tiled set, and running again on it must add nothing: the
            // counts stay 4 and 13.
            algorithm.SetupTiledDB(level);
            Assert.Equal(4, db.Query<int>("select count(*) from SingleWord").Single());
            Assert.Equal(13, db.Query<int>("select count(*) from SingleTile").Single());
        }

        [Fact]
        public void SplashFadesIntoTheMenuAndTodaysPuzzleStartsAtLevelOne()
        {
            // Scene 0 is the splash. It is drawn faded at 1 s and has given way to the menu by 4.1
            // s in all.
            Host.LoadScene(0);
            Do("wait 1");
            Assert.Contains("Canvas/Splash <splash> (faded)", Screen);
            Do("wait 3.1");
            // The menu title is split into five labels named M, A, T, H and S, which are read in
            // that order and joined.
            Assert.Equal("成语飞花令", string.Concat("MATHS".Select(c => Text("Canvas/Menu/FirstTime/Title/" + c))));

            // There is no PutOffRating here, so today's puzzle is expected to open straight on
            // level 1 with 50 coins and the first word's clue.
            Do("click Canvas/Menu/FirstTime/PlayToday");
            Assert.Equal("第1关", Text(Game + "/Level"));
            Assert.Equal("50", Text(Game + "/Coins"));
            Assert.Equal("心思专一，没有别的念头", Text(Game + "/Clue"));
            Assert.Contains(Game + "/TilePanel/Tile/Frame", Screen);
        }

        /// <summary>
        /// Tile 0 has no index suffix, and tile 3 is Tile[3]. Going by the assertions, tiles 0-3
        /// hold the first word, 1 is the shared 心, 4-6 end the second word, 7-9 end the third after
        /// 怒 at 5, and 10-12 end the fourth after 冠 at 9.
        /// </summary>
        private static string Tile(int n)
        {
            return Game + "/TilePanel/Tile" + Nth(n);
        }

        /// <summary>
        /// Joins count consecutive tile labels starting at from, so Letters(0, 7) reads tiles 0 to
        /// 6.
        /// </summary>
        private static string Letters(int from, int count)
        {
            return string.Concat(Enumerable.Range(from, count).Select(n => Text(Tile(n) + "/Text")));
        }

        /// <summary>
        /// Reads the level's word rows from the scene's SimpleSQLManager, so the done flags reflect
        /// what the game has saved.
        /// </summary>
        private static List<SingleWord> Words(int level)
        {
            return UnityEngine.Object.FindObjectOfType<SimpleSQLManager>().Query<SingleWord>("select * from SingleWord where levelID = ?", level);
        }

        /// <summary>
        /// Each word is typed as its own command and goes to whichever word is selected at that
        /// moment. The tests rely on the selection moving on after each answer.
        /// </summary>
        private static void Answer(params string[] words)
        {
            foreach (string word in words)
            {
                Do("type " + Game + "/Input " + word);
            }
        }

        [Fact]
        public void TappingATileSelectsItsUnsolvedWord()
        {
            PlayToday();
            // Tile 8 lies only in the third word, so tapping it selects that word. Tile 5, the 怒
            // shared with the second word, is in the selection and framed; tile 0 is not.
            Do("click " + Tile(8));
            Assert.Equal("愤怒得头发竖起，把帽子都顶了起来", Text(Game + "/Clue"));
            Assert.True(Shown(Tile(5) + "/Frame"));
            Assert.False(Shown(Tile(0) + "/Frame"));
            // The screen listing puts each tile's color after its path. Tile 9 inside the selected
            // word and tile 0 outside it are expected in different colors.
            Assert.Contains(Tile(9) + " #E1921A", Screen);
            Assert.Contains(Tile(0) + " #5C6160", Screen);
        }

        [Fact]
        public void AnswersInChineseOrPinyinFillTilesCompleteCrossingsAndUnlockAtSixtyPercent()
        {
            PlayToday();
            // Tile 4 selects the second word. The wrong answer is still written into the word's
            // tiles, so the shared tile 1 now holds 一.
            Do("click " + Tile(4), "type " + Game + "/Input 一花怒放");
            Assert.Contains("[sound] falsedAnswerSound", Printed());
            Assert.Equal("一", Text(Tile(1) + "/Text"));
            // The label color is a float Color, and the cast to Color32 scales and rounds each
            // component, so the byte values compare exactly.
            Assert.Equal(new Color32(164, 27, 0, 255), (Color32)Player.Find(Tile(1) + "/Text").GetComponent<Text>().color);

            Do("click " + Tile(0));
            // Answering the first word rewrites tile 1 as 心. That turns the second word's already
            // typed 花怒放 into a correct word, so two words are done.
            Answer("一心一意");
            Assert.Equal("一心一意花怒放", Letters(0, 7));
            Assert.Equal(new[] { true, true, false, false }, Words(1).Select(w => w.done));
            // Two of four words, 50 percent, is not enough, so the latest unlocked level stays 0.
            Assert.Equal(0, PlayerPrefs.GetInt(Util.LATEST_LEVEL_KEY));

            // Mixed-case pinyin solves the third word. Three of four, 75 percent, stores level 2
            // as the latest, and the fourth word's clue is selected.
            Answer("NuFaChongGuan");
            Assert.Equal(2, PlayerPrefs.GetInt(Util.LATEST_LEVEL_KEY));
            Assert.Equal("表面上庄严体面的样子", Text(Game + "/Clue"));
            // After clearing earlier output, an empty input is submitted; it must play neither the
            // right nor the wrong answer sound.
            Printed();
            Do("type " + Game + "/Input");
            Assert.DoesNotContain("AnswerSound", Printed());
        }

        [Fact]
        public void AWordCompletedThroughACrossingEndsTheLevelWhichReplaysAsDone()
        {
            PlayToday();
            // The third word is answered one character short, which leaves its last tile 9 (冠)
            // empty.
            Answer("一心一意", "心花怒放", "怒发冲");
            // Tile 10 selects the fourth word, whose 冠 fills tile 9 and so completes the third
            // word as well.
            Do("click " + Tile(10));
            Answer("冠冕堂皇");
            Assert.Equal(new[] { true, true, true, true }, Words(1).Select(w => w.done));
            Do("click " + Tile(7), "wait 4");
            Assert.Equal("第1关完成", Text("Canvas/Succ/Level"));

            // Back in the menu, today's puzzle reopens level 1 and shows the completed-level
            // message where the clue would be.
            Do("click Canvas/Succ/Next", "wait 1", "click Canvas/TopReminder/Back", "click Canvas/Menu/FirstTime/PlayToday");
            Assert.Equal("您已完成了本关！", Text(Game + "/Clue"));
        }

        [Fact]
        public void FinishedLevelsShowSuccessThenNextLevelsAndFinallyTheEnd()
        {
            PlayToday();
            Answer("一心一意", "心花怒放", "怒发冲冠", "冠冕堂皇");
            // The success panel is timed: it is not up 0.9 s after the last answer, is up by 1.1
            // s, and shows its Next button by 3.6 s. No rating popup follows level 1.
            Do("wait 0.9");
            Assert.False(Shown("Canvas/Succ/Level"));
            Do("wait 0.2");
            Assert.Equal("第1关完成", Text("Canvas/Succ/Level"));
            Assert.NotEmpty(Text("Canvas/Succ/Praise"));
            Do("wait 2.5");
            Assert.True(Shown("Canvas/Succ/Next"));
            Assert.False(Shown("Canvas/RateUs/Title"));

            Do("click Canvas/Succ/Next", "wait 1");
            Assert.Equal("第2关", Text(Game + "/Level"));
            Answer("三心二意", "意气风发", "风和日丽", "日新月异");
            Do("wait 4");
            // The rating popup appears after level 2, and Never dismisses it.
            Assert.Equal("喜欢这款老少皆宜，增长知识的游戏吗,去评价一下吧?据说评价后的人会变的更美呢!", Text("Canvas/RateUs/Title"));
            Do("click Canvas/RateUs/Never", "dialog 2");

            Do("click Canvas/Succ/Next", "wait 1");
            // Level 3 has three words and is the last of three, so the success panel shows
            // NoMoreLevel instead of Next and no rating popup.
            Answer("画龙点睛", "龙飞凤舞", "手舞足蹈");
            Do("wait 4");
            Assert.True(Shown("Canvas/Succ/NoMoreLevel"));
            Assert.False(Shown("Canvas/Succ/Next"));
            Assert.False(Shown("Canvas/RateUs/Title"));
            Assert.Equal(new[] { true, true, true }, UnityEngine.Object.FindObjectOfType<SimpleSQLManager>().Query<bool>("select done from AllLevel"));

            // Theme leads after 3 s to a success panel labelled level 4. Its Next gives the
            // all-levels message without a Never button, and Yes returns to the menu.
            Do("click Canvas/Succ/Buttons/Theme", "wait 3");
            Assert.Equal("第4关完成", Text("Canvas/Succ/Level"));
            Do("click Canvas/Succ/Next", "wait 1");
            Assert.Equal("您已完成了所有关卡，更多关卡正在制作中，敬请期待！", Text("Canvas/RateUs/Title"));
            Assert.False(Shown("Canvas/RateUs/Never"));
            Do("click Canvas/RateUs/Yes");
            Assert.True(Shown("Canvas/Menu/FirstTime/PlayToday"));
        }

        [Fact]
        public void LevelListLocksLevelsBeyondTheLatestAndPlaysAnUnlockedOne()
        {
            Open("MathGame");
            Do("click Canvas/Menu/FirstTime/Levels");
            // There is one entry per level, 1 to 3. Entry [1] is disabled and [2] shows a lock,
            // while entry 0 does not.
            Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(n => Text("Canvas/Levels/Content/Level" + Nth(n) + "/Text")));
            Assert.Contains("Canvas/Levels/Content/Level[1] [disabled]", Screen);
            Assert.True(Shown("Canvas/Levels/Content/Level[2]/Lock"));
            Assert.False(Shown("Canvas/Levels/Content/Level/Lock"));

            Do("click Canvas/Levels/Content/Level");
            // Level 1 opens with the rating popup, which is put off here by hand.
            Do("click Canvas/RateUs/Later");
            // Three of four words unlock level 2, so its entry loses its lock and opens on level
            // 2's first clue.
            Answer("一心一意", "心花怒放", "怒发冲冠");
            Do("click Canvas/TopReminder/Back", "click Canvas/Menu/FirstTime/Levels");
            Assert.False(Shown("Canvas/Levels/Content/Level[1]/Lock"));
            Do("click Canvas/Levels/Content/Level[1]");
            Assert.Equal("第2关", Text(Game + "/Level"));
            Assert.Equal("拿不定主意，心思不专一", Text(Game + "/Clue"));

            Do("click Canvas/TopReminder/Back", "click Canvas/Menu/FirstTime/PlayToday");
            // Today's puzzle is still level 1, with the three answered words kept in tiles 0-8.
            // Reopening it added no tiles, so there are still 13 rows.
            Assert.Equal("一心一意花怒放发冲", Letters(0, 9));
            Assert.Equal(13, UnityEngine.Object.FindObjectOfType<SimpleSQLManager>().Query<int>("select count(*) from SingleTile where levelID = 1").Single());
        }

        [Fact]
        public void ClueCostsTenCoinsOrFiveOnAHalfClueDayAndOpensTheShopWhenShort()
        {
            PlayToday();
            // The clue button asks first. Yes spends 10 of the 50 coins and fills the selected
            // first word.
            Do("click " + Game + "/Bottom/Clue");
            Assert.Equal("您要使用十枚金币解锁一个词语吗？", Text("Canvas/RateUs/Title"));
            Do("click Canvas/RateUs/Yes");
            Assert.Equal("一心一意", Letters(0, 4));
            Assert.Equal("40", Text(Game + "/Coins"));

            // Setting today's gift to the half-price clue makes the next clue cost 5, so 40 - 5 =
            // 35.
            PlayerPrefs.SetString(Util.DAILY_LOGIN_DATE_KEY, Util.TodayDateString());
            PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, (int)Util.DailyGiftType.ClueHalf);
            Do("click " + Game + "/Bottom/Clue");
            Assert.Equal("您要使用五枚金币解锁一个词语吗？", Text("Canvas/RateUs/Title"));
            Do("click Canvas/RateUs/Yes");
            Assert.Equal("35", Text(Game + "/Coins"));

            // With 4 coins, below even the halved price, Yes opens the shop's free offer instead
            // of solving. The two earlier clues stay the only solved words.
            PlayerPrefs.SetInt("coins", 4);
            Do("click " + Game + "/Bottom/Clue", "click Canvas/RateUs/Yes");
            Assert.True(Shown("Canvas/Purchase/Free"));
            Assert.Equal(new[] { true, true, false, false }, Words(1).Select(w => w.done));
        }

        [Fact]
        public void DailyGiftIsOneOfAllKindsOnceADayAnnouncedAndMarkedInTheGame()
        {
            Open("MathGame");
            var announced = new Dictionary<Util.DailyGiftType, string>
            {
                { Util.DailyGiftType.ShareRewards, "进行任何分享可得50个金币,仅在今日" },
                { Util.DailyGiftType.PurchaseDiscount, "购买金币翻倍,仅在今日！" },
                { Util.DailyGiftType.ClueHalf, "解锁每条线索只需要5个金币,仅在今日" },
            };
            var drawn = new HashSet<Util.DailyGiftType>();
            // Each pass sets the last login date to something other than today, which must count
            // as a new day. It then claims the gift and reads which kind was drawn and the coin
            // gain.
            for (int day = 0; day < 60; day++)
            {
                PlayerPrefs.SetString(Util.DAILY_LOGIN_DATE_KEY, "yesterday");
                int coins = PlayerPrefs.GetInt("coins");
                Do("click Canvas/Menu/FirstTime/DailyGift", "click Canvas/DailyGift/Buttons/Gift", "wait 1");
                var gift = (Util.DailyGiftType)PlayerPrefs.GetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY);
                int got = PlayerPrefs.GetInt("coins") - coins;
                // A coin gift announces the gained amount, which must lie in 10-54. Every other
                // kind shows its fixed text and adds no coins.
                Assert.Equal(gift == Util.DailyGiftType.Coins ? "获得" + got + "个金币" : announced[gift], Text("Canvas/DailyGift/Reminder/Reward"));
                Assert.InRange(got, gift == Util.DailyGiftType.Coins ? 10 : 0, gift == Util.DailyGiftType.Coins ? 54 : 0);
                drawn.Add(gift);
                Do("click Canvas/DailyGift/Reminder/OK");
            }
            // Over 60 draws, all four kinds (the three above plus Coins) must have come up, and
            // the login date must now be today's.
            Assert.Equal(4, drawn.Count);
            Assert.Equal(Util.TodayDateString(), PlayerPrefs.GetString(Util.DAILY_LOGIN_DATE_KEY));

            PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, (int)Util.DailyGiftType.Coins);
            int today = PlayerPrefs.GetInt("coins");
            // A second claim on the same day shows no reward, adds no coins and keeps the stored
            // kind.
            Do("click Canvas/Menu/FirstTime/DailyGift", "click Canvas/DailyGift/Buttons/Gift", "wait 1");
            Assert.False(Shown("Canvas/DailyGift/Reminder/Reward"));
            Assert.Equal(today, PlayerPrefs.GetInt("coins"));
            Assert.Equal((int)Util.DailyGiftType.Coins, PlayerPrefs.GetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY));

            foreach (var day in new[] { Util.DailyGiftType.ShareRewards, Util.DailyGiftType.ClueHalf, Util.DailyGiftType.PurchaseDiscount })
            {
                PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, (int)day);
                // Restart is a new start on the same device, so the kind set here counts as
                // today's gift. Exactly one bottom-bar button, the matching one, must show a gift
                // marker.
                Restart("MathGame");
                Do("click Canvas/Menu/FirstTime/PlayToday");
                string marked = string.Concat(new[] { "Share", "Clue", "Buy" }.Where(b => Shown(Game + "/Bottom/" + b + "/gift")));
                Assert.Equal(day == Util.DailyGiftType.ShareRewards ? "Share" : day == Util.DailyGiftType.ClueHalf ? "Clue" : "Buy", marked);
            }
        }

        [Fact]
        public void CoinShopDoublesOnItsDayGivesVideoCoinsAndPaysOnlyWhenPaid()
        {
            PlayerPrefs.SetString(Util.DAILY_LOGIN_DATE_KEY, Util.TodayDateString());
            PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, (int)Util.DailyGiftType.PurchaseDiscount);
            PlayToday();
            Do("click " + Game + "/Bottom/Buy");
            Assert.Equal("100金币 ¥6<color=brown>X2</color>", Text("Canvas/Purchase/Coins100/Text"));
            // The free offer adds 15 coins (50 to 65), and its button is hidden afterwards.
            Do("click Canvas/Purchase/Free");
            Assert.Equal("65", Text(Game + "/Coins"));
            Assert.False(Shown("Canvas/Purchase/Free"));

            // Three products are chosen, each followed by a payment method. The requests are only
            // printed, and coins stay at 65 until a payment callback arrives.
            Do("click " + Game + "/Bottom/Buy", "click Canvas/Purchase/Coins450", "click Canvas/Purchase/ChinaPay/AliPay",
                "click Canvas/Purchase/Coins2000", "click Canvas/Purchase/ChinaPay/WxPay", "click Canvas/Purchase/RemoveAds", "click Canvas/Purchase/ChinaPay/AliPay");
            string printed = Printed();
            Assert.Contains("[pay] Pay 450coins: order=chengyu/2500/450coins/0", printed);
            Assert.Contains("[pay] PayWX 2000coins: order=chengyu/9800/2000coins", printed);
            Assert.Contains("[pay] Pay noads: order=chengyu/600/noads/0", printed);
            Assert.Equal("65", Text(Game + "/Coins"));
            Assert.False(Shown("Canvas/Purchase/ChinaPay/AliPay"));

            // A success callback for the 100-coin product, doubled on the discount day, adds 200:
            // 65 + 200 = 265.
            Player.Find("Canvas/Purchase").SendMessage("PayCallBackSucc", "100coins");
            Assert.Equal("265", Text(Game + "/Coins"));
            Do("click Canvas/Purchase/Close");
            Assert.False(Shown("Canvas/Purchase/Close"));
        }

        [Fact]
        public void SharingShowsTheScreenshotAndGrantsTenHintsOnceADay()
        {
            Open("MathGame");
            // The save file is seeded with 5 hints and a category, so the test can check that the
            // share reward edits it and keeps other fields.
            File.WriteAllText(GameManager.SaveDataPath, "{\"currentHints\":5,\"activeLevelCategory\":\"花\"}");
            PlayerPrefs.SetString(Util.DAILY_LOGIN_DATE_KEY, Util.TodayDateString());
            PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, (int)Util.DailyGiftType.ShareRewards);
            Do("click Canvas/Menu/FirstTime/Share");
            Assert.Contains("Canvas/Share/Photo <picture>", Screen);
            // ShareTo is clicked twice, yet hints rise by 10 only once (5 to 15) and coins by the
            // day's 50 only once (50 to 100).
            Do("click Canvas/Share/ShareTo", "click Canvas/Share/ShareTo");
            Assert.Contains("[share] WeChatMoments: 好玩的中文填词 / 我刚刚完成了新的一关http://chengyu.telvalia.com", Printed());
            SimpleJSON.JSONNode saved = SimpleJSON.JSON.Parse(File.ReadAllText(GameManager.SaveDataPath));
            Assert.Equal(15, saved["currentHints"].AsInt);
            Assert.Equal("花", saved["activeLevelCategory"].Value);
            Assert.Equal(100, PlayerPrefs.GetInt("coins"));
            Do("click Canvas/Share/Close");
            Assert.False(Shown("Canvas/Share/ShareTo"));
        }

        [Fact]
        public void DailyShareReminderAsksOnceADayUntilToldNotTo()
        {
            PlayToday();
            // After PlayToday the share reminder is expected in the popup title. Later keeps it
            // away for the rest of the day.
            Assert.Equal("每日分享一次,即可去除当日广告", Text("Canvas/RateUs/Title"));
            Do("click Canvas/RateUs/Later", "click Canvas/TopReminder/Back", "click Canvas/Menu/FirstTime/PlayToday");
            Assert.False(Shown("Canvas/RateUs/Title"));

            // Moving the reminder date off today brings it back. After Never, it stays away even
            // when the date is moved again.
            PlayerPrefs.SetString(Util.DAILY_SHARE_REMINDER_DATE, "yesterday");
            Do("click Canvas/TopReminder/Back", "click Canvas/Menu/FirstTime/PlayToday");
            Assert.True(Shown("Canvas/RateUs/Title"));
            Do("click Canvas/RateUs/Never");
            PlayerPrefs.SetString(Util.DAILY_SHARE_REMINDER_DATE, "yesterday");
            Do("click Canvas/TopReminder/Back", "click Canvas/Menu/FirstTime/PlayToday");
            Assert.False(Shown("Canvas/RateUs/Title"));
        }

        [Fact]
        public void AskingAFriendSharesTheCurrentClue()
        {
            PlayToday();
            // The bottom-bar share sends the current clue as both the title and the text.
            Do("click " + Game + "/Bottom/Share", "click Canvas/Share/ShareTo");
            Assert.Contains("[share] WeChatMoments: 心思专一，没有别的念头 / 心思专一，没有别的念头http://chengyu.telvalia.com", Printed());
        }

        [Fact]
        public void SoundToggleSwapsItsIconAndIsRememberedAndAdFreeHidesTheAdButtons()
        {
            Open("MathGame");
            Do("click Canvas/Menu/FirstTime/Settings", "click Canvas/Settings/Sound");
            Assert.Contains("Canvas/Settings/Sound <soundOff>", Screen);
            Assert.True(Shown("Canvas/Settings/RemoveAds"));
            Restart("MathGame");
            Printed();
            // Sound off was remembered across the restart, so these two clicks print no click
            // sound; once it is turned on, a click prints one.
            Do("click Canvas/Menu/FirstTime/DailyGift", "click Canvas/Menu/FirstTime/Settings");
            Assert.Equal(string.Empty, Printed());
            Assert.Contains("Canvas/Settings/Sound <soundOff>", Screen);
            Do("click Canvas/Settings/Sound");
            Assert.Contains("Canvas/Settings/Sound <soundOn>", Screen);
            Do("click Canvas/Menu/FirstTime/DailyGift");
            Assert.Contains("[sound] btnClickNormal", Printed());

            // After a success callback for the ad-removal product, the next start hides both
            // RemoveAds and Restore.
            Do("click Canvas/Settings/RemoveAds", "click Canvas/Purchase/ChinaPay/AliPay");
            Player.Find("Canvas/Purchase").SendMessage("PayCallBackSucc", "noads");
            Restart("MathGame");
            Do("click Canvas/Menu/FirstTime/Settings");
            Assert.False(Shown("Canvas/Settings/RemoveAds"));
            Assert.False(Shown("Canvas/Settings/Restore"));
        }

        [Fact]
        public void RateUsOpensTheRatingDialogAndRecordsTheVersion()
        {
            Open("MathGame");
            Do("click Canvas/Menu/FirstTime/RateUs");
            // One native dialog opens. Pressing its first button prints the store page being
            // opened and stores the app version under versionnumber.
            Assert.Equal("评价", NativeDialogs.Open.Single().title);
            Do("dialog 0");
            Assert.Contains("[open] https://www.taptap.com/app/YOUR_TAPTAP_APP_ID/", Printed());
            Assert.Equal(Application.version, PlayerPrefs.GetString("versionnumber"));
        }

        [Fact]
        public void KeysAddLogAndRemoveTheTestTag()
        {
            Open("MathGame");
            var log = new StringWriter();
            // Debug messages go to standard error, so that stream is captured here and then set
            // back to the null writer GameTest installs.
            Console.SetError(log);
            Do("key A", "key C", "key R", "key C");
            Console.SetError(TextWriter.Null);
            // The expected log is True, then False; \r is dropped so Windows line endings compare
            // equal. Afterwards the TestTags object no longer has the tag.
            Assert.Equal("True\nFalse\n", log.ToString().Replace("\r", ""));
            Assert.False(Player.Find("TestTags").HasTag("Hello World"));
        }
    }
}
