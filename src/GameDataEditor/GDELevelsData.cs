// Generated code from Game Data Editor
namespace GameDataEditor
{
    using GameDataEditor;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds one Levels-schema item. Each setter writes through to GDEDataManager under this item's
    /// key, and the save, load, clone and reset paths all rely on the same field-name keys.
    /// </summary>
    public class GDELevelsData : IGDEData
    {
        public GDELevelsData(string key) : base(key)
        {
            // The item is registered under SchemaName() and its key as soon as it is constructed,
            // so clones are registered too.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

        private bool _done;

        public bool done
        {
            get { return _done; }
            set
            {
                // Persistence runs only on a real change; assigning the value already held makes
                // no SetBool call.
                if (_done != value)
                {
                    _done = value;
                    GDEDataManager.SetBool(_key, doneKey, _done);
                }
            }
        }

        private bool _tiled;

        public bool tiled
        {
            get { return _tiled; }
            set
            {
                if (_tiled != value)
                {
                    _tiled = value;
                    GDEDataManager.SetBool(_key, tiledKey, _tiled);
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

        private string _content;

        public string content
        {
            get { return _content; }
            set
            {
                // For strings, != compares contents, so assigning an equal string is not written
                // through either.
                if (_content != value)
                {
                    _content = value;
                    GDEDataManager.SetString(_key, contentKey, _content);
                }
            }
        }


		/* Included for class GameDataEditor.GDELevelsData */
		private static String doneKey = "done";
		/// <summary>
		/// These names are shared by the setters, SaveToDict, both load methods and the resets;
		/// renaming one moves where that field is stored and read.
		/// </summary>
		private static String tiledKey = "tiled";
		private static String levelIDKey = "levelID";
		private static String contentKey = "content";


        public override Dictionary<string, object> SaveToDict()
        {
            /* Create a dict from values in c# -> String */
            Dictionary<string, object> dict = new Dictionary<string, object>();

            // The schema name travels inside the dict under "_gdeSchema", next to the field
            // entries.
            dict.Add("_gdeSchema", "Levels");

            dict.Merge(true, done.ToGDEDict(doneKey));

            dict.Merge(true, tiled.ToGDEDict(tiledKey));

            dict.Merge(true, levelID.ToGDEDict(levelIDKey));

            dict.Merge(true, content.ToGDEDict(contentKey));

            return dict;
        }


        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }


        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // With no dict, the fields come from saved data alone.
            if ( dict == null )
            {
                this.LoadFromSavedData(dataKey);
                return;
            }
			/* Parse keys from dict -> String */
			/* Normal key parsing */
			dict.TryGetBool(doneKey, out _done);
			dict.TryGetBool(tiledKey, out _tiled);
			dict.TryGetInt(levelIDKey, out _levelID);
			dict.TryGetString(contentKey, out _content);

            // Saved data is read after the dict is parsed. Each lookup receives the parsed value
            // as its third argument, and its result overwrites the field.
            this.LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
		/* Normal key parsing */
		_done = GDEDataManager.GetBool(_key, doneKey, _done);
		
		_tiled = GDEDataManager.GetBool(_key, tiledKey, _tiled);
		
		_levelID = GDEDataManager.GetInt(_key, levelIDKey, _levelID);
		
		_content = GDEDataManager.GetString(_key, contentKey, _content);
        }

        public GDELevelsData ShallowClone()
        {
            // A fresh GUID gives the clone its own key, so its setter writes go to a separate
            // entry from the source item's.
            var key = System.Guid.NewGuid().ToString();
            // The initializer runs through the setters. Values equal to the new instance's field
            // defaults (false, 0, null) are not written through for the clone.
            return new GDELevelsData(key)
            {
				done = this.done , 
				tiled = this.tiled , 
				levelID = this.levelID , 
				content = this.content 
            };
        }

        public GDELevelsData DeepClone()
        {
            // The fields are bools, an int and an immutable string, so the shallow copy shares
            // nothing mutable.
            return this.ShallowClone();
        }

        /** Set the value of done to defaults in game data editor */
        public void Reset_done()
        {
		    // The stored value is reset, the item's dict is fetched, and only this field is
		    // re-read into its backing field. This bypasses the setter, so nothing is written
		    // back.
		    GDEDataManager.ResetToDefault(_key, doneKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(doneKey, out _done);
        }
        /** Set the value of tiled to defaults in game data editor */
        public void Reset_tiled()
        {
		    GDEDataManager.ResetToDefault(_key, tiledKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(tiledKey, out _tiled);
        }
        /** Set the value of levelID to defaults in game data editor */
        public void Reset_levelID()
        {
		    GDEDataManager.ResetToDefault(_key, levelIDKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(levelIDKey, out _levelID);
        }
        /** Set the value of content to defaults in game data editor */
        public void Reset_content()
        {
		    GDEDataManager.ResetToDefault(_key, contentKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(contentKey, out _content);
        }

        /** Resets all values to defaults in game data editor */
        public void ResetAll()
        {
		    // All four keys are reset before one fetch. LoadFromDict then reparses every field and
		    // re-reads saved data, or uses saved data alone if the dict is null.
		    GDEDataManager.ResetToDefault(_key, levelIDKey);
		    GDEDataManager.ResetToDefault(_key, contentKey);
		    GDEDataManager.ResetToDefault(_key, doneKey);
		    GDEDataManager.ResetToDefault(_key, tiledKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
