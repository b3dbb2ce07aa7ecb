namespace GameDataEditor
{
    /// <summary>
    /// Schema names. "Levels" is the tag written by GDELevelsData.SaveToDict.
    /// </summary>
    public class GDESchemaKeys
    {
        /* Schema keys for Levels */
        public static string Levels = "Levels";

        /* Schema keys for SingleTiles */
        public static string SingleTiles = "SingleTiles";

        /* Schema keys for SingleWord */
        public static string SingleWord = "SingleWord";
    }
}
