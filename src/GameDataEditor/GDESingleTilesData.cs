/*
 * Holds one tile record (two float positions, a word string, a GameObject and a list of word
 * records) and mirrors it into GDEDataManager under its key. Property setters write through to the
 * manager, LoadFromDict reads a dictionary and then lets saved data replace it, and the Reset
 * methods restore the manager's defaults and read them back. UpdateCustomItems, DeepClone and
 * ResetAll recurse into the word list, and the words recurse back into their tile lists. The
 * static walkedRecords dictionary, shared with GDESingleWordData, stops that recursion and is
 * emptied when the outermost call ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDESingleTilesData : IGDEData
    {
        /// <summary>
        /// Registers the key with GDEDataManager under this type's schema name, so clones, which
        /// come through here too, are known to the manager from the start.
        /// </summary>
        public GDESingleTilesData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(IGDEDataExtensions.SchemaName<GDESingleTilesData>(this), key);
        }

        /// <summary>
        /// Field names used in the manager, in SaveToDict's output and in the dictionaries
        /// LoadFromDict reads.
        /// </summary>
        static string positionXKey = "positionX";
        static string positionYKey = "positionY";
        static string wordKey = "word";
        static string tileKey = "tile";
        static string wordListKey = "wordList";
        /// <summary>
        /// The load and reset methods write these backing fields directly, bypassing the setters,
        /// so they store nothing back.
        /// </summary>
        private float _positionX;
        private float _positionY;
        private string _word;
        private GameObject _tile;
        /// <summary>
        /// A plain field: changes to the list reach the manager only when Set_wordList is called.
        /// </summary>
        public List<GDESingleWordData> wordList;

        /// <summary>
        /// Tiles and words hold each other in lists, so an update, deep clone or reset that walks
        /// from one to the other comes back to records it has met. Each record met is kept here by
        /// key (a deep clone keeps its copy) until the call that began the walk ends, and is not
        /// walked again.
        /// </summary>
        internal static readonly Dictionary<string, IGDEData> walkedRecords = new Dictionary<string, IGDEData>();

        public float positionX
        {
            get { return _positionX; }
            set 
            { 
                // Stores only on a change, so assigning the current value writes nothing; the
                // other setters follow the same rule.
                if (_positionX != value)
                {
                    _positionX = value;
                    GDEDataManager.SetFloat(_key, positionXKey, _positionX);
                }
            }
        }
            
        public float positionY
        {
            get { return _positionY; }
            set 
            { 
                if (_positionY != value)
                {
                    _positionY = value;
                    GDEDataManager.SetFloat(_key, positionYKey, _positionY);
                }
            }
        }
            
        public string word
        {
            get { return _word; }
            set 
            { 
                if (_word != value)
                {
                    _word = value;
                    GDEDataManager.SetString(_key, wordKey, _word);
                }
            }
        }
            
        public GameObject tile
        {
            get { return _tile; }
            set 
            { 
                if (_tile != value)
                {
                    _tile = value;
                    GDEDataManager.SetUnityObject<GameObject>(_key, tileKey, _tile);
                }
            }
        }
            
        /// <summary>
        /// Stores the whole current list under wordListKey, replacing what was stored before.
        /// </summary>
        public void Set_wordList()
        {
            GDEDataManager.SetCustomList<GDESingleWordData>(_key, wordListKey, wordList);
        }
        /// <summary>
        /// Builds a standalone dictionary: the schema tag "SingleTiles" plus one merged entry per
        /// field.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "SingleTiles");
            dict.Merge(true, positionX.ToGDEDict(positionXKey));
            dict.Merge(true, positionY.ToGDEDict(positionYKey));
            dict.Merge(true, word.ToGDEDict(wordKey));
            dict.Merge(true, tile.ToGDEDict(tileKey));
            dict.Merge(true, wordList.ToGDEDict<GDESingleWordData>(wordListKey));
            return dict;
        }

        /// <summary>
        /// Words and tiles hold each other in lists; the lists of a record that this walk has met
        /// already are not walked again.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        
            if (walkedRecords.ContainsKey(_key))
            {
                return;
            }
            walkedRecords[_key] = this;
            // Count is 1 only in the call that added the first entry, the outermost one. Only that
            // call clears the dictionary, and the finally block still clears it if an update
            // throws.
            bool firstWalked = walkedRecords.Count == 1;
            try
            {
                if (wordList != null)
                {
                    for(int i = 0; i < wordList.Count; i++)
                    {
                        // Each word is stored before its own lists are walked, so records nested
                        // at any depth are reached.
                        GDEDataManager.UpdateItem(wordList[i], rebuildKeyList);
                        wordList[i].UpdateCustomItems(rebuildKeyList);
                    }
                }
            }
            finally
            {
                if (firstWalked)
                {
                    walkedRecords.Clear();
                }
            }
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            // The key is set first because every later read goes through it.
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // Values read here are only provisional: LoadFromSavedData passes each one to a
            // GDEDataManager Get call, and that call's result replaces it.
            dict.TryGetFloat(positionXKey, out _positionX);
            dict.TryGetFloat(positionYKey, out _positionY);
            dict.TryGetString(wordKey, out _word);
            dict.TryGetGameObject(tileKey, out _tile);
            dict.TryGetCustomList<string, object, GDESingleWordData>(wordListKey, out wordList);
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _positionX = GDEDataManager.GetFloat(_key, positionXKey, _positionX);
            _positionY = GDEDataManager.GetFloat(_key, positionYKey, _positionY);
            _word = GDEDataManager.GetString(_key, wordKey, _word);
            _tile = GDEDataManager.GetUnityObject<GameObject>(_key, tileKey, _tile);
            wordList = GDEDataManager.GetCustomList<GDESingleWordData>(_key, wordListKey, wordList);
        }

        public GDESingleTilesData ShallowClone()
        {
            // The copy gets a fresh Guid key and its own manager entry. Its setters skip values
            // equal to the new record's unset fields (0 or null), so such values are not stored
            // under the new key.
            var newKey = Guid.NewGuid().ToString();
            var newGDESingleTilesData = new GDESingleTilesData(newKey);
            newGDESingleTilesData.positionX = positionX;
            newGDESingleTilesData.positionY = positionY;
            newGDESingleTilesData.word = word;
            Dictionary<string, object> oldData;
            // The tile's stored entry is read as a string from this record's data and written
            // under the new key before the tile property is set.
            GDEDataManager.Get(_key, out oldData);
            string storedTile;
            oldData.TryGetString(tileKey, out storedTile);
            GDEDataManager.SetString(newGDESingleTilesData.Key, tileKey, storedTile);
            newGDESingleTilesData.tile = tile;
            // The new list holds the same word objects, not copies; DeepClone then replaces it.
            newGDESingleTilesData.wordList = new List<GDESingleWordData>(wordList);
            newGDESingleTilesData.Set_wordList();

            return newGDESingleTilesData;
        }

        public GDESingleTilesData DeepClone()
        {
            IGDEData walked;
            // A record already met in this walk has a clone, which is returned. For example, tile
            // A lists word W and W lists A: A's clone A' is recorded, W is cloned to W', and W'
            // gets A' back, so A' lists W' and W' lists A'.
            if (walkedRecords.TryGetValue(_key, out walked))
            {
                return (GDESingleTilesData)walked;
            }
            // Counted before this record is added, so 0 marks the outermost call.
            bool firstWalked = walkedRecords.Count == 0;
            var newGDESingleTilesData = ShallowClone();
            // Recorded before the words are cloned, so that a path leading back to this record
            // gets this clone.
            walkedRecords[_key] = newGDESingleTilesData;
            try
            {
                newGDESingleTilesData.wordList = new List<GDESingleWordData>();
                if (wordList != null)
                {
                    foreach(var item in wordList)
                    {
                        newGDESingleTilesData.wordList.Add(item.DeepClone());
                    }
                }
                newGDESingleTilesData.Set_wordList();
            }
            finally
            {
                if (firstWalked)
                {
                    walkedRecords.Clear();
                }
            }

            return newGDESingleTilesData;
        }
        /// <summary>
        /// Restores the manager's default for one field and reads that field back from the
        /// manager's dictionary for this key; the other single-field Reset methods do the same.
        /// </summary>
        public void Reset_positionX()
        {
            GDEDataManager.ResetToDefault(_key, positionXKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(positionXKey, out _positionX);
        }

        public void Reset_positionY()
        {
            GDEDataManager.ResetToDefault(_key, positionYKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(positionYKey, out _positionY);
        }

        public void Reset_word()
        {
            GDEDataManager.ResetToDefault(_key, wordKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(wordKey, out _word);
        }

        public void Reset_tile()
        {
            GDEDataManager.ResetToDefault(_key, tileKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetGameObject(tileKey, out _tile);
        }

        public void Reset_wordList()
        {
            GDEDataManager.ResetToDefault(_key, wordListKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetCustomList<string, object, GDESingleWordData>(wordListKey, out wordList);
            // As in LoadFromDict, the list read from the dictionary is passed to GetCustomList,
            // and its result replaces it.
            wordList = GDEDataManager.GetCustomList<GDESingleWordData>(_key, wordListKey, wordList);
            // When called on its own, this record is not in walkedRecords, so a word that lists
            // this tile runs this record's ResetAll once more.
            wordList.ForEach(x => x.ResetAll());
        }

        public void ResetAll()
        {
            // Marking this record first makes any word that leads back to it return at once.
            if (walkedRecords.ContainsKey(_key))
            {
                return;
            }
            walkedRecords[_key] = this;
            bool firstWalked = walkedRecords.Count == 1;
            try
            {
                GDEDataManager.ResetToDefault(_key, tileKey);
                GDEDataManager.ResetToDefault(_key, wordListKey);
                GDEDataManager.ResetToDefault(_key, positionXKey);
                GDEDataManager.ResetToDefault(_key, positionYKey);
                GDEDataManager.ResetToDefault(_key, wordKey);
                // Resets each word through its ResetAll; those words skip this record because it
                // is already marked.
                Reset_wordList();

                Dictionary<string, object> dict;
                GDEDataManager.Get(_key, out dict);
                // Reloads every field from the manager's dictionary, with saved data applied on
                // top.
                LoadFromDict(_key, dict);
            }
            finally
            {
                if (firstWalked)
                {
                    walkedRecords.Clear();
                }
            }
        }
    }
}
