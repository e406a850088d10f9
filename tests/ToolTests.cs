/*
 * Drives the scoresheet, tile tracker, result slip, save file manager and tile dragger through a
 * World, which runs text commands against the scene and finds the resulting UI objects. Each test
 * makes its own World in a using block, so its temporary data folder is deleted when the test
 * ends. Steps are strictly ordered: later asserts depend on state left by earlier commands.
 * Several tests keep arrays of components taken early and read them again after later presses, so
 * they expect the same objects to persist and change in place.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests
{
    [Fact]
    public void ScoresheetRowsGrowShrinkAndClearWithTheTileTracker()
    {
        using World w = new World();
        w.Do("press Scoresheet");
        // Counting by clone name counts only the cloned rows, not other children under the same
        // parent; a fresh sheet is expected to have twenty of each.
        Assert.Equal(20, w.All<GUIObject>("Numbers").Count(g => g.name == "NumberBox(Clone)"));
        Assert.Equal(20, w.All<GUIObject>("RightBoxes").Count(g => g.name == "MoveBox(Clone)"));
        // The sheet goes from 20 to 22 rows, so each of the two + presses is expected to add one
        // row, and a row numbered 22 must exist.
        w.Do("press LeftBoxes/+", "press Numbers/+");
        Assert.Equal("22", w.Text("NumberBox(Clone)/Number#22"));

        // Text goes into move 3 before delete mode starts, so the later row removal can be seen
        // shifting it up; the name is typed so Clear has something to empty.
        w.Do("type LeftBoxes/Move#3 QI", "type LeftName/Name Ann", "press Delete Row");
        Assert.Equal("Cancel", w.Text("DeleteRowButton/Label"));
        // Deleting row 2 out of 22: the move typed at row 3 moves up to row 2, the last number
        // becomes 21, and 21 DeleteRow buttons remain, one per row, while the mode is still on.
        w.Do("press NumberBox(Clone)/DeleteRow#2");
        Assert.Equal(("QI", "21", 21), (w.Field("LeftBoxes/Move#2"), w.Text("NumberBox(Clone)/Number#21"), w.All<Button>("Numbers").Count(b => b.name == "DeleteRow")));
        w.Do("press Cancel");
        Assert.False(w.Visible("DeleteRow"));
        // A row added after Cancel must not bring the delete buttons back, so new rows follow the
        // mode currently in effect.
        w.Do("press Numbers/+");
        Assert.False(w.Visible("DeleteRow"));

        // The texts are fetched once and re-read after presses, so the asserts rely on the tracker
        // recolouring the same tile objects in place.
        TMP_Text[] tiles = w.All<TMP_Text>("TileTracker");
        Assert.Equal(100, tiles.Length);
        // One hundred tiles with nine A's and two blanks shown as ?.
        Assert.Equal((9, 2), (tiles.Count(t => t.text == "A"), tiles.Count(t => t.text == "?")));
        w.Do("press TilePrefab(Clone)#1");
        Assert.Equal(0.25f, tiles[0].color.a);
        // A second press on tile 1 restores full alpha, so each press toggles a tile between 1 and
        // 0.25.
        w.Do("press TilePrefab(Clone)#1", "press TilePrefab(Clone)#100");
        Assert.Equal((1f, 0.25f), (tiles[0].color.a, tiles[99].color.a));

        // Clear empties typed moves and names and restores full alpha, including on tile 100,
        // which was left dimmed.
        w.Do("press Clear");
        Assert.Equal(("", "", 1f), (w.Field("LeftBoxes/Move#2"), w.Field("LeftName"), tiles[99].color.a));
        w.Do("press Nest");
        Assert.True(w.Visible("ActiveDB"));
    }

    [Fact]
    public void InPortraitTheScoresheetShowsOneSideAndSwitchFlipsIt()
    {
        using World w = new World(portrait: true);
        w.Do("press Scoresheet");
        // In portrait only the left player and left boxes are shown.
        Assert.Equal((true, false, true, false), (w.Visible("LeftPlayer"), w.Visible("RightPlayer"), w.Visible("LeftBoxes"), w.Visible("RightBoxes")));
        w.Do("press Switch");
        Assert.Equal((false, true, false, true), (w.Visible("LeftPlayer"), w.Visible("RightPlayer"), w.Visible("LeftBoxes"), w.Visible("RightBoxes")));
    }

    [Fact]
    public void ResultBannersCycleSwitchToIconsAndAreDeletedIntoThePool()
    {
        using World w = new World();
        w.Do("open RESULT_SLIP");
        // With no banners yet, the minus box is hidden.
        Assert.False(w.Visible("ResultBannerMinusBox"));
        w.Do("press +", "press +", "press +");
        ResultBannerBox[] banners = w.All<ResultBannerBox>("BannerView");
        Assert.Equal("WWW", string.Concat(banners.Select(b => b.resultText.text)));
        w.Do("press ResultBanner(Clone)#1");
        Assert.Equal(("D", ResultSlip.DRAW_COLOR), (banners[0].resultText.text, banners[0].resultBG.color));
        // Two more presses bring banner 1 back to W, so a press cycles it through three results.
        w.Do("press ResultBanner(Clone)#1", "press ResultBanner(Clone)#1");
        Assert.Equal("W", banners[0].resultText.text);
        // Banner 1 is left one step past W again, the draw state seen above.
        w.Do("press ResultBanner(Clone)#1");

        // Icon view hides the result text and shows an icon sprite instead.
        w.Do("press WLDButton");
        Assert.Equal(("LeftIcon", false), (banners[1].resultIcon.sprite.name, banners[1].resultText.gameObject.activeSelf));
        // In icon view a press switches the banner's icon rather than cycling its letter.
        w.Do("press ResultBanner(Clone)#2");
        Assert.Equal("RightIcon", banners[1].resultIcon.sprite.name);
        w.Do("press WLDButton");
        Assert.True(banners[1].resultText.gameObject.activeSelf);

        // Delete mode shows every banner's delete icon and hides its result content.
        w.Do("press -");
        Assert.True(banners.All(b => b.deleteIcon.gameObject.activeSelf && !b.resultParent.activeSelf));
        w.Do("press ResultBanner(Clone)#2");
        // The removed banner drops out of the BannerView listing, although the test's array still
        // holds the object.
        Assert.Equal(new[] { banners[0], banners[2] }, w.All<ResultBannerBox>("BannerView"));
        // The remaining banner moves up to index 1 at x 150, and the add box sits at x 300. This
        // fits slots 150 wide, with the add box one slot past the last banner (2 × 150).
        Assert.Equal((150f, 1, 300f), (banners[2].mainRect.anchoredPosition.x, banners[2].boxIndex, w.Find("ResultBannerAddBox").transform.anchoredPosition.x));

        w.Do("press +");
        // The + reuses the deleted banner and gives it box index 2. The listing is sorted by index
        // because tree order is not relied on.
        Assert.Equal(new[] { banners[0], banners[2], banners[1] }, w.All<ResultBannerBox>("BannerView").OrderBy(b => b.boxIndex));
        // The reused banner comes back reset to W, and adding a banner turns delete mode off.
        Assert.Equal(("W", false), (banners[1].resultText.text, banners[0].deleteIcon.gameObject.activeSelf));
    }

    /// <summary>
    /// Records each code passed to ButtonClicked instead of acting on it, so the test can see what
    /// the manager forwards to its app.
    /// </summary>
    class Recorder : App
    {
        public List<string> codes = new List<string>();
        public override void ButtonClicked(string str) { codes.Add(str); }
    }

    [Fact]
    public void TheSaveFileManagerListsAFoldersSavesAndPassesItsButtonsToItsApp()
    {
        using World w = new World();
        string folder = Path.Combine(w.data, "saves");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "first.txt"), "");
        File.WriteAllText(Path.Combine(folder, "second.txt"), "");
        // Only the two .txt files are expected as rows, shown without their extension; the .dat
        // file is left out.
        File.WriteAllText(Path.Combine(folder, "other.dat"), "");
        w.Do("open CAWPAIR");
        // Hidden searches inactive objects too, since the manager is not shown by default; the
        // test then activates it and wires its input field by hand.
        SaveFileManager manager = w.Hidden<SaveFileManager>("SaveFileManager");
        manager.gameObject.SetActive(true);
        manager.appSavefileInput = w.Get<TMP_InputField>("FilenameInput");
        Recorder app = Scene.Rect("Recorder", null).gameObject.AddComponent<Recorder>();
        manager.StartCall(app, folder);

        // Rows are sorted by name because the folder listing order is not assumed.
        GUIObject[] rows = w.All<GUIObject>("SaveFileManager").Where(g => g.name == "SaveBox(Clone)").OrderBy(g => g.texts[0].text).ToArray();
        Assert.Equal(new[] { "first", "second" }, rows.Select(r => r.texts[0].text));
        // The second text shows the file's last write time in its default string form.
        Assert.Equal(File.GetLastWriteTime(Path.Combine(folder, "second.txt")).ToString(), rows[1].texts[1].text);
        rows[1].buttons[0].onClick.Invoke();
        // Selecting a row puts its name in the manager's input and in the app's FilenameInput, and
        // shows only that row's highlight image.
        Assert.Equal(("second", "second", true, false), (manager.savefileInput.text, w.Field("FilenameInput"), rows[1].images[0].gameObject.activeSelf, rows[0].images[0].gameObject.activeSelf));
        rows[0].buttons[0].onClick.Invoke();
        Assert.Equal(("first", false), (manager.savefileInput.text, rows[1].images[0].gameObject.activeSelf));

        File.Delete(Path.Combine(folder, "first.txt"));
        // SyncSaveFiles reads the folder again, so the row for the deleted file goes away.
        manager.SyncSaveFiles();
        Assert.Equal(new[] { "second" }, w.All<GUIObject>("SaveFileManager").Where(g => g.name == "SaveBox(Clone)").Select(g => g.texts[0].text));

        w.Do("press SaveSave", "press SaveLoad", "press SaveDelete", "press SaveBack");
        // Each bottom button forwards its own code, in press order.
        Assert.Equal(new[] { "SFM_SAVE", "SFM_LOAD", "SFM_DELE", "SFM_BACK" }, app.codes);
    }

    [Fact]
    public void TheTileDraggerPlacesATileOnAnEmptySquareAndPutsItBackElsewhere()
    {
        using World w = new World();
        RectTransform game = Scene.Rect("Game", w.host.scene.canvas, 1000, 1000);
        Dragger dragger = game.gameObject.AddComponent<Dragger>();
        dragger.StartCall(w.WordCrow.apps[(int)App.APP.MENU]);
        dragger.tileInteraction = true;
        dragger.player1Turn = true;
        dragger.dragParent = game;
        // Tiles are 40 wide on the board and 60 while dragged or on the rack.
        dragger.tileSize = new Vector2(40, 40);
        dragger.dragTileSize = new Vector2(60, 60);
        RectTransform rack = Scene.Rect("Rack", game, 400, 60);
        BoardSquare[] squares = { Object.Instantiate(w.WordCrow.squarePrefab, game).GetComponent<BoardSquare>(), Object.Instantiate(w.WordCrow.squarePrefab, game).GetComponent<BoardSquare>() };
        DragTile[] tiles = new DragTile[3];
        for (int i = 0; i < 3; i++)
        {
            tiles[i] = Object.Instantiate(w.WordCrow.dragTilePrefab, rack).GetComponent<DragTile>();
            tiles[i].rack = rack;
            tiles[i].player = 1;
            // Rack slots sit at x 0, 60 and 120.
            tiles[i].rect.anchoredPosition = new Vector2(60 * i, 0);
        }

        // Picks up a tile and, if a square is given, calls both the square's own enter handler and
        // the dragger's. It then releases and leaves the square. With null, the release happens
        // over no square.
        void Drop(DragTile tile, BoardSquare square)
        {
            dragger.TileDown(tile);
            if (square != null)
            {
                square.OnPointerEnter(null);
                dragger.SquareEnter(square);
            }
            w.Do("release 300 300");
            square?.OnPointerExit(null);
        }

        Drop(tiles[0], squares[0]);
        // Dropping on an empty square makes the square the tile's parent, shrinks the tile to 40,
        // and links tile and square both ways.
        Assert.Equal((squares[0].rect, new Vector2(40, 40), tiles[0], squares[0]), (tiles[0].rect.parent, tiles[0].rect.sizeDelta, squares[0].tile, tiles[0].square));
        Drop(tiles[0], null);
        // A drop over nothing puts an already placed tile back on its own square, centred at zero,
        // not on the rack.
        Assert.Equal((squares[0].rect, Vector2.zero), (tiles[0].rect.parent, tiles[0].rect.anchoredPosition));
        Drop(tiles[0], squares[1]);
        // Moving to another empty square clears the old square's link.
        Assert.Equal((squares[1].rect, null, tiles[0]), (tiles[0].rect.parent, squares[0].tile, squares[1].tile));

        Drop(tiles[1], squares[1]);
        // Square 1 is occupied, so tile 1 goes back to its rack slot at x 60 and keeps its 60
        // size.
        Assert.Equal((rack, new Vector2(60, 0), new Vector2(60, 60)), (tiles[1].rect.parent, tiles[1].rect.anchoredPosition, tiles[1].rect.sizeDelta));
        tiles[1].glued = true;
        tiles[2].player = 2;
        Drop(tiles[1], squares[0]);
        Drop(tiles[2], squares[0]);
        // A glued tile, and a player 2 tile while it is player 1's turn, are both refused even
        // though square 0 is empty.
        Assert.Equal((rack, rack, null), (tiles[1].rect.parent, tiles[2].rect.parent, squares[0].tile));
    }
}
