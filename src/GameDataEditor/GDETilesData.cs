/*
 * Holds one level's tile set, a level number and a list of GameObjects, mirrored into
 * GDEDataManager under its key. The list holds no nested records, so unlike the tile and word
 * records it needs no walk: UpdateCustomItems does nothing, DeepClone is a shallow clone and
 * ResetAll needs no walkedRecords guard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDETilesData : IGDEData
    {
        public GDETilesData(string key) : base(key)
        {
            // Registers the key under this type's schema name at construction, clones included.
            GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDETilesData>(this), key);
        }

        static string levelIDKey = "levelID";
        static string tilesKey = "tiles";
        private int _levelID;
        /// <summary>
        /// Stored only when Set_tiles is called.
        /// </summary>
        public List<GameObject> tiles;

        public int levelID
        {
            get { return _levelID; }
            set 
            { 
                // Writes to the manager only on a change; the new value 0 on a fresh copy is
                // therefore not stored.
                if (_levelID != value)
                {
                    _levelID = value;
                    GDEDataManager.SetInt(_key, levelIDKey, _levelID);
                }
            }
        }
            
        public void Set_tiles()
        {
            GDEDataManager.SetUnityObjectList<GameObject>(_key, tilesKey, tiles);
        }
        public override Dictionary<string, object> SaveToDict()
        {
            // The schema tag "Tiles" comes first, then the level number and the GameObject list.
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "Tiles");
            dict.Merge(true, levelID.ToGDEDict(levelIDKey));
            dict.Merge(true, tiles.ToGDEDict(tilesKey));
            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }

        /// <summary>
        /// Reads the dictionary first, then lets the saved data replace each value; with a null
        /// dictionary, only the saved data is read.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetInt(levelIDKey, out _levelID);
            dict.TryGetGameObjectList(tilesKey, out tiles);
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _levelID = GDEDataManager.GetInt(_key, levelIDKey, _levelID);
            tiles = GDEDataManager.GetUnityObjectList<GameObject>(_key, tilesKey, tiles);
        }

        public GDETilesData ShallowClone()
        {
            var newKey = Guid.NewGuid().ToString();
            var newGDETilesData = new GDETilesData(newKey);
            newGDETilesData.levelID = levelID;
            Dictionary<string, object> oldData;
            // The tiles' stored entry is copied as a string list to the new key before the object
            // list is set and stored.
            GDEDataManager.Get(_key, out oldData);
            List<string> storedTiles;
            oldData.TryGetStringList(tilesKey, out storedTiles);
            GDEDataManager.SetStringList(newGDETilesData.Key, tilesKey, storedTiles);
            // A new list holding the same GameObjects, so adding or removing tiles in the copy
            // leaves this record's list unchanged.
            newGDETilesData.tiles = new List<GameObject>(tiles);
            newGDETilesData.Set_tiles();

            return newGDETilesData;
        }

        public GDETilesData DeepClone()
        {
            // The GameObjects are shared, so a deep clone is the same as a shallow one.
            return ShallowClone();
        }
        public void Reset_levelID()
        {
            GDEDataManager.ResetToDefault(_key, levelIDKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(levelIDKey, out _levelID);
        }

        public void Reset_tiles()
        {
            GDEDataManager.ResetToDefault(_key, tilesKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetGameObjectList(tilesKey, out tiles);
        }

        public void ResetAll()
        {
            // Both fields go back to their defaults before everything is reloaded from the
            // manager's dictionary.
            GDEDataManager.ResetToDefault(_key, levelIDKey);
            GDEDataManager.ResetToDefault(_key, tilesKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
