using System;
using System.Collections.Generic;

/// <summary>
/// A word placed on the crossword grid: it starts at StartingPosition and runs along X when
/// horizontal, along Y when vertical, one cell per letter.
/// </summary>
public class CrossedWord : IComparable<CrossedWord> {
    public enum Direction {
        Horizontal,
        Vertical
    }

    public CrossedWord(string word, string clue, Tile startingPosition, bool horizontal, string wordPY) {
        Word = word;
        Clue = clue;
        StartingPosition = startingPosition;
        WordDirection = horizontal ? Direction.Horizontal : Direction.Vertical;
        WordPY = wordPY;
    }

    public CrossedWord(string word, string clue) : this(word, clue, new Tile(0, 0), true, string.Empty) {
    }

    public CrossedWord(CrossedWord other)
        : this(other.Word, other.Clue, new Tile(other.StartingPosition.X, other.StartingPosition.Y),
            other.WordDirection == Direction.Horizontal, other.WordPY) {
    }

    public string Word { get; set; }
    public string Clue { get; set; }
    public string WordPY { get; set; }
    public Tile StartingPosition { get; set; }
    public Direction WordDirection { get; set; }

    public int Size {
        get { return Word.Length; }
    }

    public Tile TileAt(int index) {
        return WordDirection == Direction.Horizontal
            ? new Tile(StartingPosition.X + index, StartingPosition.Y)
            : new Tile(StartingPosition.X, StartingPosition.Y + index);
    }

    /// <summary>
    /// Entry i lists the cells of this word that hold the letter i of other, so other can cross
    /// there with its letter i.
    /// </summary>
    public List<Tile>[] SimilarLetterTiles(CrossedWord other) {
        List<Tile>[] shared = new List<Tile>[other.Size];
        for (int i = 0; i < other.Size; i++) {
            shared[i] = new List<Tile>();
            for (int j = 0; j < Size; j++) {
                if (Word[j] == other.Word[i]) {
                    shared[i].Add(TileAt(j));
                }
            }
        }
        return shared;
    }

    /// <summary>
    /// -1 when other may not stand there: a shared cell with another letter, an overlap along
    /// the same line, or a cell touching this word beside a crossing. Else the number of cells
    /// the two words share (0 when they don't meet).
    /// </summary>
    public int CanAccept(CrossedWord other) {
        var mine = new Dictionary<Tile, char>();
        for (int i = 0; i < Size; i++) {
            mine[TileAt(i)] = Word[i];
        }
        var shared = new HashSet<Tile>();
        for (int i = 0; i < other.Size; i++) {
            Tile t = other.TileAt(i);
            if (mine.ContainsKey(t)) {
                if (mine[t] != other.Word[i] || other.WordDirection == WordDirection) {
                    return -1;
                }
                shared.Add(t);
            }
        }
        for (int i = 0; i < other.Size; i++) {
            Tile t = other.TileAt(i);
            if (shared.Contains(t)) {
                continue;
            }
            foreach (Tile n in new[] { new Tile(t.X + 1, t.Y), new Tile(t.X - 1, t.Y), new Tile(t.X, t.Y + 1), new Tile(t.X, t.Y - 1) }) {
                if (mine.ContainsKey(n) && !shared.Contains(n)) {
                    return -1;
                }
            }
        }
        return shared.Count;
    }

    /// <summary>
    /// Orders by length, shortest first.
    /// </summary>
    public int CompareTo(CrossedWord other) {
        return Size.CompareTo(other.Size);
    }
}
