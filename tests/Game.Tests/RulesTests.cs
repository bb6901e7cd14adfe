/*
 * Tests of the puzzle rules on SkibbittGame, PackagedPuzzle, Triplitt and Groupitt. The
 * generated-puzzle test uses PlayableChains to list every chain of three trios a player could
 * pick, then checks BestChain against all of them. Other tests check the fixed tutorial deal, that
 * puzzle text survives parsing and writing back, that malformed text is refused, and how trios are
 * categorized, named, scored and compared, including with null.
 */
using System.Collections.Generic;
using System.Linq;
using SkibbittGame;
using Xunit;

/// <summary>
/// The puzzle rules: generated puzzles, the stored puzzle format, and how trios are named and
/// scored.
/// </summary>
public class RulesTests : GameTest
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void GeneratedPuzzleIsValidWithOneBestChainAndTheRoundsItsDifficultyDeals(int Difficulty)
    {
        SkibbittGame.SkibbittGame game = new SkibbittGame.SkibbittGame(Difficulty);

        Assert.True(game.Puzzles[0].IsValidPuzzle);
        Assert.Equal((PuzzleDifficulty)Difficulty, game.Difficulty);
        // For Difficulty 2 this means 9 tiles: 5 in round one and 2 added in each of the two later
        // rounds.
        Assert.Equal(3 * (Difficulty + 1), game.Tileset.Count);
        Assert.Equal(3 + Difficulty, game.GameRounds[0].AvailableTiles.Count);
        Assert.Equal(Difficulty, game.GameRounds[1].AvailableTiles.Count);
        Assert.Equal(Difficulty, game.GameRounds[2].AvailableTiles.Count);

        List<List<Triplitt>> chains = PlayableChains(game, 0, null);
        // The best chain's score is the highest total among chains that end in a Skibbitt.
        Assert.Equal(game.BestChain.Score, chains.Where(c => c[2].IsSkibbitt).Max(c => c.Sum(t => t.Score)));
        // Exactly one chain reaches that score with a Skibbitt last and trio scores that are
        // positive and strictly rising, and that chain must be BestChain.
        List<Triplitt> best = Assert.Single(chains, c => c.Sum(t => t.Score) == game.BestChain.Score && c[2].IsSkibbitt
            && c[0].Score > 0 && c[0].Score < c[1].Score && c[1].Score < c[2].Score);
        Assert.Equal(game.BestChain.Triplitts, best);
    }

    // Every chain a player can build: a trio from each round's tiles, each pick joining the next
    // round's new tiles.
    private static List<List<Triplitt>> PlayableChains(SkibbittGame.SkibbittGame Game, int Round, Triplitt Pick)
    {
        // Index of the round's first new tile: with 5 tiles per round and 2 added, round 1 starts
        // at 5 and round 2 at 7. Round 0 does not use this value.
        int first = Game.EllittsPerRound + (Round - 1) * Game.EllittsAddedPerRound;
        // Subset's end index is inclusive. Round 0 takes the first EllittsPerRound tiles; later
        // rounds take their added tiles plus the trio picked before them.
        Groupitt tiles = Round == 0 ? Game.Tileset.Subset(0, Game.EllittsPerRound - 1) : Game.Tileset.Subset(first, first + Game.EllittsAddedPerRound - 1) + Pick;
        List<List<Triplitt>> chains = new List<List<Triplitt>>();
        foreach (Triplitt t in tiles.GetPossibleTriplitts())
        {
            // At round 2 a single empty list ends the recursion, so each round-2 trio becomes a
            // chain of one trio.
            List<List<Triplitt>> rest = Round == 2 ? new List<List<Triplitt>> { new List<Triplitt>() } : PlayableChains(Game, Round + 1, t);
            foreach (List<Triplitt> chain in rest)
            {
                // Inserting at the front puts the trios in round order. Each list in rest belongs
                // to one chain only, so changing it in place touches no other chain.
                chain.Insert(0, t);
                chains.Add(chain);
            }
        }
        return chains;
    }

    [Fact]
    public void TutorialDeckDealsItsFixedTilesAndChain()
    {
        // Passing true builds the tutorial game, whose deal is fixed, so its puzzle text is
        // compared in full.
        SkibbittGame.SkibbittGame game = new SkibbittGame.SkibbittGame(true);

        Assert.Equal(GameMode.Tutorial, game.Mode);
        Assert.True(game.Puzzles[0].IsValidPuzzle);
        Assert.Equal("111542133111542333111333555" + "111542636133333555", game.Puzzles[0].ToString());
        // Tutorial difficulty with no stored puzzle deals the same game.
        game = new SkibbittGame.SkibbittGame(GameMode.Tutorial, PuzzleDifficulty.Tutorial, new List<PackagedPuzzle>());
        Assert.Equal("111542133111542333111333555" + "111542636133333555", game.Puzzles[0].ToString());
    }

    [Fact]
    public void PuzzleTextIsParsedAndWrittenBackTheSame()
    {
        PackagedPuzzle puzzle = new PackagedPuzzle(1, EasyPuzzle);

        Assert.True(puzzle.IsValidPuzzle);
        // Easy deals 6 tiles, the same 3 * (1 + 1) the generated puzzles use.
        Assert.Equal(6, puzzle.DealtTiles.Count);
        Assert.Equal(3, puzzle.BestChain.Triplitts.Count);
        Assert.Equal(EasyPuzzle, puzzle.ToString());
    }

    [Theory]
    [InlineData(1, "51634345551634316234316222151661334345516222")]     // one digit short
    [InlineData(2, "516343455516343162343162221516613343455162221")]    // Easy's length at Standard
    [InlineData(1, "716343455516343162343162221516613343455162221")]    // a digit past 6
    [InlineData(1, "016343455516343162343162221516613343455162221")]    // a blank attribute
    [InlineData(1, "343162221516343455516343162516613343455162221")]    // trios out of rising order
    [InlineData(1, "516343455516343162343162221516613343455162226")]    // a trio not among the tiles
    [InlineData(0, "516343455516343162343162221516613343455162221")]    // no such difficulty
    public void BadPuzzleTextIsRefused(int Difficulty, string Text)
    {
        PackagedPuzzle puzzle = new PackagedPuzzle(Difficulty, Text);

        Assert.False(puzzle.IsValidPuzzle);
        // Refused text leaves no tiles dealt.
        Assert.Equal(0, puzzle.DealtTiles.Count);
    }

    [Fact]
    public void TriosAreCategorizedNamedAndScored()
    {
        // Colour set of reds, shapes and letters each running 1-2-3.
        Triplitt skibbitt = new Triplitt(new Ellitt(1, 1, 1), new Ellitt(1, 2, 2), new Ellitt(1, 3, 3));
        Assert.Equal(Triplitt.GroupCategory.Set, skibbitt.ColorCategory);
        Assert.Equal(Triplitt.GroupCategory.Run, skibbitt.ShapeCategory);
        Assert.True(skibbitt.IsSkibbitt);
        Assert.Equal("Cherry Rounded Alphabetical Skibbitt", skibbitt.ToString());
        // (25 + 21) + (50 + 18) + (50 + 18) + 400 for three matches.
        Assert.Equal(582, skibbitt.Score);
        Assert.Equal(3, skibbitt.GetRating(3));
        // Base scores by category: Set 25, Skip 75, None 0.
        Assert.Equal(25, skibbitt.GetCategoryBaseScore(Triplitt.GroupCategory.Set));
        Assert.Equal(75, skibbitt.GetCategoryBaseScore(Triplitt.GroupCategory.Skip));
        Assert.Equal(0, skibbitt.GetCategoryBaseScore(Triplitt.GroupCategory.None));

        // Shapes one skip apart, nothing else matching.
        Triplitt yibbitt = new Triplitt(new Ellitt(6, 1, 1), new Ellitt(3, 3, 2), new Ellitt(1, 5, 4));
        Assert.Equal(Triplitt.GroupCategory.Skip, yibbitt.ShapeCategory);
        Assert.Equal("Odd Yibbitt", yibbitt.ToString());
        // The 75 is the Skip base score checked above.
        Assert.Equal(75 + 15 + 100, yibbitt.Score);

        Triplitt ribbitt = new Triplitt(new Ellitt(1, 1, 1), new Ellitt(2, 2, 4), new Ellitt(4, 5, 2));
        // With no category matching, the trio is a plain Ribbitt that scores 0.
        Assert.Equal("Ribbitt", ribbitt.ToString());
        Assert.Equal(0, ribbitt.Score);
        Assert.Equal(0, ribbitt.GetRating(0));
    }

    [Fact]
    public void TriosAndGroupsCompareAsSetsAndMissingTriosOnlyEqualEachOther()
    {
        Triplitt trio = new Triplitt(new Ellitt(1, 1, 1), new Ellitt(1, 2, 2), new Ellitt(1, 3, 3));
        Triplitt reordered = new Triplitt(new Ellitt(1, 3, 3), new Ellitt(1, 1, 1), new Ellitt(1, 2, 2));
        Triplitt other = new Triplitt(new Ellitt(1, 1, 1), new Ellitt(1, 2, 2), new Ellitt(1, 3, 4));
        Triplitt missing = null;

        // Equality ignores the order of the tiles.
        Assert.True(trio == reordered);
        Assert.True(trio != other);
        Assert.True(missing == null);
        Assert.False(trio == missing);
        Assert.False(missing == trio);
        Assert.True(trio != missing);
        // Contains uses this equality, so the reordered trio is found.
        Assert.Contains(reordered, new List<Triplitt> { trio });

        Groupitt group = new Groupitt(trio.Ellitts);
        // A Groupitt equals a Triplitt of the same three tiles, but not a group of only two of
        // them.
        Assert.True(group == trio);
        Assert.False(group == new Groupitt(trio.Ellitts.Take(2).ToList()));
        // For Groupitt, unlike Triplitt, even two nulls compare unequal.
        Assert.False((Groupitt)null == (Groupitt)null);
    }
}
