/*
 * Builds the whole UI tree in code before WordCrow starts. The tree is a screen-sized Canvas
 * holding the Apps, Upper and Top layers, plus a detached, inactive Prefabs root for templates.
 * Build wires WordCrow's fields, then AddApp puts each app under Apps and runs its builder twice:
 * once into a 1920x1080 Horizontal resizer and once into a 1080x1920 Vertical one. The helpers at
 * the end make every node: Rect for plain nodes, Gui for GUIObjects with their arrays, and
 * ButtonBox, Button, Text, Image and Input for the parts Host later finds by name or Label child.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds in code the scene that the engine would load, WordCrow with its
/// popup, progress dialog, prefabs and icons, and every app with both resizers holding the
/// GUIObjects that its AssignObjects looks up by name. Art is left blank.
/// </summary>
public class Scene
{
    /// <summary>
    /// Set by Build; Host calls Start and OpenApp on it.
    /// </summary>
    public WordCrow wordCrow;
    /// <summary>
    /// Host walks only canvas. prefabs has no parent and is switched off, so templates under it are
    /// never found or shown.
    /// </summary>
    public RectTransform canvas, prefabs;
    /// <summary>
    /// Parent of every app root made by AddApp.
    /// </summary>
    RectTransform appLayer;

    public static Scene Build()
    {
        Engine.Reset();
        var scene = new Scene();
        // Screen.width and Screen.height are read here, so Host must set them before calling
        // Build.
        scene.canvas = Rect("Canvas", null, Screen.width, Screen.height);
        scene.prefabs = Rect("Prefabs", null);
        scene.prefabs.gameObject.SetActive(false);
        // Apps is added to the canvas first, then Upper, then Top, so Top comes last in sibling
        // order. Because Host.Find returns the last match, a popup button wins over an app button
        // of the same name.
        scene.appLayer = Rect("Apps", scene.canvas, Screen.width, Screen.height);

        WordCrow wc = scene.wordCrow = scene.canvas.gameObject.AddComponent<WordCrow>();
        wc.upperLayer = Rect("Upper", scene.canvas, Screen.width, Screen.height);
        RectTransform top = Rect("Top", scene.canvas, Screen.width, Screen.height);
        // The popup holds one message text and one OK button; the progress dialog holds Title,
        // Status and Percent, in that array order.
        wc.popup = Gui("Popup", top, 600, 300);
        wc.popup.texts = new[] { Text("Message", wc.popup.transform) };
        wc.popup.buttons = new[] { Button("OK", wc.popup.transform, "OK") };
        wc.progressDialog = Gui("ProgressDialog", top, 600, 300);
        wc.progressDialog.texts = new[] { Text("Title", wc.progressDialog.transform), Text("Status", wc.progressDialog.transform), Text("Percent", wc.progressDialog.transform) };

        // These sprites carry only a name.
        wc.correctIcon = new Sprite { name = "CorrectIcon" };
        wc.wrongIcon = new Sprite { name = "WrongIcon" };
        wc.skipIcon = new Sprite { name = "SkipIcon" };
        // Templates go under Prefabs: the under-construction image with a Label child, a 40-unit
        // BoardSquare, and a 60x60 DragTile.
        wc.consPrefab = Image("UnderConstruction", scene.prefabs).gameObject;
        Text("Label", wc.consPrefab.transform, "Under Construction");
        wc.squarePrefab = Square("Square", scene.prefabs, 40).gameObject;
        wc.dragTilePrefab = Tile(Rect("Tile", scene.prefabs, 60, 60)).gameObject;

        // Slots not assigned below stay null. The QUIZZER slot holds QuizSettings, while Quizzer
        // and WordViewer are kept in their own fields instead of this array.
        wc.apps = new App[15];
        wc.apps[(int)App.APP.MENU] = scene.AddApp<CrowsNest>("CrowsNest", Menu);
        wc.apps[(int)App.APP.DB_MANAGER] = scene.AddApp<DBManager>("DBManager", Database);
        wc.apps[(int)App.APP.QUIZZER] = scene.AddApp<QuizSettings>("QuizSettings", Settings);
        wc.quizzer = scene.AddApp<Quizzer>("Quizzer", Quiz);
        wc.wordViewer = scene.AddApp<WordViewer>("WordViewer", Viewer);
        wc.apps[(int)App.APP.SCORESHEET] = scene.AddApp<Scoresheet>("Scoresheet", Sheet);
        wc.apps[(int)App.APP.BOARD_EDITOR] = scene.AddApp<BoardEditor>("BoardEditor", Editor);
        // The banner template is set on the slip before the slip is stored, and it lives under
        // Prefabs.
        ResultSlip slip = scene.AddApp<ResultSlip>("ResultSlip", Slip);
        slip.resultBannerBoxPrefab = Banner(scene.prefabs).gameObject;
        wc.apps[(int)App.APP.RESULT_SLIP] = slip;
        wc.apps[(int)App.APP.CAWPAIR] = scene.AddApp<CawPair>("CawPair", Pairing);
        return scene;
    }

    T AddApp<T>(string name, Action<RectTransform> build) where T : App, new()
    {
        // The app root takes the current screen size, while both resizers have fixed sizes
        // whatever the orientation.
        RectTransform root = Rect(name, appLayer, Screen.width, Screen.height);
        T app = root.gameObject.AddComponent<T>();
        app.activateOnStart = new GameObject[0];
        app.horizontalResizer = Rect("Horizontal", root, 1920, 1080);
        app.verticalResizer = Rect("Vertical", root, 1080, 1920);
        // The builder runs once per resizer, so each object it makes exists twice. In Host,
        // "Horizontal/X" or "Vertical/X" picks one copy; with both active, a plain X finds the
        // Vertical copy, which is built second.
        build(app.horizontalResizer);
        build(app.verticalResizer);
        return app;
    }

    static void Menu(RectTransform r)
    {
        foreach (string scroll in new[] { "AppsScroll", "ToolsScroll", "GamesScroll" })
            Scroll(scroll, r, 400, 600);
        // An unlabelled ButtonBox of 380x60, placed 10 units down.
        ButtonBox("AppButton", r, "", 380, 60, 0, -10);
        GUIObject db = Gui("ActiveDB", r, 300, 100);
        // Order is Header, Name, Hint. Only Hint has text at build, so Show lists only Hint=... on
        // this line until the others are filled.
        db.texts = new[] { Text("Header", db.transform), Text("Name", db.transform), Text("Hint", db.transform, "Load one in the Database Manager") };
    }

    static void Database(RectTransform r)
    {
        ButtonBox("LoadButton", r, "Load Word List");
        ButtonBox("BackButton", r, "Back");
        GUIObject list = Scroll("SelectionList", r, 300, 800);
        // The close button sits on the list itself, beside its Content rect.
        list.buttons = new[] { Button("CloseList", list.transform, "Close List") };
        ButtonBox("SelectionButton", r, "", 300, 30);
        for (int i = 1; i <= 2; i++)
        {
            // Two filter rows, at y -60 and -120, each with its own SearchFilterBox whose mainRect
            // is the row.
            RectTransform row = Rect("FilterRow" + i, r, 1000, 60, 0, -60 * i);
            SearchFilterBox box = row.gameObject.AddComponent<SearchFilterBox>();
            box.mainRect = row;
            box.andButton = ButtonBox("And", row, "And");
            // The colour goes on images[0], the ButtonBox's own image: green for And, light blue
            // for Or, red for Not.
            box.andButton.images[0].color = new Color(0.5f, 1f, 0.5f);
            box.orButton = ButtonBox("Or", row, "Or");
            box.orButton.images[0].color = new Color(0.5f, 0.8f, 1f);
            box.notButton = ButtonBox("Not", row, "Not");
            box.notButton.images[0].color = new Color(1f, 0.5f, 0.5f);
            box.deleteButton = ButtonBox("DeleteFilter", row, "Delete");
            // Command and Operator start with empty labels.
            box.mainCommandButton = ButtonBox("Command", row, "");
            box.operatorButton = ButtonBox("Operator", row, "");
            box.singleInputParent = Rect("Single", row).gameObject;
            // Input here is the static helper at the end of this class, not UnityEngine.Input.
            box.singleInput = Input("Input", box.singleInputParent.transform);
            box.dualInputParent = Rect("Dual", row).gameObject;
            box.dualInputLeft = Input("From", box.dualInputParent.transform);
            box.dualInputRight = Input("To", box.dualInputParent.transform);
            box.warningText = Text("Warning", row);
        }
    }

    static void Settings(RectTransform r)
    {
        // PaperBoard's rects are its two pages: page1 holds the inputs and the Ask and Answer
        // tabs, page2 the option tabs.
        GUIObject board = Gui("PaperBoard", r, 1000, 800);
        RectTransform page1 = Rect("Page1", board.transform), page2 = Rect("Page2", board.transform);
        board.rects = new[] { page1, page2 };
        foreach (string box in new[] { "NumQuestions", "TotalTime", "AnswerTime" })
            Input("Input", Gui(box, page1).transform);
        // Host matches a tab by its short name or its long label. Ask and Answer both have Word
        // and Tag tabs, so "press Word" gets Answer's (the later one), and "press Ask/Word" gets
        // Ask's.
        Tabs("Ask", page1, "Alphagram:Ask Alphagram", "Definition:Ask Definition", "Word:Ask Word", "Tag:Ask Tag");
        Tabs("Answer", page1, "Word:Answer Word", "NoYes:Answer Yes/No", "Hook:Answer Hooks", "Tag:Answer Tag");
        GUIObject diff = Tabs("DiffOpt", page2, "Hints:Hints", "Wrong:Allow Wrong", "Mark:Marking", "NumHidden:Hide Count", "Phony:Phonies");
        RectTransform hints = Rect("HintInputs", diff.transform), wrongs = Rect("WrongInputs", diff.transform);
        // rects order: the tab group, the two input groups, then HintsPerAnswer, HintsPerQuiz,
        // WrongPerAnswer and WrongPerQuiz at indexes 3 to 6.
        diff.rects = new[] { diff.transform, hints, wrongs, Input("HintsPerAnswer", hints).transform, Input("HintsPerQuiz", hints).transform,
            Input("WrongPerAnswer", wrongs).transform, Input("WrongPerQuiz", wrongs).transform };
        Tabs("QnOpt", page2, "Time:Time", "Quizzed:Quizzed", "Wrong:Wrong", "Correct:Correct", "Rank:Rank", "Score:Score", "High:High", "Low:Low", "Zero:Zero");
        ButtonBox("BackButton", r, "Back");
        ButtonBox("HelpButton", r, "Help");
        ButtonBox("StartButton", r, "Start");
        GUIObject pages = Gui("Pages", r);
        // Pages carries Prev and Next in that order, and one page text.
        pages.buttons = new[] { Button("Prev", pages.transform, "Prev"), Button("Next", pages.transform, "Next") };
        pages.texts = new[] { Text("Page", pages.transform) };
    }

    // A GUIObject of tab buttons, each given as "name:label".
    static GUIObject Tabs(string name, Transform parent, params string[] tabs)
    {
        GUIObject g = Gui(name, parent);
        // Each spec splits at ':' into name and label, so "NoYes:Answer Yes/No" gives a button
        // named NoYes labelled "Answer Yes/No". A spec without ':' throws on index 1.
        g.buttons = Array.ConvertAll(tabs, t => Button(t.Split(':')[0], g.transform, t.Split(':')[1]));
        return g;
    }

    static void Quiz(RectTransform r)
    {
        GUIObject upper = Gui("UpperPanel", r);
        ButtonBox("SettingsButton", upper.transform, "Settings");
        ButtonBox("BackButton", upper.transform, "End Quiz");
        foreach (string counter in new[] { "QuestionNumber", "Correct", "Wrong", "TotalTime", "AnswerTime" })
        {
            GUIObject g = Gui(counter, upper.transform);
            // Each counter's only text is a child named Text.
            g.texts = new[] { Text("Text", g.transform) };
        }
        GUIObject anagrams = Gui("NumAnagrams", upper.transform);
        anagrams.texts = new[] { Text("Text", anagrams.transform) };
        // images[0] is the counter's own Image, followed by the two flash images.
        anagrams.images = new[] { anagrams.gameObject.AddComponent<Image>(), Image("CorrectFlash", anagrams.transform), Image("WrongFlash", anagrams.transform) };

        GUIObject answer = Gui("AnswerArea", r, 800, 100);
        answer.texts = new[] { Text("Answer", answer.transform) };
        GUIObject divider = Gui("Divider", r, 800, 10);
        // rects order: the divider itself, Left, Right, Blocker.
        divider.rects = new[] { divider.transform, Rect("Left", divider.transform), Rect("Right", divider.transform), Rect("Blocker", divider.transform) };
        string[] buttons = { "WrongButton:Wrong", "WrongAllButton:Wrong All", "CorrectButton:Correct", "CorrectAllButton:Correct All",
            "SkipButton:Skip", "SkipAllButton:Skip All", "HintButton:Hint", "HistoryButton:History", "SingleRowButton:Single Row",
            "RecallButton:Recall", "ShuffleButton:Shuffle" };
        // Same "name:label" split as Tabs.
        foreach (string b in buttons)
            ButtonBox(b.Split(':')[0], r, b.Split(':')[1]);
        Gui("RackArea", r, 800, 200);
        Scroll("Workspace", r, 800, 150);
        Gui("LowerPanel", r);
        GUIObject bar = ButtonBox("HistoryBar", r, "", 400, 50);
        // Keeps the ButtonBox's own image first and adds Icon as images[1].
        bar.images = new[] { bar.images[0], Image("Icon", bar.transform) };

        GUIObject complete = Gui("QuizComplete", r, 1000, 1000);
        RectTransform columns = Rect("Columns", complete.transform, 600, 600, 0, 0);
        TextMeshProUGUI wordColumn = Text("WordColumn", columns), resultColumn = Text("ResultColumn", columns);
        RectTransform remark = Rect("RemarkPanel", complete.transform);
        // rects order: the panel, Columns, the two column transforms, then RemarkPanel; the
        // columns also appear in texts.
        complete.rects = new[] { complete.transform, columns, wordColumn.transform, resultColumn.transform, remark };
        // texts order: six headline texts at 0 to 5, wordColumn and resultColumn at 6 and 7, then
        // the two remark texts.
        complete.texts = new[] { Text("QuizHeader", complete.transform), Text("Correct", complete.transform), Text("Wrong", complete.transform),
            Text("Time", complete.transform), Text("Hints", complete.transform), Text("Skips", complete.transform), wordColumn, resultColumn,
            Text("wordRemark", remark), Text("resultRemark", remark) };
        // The three mark buttons sit in RemarkPanel and the rest on the panel; the order runs from
        // Back at 0 to vSave at 7.
        complete.buttons = new[] { Button("Back", complete.transform, "Back"), Button("Repeat", complete.transform, "Repeat"),
            Button("Regenerate", complete.transform, "Regenerate"), Button("ViewWords", complete.transform, "View Words"),
            Button("correct", remark, "Mark Correct"), Button("wrong", remark, "Mark Wrong"), Button("skip", remark, "Mark Skipped"),
            Button("vSave", complete.transform, "Save Remarks") };
        GUIObject view = Gui("WordView", columns, 600, 600);
        view.rects = new[] { view.transform, Rect("Content", view.transform) };
        // Tile adds the DragTile to WordView itself, with Label and Number texts, and makes no
        // separate child for it.
        Tile(view.transform);

        GUIObject regen = Gui("RegenPrompt", r);
        regen.texts = new[] { Text("Question", regen.transform, "Regenerate the quiz with:") };
        regen.buttons = new[] { Button("Cancel", regen.transform, "Cancel"), Button("Same", regen.transform, "Same Settings"), Button("Quick", regen.transform, "Quick Quiz") };
    }

    static void Viewer(RectTransform r)
    {
        // Plain GUIObjects whose only part is their own rect.
        Gui("WordView", r);
        Gui("LeftArea", r);
        Gui("RightArea", r);
        GUIObject word = Gui("Word", r);
        word.texts = new[] { Text("Text", word.transform) };
        foreach (string stat in new[] { "Alphagram", "FrontHook", "BackHook", "Tally", "LastSeen", "Value" })
        {
            GUIObject g = Gui(stat, r);
            // Each stat has a Label showing its own name and an empty Text, so Host matches the
            // GUIObject by either name or label.
            g.texts = new[] { Text("Label", g.transform, stat), Text("Text", g.transform) };
        }
        foreach (string field in new[] { "Definition", "Rank", "Score", "Order", "Tag" })
        {
            GUIObject g = Gui(field, r);
            g.texts = new[] { Text("Label", g.transform, field) };
            // Editable fields pair a Label text with an input named Input.
            Input("Input", g.transform);
        }
        ButtonBox("ViewerBack", r, "Back");
        ButtonBox("ViewerSave", r, "Save");
        GUIObject warning = Gui("WarningText", r);
        warning.texts = new[] { Text("Text", warning.transform) };
    }

    static void Sheet(RectTransform r)
    {
        foreach (string side in new[] { "Left", "Right" })
        {
            // Both sides get the same structure, named with a Left or Right prefix.
            GUIObject player = Gui(side + "Player", r);
            GUIObject name = Gui(side + "Name", player.transform);
            name.rects = new[] { name.transform, Input("Name", name.transform).transform };
            GUIObject final = Gui(side + "Final", player.transform);
            // rects order: the box, then the Extra, Penalty and Total inputs.
            final.rects = new[] { final.transform, Input("Extra", final.transform).transform, Input("Penalty", final.transform).transform, Input("Total", final.transform).transform };
        }
        // The label holds a newline, and Host both shows and matches it as "Delete Row".
        GUIObject delete = ButtonBox("DeleteRowButton", r, "Delete\nRow");
        GUIObject scroll = Gui("CombinedScroll", r, 900, 800);
        RectTransform content = Rect("Content", scroll.transform, 900, 800);
        RectTransform left = Rect("LeftBoxes", content), numbers = Rect("Numbers", content), right = Rect("RightBoxes", content);
        // rects order: scroll, Content, then LeftBoxes, Numbers and RightBoxes, the three columns
        // inside Content.
        scroll.rects = new[] { scroll.transform, content, left, numbers, right };
        GUIObject move = Gui("MoveBox", r, 400, 40);
        // A template row on the app root; its rects are the box, then Rack, Move, Score and Total.
        move.rects = new[] { move.transform, Input("Rack", move.transform).transform, Input("Move", move.transform).transform,
            Input("Score", move.transform).transform, Input("Total", move.transform).transform };
        // The add boxes sit inside their columns, LeftBoxes here and Numbers below.
        ButtonBox("MoveBoxAdd", left, "+");
        GUIObject number = Gui("NumberBox", r, 50, 40);
        number.texts = new[] { Text("Number", number.transform) };
        number.buttons = new[] { Button("DeleteRow", number.transform, "x") };
        ButtonBox("NumberBoxAdd", numbers, "+");
        Scroll("TileTracker", r, 350, 800);
        ButtonBox("TilePrefab", r, "", 50, 50);
        GUIObject info = Gui("InfoBox", r);
        // rects order: the box, then Tournament, Date and Round.
        info.rects = new[] { info.transform, Input("Tournament", info.transform).transform, Input("Date", info.transform).transform, Input("Round", info.transform).transform };
        GUIObject notes = Gui("Notes", r);
        notes.rects = new[] { notes.transform, Input("Notes", notes.transform).transform };
        foreach (string b in new[] { "SettingsButton:Settings", "ClearButton:Clear", "JudgeButton:Judge", "NestButton:Nest", "SwitchButton:Switch" })
            ButtonBox(b.Split(':')[0], r, b.Split(':')[1]);
    }

    static void Editor(RectTransform r)
    {
        foreach (string b in new[] { "Manager:Manager", "Save:Save", "Back:Back", "Clear:Clear", "Default:Defaults" })
            ButtonBox(b.Split(':')[0], r, b.Split(':')[1]);
        GUIObject filename = Gui("FilenameInput", r);
        // FilenameInput is itself an input field with an image, not a box holding an Input child.
        // Host's type command finds it because GetComponentInChildren includes the object itself.
        TMP_InputField field = filename.gameObject.AddComponent<TMP_InputField>();
        field.image = filename.gameObject.AddComponent<Image>();

        GUIObject manager = Gui("ManagerScreen", r, 600, 800);
        // rects order: the screen, its Content, then the ManagerFilename input.
        manager.rects = new[] { manager.transform, Rect("Content", manager.transform, 600, 700), Input("ManagerFilename", manager.transform).transform };
        manager.buttons = new[] { Button("CloseManager", manager.transform, "Close Manager"), Button("DeleteBoard", manager.transform, "Delete Board"),
            Button("LoadBoard", manager.transform, "Load Board"), Button("SaveBoard", manager.transform, "Save Board") };
        GUIObject defaults = Scroll("DefaultMenu", r, 600, 400);
        defaults.buttons = new[] { Button("CloseDefaults", defaults.transform, "Close Defaults"), Button("LoadDefault", defaults.transform, "Load Default") };
        ButtonBox("DefaultPrefab", r, "", 200, 60);
        GUIObject bar = ButtonBox("BoardSaveBar", r, "", 600, 50);
        // texts keep the ButtonBox label first and add Date. images is replaced by Selected alone,
        // so the button's own image drops out of that array.
        bar.texts = new[] { bar.texts[0], Text("Date", bar.transform) };
        bar.images = new[] { Image("Selected", bar.transform) };

        GUIObject selection = Scroll("SquareSelectionBox", r, 500, 120);
        // SquareParent goes inside the selection box's Content, rects[1].
        Gui("SquareParent", selection.rects[1]);
        ButtonBox("SquareAddBox", r, "+", 120, 120);
        Gui("OptionsBox", r);
        GUIObject board = Gui("Board", r, 600, 600);
        // rects order: board, Content, Squares, Tiles.
        board.rects = new[] { board.transform, Rect("Content", board.transform), Rect("Squares", board.transform), Rect("Tiles", board.transform) };

        GUIObject squares = Gui("SquareManager", r, 800, 800);
        squares.rects = new[] { squares.transform, Rect("Content", squares.transform) };
        squares.buttons = new[] { Button("SquareBack", squares.transform, "Square Back"), Button("DeleteSquare", squares.transform, "Delete Square"),
            Button("AddSquare", squares.transform, "Add Square") };
        GUIObject addition = Gui("SquareAddition", squares.transform);
        // rects[2] is the picker's root, so the picker is reached through SquareAddition.
        addition.rects = new[] { addition.transform, Rect("TypeContent", addition.transform), Picker(addition.transform).mainRect };
        foreach (string input in new[] { "SquareMult", "SquareBonus", "SquareText" })
        {
            GUIObject g = Gui(input, squares.transform);
            // Substring(6) drops the "Square" prefix: SquareMult holds Mult, SquareBonus holds
            // Bonus, SquareText holds Text.
            g.rects = new[] { g.transform, Input(input.Substring(6), g.transform).transform };
        }
        ButtonBox("SquareTypePrefab", r, "", 200, 40);
        GUIObject used = ButtonBox("SquarePrefab", r, "", 80, 80);
        // images keeps the button image first and adds Swatch.
        used.images = new[] { used.images[0], Image("Swatch", used.transform) };
    }

    static ColorPicker Picker(Transform parent)
    {
        RectTransform root = Rect("ColorPicker", parent, 300, 200);
        ColorPicker picker = root.gameObject.AddComponent<ColorPicker>();
        picker.mainRect = root;
        string[] channels = { "Red", "Green", "Blue" };
        // All four arrays are indexed by channel: 0 Red, 1 Green, 2 Blue.
        picker.sliders = new RectTransform[3];
        picker.sliderAreae = new RectTransform[3];
        picker.knobs = new BoardSquare[3];
        picker.inputs = new TMP_InputField[3];
        for (int i = 0; i < 3; i++)
        {
            // Rows step 30 down, with Red at 0, Green at -30 and Blue at -60. Slider and knob sit
            // inside the row's area, while the number input sits on the picker root.
            picker.sliderAreae[i] = Rect(channels[i] + "Area", root, 200, 20, 0, -30 * i);
            picker.sliders[i] = Rect(channels[i] + "Slider", picker.sliderAreae[i], 200, 20);
            picker.knobs[i] = Square(channels[i] + "Knob", picker.sliderAreae[i], 20);
            picker.inputs[i] = Input(channels[i] + "Input", root);
        }
        picker.colorHexInput = Input("Hex", root);
        // The hex text is a child of the hex field.
        picker.colorHexText = Text("HexText", picker.colorHexInput.transform);
        return picker;
    }

    static void Slip(RectTransform r)
    {
        foreach (string b in new[] { "BackButton:Back", "SettingsButton:Settings", "WLDButton:W/L/D", "SwapButton:Swap", "HideButton:Hide" })
            ButtonBox(b.Split(':')[0], r, b.Split(':')[1]);
        GUIObject view = Scroll("BannerView", r, 1600, 200);
        // The add and minus boxes go in the banner view's Content, rects[1].
        ButtonBox("ResultBannerAddBox", view.rects[1], "+", 150, 200);
        ButtonBox("ResultBannerMinusBox", view.rects[1], "-", 150, 200);
        foreach (string side in new[] { "LeftBox", "RightBox" })
        {
            GUIObject g = Gui(side, r);
            // images[0] is the box's own Image; images[1] is an Icon given a named sprite,
            // LeftIcon or RightIcon.
            g.images = new[] { g.gameObject.AddComponent<Image>(), Image("Icon", g.transform) };
            g.images[1].sprite = new Sprite { name = side == "LeftBox" ? "LeftIcon" : "RightIcon" };
        }
    }

    static ResultBannerBox Banner(Transform parent)
    {
        RectTransform root = Rect("ResultBanner", parent, 150, 200);
        ResultBannerBox banner = root.gameObject.AddComponent<ResultBannerBox>();
        banner.mainRect = root;
        banner.button = root.gameObject.AddComponent<Button>();
        // resultBG and the button's image are one Image on the banner root.
        banner.resultBG = banner.button.image = root.gameObject.AddComponent<Image>();
        banner.resultRect = Rect("Result", root);
        // resultParent is the Result rect's own object.
        banner.resultParent = banner.resultRect.gameObject;
        banner.resultText = Text("ResultText", banner.resultRect);
        banner.resultIcon = Image("ResultIcon", banner.resultRect);
        banner.metricRect = Rect("Metric", root);
        banner.metricInput = Input("MetricInput", banner.metricRect);
        banner.extraRect = Rect("Extra", root);
        banner.extraInput = Input("ExtraInput", banner.extraRect);
        banner.deleteIcon = Image("DeleteIcon", root);
        // The icon's child is named Label, so Host shows and matches any visible copy of this icon
        // as "Delete".
        Text("Label", banner.deleteIcon.transform, "Delete");
        return banner;
    }

    static void Pairing(RectTransform r)
    {
        GUIObject files = Gui("SaveFileManager", r, 600, 600);
        // The manager sits on the same object as the GUIObject, and its fields point at the
        // children made below.
        SaveFileManager manager = files.gameObject.AddComponent<SaveFileManager>();
        manager.mainRect = files.transform;
        manager.contentRect = Rect("Content", files.transform, 600, 500);
        GUIObject box = ButtonBox("SaveBox", files.transform, "", 600, 40);
        // Same pattern as BoardSaveBar: label then Date in texts, and only Selected in images.
        box.texts = new[] { box.texts[0], Text("Date", box.transform) };
        box.images = new[] { Image("Selected", box.transform) };
        manager.savefileBoxPrefab = box.gameObject;
        manager.savefileInput = Input("SaveName", files.transform);
        manager.backButton = Button("SaveBack", files.transform, "Back");
        manager.deleteButton = Button("SaveDelete", files.transform, "Delete");
        manager.saveButton = Button("SaveSave", files.transform, "Save");
        manager.loadButton = Button("SaveLoad", files.transform, "Load");

        foreach (string b in new[] { "Back:Back", "Settings:Settings", "ChangeView:Change View", "NewTourney:New Tournament", "ManageStats:Stats",
            "ManagePlayers:Players", "ManageRounds:Manage Rounds", "ManageDivs:Divisions", "ManageSaves:Saves", "Save:Save" })
            ButtonBox(b.Split(':')[0], r, b.Split(':')[1]);
        GUIObject header = Gui("TournamentHeader", r);
        header.texts = new[] { Text("Name", header.transform), Text("Date", header.transform) };
        GUIObject filename = Gui("FilenameInput", r);
        // As in the board editor, FilenameInput is itself the input field.
        filename.gameObject.AddComponent<TMP_InputField>().image = filename.gameObject.AddComponent<Image>();
        Scroll("RoundScroll", r, 1000, 100);
        Scroll("PairingsScroll", r, 1000, 600);
        GUIObject playerScroll = Scroll("PlayerScroll", r, 1000, 600);
        GUIObject round = Gui("RoundBox", r, 60, 60);
        round.texts = new[] { Text("Number", round.transform) };
        round.images = new[] { round.gameObject.AddComponent<Image>(), Image("Complete", round.transform), Image("Unpaired", round.transform) };

        // Placed on the scroll object itself, not in its Content rect.
        GUIObject player = Gui("PlayerBox", playerScroll.transform, 1000, 40);
        player.rects = new[] { player.transform, Rect("Cells", player.transform), Rect("Results", player.transform) };
        string[] cells = { "Rank", "Name", "Wins", "Games", "Spread" };
        float[] widths = { 50, 300, 100, 100, 100 };
        player.images = new Image[5];
        player.texts = new TextMeshProUGUI[5];
        // Five cells with widths 50, 300, 100, 100 and 100. images[i] is the cell and texts[i] the
        // Text inside it, so both arrays share indexes.
        for (int i = 0; i < 5; i++)
        {
            player.images[i] = Image(cells[i], player.transform);
            player.images[i].transform.sizeDelta = new Vector2(widths[i], 40);
            player.texts[i] = Text("Text", player.images[i].transform);
        }
        Gui("PairingsBox", r, 1000, 40);
        Gui("RoundResults", r, 1000, 40);

        GUIObject window = Gui("NewTournamentWindow", r, 800, 800);
        window.rects = new[] { window.transform, Input("NameInput", window.transform).transform, Input("DateInput", window.transform).transform,
            Input("PlayersInput", window.transform).transform };
        window.buttons = new[] { Button("LoadFile", window.transform, "Load File"), Button("NewBack", window.transform, "Cancel"),
            Button("AddPlayer", window.transform, "Add"), Button("AddDivision", window.transform, "Division"), Button("Create", window.transform, "Create") };
        // The window's only text is the Load File button's Label, found through
        // GetComponentInChildren.
        window.texts = new[] { window.buttons[0].GetComponentInChildren<TextMeshProUGUI>() };

        GUIObject rounds = Gui("RoundManagerWindow", r, 800, 800);
        GUIObject details = ButtonBox("RoundDetails", rounds.transform, "#", 400, 40);
        // The row template's label is "#", and its texts add three fixed headings after it; images
        // holds only Selected.
        details.texts = new[] { details.texts[0], Text("Players", details.transform, "Players"), Text("Games", details.transform, "Games"), Text("Done", details.transform, "Done") };
        details.images = new[] { Image("Selected", details.transform) };
        // rects order: window, Content, the RoundDetails template, then the RoundCount input.
        rounds.rects = new[] { rounds.transform, Rect("Content", rounds.transform), details.transform, Input("RoundCount", rounds.transform).transform };
        string[] roundButtons = { "KOTH:KOTH", "KOTHNR:KOTH No Repeats", "Halves:Halves", "Manual:Manual", "Pair:Pair", "AddRounds:Add Rounds", "ClearRounds:Clear Rounds", "CloseRounds:Close Rounds" };
        rounds.buttons = Array.ConvertAll(roundButtons, b => Button(b.Split(':')[0], rounds.transform, b.Split(':')[1]));
    }

    static BoardSquare Square(string name, Transform parent, float size)
    {
        // rect and image sit on the square itself; Icon, Highlight and Text are named children.
        BoardSquare square = Rect(name, parent, size, size).gameObject.AddComponent<BoardSquare>();
        square.rect = square.transform;
        square.image = square.gameObject.AddComponent<Image>();
        square.icon = Image("Icon", square.transform);
        square.highlight = Image("Highlight", square.transform);
        square.text = Text("Text", square.transform);
        return square;
    }

    static DragTile Tile(RectTransform rect)
    {
        DragTile tile = rect.gameObject.AddComponent<DragTile>();
        tile.rect = tile.transform;
        tile.image = tile.gameObject.AddComponent<Image>();
        // The letter text is named Label, so Host uses the tile's letter as its label in Find and
        // Show.
        tile.letterText = Text("Label", tile.transform);
        tile.numberText = Text("Number", tile.transform);
        return tile;
    }

    public static RectTransform Rect(string name, Transform parent, float w = 100, float h = 40, float x = 0, float y = 0)
    {
        RectTransform rect = new GameObject(name).transform;
        // In this file a null parent is passed only for Canvas and Prefabs, which makes them root
        // objects.
        if (parent != null)
            rect.SetParent(parent, false);
        // Defaults give 100x40 at the anchored origin.
        rect.sizeDelta = new Vector2(w, h);
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    // A GUIObject whose rects[1] is its content.
    static GUIObject Scroll(string name, Transform parent, float w, float h)
    {
        GUIObject g = Gui(name, parent, w, h);
        // Content is the same size as the scroll.
        g.rects = new[] { g.transform, Rect("Content", g.transform, w, h) };
        return g;
    }

    static GUIObject Gui(string name, Transform parent, float w = 100, float h = 40, float x = 0, float y = 0)
    {
        GUIObject g = Rect(name, parent, w, h, x, y).gameObject.AddComponent<GUIObject>();
        // Every GUIObject made here starts with its own transform as rects[0] and empty, non-null
        // arrays; builders replace whole arrays instead of growing them.
        g.rects = new[] { g.transform };
        g.images = new Image[0];
        g.texts = new TextMeshProUGUI[0];
        g.buttons = new Button[0];
        return g;
    }

    // A GUIObject that is itself a button: buttons[0], its image and its label.
    static GUIObject ButtonBox(string name, Transform parent, string label, float w = 100, float h = 40, float x = 0, float y = 0)
    {
        GUIObject g = Gui(name, parent, w, h, x, y);
        // The Button and its Image sit on the GUIObject, and the text on a child named Label.
        // Host.Leaf ignores that child, so Show lists the box as one <label> item.
        Button b = g.gameObject.AddComponent<Button>();
        b.image = g.gameObject.AddComponent<Image>();
        g.buttons = new[] { b };
        g.images = new[] { b.image };
        g.texts = new[] { Text("Label", g.transform, label) };
        return g;
    }

    /// <summary>
    /// A bare Button, not a GUIObject, meant for some GUIObject's buttons array; its caption is
    /// still a Label child.
    /// </summary>
    static Button Button(string name, Transform parent, string label)
    {
        RectTransform rect = Rect(name, parent);
        Button b = rect.gameObject.AddComponent<Button>();
        b.image = rect.gameObject.AddComponent<Image>();
        Text("Label", rect, label);
        return b;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        // Empty by default, and Host.Item drops empty texts, so such a text stays out of Show
        // until it is filled.
        TextMeshProUGUI t = Rect(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Image Image(string name, Transform parent)
    {
        return Rect(name, parent).gameObject.AddComponent<Image>();
    }

    static TMP_InputField Input(string name, Transform parent, string text = "")
    {
        // Fields are 200x40 and carry their own Image as the field's image; Show lists them as
        // name[text].
        TMP_InputField field = Rect(name, parent, 200, 40).gameObject.AddComponent<TMP_InputField>();
        field.image = field.gameObject.AddComponent<Image>();
        field.text = text;
        return field;
    }
}
