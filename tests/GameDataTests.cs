/*
 * Checks how the level, word and tile data records store and reload their values. Each record is
 * made under a key, its setters are used, and a fresh instance loaded by the same key shows what
 * was stored. Fresh GUID keys keep tests from reading each other's values. The tests cover
 * defaults on load, shallow and deep clones, a tile and word that refer to each other, resets, and
 * stored GameObject references.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameDataTests
    {
        /// <summary>
        /// A new GUID per record keeps values stored by one test from showing up in another.
        /// </summary>
        private static string NewKey()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A new instance loaded by key sees only what was stored, not what the instance that set
        /// the values holds in memory.
        /// </summary>
        private static GDELevelsData Reload(string key)
        {
            var level = new GDELevelsData(key);
            level.LoadFromSavedData(key);
            return level;
        }

        [Fact]
        public void RecordStoresUnderItsKeyAndReloads()
        {
            // The instance is thrown away, so the values can only reach the reload if the setters
            // stored them. SaveToDict also adds the schema name beside the four fields.
            new GDELevelsData(GDEItemKeys.Levels_1) { done = true, tiled = true, levelID = 1, content = "一心一意" };
            var level = Reload(GDEItemKeys.Levels_1);
            var expected = new Dictionary<string, object>
            {
                { "_gdeSchema", GDESchemaKeys.Levels }, { "done", true }, { "tiled", true }, { "levelID", 1 }, { "content", "一心一意" }
            };
            Assert.Equal(expected, level.SaveToDict());
        }

        [Fact]
        public void LoadKeepsDefaultsWhereNothingIsSaved()
        {
            string key = NewKey();
            new GDEsingleLevelData(key).desc = "saved";
            var level = new GDEsingleLevelData(key);
            // levelID comes from the dictionary because nothing was stored for it. desc keeps its
            // stored value over the dictionary's, and done, found in neither, stays false.
            level.LoadFromDict(key, new Dictionary<string, object> { { "levelID", 4 }, { "desc", "default" } });
            Assert.Equal(4, level.levelID);
            Assert.Equal("saved", level.desc);
            Assert.False(level.done);
        }

        [Fact]
        public void ClonesCopyValuesUnderNewKeys()
        {
            var level = new GDELevelsData(NewKey()) { levelID = 2, content = "c" };
            // The shallow clone gets its own key and is stored under it, since reloading that key
            // gives the copied values.
            var copy = Reload(level.ShallowClone().Key);
            Assert.NotEqual(level.Key, copy.Key);
            Assert.Equal(2, copy.levelID);
            Assert.Equal("c", copy.content);

            var tile = new GDESingleTilesData(NewKey()) { word = "一", wordList = new List<GDESingleWordData>() };
            var word = new GDESingleWordData(NewKey()) { desc = "d", tiles = new List<GDESingleTilesData> { tile } };
            // A shallow clone shares the tile object. A deep clone copies it under a new key with
            // the same content, and this copying also reaches through a tile's word list to that
            // word's tiles.
            Assert.Same(tile, word.ShallowClone().tiles[0]);
            var wordCopy = word.DeepClone();
            Assert.NotEqual(tile.Key, wordCopy.tiles[0].Key);
            Assert.Equal("一", wordCopy.tiles[0].word);

            var holder = new GDESingleTilesData(NewKey()) { wordList = new List<GDESingleWordData> { word } };
            var holderCopy = holder.DeepClone();
            Assert.NotEqual(word.Key, holderCopy.wordList[0].Key);
            Assert.Equal("d", holderCopy.wordList[0].desc);
            Assert.NotEqual(tile.Key, holderCopy.wordList[0].tiles[0].Key);
        }

        [Fact]
        public void TileAndWordHoldingEachOtherAreCopiedAndStoredOnce()
        {
            var tile = new GDESingleTilesData(NewKey()) { word = "心" };
            var word = new GDESingleWordData(NewKey()) { tiles = new List<GDESingleTilesData> { tile } };
            tile.wordList = new List<GDESingleWordData> { word };
            // The tile and word refer to each other. The deep copy copies the word once, and the
            // copied word points back at the copied tile rather than at another copy.
            var copy = tile.DeepClone();
            Assert.NotEqual(word.Key, copy.wordList[0].Key);
            Assert.Same(copy, copy.wordList[0].tiles[0]);

            // Storing the tile's custom items also stores the word, whose reloaded tile list names
            // the tile's key.
            tile.UpdateCustomItems(false);
            var storedWord = new GDESingleWordData(word.Key);
            storedWord.LoadFromSavedData(word.Key);
            Assert.Equal(tile.Key, storedWord.tiles[0].Key);
        }

        [Fact]
        public void ResetsRestoreDefaultsAndDropStoredValues()
        {
            var level = new GDELevelsData(NewKey()) { done = true, levelID = 3, content = "c" };
            // Resetting one field returns it to its default in memory and in storage, while other
            // stored fields such as done keep their values.
            level.Reset_levelID();
            Assert.Equal(0, level.levelID);
            Assert.Equal(0, Reload(level.Key).levelID);
            Assert.True(Reload(level.Key).done);
            // After ResetAll, the record matches a new one both in memory and when reloaded.
            level.ResetAll();
            Assert.Equal(new GDELevelsData(NewKey()).SaveToDict(), level.SaveToDict());
            Assert.Equal(new GDELevelsData(NewKey()).SaveToDict(), Reload(level.Key).SaveToDict());

            var word = new GDESingleWordData(NewKey()) { tiles = new List<GDESingleTilesData>() };
            var tile = new GDESingleTilesData(NewKey()) { tile = new GameObject("t"), positionX = 1, wordList = new List<GDESingleWordData> { word } };
            tile.Set_wordList();
            // In memory the list is left empty, but a reload gives null for both the object and
            // the list.
            tile.ResetAll();
            Assert.Null(tile.tile);
            Assert.Equal(0, tile.positionX);
            Assert.Empty(tile.wordList);
            var again = new GDESingleTilesData(tile.Key);
            again.LoadFromSavedData(tile.Key);
            Assert.Null(again.tile);
            Assert.Null(again.wordList);
        }

        [Fact]
        public void TileObjectAndListsSurviveReload()
        {
            var go = new GameObject("tile");
            var word = new GDESingleWordData(NewKey()) { desc = "w" };
            var tile = new GDESingleTilesData(NewKey()) { tile = go, wordList = new List<GDESingleWordData> { word } };
            tile.Set_wordList();
            var again = new GDESingleTilesData(tile.Key);
            again.LoadFromSavedData(tile.Key);
            // The GameObject comes back as the very same instance, and listed words reload with
            // their key and content.
            Assert.Same(go, again.tile);
            Assert.Equal(word.Key, again.wordList[0].Key);
            Assert.Equal("w", again.wordList[0].desc);

            var tiles = new GDETilesData(NewKey()) { tiles = new List<GameObject> { go } };
            tiles.Set_tiles();
            var tilesAgain = new GDETilesData(tiles.Key);
            tilesAgain.LoadFromSavedData(tiles.Key);
            // A list of GameObjects reloads too, and Assert.Single also checks that it has exactly
            // one entry.
            Assert.Same(go, Assert.Single(tilesAgain.tiles));
        }
    }
}
