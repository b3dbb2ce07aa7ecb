// Stands in for the data-editor runtime's record base class, which every generated GDE*Data record
// in src/GameDataEditor derives from, and for its SchemaName extension.
using System.Collections.Generic;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        protected string _key;

        protected IGDEData(string key)
        {
            _key = key;
        }

        public string Key
        {
            get { return _key; }
        }

        public abstract Dictionary<string, object> SaveToDict();

        public abstract void UpdateCustomItems(bool rebuildKeyList);

        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);

        public abstract void LoadFromSavedData(string dataKey);
    }

    public static class IGDEDataExtensions
    {
        /// <summary>
        /// The class name without the "GDE" prefix and "Data" suffix: GDELevelsData gives "Levels".
        /// </summary>
        public static string SchemaName<T>(this T item) where T : IGDEData
        {
            string name = item.GetType().Name;
            return name.Substring(3, name.Length - 7);
        }
    }
}
