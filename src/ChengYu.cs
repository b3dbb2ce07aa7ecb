/// <summary>
/// Plain data record with an empty constructor and auto-properties: the text fields words, content,
/// derivation and samples, an integer id, a pkey string and an integer pindex.
/// </summary>
public class ChengYu
{

    public ChengYu()

    {

    }

    public string words
    {
        get;
        set;
    }

    public int id
    {
        get;
        set;
    }

    public string content
    {
        get;
        set;
    }

    public string derivation
    {
        get;
        set;
    }

    public string samples
    {
        get;
        set;
    }

    public string pkey
    {
        get;
        set;
    }


    public int pindex
    {
        get;
        set;
    }



}
