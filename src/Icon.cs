/// <summary>
/// Data record whose id property is marked as the SimpleSQL primary key, alongside link and pkey
/// strings.
/// </summary>
public class Icon

{
    public Icon()

    {

    }

    [SimpleSQL.PrimaryKeyAttribute]

    public int id
    {
        get;
        set;
    }

    public string link
    {
        get;
        set;
    }

    public string pkey
    {
        get;
        set;
    }



}
