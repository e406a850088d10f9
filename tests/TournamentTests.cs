/*
 * Drives the CawPair tournament screens: it creates tournaments from typed player lines or a
 * loaded file, reads the standings, adds rounds and pairs a selected round. Standings and Details
 * join a row's texts into one string, so each row compares as plain text. Tournament builds a
 * tournament from a players string and opens the round manager, and the caller must dispose the
 * World it returns.
 */
using System.Linq;
using Xunit;

public class TournamentTests
{
    static string[] Standings(World w) => w.All<GUIObject>("PlayerScroll/Content").Select(g => string.Join(" ", g.texts.Select(t => t.text))).ToArray();

    [Fact]
    public void TournamentsAreMadeFromTypedLinesOrAFileAndShowTheirStandings()
    {
        using World w = new World();
        w.Do("open CAWPAIR", "press Manage Rounds");
        // With no tournament yet, Manage Rounds is expected not to open the window.
        Assert.False(w.Visible("RoundManagerWindow"));
        w.Do("press New Tournament", "type NameInput Club", "type DateInput 2026-12-13", "press Create", "frames 2");
        // Create with no players keeps the window open.
        Assert.True(w.Visible("NewTournamentWindow"));
        // The doubled backslash puts a literal \n into the command. Players go one per line, with
        // a rating after a comma or underscore, no rating, or an empty one after a trailing comma.
        w.Do("type PlayersInput Ann,1500\\nBob_1600\\nCid\\nDee,1400\\nEve\\nFay,", "press Create", "frames 2");
        Assert.Equal(("Club", "2026-12-13", false), (w.Text("TournamentHeader/Name"), w.Text("TournamentHeader/Date"), w.Visible("NewTournamentWindow")));
        // The last PlayerBox under the scroll is the header row.
        Assert.Equal("# Name Wins Games Spread", w.All<GUIObject>("PlayerScroll").Last(g => g.name == "PlayerBox(Clone)").texts.Aggregate("", (a, t) => (a + " " + t.text).Trim()));
        // Standings are ordered by rating, highest first: Bob 1600, Ann 1500, Dee 1400, then the
        // three unrated players, six rows in all.
        Assert.Equal(new[] { "1 Bob 0 0 0", "2 Ann 0 0 0", "3 Dee 0 0 0" }, Standings(w).Take(3));
        Assert.Equal(6, Standings(w).Length);

        w.Do("press New Tournament", "type NameInput Club", "press Create", "frames 2");
        Assert.True(w.Visible("NewTournamentWindow"));
        w.Do("type NameInput", "press Create", "frames 2");
        // A repeated name and an empty name are both refused, and the window stays open.
        Assert.True(w.Visible("NewTournamentWindow"));

        string file = w.WordList("players", "Zed,1200", "Yan_1300", "Xia");
        w.Do("type NameInput Open", "press Load File", "cancel", "frames 1");
        // Cancelling the file dialog leaves the button label unchanged.
        Assert.Equal("Load File", w.Text("LoadFile/Label"));
        w.Do("press Load File", "file " + file, "frames 1");
        Assert.Equal(file, w.Text("LoadFile/Label"));
        w.Do("press Create", "frames 2");
        // The file's lines give Yan 1300, Zed 1200, then the unrated Xia.
        Assert.Equal(new[] { "1 Yan 0 0 0", "2 Zed 0 0 0", "3 Xia 0 0 0" }, Standings(w));

        w.Do("press Change View");
        Assert.Equal((false, true), (w.Visible("PlayerScroll"), w.Visible("PairingsScroll")));
        w.Do("press Change View", "press CawPair/Back");
        // Back returns to the screen where ActiveDB shows.
        Assert.Equal((true, false), (w.Visible("ActiveDB"), w.Visible("New Tournament")));
    }

    static World Tournament(string players)
    {
        World w = new World();
        w.Do("open CAWPAIR", "press New Tournament", "type NameInput Club", "type PlayersInput " + players, "press Create", "frames 2", "press Manage Rounds");
        return w;
    }

    // The round strip's box for a round; box 0 is the start.
    static GUIObject RoundBox(World w, int round) => w.Find("RoundBox(Clone)#" + (round + 1)).GetComponent<GUIObject>();

    /// <summary>
    /// The third number is expected to be 2 after pairing four players and 1 after pairing three,
    /// one per pair.
    /// </summary>
    static string Details(World w, int row) => string.Join(" ", w.Find("RoundDetails(Clone)#" + row).GetComponent<GUIObject>().texts.Select(t => t.text));

    [Fact]
    public void RoundsAreAddedSelectedAsTheActiveRoundAndPaired()
    {
        using World w = Tournament("A\\nB\\nC\\nD");
        // Counts 2, empty and - add 2 + 1 + 1 rounds, giving boxes 0 to 4. An empty or non-numeric
        // count adds one round.
        w.Do("type RoundCount 2", "press Add Rounds", "type RoundCount", "press Add Rounds", "type RoundCount -", "press Add Rounds");
        Assert.Equal(new[] { "0", "1", "2", "3", "4" }, w.All<GUIObject>("RoundScroll").Where(g => g.name == "RoundBox(Clone)").Select(g => g.texts[0].text));
        Assert.True(RoundBox(w, 1).images[2].gameObject.activeSelf);
        Assert.Equal(UnityEngine.Color.green, RoundBox(w, 0).images[0].color);
        Assert.Equal("1 4 0 0", Details(w, 1));

        w.Do("press RoundDetails(Clone)#2", "press KOTH", "press Pair");
        // Round 2 is selected and paired: it gets two pairs, and the marker image stays on round
        // 1.
        Assert.Equal(("2 4 2 0", false, true), (Details(w, 2), RoundBox(w, 2).images[2].gameObject.activeSelf, RoundBox(w, 1).images[2].gameObject.activeSelf));
        // The green highlight moves from the start box to the round that was paired.
        Assert.Equal((UnityEngine.Color.white, UnityEngine.Color.green), (RoundBox(w, 0).images[0].color, RoundBox(w, 2).images[0].color));
    }

    [Fact]
    public void DeselectingTheRoundClearsTheActiveRoundSoPairAddsNothing()
    {
        using World w = Tournament("A\\nB");
        // A second press on the same row deselects it, so Pair leaves the round at 0 pairs and the
        // start box green.
        w.Do("press Add Rounds", "press RoundDetails(Clone)#1", "press RoundDetails(Clone)#1", "press Pair");
        Assert.Equal("1 2 0 0", Details(w, 1));
        Assert.Equal(UnityEngine.Color.green, RoundBox(w, 0).images[0].color);
    }

    [Fact]
    public void AnOddPlayerIsLeftUnpaired()
    {
        using World w = Tournament("A\\nB\\nC");
        w.Do("press Add Rounds", "press RoundDetails(Clone)#1", "press Pair");
        // Three players make one pair; the odd player is left out.
        Assert.Equal("1 3 1 0", Details(w, 1));
    }
}
