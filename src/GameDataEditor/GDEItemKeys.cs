namespace GameDataEditor
{
    /// <summary>
    /// Each field is the key under which one stored item is looked up. The name is the schema name,
    /// an underscore, then the key: SingleTiles_1_0_2 looks up "1_0_2".
    /// </summary>
    public class GDEItemKeys
    {
        /* Item keys for Levels_1 */
        public static string Levels_1 = "1";

        /* Item keys for SingleTiles_1_0_0 */
        public static string SingleTiles_1_0_0 = "1_0_0";

        /* Item keys for SingleTiles_1_0_1 */
        public static string SingleTiles_1_0_1 = "1_0_1";

        /* Item keys for SingleTiles_1_0_2 */
        public static string SingleTiles_1_0_2 = "1_0_2";

        /* Item keys for SingleTiles_1_0_3 */
        public static string SingleTiles_1_0_3 = "1_0_3";

        /* Item keys for SingleTiles_1_0_4 */
        public static string SingleTiles_1_0_4 = "1_0_4";

        /* Item keys for SingleTiles_1_0_5 */
        public static string SingleTiles_1_0_5 = "1_0_5";

        /* Item keys for SingleTiles_1_0_6 */
        public static string SingleTiles_1_0_6 = "1_0_6";

        /* Item keys for SingleTiles_1_1_0 */
        public static string SingleTiles_1_1_0 = "1_1_0";

        /* Item keys for SingleWord_1_0 */
        public static string SingleWord_1_0 = "1_0";

        /* Item keys for SingleWord_1_1 */
        public static string SingleWord_1_1 = "1_1";
    }
}
