/// <summary>
/// A square board of size x size tiles, row by row, and the words to find on it.
/// </summary>
public class WordBoard
{
    public class WordTile
    {
        public bool hasLetter;
        public char letter;
    }

    public string id;
    public int size;
    public string[] words;
    public WordTile[] wordTiles;
}
