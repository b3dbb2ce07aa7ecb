/*
 * Database row for one crossword cell: pixel position, letter text, level, and the IDs and clues
 * of the word or two words crossing it.
 */
using SimpleSQL;

public class SingleTile {
    public SingleTile() { }

    [PrimaryKey, AutoIncrement]
    public int TileID { get; set; }

    /// <summary>
    /// Pixel coordinates written by DrawGameTest, not grid columns.
    /// </summary>
    public float x { get; set; }
    public float y { get; set; }

    public string text { get; set; }

    [Default(0)]
    public int word1 { get; set; }

    /// <summary>
    /// Left at 0 unless a second word crosses the cell.
    /// </summary>
    [Default(0)]
    public int word2 { get; set; }

    [Default(0)]
    public int levelID { get; set; }

    public string xClue { get; set; }
    public string yClue { get; set; }
}
