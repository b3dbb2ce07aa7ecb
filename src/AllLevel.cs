using SimpleSQL;

/// <summary>
/// One level. content holds '#'-separated word entries, and tiled turns true once its tiles are
/// stored.
/// </summary>
public class AllLevel {
    public AllLevel() { }
    [PrimaryKey, AutoIncrement]
    public int LevelID { get; set; }

    public string content { get; set; }

    //bool for all teh key in all level script
    [Default(false)]
    public bool done { get; set; }

    [Default(false)]
    public bool tiled { get; set; }
}
