/*
 * Builds a launcher menu of three scrolling button lists (apps, tools, games) and opens the chosen
 * app through wordCrow when a button is clicked. AssignObjects first finds the scroll views, the
 * button template and the active-database panel by object name. StartCall then measures the
 * template, hides it and fills each list. StartupCall reads the active database or listbox, shows
 * it on the panel and sets dbLoaded, which ButtonClicked checks before opening word-based apps.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrowsNest : App
{
    public const string DBMANAGER = "Database Manager";
    public const string LISTBOX_MANAGER = "Listbox Manager";
    public const string QUIZZER = "Quizzer";
    public const string SCORESHEET = "Scoresheet";
    public const string WORD_JUDGE = "Word Judge";
    public const string CHESSWORDS = "Chesswords";
    public const string LOST_SLOT_LOTS = "Lost Slot Lots";
    public const string TILEBAG_EDITOR = "Tilebag Editor";
    public const string DICTIONARY = "Dictionary";
    public const string DIGITAL_CLOCK = "Chess Clock";
    public const string BOARD_EDITOR = "Board Editor";
    public const string RESULT_SLIP = "Result Slip";
    public const string CROSSWORD = "Crossword";
    public const string CAWPAIR = "Caw Pair";

    /// <summary>
    /// Each name array pairs index by index with the bool array of the same group below. A bool
    /// array shorter than its name array makes GenerateButtons throw IndexOutOfRangeException.
    /// </summary>
    string[] APPS = { DBMANAGER, LISTBOX_MANAGER, QUIZZER, DICTIONARY, CAWPAIR };
    string[] TOOLS = { SCORESHEET, WORD_JUDGE, DIGITAL_CLOCK, TILEBAG_EDITOR, BOARD_EDITOR, RESULT_SLIP };
    string[] GAMES = { LOST_SLOT_LOTS, CHESSWORDS, CROSSWORD };

    /// <summary>
    /// A true entry gets the consPrefab overlay and no click listener. In the shown values that
    /// covers Caw Pair, the last three tools and every game.
    /// </summary>
    bool[] APPS_CONS = { false, false, false, false, true };
    bool[] TOOLS_CONS = { false, false, false, true, true, true };
    bool[] GAMES_CONS = { true, true, true };


    GUIObject appsScroll;
    GUIObject gamesScroll;
    GUIObject toolsScroll;
    GUIObject appButtonPrefab;
    GUIObject activeDBBox;
    Vector2 appButtonSize, appButtonOffset;
    Vector2 scrollMaxSize;
    float scrollOffset;

    WordDB activeDB;
    Listbox activeListbox;
    bool dbLoaded;

    GameObject consPrefab;

    public override void StartCall(WordCrow wc)
    {
        base.StartCall(wc);

        consPrefab = wordCrow.consPrefab;

        // Without an object named "AppButton" no lists are built, and dbLoaded is left unchanged.
        if (appButtonPrefab == null)
            return;

        appButtonSize = appButtonPrefab.rects[0].sizeDelta;
        appButtonOffset = appButtonPrefab.rects[0].anchoredPosition;
        // The template's vertical position is used as a positive gap, serving both as the top
        // margin and as the space between buttons.
        appButtonOffset.y = Mathf.Abs(appButtonOffset.y);

        scrollMaxSize = appsScroll.rects[0].sizeDelta;

        // The template is hidden so that only its clones show; each clone is reactivated in
        // GenerateButtons.
        appButtonPrefab.Active(false);

        GenerateButtons(GAMES, gamesScroll, GAMES_CONS);
        GenerateButtons(APPS, appsScroll, APPS_CONS);
        GenerateButtons(TOOLS, toolsScroll, TOOLS_CONS);

        dbLoaded = false;
    }

    public override void StartupCall()
    {
        base.StartupCall();

        activeDB = wordCrow.activeDatabase;
        activeListbox = wordCrow.activeListbox;

        // Assumed loaded here, then reset below when neither a database nor a listbox is active.
        dbLoaded = true;

        if(activeDB == null && activeListbox == null)
        {
            activeDBBox.texts[0].SetText("Active\nDatabase");
            activeDBBox.texts[1].SetText("---");
            // The third text is shown only when nothing is active, and hidden in both other
            // branches.
            activeDBBox.texts[2].gameObject.SetActive(true);

            dbLoaded = false;

            return;
        }

        // When both are set, the listbox is displayed rather than the database.
        if(activeListbox != null)
        {
            activeDBBox.texts[0].SetText("Active\nListbox");
            activeDBBox.texts[1].SetText(activeListbox.name);
            activeDBBox.texts[2].gameObject.SetActive(false);

            return;
        }

        activeDBBox.texts[0].SetText("Active\nDatabase");
        activeDBBox.texts[1].SetText(activeDB.name);
        activeDBBox.texts[2].gameObject.SetActive(false);
    }

    public void GenerateButtons(string[] list, GUIObject parent, bool[] cons)
    {
        for (int i = 0; i < list.Length; i++)
        {
            GameObject newButton = Instantiate(appButtonPrefab.gameObject, parent.rects[1]);
            newButton.SetActive(true);

            GUIObject guiNewBtn = newButton.GetComponent<GUIObject>();

            guiNewBtn.texts[0].SetText(list[i]);
            // Copying into a local gives each listener its own name; capturing list[i] would read
            // the shared loop variable after the loop ends.
            string name = list[i];

            // Button i is placed offset + (offset + height) * i below the top. With an offset of
            // 10 and a height of 50, buttons land at -10, -70 and -130.
            guiNewBtn.rects[0].anchoredPosition = new Vector2(0, -appButtonOffset.y - (appButtonOffset.y + appButtonSize.y) * i);

            if (cons[i])
            {
                GameObject newShader = Instantiate(consPrefab, guiNewBtn.rects[0]);
                // The overlay is a child of the button and is sized 5% larger than it, so it
                // covers the button's edges.
                newShader.GetComponent<RectTransform>().sizeDelta = appButtonSize * 1.05f;
            }
            else
            {
                guiNewBtn.buttons[0].onClick.AddListener(() => ButtonClicked(name));
            }            
        }

        // The content height is two margins plus one button-and-gap per entry, so the last button
        // can be scrolled into view. With three entries, offset 10 and height 50, that is 20 + 180
        // = 200.
        float nHeight = (appButtonOffset.y) * 2 + (appButtonOffset.y + appButtonSize.y) * list.Length;

        Vector2 sds = parent.rects[1].sizeDelta;
        sds.y = nHeight;

        parent.rects[1].sizeDelta = sds;
    }

    public override void ButtonClicked(string str)
    {
        int id = 0;
        // A true value is passed to OpenApp as the first flag and its negation as the second.
        // Cases that never set it to false keep it true.
        bool hide = true;

        switch (str)
        {
            case DBMANAGER:
                id = (int)App.APP.DB_MANAGER;
                break;
            case LISTBOX_MANAGER:
                id = (int)App.APP.LISTBOX;
                hide = false;
                break;
            case QUIZZER:
                // Without an active database or listbox, Quizzer, Word Judge and Dictionary set id
                // to -1, so the click does nothing.
                if (!dbLoaded)
                {
                    id = -1;
                    break;
                }

                id = (int)App.APP.QUIZZER;
                hide = false;
                break;
            case SCORESHEET:
                id = (int)App.APP.SCORESHEET;
                break;
            case WORD_JUDGE:
                if (!dbLoaded)
                {
                    id = -1;
                    break;
                }

                id = (int)App.APP.WORD_JUDGE;
                hide = false;
                break;
            case LOST_SLOT_LOTS:
                id = (int)App.APP.LOST_SLOTS;
                break;
            case CHESSWORDS:
                id = (int)App.APP.CHESSWORDS;
                break;
            case TILEBAG_EDITOR:
                id = (int)App.APP.TILEBAG_EDITOR;
                hide = false;
                break;
            case DICTIONARY:
                if (!dbLoaded)
                {
                    id = -1;
                    break;
                }

                id = (int)App.APP.DICTIONARY;
                hide = false;
                break;
            case DIGITAL_CLOCK:
                id = (int)App.APP.CLOCK;
                hide = false;
                break;
            case BOARD_EDITOR:
                id = (int)App.APP.BOARD_EDITOR;
                hide = false;
                break;
            case RESULT_SLIP:
                id = (int)App.APP.RESULT_SLIP;
                hide = false;
                break;
            case CROSSWORD:
                id = (int)App.APP.CROSSWORD;
                break;
            case CAWPAIR:
                id = (int)App.APP.CAWPAIR;
                break;
        }

        // Negative ids are the not-loaded cases and open nothing.
        if (id >= 0)
            wordCrow.OpenApp(id, hide, !hide);
    }

    // ASSIGNMENTS
    public override void AssignObjects()
    {
        // Objects with other names are ignored, and a later object with a duplicate name replaces
        // the earlier one.
        for(int i = 0; i < objects.Count; i++)
        {
            GUIObject o = objects[i];

            switch(o.name)
            {
                case "AppsScroll": appsScroll = o; break;
                case "ToolsScroll": toolsScroll = o; break;
                case "GamesScroll": gamesScroll = o; break;
                case "AppButton": appButtonPrefab = o; break;
                case "ActiveDB": activeDBBox = o; break;
            }
        }
    }
}
