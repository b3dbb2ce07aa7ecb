using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The square of letters. The player presses a letter and moves over neighbouring letters (in
/// any of the eight directions) to select a word; releasing on one of the board's words that is
/// not found yet finds it.
/// </summary>
public class LetterBoard : MonoBehaviour
{
    public RectTransform letterContainer;

    public event Action<string> OnSelectedWordChanged;
    public event Action<string, List<LetterTile>, bool> OnWordFound;

    public List<string> currentWords;

    private GameManager.BoardState boardState;
    private List<LetterTile> letterTiles;
    private List<LetterTile> selectedTiles;

    public void Initialize()
    {
        currentWords = new List<string>();
        letterTiles = new List<LetterTile>();
        selectedTiles = new List<LetterTile>();
    }

    /// <summary>
    /// Lays out the board's letters; the tiles of the last board go back to the pool.
    /// </summary>
    public void Setup(GameManager.BoardState state)
    {
        boardState = state;
        currentWords = new List<string>(state.words);
        letterTiles.ForEach(tile => tile.gameObject.SetActive(false));
        letterTiles.Clear();
        selectedTiles.Clear();
        int size = state.wordBoardSize;
        float step = letterContainer.rect.width / size;
        for (int i = 0; i < state.tileLetters.Length; i++)
        {
            if (state.tileStates[i] == GameManager.BoardState.TileState.NotUsed)
            {
                continue;
            }
            LetterTile tile = SingletonComponent<GameManager>.Instance.GetLetterTileInstance();
            tile.transform.SetParent(letterContainer, false);
            tile.transform.SetAsLastSibling();
            tile.transform.localScale = Vector3.one;
            tile.transform.localPosition = new Vector3((i % size - (size - 1) / 2f) * step, ((size - 1) / 2f - i / size) * step, 0);
            tile.Setup(this, i, state.tileLetters[i], state.tileStates[i] == GameManager.BoardState.TileState.Found);
            letterTiles.Add(tile);
        }
    }

    public void LetterTilesZoom(float scale)
    {
        foreach (LetterTile tile in letterTiles)
        {
            tile.transform.DOScale(new Vector3(scale, scale, 1), 0.5f);
        }
    }

    public void StartSelection(LetterTile tile)
    {
        selectedTiles.Clear();
        ExtendSelection(tile);
    }

    /// <summary>
    /// Adds the tile when it is free, not selected yet and next to the last selected one.
    /// </summary>
    public void ExtendSelection(LetterTile tile)
    {
        if (tile.Found || selectedTiles.Contains(tile))
        {
            return;
        }
        if (selectedTiles.Count > 0)
        {
            int last = selectedTiles[selectedTiles.Count - 1].TileIndex;
            int size = boardState.wordBoardSize;
            if (Math.Abs(last / size - tile.TileIndex / size) > 1 || Math.Abs(last % size - tile.TileIndex % size) > 1)
            {
                return;
            }
        }
        selectedTiles.Add(tile);
        OnSelectedWordChanged?.Invoke(SelectedWord());
    }

    public void EndSelection()
    {
        string word = SelectedWord();
        List<LetterTile> tiles = new List<LetterTile>(selectedTiles);
        selectedTiles.Clear();
        OnSelectedWordChanged?.Invoke(string.Empty);

        int found = -1;
        for (int w = 0; w < boardState.words.Length; w++)
        {
            if (boardState.words[w] == word && !boardState.foundWords[w])
            {
                found = w;
                break;
            }
        }
        if (found < 0)
        {
            return;
        }
        tiles.ForEach(tile => tile.Found = true);
        bool foundAll = true;
        for (int w = 0; w < boardState.foundWords.Length; w++)
        {
            if (w != found && !boardState.foundWords[w])
            {
                foundAll = false;
            }
        }
        OnWordFound?.Invoke(word, tiles, foundAll);
    }

    private string SelectedWord()
    {
        return new string(selectedTiles.Select(tile => tile.Letter).ToArray());
    }
}
