using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the boards shipped under Resources/&lt;directory&gt;/&lt;id&gt;: the first line holds the
/// words, each following line a row of the square, '.' for a tile without a letter.
/// </summary>
public class BoardSave
{
    public static readonly BoardSave Instance = new BoardSave();

    public WordBoard LoadWordBoard(string directory, string id)
    {
        TextAsset file = Resources.Load<TextAsset>(directory + "/" + id);
        if (file == null)
        {
            return null;
        }
        string[] lines = file.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        WordBoard board = new WordBoard();
        board.id = id;
        board.words = lines[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        board.size = lines.Length - 1;
        board.wordTiles = lines.Skip(1).SelectMany(row => row.Trim())
            .Select(c => new WordBoard.WordTile { hasLetter = c != '.', letter = c }).ToArray();
        return board;
    }
}
