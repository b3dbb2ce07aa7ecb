// Generated code from Game Data Editor
namespace GameDataEditor
{
    using GameDataEditor;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds one item tagged "singleLevel" with five fields. Its setters persist changes through
    /// GDEDataManager, and its load, clone and reset methods keep the backing fields in step with
    /// stored data.
    /// </summary>
    public class GDEsingleLevelData : IGDEData
    {
        public GDEsingleLevelData(string key) : base(key)
        {
            // Registration happens in the constructor, before any field is set, so an object
            // initializer's setter writes already target a registered key.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

        private bool _done;

        public bool done
        {
            get { return _done; }
            set
            {
                // The comparison skips the SetBool call when the value is unchanged, so repeated
                // assignments of the same value cost nothing and store nothing.
                if (_done != value)
                {
                    _done = value;
                    GDEDataManager.SetBool(_key, doneKey, _done);
                }
            }
        }

        private bool _horizontal;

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

        private int _levelID;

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

        private string _tileTag;

        public string tileTag
        {
            get { return _tileTag; }
            set
            {
                // String != compares contents; setting tileTag to an equal string leaves stored
                // data untouched.
                if (_tileTag != value)
                {
                    _tileTag = value;
                    GDEDataManager.SetString(_key, tileTagKey, _tileTag);
                }
            }
        }

        private string _desc;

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


		/* Included for class GameDataEditor.GDEsingleLevelData */
		private static String doneKey = "done";
		/// <summary>
		/// The same key strings name each field in setters, SaveToDict, both load paths and the
		/// reset methods, so they must stay identical across all of them.
		/// </summary>
		private static String horizontalKey = "horizontal";
		private static String levelIDKey = "levelID";
		private static String tileTagKey = "tileTag";
		private static String descKey = "desc";


        public override Dictionary<string, object> SaveToDict()
        {
            /* Create a dict from values in c# -> String */
            Dictionary<string, object> dict = new Dictionary<string, object>();

            // Every saved dict is tagged "singleLevel" under "_gdeSchema" ahead of the five field
            // entries.
            dict.Add("_gdeSchema", "singleLevel");

            dict.Merge(true, done.ToGDEDict(doneKey));

            dict.Merge(true, horizontal.ToGDEDict(horizontalKey));

            dict.Merge(true, levelID.ToGDEDict(levelIDKey));

            dict.Merge(true, tileTag.ToGDEDict(tileTagKey));

            dict.Merge(true, desc.ToGDEDict(descKey));

            return dict;
        }


        /// <summary>
        /// The body is empty, so calling this changes nothing for this type.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }


        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // A null dict skips dict parsing entirely and fills the fields only from saved data.
            if ( dict == null )
            {
                this.LoadFromSavedData(dataKey);
                return;
            }
			/* Parse keys from dict -> String */
			/* Normal key parsing */
			dict.TryGetBool(doneKey, out _done);
			dict.TryGetBool(horizontalKey, out _horizontal);
			dict.TryGetInt(levelIDKey, out _levelID);
			dict.TryGetString(tileTagKey, out _tileTag);
			// The dict values are written straight into the backing fields, not through the
			// setters, so parsing persists nothing.
			dict.TryGetString(descKey, out _desc);

            // After the dict pass, saved data is consulted. Each getter receives the dict-parsed
            // value as its third argument, and its result replaces the field.
            this.LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
		/* Normal key parsing */
		_done = GDEDataManager.GetBool(_key, doneKey, _done);
		
		_horizontal = GDEDataManager.GetBool(_key, horizontalKey, _horizontal);
		
		_levelID = GDEDataManager.GetInt(_key, levelIDKey, _levelID);
		
		_tileTag = GDEDataManager.GetString(_key, tileTagKey, _tileTag);
		
		_desc = GDEDataManager.GetString(_key, descKey, _desc);
        }

        public GDEsingleLevelData ShallowClone()
        {
            // Each clone gets a new GUID key, so edits to the clone and to the source are stored
            // apart.
            var key = System.Guid.NewGuid().ToString();
            // Fields are copied through the setters. A copied value equal to the fresh instance's
            // default (false, 0 or null) is not written through for the clone.
            return new GDEsingleLevelData(key)
            {
				done = this.done , 
				horizontal = this.horizontal , 
				levelID = this.levelID , 
				tileTag = this.tileTag , 
				desc = this.desc 
            };
        }

        public GDEsingleLevelData DeepClone()
        {
            // With only bools, an int and immutable strings, a field-by-field copy is already
            // independent of the source.
            return this.ShallowClone();
        }

        /** Set the value of done to defaults in game data editor */
        public void Reset_done()
        {
		    // After the stored value is reset, the whole item dict is fetched but only this one
		    // field is re-read, directly into the backing field.
		    GDEDataManager.ResetToDefault(_key, doneKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(doneKey, out _done);
        }
        /** Set the value of horizontal to defaults in game data editor */
        public void Reset_horizontal()
        {
		    GDEDataManager.ResetToDefault(_key, horizontalKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(horizontalKey, out _horizontal);
        }
        /** Set the value of levelID to defaults in game data editor */
        public void Reset_levelID()
        {
		    GDEDataManager.ResetToDefault(_key, levelIDKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(levelIDKey, out _levelID);
        }
        /** Set the value of tileTag to defaults in game data editor */
        public void Reset_tileTag()
        {
		    GDEDataManager.ResetToDefault(_key, tileTagKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(tileTagKey, out _tileTag);
        }
        /** Set the value of desc to defaults in game data editor */
        public void Reset_desc()
        {
		    GDEDataManager.ResetToDefault(_key, descKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(descKey, out _desc);
        }

        /** Resets all values to defaults in game data editor */
        public void ResetAll()
        {
		    // The five keys are reset in a different order from the fields, which does not matter
		    // because the reload waits until all resets are done. LoadFromDict then reparses the
		    // fetched dict and re-reads saved data.
		    GDEDataManager.ResetToDefault(_key, levelIDKey);
		    GDEDataManager.ResetToDefault(_key, doneKey);
		    GDEDataManager.ResetToDefault(_key, tileTagKey);
		    GDEDataManager.ResetToDefault(_key, horizontalKey);
		    GDEDataManager.ResetToDefault(_key, descKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
