/*
 * Turns a level's '#'-separated word records into placed crossword words, then writes those words
 * and their letter cells to the database. SetupTiledDB stores the level and, only when it is not
 * yet marked tiled, runs GenerateChinsesCrossWords to read the positions kept in the content and
 * DrawGameTest to persist them. DrawGameTest ends by marking the level tiled, so later calls skip
 * the work. GenerateCrossWords is a layout search that fills the same CrToShow list from the words
 * alone. DrawGameTest draws whatever list the last generator left in CrToShow. Tile is the grid
 * coordinate both generators use, compared by value.
 */
using MenuBarouch;
using OneP.InfinityScrollView;
using SimpleSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrosswordsAlgorithm : MonoBehaviour {
    public AllLevel thisLevel;


    public SimpleSQLManager dbManager;
    /// <summary>
    /// Cell pitch on screen is this width plus 5, applied to grid columns and rows in DrawGameTest.
    /// </summary>
    private static float singleWordLength = Util.TileWidth;
    float MAXWidthTileCount;
    float MAXHeightTilecount;

    /// <summary>
    /// Words with a start Tile and direction; each generator clears or replaces this list before
    /// filling it.
    /// </summary>
    List<CrossedWord> CrToShow = new List<CrossedWord>();
    string[] levelWords = new string[] { };
    /// <summary>
    /// levelWords is reset before the check so nothing from a previous level lingers; the tiled
    /// flag keeps a second call from inserting another set of tile rows, since DrawGameTest inserts
    /// every cell it has not already placed in that run.
    /// </summary>
    public void SetupTiledDB(AllLevel currentLevel) {
        levelWords = new string[] { };
        thisLevel = currentLevel;
        if (!thisLevel.tiled) {
            GenerateChinsesCrossWords();
            DrawGameTest();
        }
    }

    void Start() {
    }

    public void GenerateChinsesCrossWords() {
        CrToShow.Clear();

        // Each record holds six '/'-separated fields: 0, 1 and 5 go to CrossedWord, 2 is the
        // direction flag, and 3 and 4 are the grid coordinates.
        levelWords = thisLevel.content.Split('#');

        foreach (string w in levelWords) {
            // break, not continue: a trailing '#' yields an empty last record that ends parsing,
            // and any record after an empty one is ignored.
            if (w.Equals(string.Empty))
                break;
            string[] word = w.Split('/');
            // Any trimmed value other than "0" makes the word horizontal.
            bool horizon = !word[2].Trim().Equals("0");
            // int.Parse throws on a non-numeric coordinate, which aborts the whole level.
            int x = int.Parse(word[3]);
            int y = int.Parse(word[4]);
            // The expression reduces to -y, so y = 3 gives row -3; rows grow downward as negative
            // Y, matching DrawGameTest, where vertical words step down by subtracting.
            int startY = 10 - y - 10;//10 是初始的index原点
            // Every word shifts one column right: x = 0 starts at column 1.
            Tile startPos = new Tile(x + 1, startY);//向右偏移
            CrToShow.Add(new CrossedWord(word[0].Trim(), word[1].Trim(), startPos, horizon, word[5].Trim()));
        }

    }

    /// <summary>
    /// Runs one attempt per word: each attempt places its first word, then greedily crosses the
    /// remaining words onto the ones already placed, and the attempt that placed the most words
    /// wins.
    /// </summary>
    public void GenerateCrossWords() {
        CrToShow.Clear();

        List<CrossedWord> wordList = new List<CrossedWord>();
        levelWords = thisLevel.content.Split('#');

        foreach (string w in levelWords) {
            string[] word = w.Split('/');
            // Only fields 0 and 1 are read here; positions come from the search, not the content.
            wordList.Add(new CrossedWord(word[0].Trim(), word[1]));
        }

        List<CrossedWord> shortestRepresentativeWordsList = new List<CrossedWord>();
        float shortestLength = float.MaxValue;
        // Word count of the best attempt so far; the strict comparison below keeps the earliest
        // attempt on a tie.
        int largestLength = 0;
        //move list
        int bestMinX = 0;
        int bestMinY = 0;

        // iterate over the number of words, using each of them as a starting point for a crossword layout
        for (int j = 0; j < wordList.Count; j++) {
            // copy the wordlist, and change the iteration.
            List<CrossedWord> wordListToGeneratePuzzleFrom = new List<CrossedWord>(wordList);
            // Odd attempts get a Fisher–Yates shuffle; even attempts use the reverse of
            // CrossedWord's own sort order, so the first word placed differs between attempts.
            if (j % 2 == 1)
                // shuffle every second iteration
                for (int i = wordListToGeneratePuzzleFrom.Count - 1; i > 0; i--) {
                    int k = UnityEngine.Random.Range(0, i + 1);
                    CrossedWord l = wordListToGeneratePuzzleFrom[k];
                    wordListToGeneratePuzzleFrom[k] = wordListToGeneratePuzzleFrom[i];
                    wordListToGeneratePuzzleFrom[i] = l;
                }
            else {
                wordListToGeneratePuzzleFrom.Sort();
                wordListToGeneratePuzzleFrom.Reverse();
            }

            List<CrossedWord> wordsUsed = new List<CrossedWord>();

            // The copy becomes the anchor word, and the bounding box starts as one row from x 0 to
            // Size - 1.
            wordsUsed.Add(new CrossedWord(wordListToGeneratePuzzleFrom[0]));
            wordListToGeneratePuzzleFrom.RemoveAt(0);
            int minX = 0;
            int maxX = wordsUsed[0].Size - 1;
            int minY = 0;
            int maxY = 0;
            // Remaining count squared caps the tries: 5 words left allow 25 cycles before the
            // attempt gives up on words that never fit. With one word in the level the cap is 0
            // and only that word is placed.
            int maxCycle = Mathf.FloorToInt(wordListToGeneratePuzzleFrom.Count * wordListToGeneratePuzzleFrom.Count);
            int cycles = 0;
            // Index of the candidate to try next; it rotates on each failure so every leftover
            // word gets a turn.
            int lastWordLocation = 0;

            while (wordListToGeneratePuzzleFrom.Count != 0 && cycles < maxCycle) {
                cycles++;

                CrossedWord wordToAdd = new CrossedWord(wordListToGeneratePuzzleFrom[lastWordLocation]);
                bool foundMatch = false;
                Tile startingPosition = new Tile(0, 0);
                CrossedWord.Direction bestWordDirection = CrossedWord.Direction.Horizontal;
                float bestScore = float.MaxValue;
                for (int i = 0; i < wordsUsed.Count; i++)//try to combine the used words
                {
                    CrossedWord existingWord = wordsUsed[i];
                    // The new word always runs perpendicular to the word it tries to cross.
                    wordToAdd.WordDirection = existingWord.WordDirection == CrossedWord.Direction.Horizontal ? CrossedWord.Direction.Vertical : CrossedWord.Direction.Horizontal;
                    List<Tile>[] shareWordTile = existingWord.SimilarLetterTiles(wordToAdd);
                    for (int shift = 0; shift < shareWordTile.Length; shift++)//the index in the shareWordTile = how many tiles ahead or backward the new word should start, regarding the shared tile
                        for (int k = 0; k < shareWordTile[shift].Count; k++) {
                            Tile temp = shareWordTile[shift][k];
                            if (existingWord.WordDirection == CrossedWord.Direction.Horizontal) {
                                // Crossing a horizontal word, the vertical newcomer starts shift
                                // rows above the shared tile: shared tile (4,0) with shift 2
                                // starts at (4,-2), putting the shared letter at index 2.
                                wordToAdd.StartingPosition = new Tile(temp.X, temp.Y - shift);
                            }
                            else {
                                wordToAdd.StartingPosition = new Tile(temp.X - shift, temp.Y);
                            }
                            int score = 0;
                            bool works = true;
                            // Every placed word must accept the candidate; a -1 from any of them
                            // rejects the spot and stops the check.
                            for (int n = 0; n < wordsUsed.Count && works; n++) {
                                int partial = wordsUsed[n].CanAccept(wordToAdd);
                                if (partial > 0)
                                    score += partial;
                                if (partial == -1)
                                    works = false;
                            }
                            // score > 0 requires at least one real crossing, so a spot touching
                            // nothing is never taken.
                            if (works && score > 0) {
                                int finalScore = -score;
                                // The random part (0 to 9) is smaller than one score step of 100,
                                // so it only breaks ties: score 2 lands in -200..-191 and always
                                // beats score 1 in -100..-91.
                                float newScore = UnityEngine.Random.Range(0, 10) + finalScore * 100;
                                if (newScore < bestScore) {
                                    foundMatch = true;
                                    bestScore = newScore;
                                    startingPosition = wordToAdd.StartingPosition;
                                    bestWordDirection = wordToAdd.WordDirection;
                                }
                            }
                        }

                }
                if (foundMatch) {
                    wordToAdd.StartingPosition = startingPosition;
                    wordToAdd.WordDirection = bestWordDirection;
                    wordsUsed.Add(wordToAdd);

                    // Reshuffling changes the order in which placed words are tried for the next
                    // candidate.
                    for (int i = wordsUsed.Count - 1; i > 0; i--) {
                        int k = UnityEngine.Random.Range(0, i + 1);
                        CrossedWord l = wordsUsed[k];
                        wordsUsed[k] = wordsUsed[i];
                        wordsUsed[i] = l;
                    }

                    minX = Mathf.Min(minX, wordToAdd.StartingPosition.X);
                    minY = Mathf.Min(minY, wordToAdd.StartingPosition.Y);
                    // Horizontal words widen the box by Size - 1 columns; vertical words widen
                    // only Y below.
                    maxX = Mathf.Max(maxX, wordToAdd.WordDirection == CrossedWord.Direction.Horizontal ? wordToAdd.StartingPosition.X + wordToAdd.Size - 1 : wordToAdd.StartingPosition.X);
                    maxY = Mathf.Max(maxY, wordToAdd.WordDirection == CrossedWord.Direction.Vertical ? wordToAdd.StartingPosition.Y + wordToAdd.Size - 1 : wordToAdd.StartingPosition.Y);

                    // The modulo wraps the index when the last entry was removed: 3 left with
                    // index 2 removed leaves 2 entries and index 0.
                    wordListToGeneratePuzzleFrom.RemoveAt(lastWordLocation);
                    if (wordListToGeneratePuzzleFrom.Count > 0)
                        lastWordLocation %= wordListToGeneratePuzzleFrom.Count;
                }
                else
                    lastWordLocation = (lastWordLocation + 1) % wordListToGeneratePuzzleFrom.Count;

            }


            var w = maxX - minX;
            var h = maxY - minY;
            float length = Mathf.Sqrt(w * w + h * h);
            var wordCountInASet = wordsUsed.Count;
            // Only the placed-word count picks the winner; the diagonal length does not affect the
            // choice.
            if (largestLength < wordCountInASet) {
                shortestRepresentativeWordsList = wordsUsed;
                shortestLength = length;
                largestLength = wordCountInASet;

                bestMinX = minX;
                bestMinY = minY;
            }

        }
        // move everything so it is on-screen, on a new surface of the correct size
        for (int i = 0; i < shortestRepresentativeWordsList.Count; i++) {
            // Shifts the leftmost column to 0 and flips Y so the top row becomes 0: with bestMinY
            // = -2, Y = -2 becomes 0 and Y = 1 becomes -3, matching DrawGameTest's downward steps.
            shortestRepresentativeWordsList[i].StartingPosition.X -= bestMinX;
            shortestRepresentativeWordsList[i].StartingPosition.Y = -shortestRepresentativeWordsList[i].StartingPosition.Y + bestMinY;
        }
        CrToShow = shortestRepresentativeWordsList;
    }

    /// <summary>
    /// For each word, finds or inserts a SingleWord row, then creates one SingleTile per letter at
    /// column and row times the cell pitch. A cell already placed in this run is updated with the
    /// crossing word instead of duplicated.
    /// </summary>
    public void DrawGameTest() {
        List<Vector2> Position = new List<Vector2>();
        List<SingleTile> levelTiles = new List<SingleTile>();

        foreach (CrossedWord cw in CrToShow) {
            var wordQuery = "select * from SingleWord where levelID = ?  and clue = ?";
            // Lookup is by level and clue, so two words with the same clue in one level share the
            // first row's ID.
            List<SingleWord> storedWords = dbManager.Query<SingleWord>(wordQuery, thisLevel.LevelID, cw.Clue);
            SingleWord singleWord;
            int id = 0;
            if (storedWords.Count == 0) {
                singleWord = new SingleWord() { horizontal = cw.WordDirection == CrossedWord.Direction.Horizontal, clue = cw.Clue, levelID = thisLevel.LevelID, WordKey = cw.Word, WordKeyPY = cw.WordPY };
                dbManager.Insert(singleWord);
                // WordID is read back from the inserted object and stored on every tile of this
                // word.
                id = singleWord.WordID;
            }
            else {
                id = storedWords[0].WordID;
            }

            for (int i = 0; i < cw.Size; i++) {
                if (cw.WordDirection == CrossedWord.Direction.Horizontal) {
                    // Pixel position is grid index times (TileWidth + 5); with a width of 60,
                    // column 2 lands at x 130.
                    Vector2 tvec = new Vector2((cw.StartingPosition.X + i) * (singleWordLength + 5f), cw.StartingPosition.Y * (singleWordLength + 5f));
                    bool existed = false;//true if have same position tile 
                    // Position and levelTiles are always appended together, so index j refers
                    // to the same cell in both lists.
                    for (int j = 0; j < Position.Count && !existed; j++) {
                        // Exact float comparison holds because both positions come from the same
                        // integer-times-pitch arithmetic.
                        if (Position[j].x == tvec.x) {
                            if (Position[j].y == tvec.y) {
                                existed = true;
                                // word1 keeps the first word; word2 takes this one, and a third
                                // word through the same cell would overwrite it.
                                levelTiles[j].word2 = id;
                                levelTiles[j].xClue = cw.Clue;

                                dbManager.UpdateTable(levelTiles[j]);
                            }
                        }
                    }
                    if (!existed) {
                        Position.Add(tvec);
                        // Each new cell holds the upper-cased letter at index i; characters
                        // without case stay unchanged.
                        SingleTile tempTile = new SingleTile() { x = tvec.x, y = tvec.y, text = string.Empty + char.ToUpper(cw.Word[i]), levelID = thisLevel.LevelID, word1 = id, xClue = cw.Clue };
                        dbManager.Insert(tempTile);
                        levelTiles.Add(tempTile);
                    }

                }
                else {
                    // Vertical words step down: letter i sits at row StartingPosition.Y - i.
                    Vector2 tvec = new Vector2(cw.StartingPosition.X * (singleWordLength + 5f), (cw.StartingPosition.Y - i) * (singleWordLength + 5f));
                    bool existed = false;//true if have same position tile 
                    for (int j = 0; j < Position.Count && !existed; j++) {
                        if (Position[j].x == tvec.x) {
                            if (Position[j].y == tvec.y) {
                                existed = true;
                                levelTiles[j].word2 = id;
                                levelTiles[j].yClue = cw.Clue;

                                dbManager.UpdateTable(levelTiles[j]);
                            }
                        }
                    }
                    if (!existed) {
                        Position.Add(tvec);
                        SingleTile tempTile = new SingleTile() { x = tvec.x, y = tvec.y, text = string.Empty + char.ToUpper(cw.Word[i]), levelID = thisLevel.LevelID, word1 = id, yClue = cw.Clue };
                        dbManager.Insert(tempTile);
                        levelTiles.Add(tempTile);
                    }

                }
            }
        }


        // Saving the tiled flag is what lets SetupTiledDB skip regeneration next time.
        thisLevel.tiled = true;
        dbManager.UpdateTable(thisLevel);

    }


}



[Serializable]
public class Tile {
    public Tile(int x, int y) {
        X = x;
        Y = y;
    }

    private int _x, _y;
    private string _index1=null;
    private string _index2=null;

    public string Index1 {
        get { return _index1; }
        set { _index1 = value; }
    }

    public string Index2 {
        get { return _index2; }
        set { _index2 = value; }
    }

    public int X {
        get { return _x; }
        set { _x = value; }
    }

    public int Y {
        get { return _y; }
        set { _y = value; }
    }

    /// <summary>
    /// Equality uses X and Y only; Index1 and Index2 are ignored.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == null)
            return false;
        Tile o = obj as Tile;

        if (o == null) {
            return false;
        }
        return X == o.X && Y == o.Y;
    }

    public override int GetHashCode() {
        // Agrees with Equals; mirrored tiles such as (1,2) and (2,1) share hash 3, which is
        // allowed.
        return X ^ Y;
    }

    public bool Equals(Tile t) {
        if (t == null) return false;
        return X == t.X && Y == t.Y;
    }
}
