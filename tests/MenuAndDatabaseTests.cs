/*
 * Checks the main menu's app list and its cover on unbuilt entries, which apps take the menu's
 * place and which open over it, how a word list loads into the active database, and the database
 * manager's filter rows. Each test builds its own World and acts only by pressing names and typing
 * text, then reads back labels, fields and visibility.
 */
using System.IO;
using SimpleFileBrowser;
using UnityEngine.UI;
using Xunit;

public class MenuAndDatabaseTests
{
    [Fact]
    public void MenuCoversUnbuiltEntriesAndOpensAppsInItsPlaceOrOverIt()
    {
        using World w = new World();
        Assert.Equal(new[] { "Database Manager", "Listbox Manager", "Quizzer", "Dictionary", "Caw Pair" },
            System.Array.ConvertAll(w.All<Button>("AppsScroll"), b => b.GetComponentInChildren<TMPro.TMP_Text>().text));
        Assert.Equal("---", w.Text("ActiveDB/Name"));
        Assert.True(w.Visible("Caw Pair/UnderConstruction(Clone)"));
        Assert.False(w.Visible("Word Judge/UnderConstruction(Clone)"));

        // With no database loaded, the Quizzer opens without New Tournament or a start button,
        // even after the covered Caw Pair has been pressed.
        w.Do("press Caw Pair", "press Quizzer");
        Assert.False(w.Visible("New Tournament"));
        Assert.False(w.Visible("StartButton"));

        w.Do("press Scoresheet");
        Assert.True(w.Visible("ClearButton"));
        // Scoresheet and Judge hide the ActiveDB panel and keep ClearButton, and Nest brings the
        // panel back.
        Assert.False(w.Visible("ActiveDB"));
        w.Do("press Judge");
        Assert.True(w.Visible("ClearButton"));
        w.Do("press Nest");
        Assert.False(w.Visible("ClearButton"));
        Assert.True(w.Visible("ActiveDB"));

        w.Do("press Database Manager");
        Assert.True(w.Visible("Load Word List"));
        Assert.False(w.Visible("ActiveDB"));
    }

    [Fact]
    public void AWordListLoadsUnderTheProgressDialogWithAlphagramsAndHooksAndIsSaved()
    {
        using World w = new World();
        // The first argument names the list, as "Loaded club" and club.txt show. The other eight
        // give 7 words once the repeated eat is dropped, and 4 alphagrams: A, AT, AET and AEST.
        string list = w.WordList("club", "at", "eat", "tea", "ate", "eats", "seat", "a", "eat");
        w.Do("press Database Manager", "press Load Word List");
        Assert.True(FileBrowser.IsOpen);
        w.Do("file " + list);
        // Loading stops at half until a frame runs, and one frame finishes it.
        Assert.Equal("50%", w.Text("ProgressDialog/Percent"));
        w.Do("frames 1");
        Assert.False(w.Visible("ProgressDialog"));
        Assert.Equal("Loaded club: 7 words, 4 alphagrams.", w.Text("Popup/Message"));

        WordDB db = w.WordCrow.activeDatabase;
        Alphagram aet = db.alphagrams.Find(a => a.alpha == "AET");
        Assert.Equal(new[] { "EAT", "TEA", "ATE" }, aet.words.ConvertAll(x => x.word));
        Word eat = aet.words[0];
        // S in front of and behind EAT makes SEAT and EATS. Dropping the front letter leaves AT,
        // which is a word, and dropping the back one leaves EA, which is not in the list.
        Assert.Equal(("S", "S", true, false), (eat.front, eat.back, eat.removeFront, eat.removeBack));
        Word at = db.words.Find(x => x.word == "AT");
        // AT takes E on both sides (EAT, ATE), and the history string shows those hooks in lower
        // case around the word.
        Assert.Equal(("E", "E", "e AT e"), (at.front, at.back, at.HistoryString()));
        Assert.Contains("EATS___0_0_0_0_0_0_0_0", File.ReadAllLines(Path.Combine(w.data, "club.txt")));

        w.Do("press OK", "press Back");
        Assert.Equal("club", w.Text("ActiveDB/Name"));
        w.Do("press Quizzer");
        Assert.True(w.Visible("StartButton"));
    }

    [Fact]
    public void FilterRowsTakeACommandAnOperatorAndCheckedInput()
    {
        using World w = new World();
        w.Do("press Database Manager");
        SearchFilterBox row = w.Get<SearchFilterBox>("FilterRow1");
        Assert.Equal("Anagram", w.Text("FilterRow1/Command/Label"));
        Assert.False(w.Visible("FilterRow1/Operator"));

        w.Do("type FilterRow1/Input er?s");
        // The input is put in upper case with the wildcard moved to the front; the ? counts as one
        // wildcard and ERS is what remains.
        Assert.Equal(("?ERS", 1, "ERS", ""), (w.Field("FilterRow1/Input"), row.filter.wildcards, row.filter.inputWithoutWildcards, w.Text("FilterRow1/Warning")));
        w.Do("type FilterRow1/Input");
        Assert.Equal("Input cannot be empty.", w.Text("FilterRow1/Warning"));

        w.Do("press FilterRow1/Command", "press Length", "press FilterRow1/Operator", "press -");
        Assert.Equal((SearchFilterCommand.Length, SearchFilterOperator.Range), (row.filter.command, row.filter.opcode));
        // The Range operator replaces the single input with From and To fields.
        Assert.False(w.Visible("FilterRow1/Input"));
        w.Do("type FilterRow1/From 9");
        Assert.Equal("Input cannot be empty.", w.Text("FilterRow1/Warning"));
        w.Do("type FilterRow1/To 3");
        // From 9 and To 3 are swapped into order, giving 3 to 9.
        Assert.Equal(("3", "9", 3, 9, ""), (w.Field("FilterRow1/From"), w.Field("FilterRow1/To"), row.filter.firstNumber, row.filter.secondNumber, w.Text("FilterRow1/Warning")));
        w.Do("type FilterRow1/From -2");
        Assert.Equal("Input cannot be negative.", w.Text("FilterRow1/Warning"));

        w.Do("press FilterRow1/Operator", "press >=", "type FilterRow1/Input 4x");
        // After >=, "4x" still reads as 4, with no warning.
        Assert.Equal((4, true, ""), (row.filter.firstNumber, row.filter.useNumber, w.Text("FilterRow1/Warning")));
        w.Do("press FilterRow1/Command", "press Definition Contains", "type FilterRow1/Input noun");
        Assert.Equal(("NOUN", false, "", false), (w.Field("FilterRow1/Input"), row.filter.useNumber, w.Text("FilterRow1/Warning"), w.Visible("FilterRow1/Operator")));

        w.Do("press FilterRow1/Or", "press FilterRow1/Not");
        Assert.Equal((false, true), (row.filter.and, row.filter.not));
        w.Do("press FilterRow1/Delete");
        Assert.False(w.Visible("FilterRow1"));
        Assert.True(w.Visible("FilterRow2"));
    }
}
