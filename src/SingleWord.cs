/*
 * Database row for one placed word of a level, with its clue, direction, completion flag and the
 * two text forms the generator stores.
 */
using SimpleSQL;

public class SingleWord {
    public SingleWord() { }

    [PrimaryKey, AutoIncrement]
    public int WordID { get; set; }

    public int levelID { get; set; }

    public string clue { get; set; }

    [Default(false)]
    public bool horizontal { get; set; }

    [Default(false)]
    public bool done { get; set; }

    public string WordKey { get; set; }

    public string WordKeyPY { get; set; }
}
