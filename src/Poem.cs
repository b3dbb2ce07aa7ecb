/// <summary>
/// A row of the poems table in the poem flavour: the words of a level and its poem.
/// </summary>
public class Poem
{
    public Poem()
    {
    }

    public string words { get; set; }

    public string author { get; set; }

    public string title { get; set; }

    public string dynasty { get; set; }

    public string desc { get; set; }

    public string full { get; set; }
}
