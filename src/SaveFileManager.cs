/*
 * Lists the .txt save files in a folder as rows of clickable boxes and reports button presses to
 * the owning App as the SAVE, BACK, DELETE and LOAD codes. savefileNames and savefiles are
 * parallel lists kept at matching indices. After each sync, a box's index equals the position of
 * the file it shows, and SavefileClicked uses that index to find the name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SaveFileManager : MonoBehaviour {
    public RectTransform mainRect, contentRect;
    public GameObject savefileBoxPrefab;
    public TMP_InputField savefileInput, appSavefileInput;
    public Button backButton, deleteButton, saveButton, loadButton;

    private App parent;
    private float savefileBoxHeight;
    private GUIObject savefileSelected;
    private List<GUIObject> savefileBoxes;
    private List<SaveFile> savefiles;
    private List<string> savefileNames;
    private string saveFolder;
    public const string SAVE = "SFM_SAVE", BACK = "SFM_BACK", DELETE = "SFM_DELE", LOAD = "SFM_LOAD";

    public void StartCall(App a, string save) {
        parent = a;
        saveFolder = save;
        savefileBoxes = new List<GUIObject>();
        savefileNames = new List<string>();
        savefiles = new List<SaveFile>();
        savefileSelected = null;
        // Row height comes from the prefab and sets the row spacing. The prefab is hidden and kept
        // as a template; Instantiate copies its inactive state, so SyncSaveFiles activates each
        // clone.
        savefileBoxHeight = savefileBoxPrefab.GetComponent<RectTransform>().sizeDelta.y;
        savefileBoxPrefab.SetActive(false);
        SyncSaveFiles();

        backButton.onClick.AddListener(() => {
            parent.ButtonClicked(BACK);
        });

        saveButton.onClick.AddListener(() => {
            parent.ButtonClicked(SAVE);
        });

        deleteButton.onClick.AddListener(() => {
            parent.ButtonClicked(DELETE);
        });

        loadButton.onClick.AddListener(() => {
            parent.ButtonClicked(LOAD);
        });
    }

    //This syncs the boxes, and only grows if more savefiles have been created that can't fit.
    public void SyncSaveFiles() {
        // Only .txt files are listed, and each file is identified by its name without extension.
        string[] fileNames = Directory.GetFiles(saveFolder, "*.txt");
        string saveName;
        GUIObject box;
        GameObject boxObject;
        int n;

        // Entries whose file is gone are dropped, so a deleted save is no longer listed.
        for(int i = savefileNames.Count - 1; i >= 0; --i) {
            if(!fileNames.Any(f => Path.GetFileNameWithoutExtension(f) == savefileNames[i])) {
                savefileNames.RemoveAt(i);
                savefiles.RemoveAt(i);
            }
        }

        for(int i = 0; i < fileNames.Length; ++i) {
            saveName = Path.GetFileNameWithoutExtension(fileNames[i]);
            // A known name only gets its date refreshed; a new one is appended, so surviving
            // entries keep their relative order.
            n = savefileNames.IndexOf(saveName);
            if(n < 0) { //New savefile
                savefileNames.Add(saveName);
                savefiles.Add(new SaveFile(saveName, File.GetLastWriteTime(fileNames[i])));
            } else { //Old savefile, update
                savefiles[n].saveDate = File.GetLastWriteTime(fileNames[i]);
            }
        }

        for(int i = 0; i < savefiles.Count; ++i) {
            // Box i shows savefiles[i] after every sync, so the index captured when a box is
            // created stays valid when the box is recycled.
            if(i < savefileBoxes.Count) { //Recycle a box
                box = savefileBoxes[i];
                boxObject = box.gameObject;
            } else { //New box
                boxObject = Instantiate(savefileBoxPrefab, contentRect);
                box = boxObject.GetComponent<GUIObject>();
                savefileBoxes.Add(box);
                int ind = i; //Local variable to pass into lambda
                box.buttons[0].onClick.AddListener(() => { SavefileClicked(ind); });
            }

            //Both cases
            savefiles[i].index = i; //Sync index
            box.index = i;
            boxObject.SetActive(true);
            box.texts[0].SetText(savefiles[i].name);
            box.texts[1].SetText(savefiles[i].saveDate.ToString());
            box.images[0].gameObject.SetActive(false);
            // Rows stack downward; with height 40, for example, the third file (i = 2) sits at y =
            // -80.
            box.rects[0].anchoredPosition = new Vector2(0, -savefileBoxHeight * i);
        }

        // Surplus boxes are hidden rather than destroyed, so a later sync can reuse them.
        for(int i = savefiles.Count; i < savefileBoxes.Count; ++i)
            savefileBoxes[i].Active(false);

        // Selection is cleared because indices may now refer to different files, and every shown
        // box had its highlight turned off above.
        savefileSelected = null;
    }

    public void SavefileClicked(int ind) {
        // Clicking the selected box again keeps it highlighted. Any click ends with its name
        // copied into the input field and, when that field is set, the app's field.
        if(savefileSelected != null) {
            if(savefileSelected.index != ind) { //Change selection
                savefileSelected.images[0].gameObject.SetActive(false);
                savefileSelected = savefileBoxes[ind];
                savefileSelected.images[0].gameObject.SetActive(true);
            }
            //Same selection does nothing
        } else { //Nothing selected
            savefileSelected = savefileBoxes[ind];
            savefileSelected.images[0].gameObject.SetActive(true);
        }
        
        if(savefileSelected != null) {
            savefileInput.text = savefileNames[savefileSelected.index];
            if(appSavefileInput != null)
                appSavefileInput.text = savefileInput.text;
        }
    }
}
