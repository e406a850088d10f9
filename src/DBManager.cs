/*
 * Runs the database screen: StartCall wires its buttons and prepares each filter row found under
 * the screen. Loading waits on a file dialog, reads the chosen file's lines, builds a WordDB from
 * them, makes it the active database and saves it. Filter rows call back here to pick a command or
 * operator. ShowSelection records which row asked and which kind of choice, and a click on a
 * pooled list button hands its index to that row through SelectionClicked.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SimpleFileBrowser;

/// <summary>
/// Database screen: loads a word list, or a database saved before, as the active database, and holds
/// the search filter rows.
/// </summary>
public class DBManager : App
{
    GUIObject loadButton;
    GUIObject backButton;
    GUIObject selectionList;
    GUIObject selectionPrefab;
    List<GUIObject> selectionButtons;
    float selectionHeight;

    SearchFilterBox selectionBox;
    bool selectingCommand;

    public override void StartCall(WordCrow wc)
    {
        base.StartCall(wc);

        selectionButtons = new List<GUIObject>();
        // Row height for stacking choices: choice i sits at minus i times this height, e.g. the
        // third (i = 2) at -2 × height.
        selectionHeight = selectionPrefab.rects[0].sizeDelta.y;
        selectionPrefab.Active(false);
        selectionList.Active(false);

        loadButton.buttons[0].onClick.AddListener(() => { StartCoroutine(LoadDatabaseCRT()); });
        backButton.buttons[0].onClick.AddListener(() => { wordCrow.OpenApp((int)APP.MENU); });
        selectionList.buttons[0].onClick.AddListener(() => { selectionList.Active(false); });

        foreach (SearchFilterBox box in resizer.GetComponentsInChildren<SearchFilterBox>())
        {
            box.StartCall(this);
            box.Cleanup();
            // A row checks its input once it has been typed.
            box.singleInput.onEndEdit.AddListener(delegate { box.Check(); });
            box.dualInputLeft.onEndEdit.AddListener(delegate { box.Check(); });
            box.dualInputRight.onEndEdit.AddListener(delegate { box.Check(); });
        }
    }

    public IEnumerator LoadDatabaseCRT()
    {
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, false, null, null, "Load", "Select");
        // A cancelled dialog ends here and leaves the active database unchanged.
        if (!FileBrowser.Success)
            yield break;

        string path = FileBrowser.Result[0];
        UpdateProgressDialog("Reading " + Path.GetFileName(path), 0f);
        List<string> lines = new List<string>();
        yield return wordCrow.wordbank.FileToList(lines, path);

        UpdateProgressDialog("Finding alphagrams and hooks", 0.5f);
        // Yields a frame so the new status can show before the parse, which runs in one step.
        yield return null;
        WordDB db = new WordDB(Path.GetFileNameWithoutExtension(path));
        db.LoadStrings(lines);

        // The new database replaces the active one and is written under its file name.
        wordCrow.activeDatabase = db;
        wordCrow.SaveDB();
        RemoveDBProgress();
        SummonPopup("Loaded " + db.name + ": " + db.words.Count + " words, " + db.alphagrams.Count + " alphagrams.");
    }

    public void SelectSearchCommand(SearchFilterBox box)
    {
        ShowSelection(box, SearchFilter.GetSearchFilterCommands(), true);
    }

    public void SelectSearchOperator(SearchFilterBox box)
    {
        ShowSelection(box, SearchFilter.GetSearchFilterOperators(), false);
    }

    public void DeleteSearchFilter(SearchFilterBox box)
    {
        box.Cleanup();
        box.gameObject.SetActive(false);
    }

    // Lists the choices as buttons; the one clicked is set on the row.
    void ShowSelection(SearchFilterBox box, string[] choices, bool command)
    {
        selectionBox = box;
        selectingCommand = command;
        for (int i = 0; i < choices.Length; i++)
        {
            // A button is made only when this list is longer than any shown before; otherwise it
            // is reused. The listener uses the copy index because every closure over the loop
            // variable i would share one variable.
            if (i >= selectionButtons.Count)
            {
                GUIObject button = Instantiate(selectionPrefab, selectionList.rects[1]);
                int index = i;
                button.buttons[0].onClick.AddListener(() => { SelectionClicked(index); });
                selectionButtons.Add(button);
            }
            selectionButtons[i].Active(true);
            selectionButtons[i].texts[0].SetText(choices[i]);
            selectionButtons[i].rects[0].anchoredPosition = new Vector2(0, -selectionHeight * i);
        }
        // Extra pooled buttons are hidden, e.g. 3 choices after 5 hides buttons 3 and 4.
        for (int i = choices.Length; i < selectionButtons.Count; i++)
            selectionButtons[i].Active(false);
        selectionList.Active(true);
    }

    void SelectionClicked(int ind)
    {
        selectionList.Active(false);
        // Both fields come from the last ShowSelection call, so a click answers whichever row
        // opened the list.
        if (selectingCommand)
            selectionBox.SetCommand(ind);
        else
            selectionBox.SetOperator(ind);
    }

    public override void AssignObjects()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            GUIObject o = objects[i];

            // Matched by object name; a field whose name is not found stays null.
            switch (o.name)
            {
                case "LoadButton": loadButton = o; break;
                case "BackButton": backButton = o; break;
                case "SelectionList": selectionList = o; break;
                case "SelectionButton": selectionPrefab = o; break;
            }
        }
    }
}
