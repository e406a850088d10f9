/*
 * Drives the board editor on a fresh World per test by pressing and typing, then checks the
 * squares it builds, the board files it writes under Boards and the list of saved boards. Saved
 * reads a file back line by line, and Usages reads the editor's private activeBoard by reflection,
 * so the asserts can see state the screen does not show.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardEditorTests
{
    /// <summary>
    /// Lines are compared by position, so these tests fix the file layout: the cell values start
    /// after line ten, one per line.
    /// </summary>
    static string[] Saved(World w, string name) => File.ReadAllLines(Path.Combine(w.data, "Boards", name + ".txt"));

    /// <summary>
    /// The field is found by its name string, so renaming activeBoard breaks this only at run time.
    /// When the field holds no Board the helper gives null, and the callers' indexing then fails.
    /// </summary>
    static BoardSquareInfo[] Usages(World w) => w.Get<BoardEditor>("BoardEditor").GetType()
        .GetField("activeBoard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .GetValue(w.Get<BoardEditor>("BoardEditor")) is Board b ? b.usedSquares.ToArray() : null;

    [Fact]
    public void SquareTypesTakeTheirTypeValuesAndColourAndCanBeSelectedAndDeleted()
    {
        using World w = new World();
        w.Do("open BOARD_EDITOR", "press +", "press X Word");
        Assert.True(w.Visible("SquareMult") && w.Visible("SquareBonus"));
        w.Do("type SquareMult/Mult 3", "type SquareBonus/Bonus 5", "type SquareText/Text TW", "type Hex ff0000", "press Add Square");
        // Hex ff0000 must fill the channel fields on a 0 to 1 scale: ff is 255 / 255 = 1, so red
        // reads 1 and the others 0.
        Assert.Equal(("1", "0", "0"), (w.Field("RedInput"), w.Field("GreenInput"), w.Field("BlueInput")));

        w.Do("press Bonus");
        Assert.False(w.Visible("SquareMult"));
        w.Do("press RedKnob 580 0", "mouse 100 0", "release 100 0", "type GreenInput 0.25", "type BlueInput -", "type Hex zz", "type SquareBonus/Bonus 9", "press Add Square");
        // 804000 is each channel times 255, rounded: red 0.5 gives 127.5, which rounds to 128 =
        // 80, and green 0.25 gives 63.75, which rounds to 64 = 40. The typed "-" leaves blue at 0,
        // and the later "zz" must not replace the hex.
        Assert.Equal(("0.5", "804000"), (w.Field("RedInput"), w.Field("Hex")));

        BoardSquareInfo[] used = Usages(w);
        Assert.Equal((BoardSquareType.MultiplyWord, 3, 5, "TW", new Color(1, 0, 0)), (used[0].type, used[0].multiplier, used[0].bonus, used[0].text, used[0].color));
        Assert.Equal((BoardSquareType.Addition, 9, new Color(0.5f, 0.25f, 0)), (used[1].type, used[1].bonus, used[1].color));
        Assert.Equal(new Color(1, 0, 0), w.Find("SquarePrefab(Clone)/Swatch#1").GetComponent<Image>().color);

        w.Do("press SquarePrefab(Clone)#1");
        // Pressing a listed square loads it back into the editor: its values fill the inputs and
        // its type's button turns green.
        Assert.Equal(("3", "TW", "FF0000", Color.green), (w.Field("SquareMult"), w.Field("SquareText"), w.Field("Hex"), w.Get<Button>("X Word").image.color));
        w.Do("press Delete Square");
        Assert.Equal(BoardSquareType.Addition, Usages(w).Single().type);
        Assert.Equal(1, w.All<GUIObject>("SquareParent").Count(g => g.name == "SquarePrefab(Clone)"));
        w.Do("type SquareMult/Mult -", "press Add Square");
        Assert.Equal(1, Usages(w).Last().multiplier);
    }

    [Fact]
    public void BoardsAreSavedListedLoadedAndDeletedAndTheStandardDefaultLoads()
    {
        using World w = new World();
        w.Do("open BOARD_EDITOR", "press +", "press Void", "type SquareText/Text T_W", "press Add Square", "press Square Back", "type FilenameInput mine", "press Save");
        Assert.Equal("Saved Board!", w.Text("Popup/Message"));
        w.Do("press OK", "press Defaults", "press Standard", "press Load Default", "type FilenameInput std", "press Save", "press OK");
        Assert.Equal(5, w.All<GUIObject>("SquareParent").Count(g => g.name == "SquarePrefab(Clone)"));
        string[] std = Saved(w, "std");
        Assert.Equal(new[] { "15", "15", "7", "7", "5" }, std.Take(5));
        int[] cells = std.Skip(10).Select(int.Parse).ToArray();
        Assert.Equal((225, 4, 3, 1), (cells.Length, cells[0], cells[7 * 15 + 7], cells[3 * 15]));
        // The counts for usage indexes 0 to 4 add up to 164 + 24 + 12 + 17 + 8 = 225, so every
        // cell holds one of the five usages. Index 112 (7 * 15 + 7) is the middle cell of the 225,
        // and 0 is the value Clear gives every cell.
        Assert.Equal(new[] { 164, 24, 12, 17, 8 }, Enumerable.Range(0, 5).Select(u => cells.Count(c => c == u)));

        w.Do("press Manager");
        Assert.Equal("mine", w.Text("BoardSaveBar(Clone)/Label#1"));
        w.Do("press BoardSaveBar(Clone)#2");
        Assert.Equal(("std", "std"), (w.Field("FilenameInput"), w.Field("ManagerFilename")));
        w.Do("press Load Board", "press Manager", "press BoardSaveBar(Clone)#2", "press Load Board");
        // Loading the same board twice must not stack anything: there are still five usages and
        // 225 board cells.
        Assert.Equal(5, Usages(w).Length);
        Assert.Equal(225, w.All<BoardSquare>("Board").Length);

        w.Do("press Clear", "type FilenameInput cleared", "press Save", "press OK");
        Assert.All(Saved(w, "cleared").Skip(10), c => Assert.Equal("0", c));
        w.Do("press Manager", "press BoardSaveBar(Clone)#1", "press Load Board");
        Assert.Equal("T_W", w.All<GUIObject>("SquareParent").Single(g => g.name == "SquarePrefab(Clone)").texts[0].text);
        w.Do("press Manager", "press Delete Board");
        Assert.False(File.Exists(Path.Combine(w.data, "Boards", "mine.txt")));
        Assert.Equal(new[] { "std", "cleared" }, w.All<GUIObject>("ManagerScreen/Content").Where(g => g.name == "BoardSaveBar(Clone)").Select(g => g.texts[0].text));
    }

    [Fact]
    public void SavingOverAnotherBoardsNameKeepsTheLayoutOnTheNextSave()
    {
        using World w = new World();
        w.Do("open BOARD_EDITOR", "press Defaults", "press Standard", "press Load Default", "type FilenameInput one", "press Save", "press OK");
        w.Do("press Clear", "type FilenameInput two", "press Save", "press OK");
        // After "one" is loaded and its name is changed to "two", both saves must write one's
        // layout, not the cleared board that two held before.
        w.Do("type FilenameInput one", "press Manager", "press Load Board", "type FilenameInput two", "press Save", "press OK", "press Save");
        Assert.Equal(Saved(w, "one"), Saved(w, "two"));
    }
}
