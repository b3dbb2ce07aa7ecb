using System.Collections.Generic;
using System.Linq;
using SimpleSQL;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CrosswordTests : GameTest
    {
        private const string Game = "Canvas/Game";

        private void PlayToday()
        {
            Open("MathGame");
            Do("click Canvas/Menu/FirstTime/PlayToday");
            if (NativeDialogs.Open.Count == 0 && Shown("Canvas/RateUs/Later"))
            {
                Do("click Canvas/RateUs/Later");
            }
        }

        [Fact]
        public void SetupTiledDBWritesEachWordAndCellOnce()
        {
            SimpleSQLManager db = null;
            CrosswordsAlgorithm algorithm = null;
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
            algorithm.SetupTiledDB(db.QueryFirstRecord<AllLevel>(out found, "select * from AllLevel where LevelID = ?", 1));

            List<SingleWord> words = db.Query<SingleWord>("select * from SingleWord");
            Assert.Equal(new[] { "一心一意", "心花怒放", "怒发冲冠", "冠冕堂皇" }, words.Select(w => w.WordKey));
            Assert.Equal("nufachongguan", words[2].WordKeyPY);
            Assert.Equal(new[] { true, false, true, false }, words.Select(w => w.horizontal));
            List<SingleTile> tiles = db.Query<SingleTile>("select * from SingleTile");
            Assert.Equal(13, tiles.Count);
            SingleTile crossing = tiles.Single(t => t.text == "心");
            Assert.Equal(new[] { words[0].WordID, words[1].WordID }, new[] { crossing.word1, crossing.word2 });
            Assert.Equal("心思专一，没有别的念头", crossing.xClue);
            Assert.Equal("心里高兴得像花儿盛开一样", crossing.yClue);
            AllLevel level = db.QueryFirstRecord<AllLevel>(out found, "select * from AllLevel where LevelID = ?", 1);
            Assert.True(level.tiled);

            algorithm.SetupTiledDB(level);
            Assert.Equal(4, db.Query<int>("select count(*) from SingleWord").Single());
            Assert.Equal(13, db.Query<int>("select count(*) from SingleTile").Single());
        }

        [Fact]
        public void SplashFadesIntoTheMenuAndTodaysPuzzleStartsAtLevelOne()
        {
            Host.LoadScene(0);
            Do("wait 1");
            Assert.Contains("Canvas/Splash <splash> (faded)", Screen);
            Do("wait 3.1");
            Assert.Equal("成语飞花令", string.Concat("MATHS".Select(c => Text("Canvas/Menu/FirstTime/Title/" + c))));

            Do("click Canvas/Menu/FirstTime/PlayToday");
            Assert.Equal("第1关", Text(Game + "/Level"));
            Assert.Equal("50", Text(Game + "/Coins"));
            Assert.Equal("心思专一，没有别的念头", Text(Game + "/Clue"));
            Assert.Contains(Game + "/TilePanel/Tile/Frame", Screen);
        }
    }
}
