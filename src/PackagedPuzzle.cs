/*
 * Bundles a dealt tile set with its best three-link chain and a difficulty, checks whether they
 * form a usable puzzle, and converts the puzzle to and from a compact digit string.
 * ParseFromRawData reads that string, CheckValidity judges the result, and the string constructor
 * copies the parsed puzzle. ToString writes the chain digits and then the tile digits, in the
 * order the parser reads them. An unusable string leaves the default state, with IsValidPuzzle
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PackagedPuzzle
{
    private bool _isValidPuzzle;
    private int _difficulty;
    private Groupitt _dealtTiles;
    private TriplittChain _bestChain;

    /// <summary>
    /// The default state doubles as the failed-parse result: invalid, difficulty 1, with empty
    /// tiles and an empty chain.
    /// </summary>
    public PackagedPuzzle()
    {
        _isValidPuzzle = false;
        _difficulty = 1;
        _dealtTiles = new Groupitt();
        _bestChain = new TriplittChain();
        PuzzleID = 0;
        IsComplete = false;
    }

    public PackagedPuzzle(SkibbittGame.PuzzleDifficulty Difficulty, Groupitt TileSet, TriplittChain BestTriplittChain) : this((int)Difficulty, TileSet, BestTriplittChain)
    {
    }

    /// <summary>
    /// The fields are stored even when CheckValidity fails, so callers must consult IsValidPuzzle.
    /// </summary>
    public PackagedPuzzle(int Difficulty, Groupitt Tileset, TriplittChain BestTriplittChain) : this()
    {
        _dealtTiles = new Groupitt(Tileset);
        _difficulty = Difficulty;
        _bestChain = new TriplittChain(BestTriplittChain);
        _isValidPuzzle = CheckValidity(Difficulty, Tileset, BestTriplittChain);
        PuzzleID = 0;
        IsComplete = false;
    }

    public PackagedPuzzle(PackagedPuzzle ExistingPuzzle)
    {
        _isValidPuzzle = ExistingPuzzle._isValidPuzzle;
        _difficulty = ExistingPuzzle._difficulty;
        _dealtTiles = new Groupitt(ExistingPuzzle._dealtTiles);
        _bestChain = new TriplittChain(ExistingPuzzle._bestChain);
        PuzzleID = ExistingPuzzle.PuzzleID;
        IsComplete = ExistingPuzzle.IsComplete;
    }

    /// <summary>
    /// Parses first and then copies the parsed puzzle, so PuzzleID is 0 and a bad string yields the
    /// invalid default.
    /// </summary>
    public PackagedPuzzle(int Difficulty, String PuzzleData) : this(ParseFromRawData(Difficulty, PuzzleData))
    {
    }

    public bool IsValidPuzzle
    {
        get
        {
            return _isValidPuzzle;
        }
    }

    public int Difficulty
    {
        get
        {
            return _difficulty;
        }
    }

    public Groupitt DealtTiles
    {
        get
        {
            return _dealtTiles;
        }
    }

    public TriplittChain BestChain
    {
        get
        {
            return _bestChain;
        }
    }

    public int PuzzleID { get; set; }
    public bool IsComplete { get; set; }

    /// <summary>
    /// Checks run in stages, and each stage is skipped once IsValid is false. This keeps the later
    /// Triplitts[0], [1] and [2] lookups behind the count check.
    /// </summary>
    public static bool CheckValidity(int Difficulty, Groupitt Tileset, TriplittChain BestChain)
    {
        bool IsValid = true;

        if (Tileset.Ellitts == null)
        {
            IsValid = false;
        }
        else
        {
            int NumberOfTiles = Tileset.Ellitts.Count;
            // The tile count must match the difficulty: 6 tiles at 1, 9 at 2 and 12 at 3.
            if (Difficulty < 1 || Difficulty > 3 || NumberOfTiles != 3 * (Difficulty + 1))
            {
                IsValid = false;
            }
            else
            {
                if (Tileset.Ellitts.Contains(Ellitt.Dummy))
                    IsValid = false;
            }
        }

        if (IsValid)
        {
            if (BestChain == null)
                IsValid = false;
            else
            {
                if (BestChain.Triplitts.Count != 3)
                {
                    IsValid = false;
                }
            }
        }

        if (IsValid)
        {
            foreach (Triplitt i in BestChain.Triplitts)
            {
                if (i.Ellitts.Contains(Ellitt.Dummy))
                {
                    IsValid = false;
                }
                else
                {
                    // Each chain link must be built from dealt tiles, as judged by
                    // Groupitt.Contains.
                    if (!Tileset.Contains(i))
                    {
                        IsValid = false;
                    }
                }
            }
        }

        if (IsValid)
        {
            // The three scores must rise strictly, so 2, 5, 9 passes but 2, 5, 5 fails. The first
            // score must also be nonzero, and the chain's last link must be a skibbitt.
            if (BestChain.Triplitts[0].Score == 0 || BestChain.Triplitts[0].Score >= BestChain.Triplitts[1].Score || BestChain.Triplitts[1].Score >= BestChain.Triplitts[2].Score || !BestChain.LastLink.IsSkibbitt)
            {
                IsValid = false;
            }
        }

        return IsValid;
    }

    /// <summary>
    /// Writes each Diggitt index as text. The chain gives 27 characters (3 links, 3 Ellitts each, 3
    /// Diggitts each), followed by 3 characters per dealt tile.
    /// </summary>
    public override string ToString()
    {
        string ChainPortion = "";
        string TilePortion = "";

        foreach (Triplitt t in BestChain.Triplitts)
        {
            foreach (Ellitt e in t.Ellitts)
            {
                foreach (Diggitt d in e.Diggitts)
                {
                    ChainPortion += d.Index.ToString().Trim();
                }
            }
        }

        foreach (Ellitt e in DealtTiles.Ellitts)
        {
            foreach (Diggitt d in e.Diggitts)
            {
                TilePortion += d.Index.ToString().Trim();
            }
        }

        return ChainPortion + TilePortion;
    }

    public static PackagedPuzzle ParseFromRawData(int Difficulty, String PuzzleData)
    {
        // A character's position in this string plus one gives the Diggitt value, so '1' maps to 1
        // and '6' to 6. Any other character rejects the input.
        String ValidDiggitts = "123456";
        PackagedPuzzle Puzzle = new PackagedPuzzle();

        if (Difficulty >= 1 && Difficulty <= 3) 
        {
            // At difficulty 2 this gives 9 tiles and 27 tile characters; with the 27 chain
            // characters, the trimmed input must be 54 long.
            int TotalTiles = 3 * (Difficulty + 1);
            int TotalTileChars = TotalTiles * 3;
            

            int TotalChainChars = 3 * 9; // 3 tiles, each tile is 3 Diggitts, and the index of each Diggitt is a single digit
            int TotalCharacters = TotalTileChars + TotalChainChars;

            String Trimmed = PuzzleData.Trim();

            if (Trimmed.Length == TotalCharacters && Trimmed.All(t => ValidDiggitts.Contains(t)))
            {
                String ChainString = Trimmed.Substring(0, TotalChainChars);
                String TilesString = Trimmed.Substring(TotalChainChars, TotalTileChars);

                Groupitt DealtTiles = new Groupitt();
                TriplittChain BestChain = new TriplittChain();

                for(int i = 0; i < 3; i++)
                {
                    List<Ellitt> Ells = new List<Ellitt>();
                    for(int j = 0; j < 3; j++)
                    {
                        // The Ellitt j of link i starts at i*9 + j*3, so link 1, Ellitt 2 reads
                        // characters 15 to 17 of the chain part.
                        int Diggitt1 = ValidDiggitts.IndexOf(ChainString.Substring(i * 9 + j * 3, 1)) + 1;
                        int Diggitt2 = ValidDiggitts.IndexOf(ChainString.Substring(i * 9 + j * 3 + 1, 1)) + 1;
                        int Diggitt3 = ValidDiggitts.IndexOf(ChainString.Substring(i * 9 + j * 3 + 2, 1)) + 1;

                        Ellitt e = new Ellitt(Diggitt1, Diggitt2, Diggitt3);

                        Ells.Add(e);
                    }

                    BestChain.Triplitts.Add(new Triplitt(Ells[0], Ells[1], Ells[2]));
                }

                for(int i = 0; i < TotalTiles; i++)
                {
                    int Diggitt1 = ValidDiggitts.IndexOf(TilesString.Substring(i * 3, 1)) + 1;
                    int Diggitt2 = ValidDiggitts.IndexOf(TilesString.Substring(i * 3 + 1, 1)) + 1;
                    int Diggitt3 = ValidDiggitts.IndexOf(TilesString.Substring(i * 3 + 2, 1)) + 1;

                    Ellitt e = new Ellitt(Diggitt1, Diggitt2, Diggitt3);
                    DealtTiles.Ellitts.Add(e);
                }

                // Validity is judged on the parsed pieces. On failure Puzzle keeps its default
                // invalid state rather than holding partial data.
                bool IsValid = CheckValidity(Difficulty, DealtTiles, BestChain);

                if (IsValid)
                {
                    Puzzle._isValidPuzzle = true;
                    Puzzle._difficulty = Difficulty;
                    Puzzle._dealtTiles = new Groupitt(DealtTiles);
                    Puzzle._bestChain = new TriplittChain(BestChain);
                    Puzzle.IsComplete = false;
                }
            }
        }

        return Puzzle;
    }
}
