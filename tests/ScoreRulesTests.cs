/*
 * Checks how the score screens read the server's reply: records split by "<br/>", fields by "#",
 * underscores shown as spaces and the first letter capitalised. The screens draw the first record
 * as the leader, and the board's "more" list shows at most ten. It also checks how the submit
 * alert's wording follows the returned rank. Online supplies a local server for the test's length.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreRulesTests : Online
{
    static bool Shows(string text) { return GUI.Drawn.Any(d => d.Text == text); }

    [Fact]
    public void TheBoardReadsNamesCountriesAndScoresUpToTen()
    {
        Play.ToMenu();
        ScoreScene board = Object.FindObjectOfType<ScoreScene>();
        GameModel._GameState = GameModel.GameState.GameScore;
        Play.Go("frames 1");
        // With no data loaded, the "more" button is not drawn.
        Assert.DoesNotContain(GUI.Drawn, d => d.Name == "ScoreScreen/more");
        // Twelve records, p_1 at 1299 down to p_12 at 1288; only the first ten appear in the list.
        board.GetAllNameScoreAndCountry(string.Concat(Enumerable.Range(1, 12).Select(i => "p_" + i + "#New_Zealand#" + (1300 - i) + "<br/>")));
        Play.Go("frames 1");
        Assert.True(Shows("Name : P 1") && Shows("Country : New Zealand") && Shows("Score : 1299"));
        Play.TapDrawn("ScoreScreen/more");
        Play.Go("frames 1");
        Assert.True(Shows("P 10") && Shows("1290"));
        Assert.False(Shows("P 11"));
        Assert.Equal(10, GUI.Drawn.Count(d => d.Text == "New Zealand"));
    }

    [Fact]
    public void TheGameOverScreenReadsOnlyTheLeader()
    {
        Play.ToGameOver();
        Play.Go("frames 3");
        Play.TapDrawn("Add/x");
        // Of two records, only the first is drawn as the leader.
        Object.FindObjectOfType<GameOver>().GetAllNameScoreAndCountry("li_na#South_Korea#987<br/>bo#Peru#5<br/>");
        Play.Go("frames 1");
        Assert.True(Shows("Name : Li na") && Shows("Country : South Korea") && Shows("Score : 987"));
    }

    [Fact]
    public void TheAlertIsWordedByTheReturnedRank()
    {
        // Seeds ten scores, 1000 to 1009, so a small run ranks below them and gets the wording
        // that names the current leader.
        for (int i = 0; i < 10; i++) ScoreTests.Send("top_" + i, "Peru", 1000 + i);
        System.Action<int> eve = distance => Play.SubmitFromGameOver(() =>
        {
            PlayerPrefs.SetString("PlayerName", "Eve");
            PlayerPrefs.SetString("Country", "Other");
            GameModel._DistanceMileStone = distance;
            GameModel._Coins = 0;
        });
        eve(5);
        Assert.True(Shows("Hello! \n\nEve ,\nTop 9 from Peru\nhas highest score 1009.\nNow its your turn :)"));
        // A run of 5000 beats every seeded score and gets the world-best wording.
        eve(5000);
        Assert.True(Shows("Hello! \n\nEve! you have highest\n\nscore in the World."));
    }
}
