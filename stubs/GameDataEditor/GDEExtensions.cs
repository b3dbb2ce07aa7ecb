// Stands in for the data-editor runtime's dictionary and value extensions that the generated
// records call: Merge, ToGDEDict and the TryGet readers. Values take the same forms as in
// GDEDataManager's store.
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEExtensions
    {
        public static void Merge(this Dictionary<string, object> dict, bool overwrite, Dictionary<string, object> other)
        {
            foreach (KeyValuePair<string, object> pair in other)
            {
                if (overwrite || !dict.ContainsKey(pair.Key))
                {
                    dict[pair.Key] = pair.Value;
                }
            }
        }

        private static Dictionary<string, object> One(string key, object value)
        {
            return new Dictionary<string, object> { { key, value } };
        }

        public static Dictionary<string, object> ToGDEDict(this bool value, string key)
        {
            return One(key, value);
        }

        public static Dictionary<string, object> ToGDEDict(this int value, string key)
        {
            return One(key, value);
        }

        public static Dictionary<string, object> ToGDEDict(this float value, string key)
        {
            return One(key, value);
        }

        public static Dictionary<string, object> ToGDEDict(this string value, string key)
        {
            return One(key, value);
        }

        public static Dictionary<string, object> ToGDEDict(this GameObject value, string key)
        {
            return One(key, value);
        }

        public static Dictionary<string, object> ToGDEDict(this List<GameObject> value, string key)
        {
            return One(key, value == null ? null : new List<GameObject>(value));
        }

        /// <summary>
        /// A list of records is given as the list of their keys.
        /// </summary>
        public static Dictionary<string, object> ToGDEDict<T>(this List<T> value, string key) where T : IGDEData
        {
            return One(key, value == null ? null : value.ConvertAll(item => item.Key));
        }

        /// <summary>
        /// A value that is missing or of another type gives the type default and false.
        /// </summary>
        private static bool TryGet<T>(Dictionary<string, object> dict, string key, out T value)
        {
            object stored;
            bool found = dict.TryGetValue(key, out stored) && stored is T;
            value = found ? (T)stored : default(T);
            return found;
        }

        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        {
            return TryGet(dict, key, out value);
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            return TryGet(dict, key, out value);
        }

        public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
        {
            return TryGet(dict, key, out value);
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            return TryGet(dict, key, out value);
        }

        public static bool TryGetGameObject(this Dictionary<string, object> dict, string key, out GameObject value)
        {
            return TryGet(dict, key, out value);
        }

        /// <summary>
        /// The list readers give an empty list for a missing list, as the records go over the
        /// list they read back after a reset.
        /// </summary>
        public static bool TryGetGameObjectList(this Dictionary<string, object> dict, string key, out List<GameObject> value)
        {
            bool found = TryGet(dict, key, out value);
            value = value ?? new List<GameObject>();
            return found;
        }

        public static bool TryGetStringList(this Dictionary<string, object> dict, string key, out List<string> value)
        {
            bool found = TryGet(dict, key, out value);
            value = value ?? new List<string>();
            return found;
        }

        /// <summary>
        /// Reads a list of keys as records of type T for those keys.
        /// </summary>
        public static bool TryGetCustomList<TKey, TValue, T>(this Dictionary<TKey, TValue> dict, TKey key, out List<T> value) where T : IGDEData
        {
            TValue stored;
            List<string> keys = dict.TryGetValue(key, out stored) ? (object)stored as List<string> : null;
            value = keys == null ? new List<T>() : GDEDataManager.Records<T>(keys);
            return keys != null;
        }
    }
}
