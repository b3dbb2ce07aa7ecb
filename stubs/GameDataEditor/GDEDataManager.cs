// Stands in for the data-editor runtime's data manager: an in-memory store of saved values, item key
// -> field name -> value, shared by every record made with the same key. It holds no default data.
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// Values are kept as given: numbers, bools and strings as themselves, Unity objects by
    /// reference, lists as copies, lists of records as their keys. A value that is missing, null or
    /// of another type reads as the caller's default.
    /// </summary>
    public static class GDEDataManager
    {
        private static readonly Dictionary<string, Dictionary<string, object>> items =
            new Dictionary<string, Dictionary<string, object>>();

        private static Dictionary<string, object> Fields(string key)
        {
            Dictionary<string, object> fields;
            if (!items.TryGetValue(key, out fields))
            {
                fields = new Dictionary<string, object>();
                items[key] = fields;
            }
            return fields;
        }

        private static T Read<T>(string key, string field, T defaultValue)
        {
            Dictionary<string, object> fields;
            object value;
            if (items.TryGetValue(key, out fields) && fields.TryGetValue(field, out value) && value is T)
            {
                return (T)value;
            }
            return defaultValue;
        }

        private static List<T> Copy<T>(List<T> list)
        {
            return list == null ? null : new List<T>(list);
        }

        private static readonly Dictionary<string, IGDEData> loading = new Dictionary<string, IGDEData>();

        /// <summary>
        /// Records of type T for the keys, each loaded from its saved values. Records can hold each
        /// other in lists, so a key met again while its record loads gives that same record.
        /// </summary>
        internal static List<T> Records<T>(List<string> keys) where T : IGDEData
        {
            bool first = loading.Count == 0;
            try
            {
                return keys.ConvertAll(key =>
                {
                    IGDEData loaded;
                    if (loading.TryGetValue(key, out loaded))
                    {
                        return (T)loaded;
                    }
                    T item = (T)Activator.CreateInstance(typeof(T), key);
                    loading[key] = item;
                    item.LoadFromSavedData(key);
                    return item;
                });
            }
            finally
            {
                if (first)
                {
                    loading.Clear();
                }
            }
        }

        /// <summary>
        /// Notes the item's schema. Values already saved under the key stay, so a new record for it
        /// reads them back.
        /// </summary>
        public static void RegisterItem(string schema, string key)
        {
            Fields(key)["_gdeSchema"] = schema;
        }

        /// <summary>
        /// Saves the item's current values, as SaveToDict gives them, under its key.
        /// </summary>
        public static void UpdateItem(IGDEData item, bool rebuildKeyList)
        {
            Fields(item.Key).Merge(true, item.SaveToDict());
        }

        public static void ResetToDefault(string key, string field)
        {
            Fields(key).Remove(field);
        }

        /// <summary>
        /// The item's default data. The store holds none, so this is always empty and the records'
        /// resets fall back to the type defaults.
        /// </summary>
        public static void Get(string key, out Dictionary<string, object> dict)
        {
            dict = new Dictionary<string, object>();
        }

        public static void SetInt(string key, string field, int value)
        {
            Fields(key)[field] = value;
        }

        public static int GetInt(string key, string field, int defaultValue)
        {
            return Read(key, field, defaultValue);
        }

        public static void SetBool(string key, string field, bool value)
        {
            Fields(key)[field] = value;
        }

        public static bool GetBool(string key, string field, bool defaultValue)
        {
            return Read(key, field, defaultValue);
        }

        public static void SetFloat(string key, string field, float value)
        {
            Fields(key)[field] = value;
        }

        public static float GetFloat(string key, string field, float defaultValue)
        {
            return Read(key, field, defaultValue);
        }

        public static void SetString(string key, string field, string value)
        {
            Fields(key)[field] = value;
        }

        public static string GetString(string key, string field, string defaultValue)
        {
            return Read(key, field, defaultValue);
        }

        public static void SetStringList(string key, string field, List<string> value)
        {
            Fields(key)[field] = Copy(value);
        }

        public static void SetUnityObject<T>(string key, string field, T value) where T : UnityEngine.Object
        {
            Fields(key)[field] = value;
        }

        public static T GetUnityObject<T>(string key, string field, T defaultValue) where T : UnityEngine.Object
        {
            return Read(key, field, defaultValue);
        }

        public static void SetUnityObjectList<T>(string key, string field, List<T> value) where T : UnityEngine.Object
        {
            Fields(key)[field] = Copy(value);
        }

        public static List<T> GetUnityObjectList<T>(string key, string field, List<T> defaultValue) where T : UnityEngine.Object
        {
            return Copy(Read(key, field, (List<T>)null)) ?? defaultValue;
        }

        public static void SetCustomList<T>(string key, string field, List<T> value) where T : IGDEData
        {
            Fields(key)[field] = value == null ? null : value.ConvertAll(item => item.Key);
        }

        public static List<T> GetCustomList<T>(string key, string field, List<T> defaultValue) where T : IGDEData
        {
            List<string> keys = Read(key, field, (List<string>)null);
            return keys == null ? defaultValue : Records<T>(keys);
        }
    }
}
