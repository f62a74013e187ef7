/*
 * Calls the scoring, the win check and the weak engine directly, without clicks. Game.AddScore
 * runs with the side flags set by hand, Place puts down stones for both sides, and
 * GobangEngin.Instance.TurnToComputer makes the reply. The tests then check Game.score,
 * Game.level, Game.finished and Game.ucpcSquares, which is indexed as x + y × 15.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The branches of the rules that the features rest on and that their tests don't take.
/// </summary>
public class RuleTests : Fresh
{
    [Fact]
    public void AddScoreWinsAndLossesForEachColourAndTheLevelClamp()
    {
        Start("game", "LevelMatching", 0);
        // At level 4, a human on black gains 20 for a win and loses 30 for a loss, while a human
        // on white gains 30 and loses 20. A win on black gives 30, 10 and 0 at levels 5, 3 and 2,
        // and a loss at level 2 costs 40.
        int[,] cases =
        {
            // black computer, winner, level, score before, score after
            { 0, 0, 4, 1300, 1320 }, { 0, 1, 4, 1300, 1270 }, { 1, 1, 4, 1300, 1330 }, { 1, 0, 4, 1300, 1280 },
            { 0, 0, 5, 1300, 1330 }, { 0, 0, 3, 1300, 1310 }, { 0, 0, 2, 1300, 1300 }, { 0, 1, 2, 1300, 1260 },
        };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            Game.isBlackComputer = cases[i, 0] == 1;
            Game.isWhiteComputer = !Game.isBlackComputer;
            Game.level = cases[i, 2];
            Game.score = cases[i, 3];
            Game.AddScore(cases[i, 1]);
            Assert.Equal(cases[i, 4], Game.score);
        }
        // With both sides human the score does not change and stays at the last case's 1260.
        Game.isWhiteComputer = false;
        Game.AddScore(0);
        Assert.Equal(1260, Game.score);
        // The click turns matching on, so AddScore also sets the level from the score: 2500 gives
        // level 9 and 500 gives level 1.
        Do("click LevelMatching");
        Game.isWhiteComputer = true;
        Game.score = 2500;
        Game.AddScore(0);
        Assert.Equal(9, Game.level);
        Game.score = 500;
        Game.AddScore(1);
        Assert.Equal(1, Game.level);
    }

    [Fact]
    public void FiveWinsInEachDirectionAndSixCountsButFourDoesNot()
    {
        Game.isWhiteComputer = false;
        // Each game alternates black and white points, and its last pair completes black's line.
        // The stones before that hold at most four in a row, so the game is not finished until the
        // last pair. The last game fills 3,0 between 0 to 2 and 4 to 5, which makes six in a row.
        int[][] games =
        {
            new[] { 0, 7, 0, 8, 1, 7, 1, 8, 2, 7, 2, 8, 3, 7, 3, 8, 4, 7 },
            new[] { 14, 0, 13, 0, 14, 1, 13, 1, 14, 2, 13, 2, 14, 3, 13, 3, 14, 4 },
            new[] { 2, 2, 0, 1, 3, 3, 0, 2, 4, 4, 0, 3, 5, 5, 0, 4, 6, 6 },
            new[] { 10, 4, 0, 1, 9, 5, 0, 2, 8, 6, 0, 3, 7, 7, 0, 4, 6, 8 },
            new[] { 0, 0, 0, 14, 1, 0, 1, 14, 2, 0, 2, 14, 4, 0, 3, 14, 5, 0, 5, 14, 3, 0 },
        };
        string[] lines = { "4,7 to 0,7", "14,4 to 14,0", "6,6 to 2,2", "10,4 to 6,8", "5,0 to 0,0" };
        for (int i = 0; i < games.Length; i++)
        {
            Start("game");
            Place(games[i][0..^2]);
            Assert.False(Game.finished);
            Place(games[i][^2..]);
            Assert.True(Game.finished);
            Assert.Contains("line: " + lines[i], Player.Show());
        }
    }

    [Fact]
    public void WeakEngineWinsFirstThenBlocksAndNeverTakesATakenPoint()
    {
        Game.isWhiteComputer = false;
        Start("game", "level", 3);
        // Black has four on row 7 and white has four on row 5; the computer plays black and takes
        // 7,7 to win instead of blocking white.
        Place(3, 7, 3, 5, 4, 7, 4, 5, 5, 7, 5, 5, 6, 7, 6, 5);
        GobangEngin.Instance.TurnToComputer(6, 5);
        Assert.True(Game.finished);
        Assert.Equal(1, Game.ucpcSquares[7 + 7 * 15]);

        Start("game");
        // Black's stone at 0,0 leaves it with three on row 7, while white has four on row 9, so
        // the reply blocks at 7,9.
        Place(3, 7, 3, 9, 4, 7, 4, 9, 5, 7, 5, 9, 0, 0, 6, 9);
        GobangEngin.Instance.TurnToComputer(6, 9);
        Assert.Equal(1, Game.ucpcSquares[7 + 9 * 15]);

        Start("game", "level", 1);
        // Nine stones fill the square from 6 to 8 by 6 to 8; ten stones and ten non-zero squares
        // show that the reply went to a free point.
        Place(6, 6, 7, 6, 8, 6, 6, 7, 7, 7, 8, 7, 6, 8, 8, 8, 7, 8);
        GobangEngin.Instance.TurnToComputer(7, 7);
        Assert.Equal(10, Stones());
        Assert.Equal(10, System.Array.FindAll(Game.ucpcSquares, s => s != 0).Length);
    }
}
