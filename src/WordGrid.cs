using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row a word of the board, a cell a letter. A cell shows its letter once the word is found
/// or the letter is given as a hint.
/// </summary>
public class WordGrid : MonoBehaviour
{
    public Text letterCellPrefab;
    public float cellSize = 80f;

    public GameObject myParticle;

    private GameManager.BoardState boardState;
    private List<Text[]> rows;

    public void Initialize()
    {
        rows = new List<Text[]>();
    }

    public void Setup(GameManager.BoardState state)
    {
        boardState = state;
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        rows.Clear();
        for (int w = 0; w < state.words.Length; w++)
        {
            GameObject row = new GameObject("Row");
            row.transform.SetParent(transform, false);
            row.transform.localPosition = new Vector3(0, -w * cellSize, 0);
            Text[] cells = new Text[state.words[w].Length];
            for (int l = 0; l < cells.Length; l++)
            {
                cells[l] = Instantiate(letterCellPrefab);
                cells[l].transform.SetParent(row.transform, false);
                cells[l].transform.localPosition = new Vector3((l - (cells.Length - 1) / 2f) * cellSize, 0, 0);
                cells[l].text = state.foundWords[w] ? state.words[w][l].ToString() : string.Empty;
            }
            rows.Add(cells);
        }
        foreach (int[] hint in state.hintLettersShown)
        {
            rows[hint[0]][hint[1]].text = state.words[hint[0]][hint[1]].ToString();
        }
    }

    /// <summary>
    /// Shows the first hidden letter of the first word, from nextHintIndex on, that is not
    /// found; x and y are that word and letter. False when no letter is hidden.
    /// </summary>
    public bool DisplayNextHint(ref int nextHintIndex, out int x, out int y)
    {
        for (int i = 0; i < rows.Count; i++)
        {
            int w = (nextHintIndex + i) % rows.Count;
            int l = boardState.foundWords[w] ? -1 : Array.FindIndex(rows[w], cell => cell.text == string.Empty);
            if (l >= 0)
            {
                rows[w][l].text = boardState.words[w][l].ToString();
                nextHintIndex = w;
                x = w;
                y = l;
                return true;
            }
        }
        x = y = -1;
        return false;
    }

    /// <summary>
    /// Fills the word's row, sparkles over it, and calls back when its row has settled.
    /// </summary>
    public void FoundWord(string word, List<LetterTile> letterTiles, Tween.FinishCallback callback = null)
    {
        int w = Array.IndexOf(boardState.words, word);
        for (int l = 0; l < word.Length; l++)
        {
            rows[w][l].text = word[l].ToString();
        }
        Transform row = rows[w][0].transform.parent;
        GameObject particle = Instantiate(myParticle);
        particle.transform.SetParent(row, false);
        particle.GetComponentInChildren<ParticleSystem>().Play();
        Tween tween = Tween.PositionX(row, Tween.TweenStyle.EaseOut, cellSize / 4, 0, 300);
        if (callback != null)
        {
            tween.SetFinishCallback(callback);
        }
    }
}
