using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Utilities
{
    /// <summary>
    /// The width of the world that the screens slide across.
    /// </summary>
    public static float WorldWidth
    {
        get { return Screen.width; }
    }

    /// <summary>
    /// The id of a level's board, and the name of its file: "花_0" for the first level of 花.
    /// </summary>
    public static string FormatBoardId(string category, int levelIndex)
    {
        return category + "_" + levelIndex;
    }

    public static string ConvertToJsonString(Dictionary<string, object> data)
    {
        return JsonSerializer.Serialize(data);
    }
}
