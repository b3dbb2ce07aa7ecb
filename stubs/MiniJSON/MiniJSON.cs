// Stand-in for the small JSON writer the share callbacks log with: hands the value to System.Text.Json.
using System.Text.Json;

public static class MiniJSON
{
    public static string jsonEncode(object json)
    {
        return JsonSerializer.Serialize(json);
    }
}
