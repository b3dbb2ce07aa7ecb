using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One letter on the LetterBoard; the pointer events over it go to the board.
/// </summary>
public class LetterTile : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public Text letterText;
    public GameObject foundMark;

    private LetterBoard letterBoard;

    /// <summary>
    /// The index of the tile on the board, row by row.
    /// </summary>
    public int TileIndex { get; private set; }

    public char Letter { get; private set; }

    public bool Found
    {
        get { return foundMark.activeSelf; }
        set { foundMark.SetActive(value); }
    }

    public void Setup(LetterBoard board, int tileIndex, char letter, bool found)
    {
        letterBoard = board;
        TileIndex = tileIndex;
        Letter = letter;
        letterText.text = letter.ToString();
        Found = found;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        letterBoard.StartSelection(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        letterBoard.ExtendSelection(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        letterBoard.EndSelection();
    }
}
