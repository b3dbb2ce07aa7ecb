/*
 * Holds one word record: done and horizontal flags, a level number, a description and the list of
 * tile records it spans. The record is mirrored into GDEDataManager under its key. It works like
 * GDESingleTilesData with the roles of words and tiles swapped. Its recursive update, deep clone
 * and reset go through GDESingleTilesData.walkedRecords, so one dictionary covers a whole walk
 * whichever record type starts it, and only the outermost call clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDESingleWordData : IGDEData
    {
        public GDESingleWordData(string key) : base(key)
        {
            // Registering here means clones, which are made through this constructor, get a
            // manager entry too.
            GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDESingleWordData>(this), key);
        }

        /// <summary>
        /// Names under which each value is stored in the manager and looked up in dictionaries.
        /// </summary>
        static string doneKey = "done";
        static string horizontalKey = "horizontal";
        static string levelIDKey = "levelID";
        static string descKey = "desc";
        static string tilesKey = "tiles";
        /// <summary>
        /// The load and reset methods assign these directly, which stores nothing back to the
        /// manager.
        /// </summary>
        private bool _done;
        private bool _horizontal;
        private int _levelID;
        private string _desc;
        /// <summary>
        /// Changes to this list are stored only when Set_tiles is called.
        /// </summary>
        public List<GDESingleTilesData> tiles;

        public bool done
        {
            get { return _done; }
            set 
            { 
                // The manager is written only when the value differs, so reassigning the same flag
                // stores nothing; the other setters keep the same rule.
                if (_done != value)
                {
                    _done = value;
                    GDEDataManager.SetBool(_key, doneKey, _done);
                }
            }
        }
            
        public bool horizontal
        {
            get { return _horizontal; }
            set 
            { 
                if (_horizontal != value)
                {
                    _horizontal = value;
                    GDEDataManager.SetBool(_key, horizontalKey, _horizontal);
                }
            }
        }
            
        public int levelID
        {
            get { return _levelID; }
            set 
            { 
                if (_levelID != value)
                {
                    _levelID = value;
                    GDEDataManager.SetInt(_key, levelIDKey, _levelID);
                }
            }
        }
            
        public string desc
        {
            get { return _desc; }
            set 
            { 
                if (_desc != value)
                {
                    _desc = value;
                    GDEDataManager.SetString(_key, descKey, _desc);
                }
            }
        }
            
        /// <summary>
        /// Writes the current tiles list as a whole under tilesKey.
        /// </summary>
        public void Set_tiles()
        {
            GDEDataManager.SetCustomList<GDESingleTilesData>(_key, tilesKey, tiles);
        }
        /// <summary>
        /// The schema tag "SingleWord" goes in first, followed by one merged entry per field.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "SingleWord");
            dict.Merge(true, done.ToGDEDict(doneKey));
            dict.Merge(true, horizontal.ToGDEDict(horizontalKey));
            dict.Merge(true, levelID.ToGDEDict(levelIDKey));
            dict.Merge(true, desc.ToGDEDict(descKey));
            dict.Merge(true, tiles.ToGDEDict<GDESingleTilesData>(tilesKey));
            return dict;
        }

        /// <summary>
        /// Tiles hold word lists in turn; the lists of a record that this walk has met already are
        /// not walked again.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        
            if (GDESingleTilesData.walkedRecords.ContainsKey(_key))
            {
                return;
            }
            GDESingleTilesData.walkedRecords[_key] = this;
            // True only for the call whose insert made the dictionary non-empty. That call alone
            // clears it in finally, even when an update throws partway through.
            bool firstWalked = GDESingleTilesData.walkedRecords.Count == 1;
            try
            {
                if (tiles != null)
                {
                    for(int i = 0; i < tiles.Count; i++)
                    {
                        // The tile is stored before its word lists are walked.
                        GDEDataManager.UpdateItem(tiles[i], rebuildKeyList);
                        tiles[i].UpdateCustomItems(rebuildKeyList);
                    }
                }
            }
            finally
            {
                if (firstWalked)
                {
                    GDESingleTilesData.walkedRecords.Clear();
                }
            }
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            // Set before loading, since LoadFromSavedData reads by this key.
            _key = dataKey;
            if (dict == null)
            {
                // With no dictionary, only the saved data is read, using the current field values
                // as the values passed in.
                LoadFromSavedData(dataKey);
                return;
            }

            // Dictionary values are read first; LoadFromSavedData then hands each one to a Get
            // call whose result replaces it.
            dict.TryGetBool(doneKey, out _done);
            dict.TryGetBool(horizontalKey, out _horizontal);
            dict.TryGetInt(levelIDKey, out _levelID);
            dict.TryGetString(descKey, out _desc);
            dict.TryGetCustomList<string, object, GDESingleTilesData>(tilesKey, out tiles);
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _done = GDEDataManager.GetBool(_key, doneKey, _done);
            _horizontal = GDEDataManager.GetBool(_key, horizontalKey, _horizontal);
            _levelID = GDEDataManager.GetInt(_key, levelIDKey, _levelID);
            _desc = GDEDataManager.GetString(_key, descKey, _desc);
            tiles = GDEDataManager.GetCustomList<GDESingleTilesData>(_key, tilesKey, tiles);
        }

        public GDESingleWordData ShallowClone()
        {
            // The copy has a new Guid key. Values equal to its unset fields (false, 0 or null) are
            // not stored under that key, because the setters skip unchanged values.
            var newKey = Guid.NewGuid().ToString();
            var newGDESingleWordData = new GDESingleWordData(newKey);
            newGDESingleWordData.done = done;
            newGDESingleWordData.horizontal = horizontal;
            newGDESingleWordData.levelID = levelID;
            newGDESingleWordData.desc = desc;
            // Shares the same tile objects; DeepClone replaces this list with copies.
            newGDESingleWordData.tiles = new List<GDESingleTilesData>(tiles);
            newGDESingleWordData.Set_tiles();

            return newGDESingleWordData;
        }

        public GDESingleWordData DeepClone()
        {
            IGDEData walked;
            // A tile or word already cloned in this walk returns its existing copy. This way each
            // record reached by several paths, or by a cycle back to itself, is cloned once.
            if (GDESingleTilesData.walkedRecords.TryGetValue(_key, out walked))
            {
                return (GDESingleWordData)walked;
            }
            // Checked before the insert below, so 0 means this is the outermost call.
            bool firstWalked = GDESingleTilesData.walkedRecords.Count == 0;
            var newGDESingleWordData = ShallowClone();
            // The copy is registered under the original key before recursing, so tiles that list
            // this word link to it.
            GDESingleTilesData.walkedRecords[_key] = newGDESingleWordData;
            try
            {
                // The shallow copy's shared list is swapped for deep clones of each tile and then
                // stored.
                newGDESingleWordData.tiles = new List<GDESingleTilesData>();
                if (tiles != null)
                {
                    foreach(var item in tiles)
                    {
                        newGDESingleWordData.tiles.Add(item.DeepClone());
                    }
                }
                newGDESingleWordData.Set_tiles();
            }
            finally
            {
                if (firstWalked)
                {
                    GDESingleTilesData.walkedRecords.Clear();
                }
            }

            return newGDESingleWordData;
        }
        /// <summary>
        /// Resets the stored value to the manager's default and reloads the field from this key's
        /// dictionary; each single-field Reset method works this way.
        /// </summary>
        public void Reset_done()
        {
            GDEDataManager.ResetToDefault(_key, doneKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(doneKey, out _done);
        }

        public void Reset_horizontal()
        {
            GDEDataManager.ResetToDefault(_key, horizontalKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(horizontalKey, out _horizontal);
        }

        public void Reset_levelID()
        {
            GDEDataManager.ResetToDefault(_key, levelIDKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(levelIDKey, out _levelID);
        }

        public void Reset_desc()
        {
            GDEDataManager.ResetToDefault(_key, descKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(descKey, out _desc);
        }

        public void Reset_tiles()
        {
            GDEDataManager.ResetToDefault(_key, tilesKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetCustomList<string, object, GDESingleTilesData>(tilesKey, out tiles);
            // Like LoadFromDict, this lets GetCustomList replace the list read from the
            // dictionary.
            tiles = GDEDataManager.GetCustomList<GDESingleTilesData>(_key, tilesKey, tiles);
            // Each tile is reset in full. Outside ResetAll this word is not marked, so a tile that
            // lists it can run this word's ResetAll once.
            tiles.ForEach(x => x.ResetAll());
        }

        public void ResetAll()
        {
            if (GDESingleTilesData.walkedRecords.ContainsKey(_key))
            {
                return;
            }
            // Marked before any reset, so tiles leading back here return at once.
            GDESingleTilesData.walkedRecords[_key] = this;
            bool firstWalked = GDESingleTilesData.walkedRecords.Count == 1;
            try
            {
                GDEDataManager.ResetToDefault(_key, levelIDKey);
                GDEDataManager.ResetToDefault(_key, doneKey);
                GDEDataManager.ResetToDefault(_key, tilesKey);
                GDEDataManager.ResetToDefault(_key, horizontalKey);
                GDEDataManager.ResetToDefault(_key, descKey);
                // The tiles' own ResetAll calls skip this word, since it is already in
                // walkedRecords.
                Reset_tiles();

                Dictionary<string, object> dict;
                GDEDataManager.Get(_key, out dict);
                // Refills every field from the manager, with saved data layered on top.
                LoadFromDict(_key, dict);
            }
            finally
            {
                if (firstWalked)
                {
                    GDESingleTilesData.walkedRecords.Clear();
                }
            }
        }
    }
}
