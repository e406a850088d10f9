/*
 * Runs a tournament screen. It finds its UI parts by object name, wires their buttons, builds
 * tournaments from typed or file-loaded player lists, and keeps the views in step with the active
 * tournament. SyncTournament refreshes the header; then SyncPlayers sorts and lists the standings,
 * and SyncRounds redraws the round strip and the round-manager rows. Row objects are pooled: each
 * Sync method reuses existing boxes, creates more from a hidden prefab when the list grows, and
 * hides any surplus. Selecting a row in the round manager sets the tournament's active round,
 * which PairRound then fills with games.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleFileBrowser;
using System.Linq;

public class CawPair : App
{
    List<Tournament> savedTourneys;
    List<string> savedTourneyNames;

    public override void StartCall(WordCrow wc){
        displayedPlayers = new List<TournamentPlayer>();
        savedTourneys = new List<Tournament>();
        savedTourneyNames = new List<string>();
        savefileBoxes = new List<GUIObject>();
        roundBoxes = new List<GUIObject>();
        playerBoxes = new List<GUIObject>();
        pairingsBoxes = new List<GUIObject>();
        roundDetailsBoxes = new List<GUIObject>();
        // AssignObjects writes into this array, so the array must be allocated before that method
        // runs.
        roundPairOptions = new Button[PAIR_NUM];

        base.StartCall(wc);

        sorter = new SortPlayer();

        // All layout and button setup depends on the named objects having been found; without the
        // NewTourney object the screen is left untouched.
        if(newTourneyButton != null){
            saveFileManager.gameObject.SetActive(false);
            newTourneyWindow.Active(false);
            pairingsScroll.Active(false);
            roundManagerWindow.Active(false);

            // Sizes are read from the prefabs once here, and they later set row spacing and
            // content sizes.
            roundBoxSize = roundBoxPrefab.rects[0].sizeDelta;
            playerBoxSize = playerBoxPrefab.rects[0].sizeDelta;
            playerResultSize = playerResultPrefab.rects[0].sizeDelta;
            pairingsBoxSize = pairingsBoxPrefab.rects[0].sizeDelta;
            playerScrollWidth = playerScroll.rects[1].rect.width;

            // The header row is a copy of the player row prefab with half its height, its third
            // rect hidden, and every column image made half transparent.
            playerHeaderBox = GameObject.Instantiate(playerBoxPrefab, playerBoxPrefab.rects[0].parent);
            Vector2 size = playerHeaderBox.rects[0].sizeDelta;
            size.y /= 2f;
            playerHeaderBox.rects[0].sizeDelta = size;
            playerHeaderBox.rects[2].gameObject.SetActive(false);
            for(int i = 0; i < PBOX_NUM; i++){
                Color cl = playerHeaderBox.images[i].color;
                cl.a = 0.5f;
                playerHeaderBox.images[i].color = cl;
            }
            // The overload without arguments fills PBOX_WIDTHS, which every per-box call reads, so
            // it must run first.
            SyncPlayerBoxWidths();
            SyncPlayerBoxWidths(playerHeaderBox);

            // The prefabs are hidden so that only their copies show; SyncPlayers and SyncRounds
            // activate each copy they use.
            roundBoxPrefab.Active(false);
            playerBoxPrefab.Active(false);
            playerResultPrefab.Active(false);
            pairingsBoxPrefab.Active(false);

            backButton.buttons[0].onClick.AddListener(() => {
                wordCrow.OpenApp((int)App.APP.MENU);
            });
            manageRoundsButton.buttons[0].onClick.AddListener(() => {
                if(activeTourney != null){ roundManagerWindow.Active(true); }
            });

            newTourneyButton.buttons[0].onClick.AddListener(() => { 
                newTourneyWindow.Active(true);
            });
            changeViewButton.buttons[0].onClick.AddListener(() => { 
                ToggleView();
            });

            newFileButton.onClick.AddListener(() => { 
                LoadTournamentFile();
            });
            newBackButton.onClick.AddListener(() => { 
                newTourneyWindow.Active(false);
            });
            newCreateButton.onClick.AddListener(() => { 
                CreateTournament();
            });
            
            roundBackButton.onClick.AddListener(() => { 
                roundManagerWindow.Active(false);
            });
            roundAddButton.onClick.AddListener(() => { 
                AddRound();
            });
            roundPairButton.onClick.AddListener(() => { 
                PairRound();
            });

            SyncTournament();
        }
    }

    /// <summary>
    /// The pairings view is set from the player list's state after that list is toggled, so the two
    /// views always end up opposite.
    /// </summary>
    public void ToggleView(){
        playerScroll.Active(!playerScroll.gameObject.activeSelf);
        pairingsScroll.Active(!playerScroll.gameObject.activeSelf);
    }

    /// <summary>
    /// Column indices shared by the images and texts of a player row.
    /// </summary>
    const int PBOX_RANK = 0;
    const int PBOX_NAME = 1;
    const int PBOX_WINS = 2;
    const int PBOX_GAMES = 3;
    const int PBOX_SPREAD = 4;
    const int PBOX_NUM = 5;
    float[] PBOX_WIDTHS;
    static string[] PBOX_STRINGS = {"#","Name","Wins","Games","Spread"};
    public void SyncPlayerBoxWidths(){

        // Scales the prefab's column widths so that they fill the scroll width. Example: widths
        // 40, 200, 60, 60 and 80 sum to 440; with a scroll width of 660 the factor is 1.5, giving
        // 60, 300, 90, 90 and 120.
        PBOX_WIDTHS = new float[PBOX_NUM];
        float totalWidth = 0;

        for(int i = 0; i < PBOX_NUM; i++){
            PBOX_WIDTHS[i] = playerBoxPrefab.images[i].GetComponent<RectTransform>().sizeDelta.x;
            totalWidth += PBOX_WIDTHS[i];
        }

        float prop = playerScrollWidth / totalWidth;
        for(int i = 0; i < PBOX_NUM; i++){
            PBOX_WIDTHS[i] *= prop;
        }

    }
    /// <summary>
    /// Lays the columns out left to right, each starting at the sum of the widths before it. Widths
    /// of 60, 300, 90, 90 and 120 start at 0, 60, 360, 450 and 540.
    /// </summary>
    public void SyncPlayerBoxWidths(GUIObject box){

        float startPos = 0;

        for(int i = 0; i < PBOX_NUM; i++){
            RectTransform trans = box.images[i].GetComponent<RectTransform>();
            Vector2 size = trans.sizeDelta;
            size.x = PBOX_WIDTHS[i];
            trans.sizeDelta = size;
            trans.anchoredPosition = new Vector2(startPos, 0);
            startPos += size.x;
        }

    }

    public void SyncTournament(){
        
        if(activeTourney == null){
            tournamentHeader.texts[0].SetText("");
            tournamentHeader.texts[1].SetText("");
        } else {
            tournamentHeader.texts[0].SetText(activeTourney.name);
            tournamentHeader.texts[1].SetText(activeTourney.date);
        }

        SyncPlayers();
        SyncRounds();

    }

    public void SyncPlayers(){

        if(activeTourney == null){
            for(int i = 0; i < playerBoxes.Count; i++){
                playerBoxes[i].Active(false);
            }
            playerHeaderBox.Active(false);
            return;
        }
        playerHeaderBox.Active(true);
        for(int i = 0; i < PBOX_NUM; i++){
            playerHeaderBox.texts[i].SetText(PBOX_STRINGS[i]);
        }
        // Sorts the tournament's own list in place, so this standings order is also the order
        // later round snapshots take.
        activeTourney.players.Sort(sorter);

        for(int i = 0; i < activeTourney.players.Count; i++){
            TournamentPlayer player = activeTourney.players[i];
            GUIObject box;
            GameObject bobj;
            // A new box is made only when the pool is short, and its column widths are set once,
            // at creation.
            if(i >= playerBoxes.Count){
                bobj = GameObject.Instantiate(playerBoxPrefab.gameObject, playerScroll.rects[1]);
                box = bobj.GetComponent<GUIObject>();
                playerBoxes.Add(box);
                SyncPlayerBoxWidths(box);
            } else {
                box = playerBoxes[i];
                bobj = box.gameObject;
            }
            bobj.SetActive(true);
            // Rows stack downwards by box height, and the rank shown is the row's position after
            // sorting, counting from 1.
            box.rects[0].anchoredPosition = new Vector2(0, -i * playerBoxSize.y);
            box.texts[PBOX_RANK].SetText("" + (i + 1));
            box.texts[PBOX_NAME].SetText(player.name);
            box.texts[PBOX_SPREAD].SetText(player.spread.ToString());
            box.texts[PBOX_GAMES].SetText(player.games.ToString());
            box.texts[PBOX_WINS].SetText(player.wins.ToString());
        }
        for(int i = activeTourney.players.Count; i < playerBoxes.Count; i++){
            playerBoxes[i].Active(false);
        }

        Vector2 pos = playerScroll.rects[1].sizeDelta;
        // The content height fits all rows; for example, 12 players with 40-unit boxes give 480.
        pos.y = activeTourney.players.Count * playerBoxSize.y;
        playerScroll.rects[1].sizeDelta = pos;

    }
    public void SyncRounds(){
        //round 0 is dummy "start"
        if(activeTourney == null){
            for(int i = 0; i < roundBoxes.Count; i++){
                roundBoxes[i].Active(false);
            }
            for(int i = 0; i < roundDetailsBoxes.Count; i++){
                roundDetailsBoxes[i].Active(false);
            }
            return;
        }

        // There is one box more than there are rounds, for the start entry at index 0, which has
        // no Round.
        int num = activeTourney.rounds.Count + 1;
        for(int i = 0; i < num; i++){
            Round round;
            if(i > 0){
                round = activeTourney.rounds[i-1];
            } else {
                round = null;
            }
            GUIObject box;
            GameObject bobj;
            if(i >= roundBoxes.Count){
                bobj = GameObject.Instantiate(roundBoxPrefab.gameObject, roundScroll.rects[1]);
                box = bobj.GetComponent<GUIObject>();
                roundBoxes.Add(box);
            } else {
                box = roundBoxes[i];
                bobj = box.gameObject;
            }
            bobj.SetActive(true);
            box.rects[0].anchoredPosition = new Vector2(i * roundBoxSize.x, 0);
            box.texts[0].SetText("" + i);

            // Both markers are hidden first, because a reused box may still show them from the
            // round it held before.
            box.images[1].gameObject.SetActive(false);
            box.images[2].gameObject.SetActive(false);
            if(round != null){
                if(round.complete){
                    box.images[1].gameObject.SetActive(true);
                } else if(!round.paired){
                    box.images[2].gameObject.SetActive(true);
                }
            }

            box.images[0].color = Color.white;
            // The active round is matched by roundNumber. With no active round, the start box is
            // highlighted instead.
            if(activeTourney.activeRound != null){
                if(i > 0 && round.roundNumber == activeTourney.activeRound.roundNumber){
                    box.images[0].color = Color.green;
                }
            } else {
                if(i == 0){
                    box.images[0].color = Color.green;
                }
            }
        }
        for(int i = num; i < roundBoxes.Count; i++){
            roundBoxes[i].Active(false);
        }

        Vector2 pos = roundScroll.rects[1].sizeDelta;
        pos.x = num * roundBoxSize.x;
        roundScroll.rects[1].sizeDelta = pos;

        // From here num is the real round count, with one manager row per Round.
        num--;
        for(int i = 0; i < num; i++){
            Round round = activeTourney.rounds[i];
            GUIObject box;
            GameObject bobj;
            if(i >= roundDetailsBoxes.Count){
                bobj = GameObject.Instantiate(roundDetailsBoxPrefab.gameObject, roundManagerContent);
                box = bobj.GetComponent<GUIObject>();
                roundDetailsBoxes.Add(box);

                box.images[0].color = Color.yellow;

                // The listener is added only when the row is created, and it captures a copy of i.
                // Capturing the loop variable itself would give every listener its final value.
                int ind = i;
                box.buttons[0].onClick.AddListener(() => { RoundDetailsClicked(ind); });
            } else {
                box = roundDetailsBoxes[i];
                bobj = box.gameObject;
            }
            bobj.SetActive(true);
            // RoundDetailsClicked compares against this index to detect a repeat click on the same
            // row.
            box.index = i;
            box.rects[0].anchoredPosition = new Vector2(0, -roundDetailsBoxHeight * i);

            box.texts[0].SetText(round.roundNumber.ToString()); //number
            box.texts[1].SetText(round.players.Length.ToString()); //players
            box.texts[2].SetText(round.games.Count.ToString()); //games
            box.texts[3].SetText(round.NumComplete().ToString()); //complete
            
            // The highlight follows roundDetailsSelected as it stands when this runs, and
            // RoundDetailsClicked corrects it afterwards.
            if(roundDetailsSelected != null && roundDetailsSelected.index == i){
                box.images[0].gameObject.SetActive(true);
            } else {
                box.images[0].gameObject.SetActive(false);
            }
        }
        for(int i = num; i < roundDetailsBoxes.Count; i++){
            roundDetailsBoxes[i].Active(false);
        }
        pos = roundManagerContent.sizeDelta;
        pos.y = num * roundDetailsBoxHeight;
        roundManagerContent.sizeDelta = pos;

    }
    public void AddRound(){

        int numRounds = 1;
        // An empty field adds one round, and zero, a negative number or text that is not a number
        // is treated as one.
        if(roundNumberInput.text.Length > 0){
            numRounds = int.TryParse(roundNumberInput.text, out numRounds) ? numRounds : 1;
            if(numRounds <= 0){ numRounds = 1; }
        }

        // Every round after the first in one call reuses the first round's player array, so all of
        // them share the same snapshot objects.
        Round snap = null;
        for(int i = 0; i < numRounds; i++){
            //use the same snapshot as previous round addition(s) for faster multi-addition
            if(i == 0){
                snap = activeTourney.AddNewRound();
            } else {
                activeTourney.AddNewRound(snap);
            }
        }

        SyncRounds();

    }
    public void PairRound(){

        // Only a selected round can be paired; with none selected, nothing happens.
        Round round = activeTourney.activeRound;
        if(round == null){ return; }

        // Only the PAIR_KOTH option adds games. The field starts at 0, which is that option, until
        // another one is picked. Players are paired in snapshot order: entries 0 and 1, then 2 and
        // 3, and so on.
        if(roundPairOptionSelected == PAIR_KOTH){
            for(int i = 0; i + 1 < round.players.Length; i+= 2){
                RoundGame game = new RoundGame();
                game.starter = round.players[i];
                // With an odd number of players the last one is left unpaired.
                game.responder = round.players[i+1];
                round.games.Add(game);
            }
        }

        SyncRounds();

    }

    public void SelectPairingOption(int pairOpt){
        // The previous button is turned back to white before the new one turns green; passing -1
        // clears the choice.
        if(roundPairOptionSelected > -1){
            roundPairOptions[roundPairOptionSelected].image.color = Color.white;
        }
        roundPairOptionSelected = pairOpt;
        if(roundPairOptionSelected > -1){
            roundPairOptions[roundPairOptionSelected].image.color = Color.green;
        }
    }

    /// <summary>
    /// Clicking the selected row again deselects it; a negative index clears the selection. The
    /// selected round is the active round, which PairRound pairs.
    /// </summary>
    public void RoundDetailsClicked(int ind){
        // Example: with row 2 selected, clicking row 2 again leaves no active round, while
        // clicking row 3 makes rounds[3] active.
        activeTourney.activeRound = ind >= 0 && (roundDetailsSelected == null || roundDetailsSelected.index != ind) ? activeTourney.rounds[ind] : null;
        SyncRounds();
        // SyncRounds has just drawn the highlight for the old selection, so it is hidden here
        // before the new one is shown.
        if(roundDetailsSelected != null){
            roundDetailsSelected.images[0].gameObject.SetActive(false);
            if(roundDetailsSelected.index == ind){
                roundDetailsSelected = null;
                return;
            }
        }
        if(ind < 0){ 
            roundDetailsSelected = null;
            return;
        }
        roundDetailsSelected = roundDetailsBoxes[ind];
        roundDetailsSelected.images[0].gameObject.SetActive(true);
    }

    SortPlayer sorter;
    List<TournamentPlayer> displayedPlayers;
    /// <summary>
    /// Null until a tournament is created; each Sync method checks it first.
    /// </summary>
    Tournament activeTourney;

    List<GUIObject> savefileBoxes;
    List<GUIObject> roundBoxes;
    List<GUIObject> playerBoxes;
    List<GUIObject> pairingsBoxes;

    GUIObject backButton;
    GUIObject settingsButton;

    SaveFileManager saveFileManager;

    GUIObject tournamentHeader;

    GUIObject changeViewButton;
    GUIObject newTourneyButton;
    GUIObject manageStatsButton;
    GUIObject managePlayersButton;
    GUIObject manageRoundsButton;
    GUIObject manageDivsButton;
    GUIObject manageSavesButton;

    GUIObject saveButton;
    TMP_InputField filenameInput;

    GUIObject roundScroll;
    GUIObject playerScroll;
    GUIObject pairingsScroll;

    GUIObject roundBoxPrefab;
    GUIObject playerBoxPrefab;
    GUIObject playerResultPrefab;
    GUIObject pairingsBoxPrefab;

    GUIObject playerHeaderBox;

    Vector2 roundBoxSize;
    Vector2 playerBoxSize;
    Vector2 playerResultSize;
    Vector2 pairingsBoxSize;

    float playerScrollWidth;

    [Header("New Tournament")]
    GUIObject newTourneyWindow;
    TMP_InputField newNameInput;
    TMP_InputField newDateInput;
    TMP_InputField newTextInput;
    Button newFileButton;
    Button newBackButton;
    Button newCreateButton;
    Button newAddButton;
    Button newDivButton;

    /// <summary>
    /// Stays set after a tournament is created, so the next creation reads the same file unless a
    /// new pick or a cancel changes it.
    /// </summary>
    string newFilepath;

    [Header("Round Manager")]
    GUIObject roundManagerWindow;

    RectTransform roundManagerContent;
    float roundDetailsBoxHeight;

    GUIObject roundDetailsBoxPrefab;
    GUIObject roundDetailsSelected;
    List<GUIObject> roundDetailsBoxes;

    Button[] roundPairOptions;
    int roundPairOptionSelected;

    TMP_InputField roundNumberInput;
    
    Button roundPairButton;
    Button roundAddButton;
    Button roundClearButton;
    Button roundBackButton;

    /// <summary>
    /// Indexes into roundPairOptions and into the first buttons of the round manager window.
    /// </summary>
    const int PAIR_KOTH = 0;
    const int PAIR_KOTHNR = 1;
    const int PAIR_HALVES = 2;
    const int PAIR_MANUAL = 3;
    const int PAIR_NUM = 4;

    const int RBOX_LEFT_RANK = 0;
    const int RBOX_LEFT_PLAYER = 1;
    const int RBOX_VERSUS = 2;
    const int RBOX_RIGHT_RANK = 3;
    const int RBOX_RIGHT_PLAYER = 4;
    const int RBOX_LEFT_WIN = 5;
    const int RBOX_LEFT_SCORE = 6;
    const int RBOX_DASH = 7;
    const int RBOX_RIGHT_WIN = 8;
    const int RBOX_RIGHT_SCORE = 9;

    public void CreateTournament(){
        StartCoroutine(CreateTournamentCRT());
    }
    public IEnumerator CreateTournamentCRT()
    {   
        // Yielding one frame lets the progress dialog show before the work starts.
        UpdateProgressDialog("", 0f, "Creating Tournament");
        yield return null;
        
        string tname = newNameInput.text;
        Tournament newTour = null;
        // A blank name, or one already used in this session, creates nothing, and then the window
        // stays open; so does an empty player list, which leaves the name free.
        if(tname.Length > 0 && !savedTourneyNames.Contains(tname)){
            newTour = new Tournament();
            newTour.name = tname;
            newTour.date = newDateInput.text;
        }
        
        if(newTour != null){

            List<string> playerNames = new List<string>();

            // A picked file takes priority over the text field, and the coroutine waits while the
            // word bank reads it.
            if(!string.IsNullOrEmpty(newFilepath)){
                yield return wordCrow.wordbank.FileToList(playerNames, newFilepath);
            } else {
                if(newTextInput.text.Length > 0){
                    // Splitting on both CR and LF and dropping empty entries handles Windows and
                    // Unix line endings alike.
                    string[] lines = newTextInput.text.Split(new char[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
                    playerNames.AddRange(lines);
                }
            }

            // Only at this point is the name recorded and the window closed.
            if(playerNames.Count > 0){
                savedTourneyNames.Add(tname);
                savedTourneys.Add(newTour);
                newTourneyWindow.Active(false);
                
                for(int i = 0; i < playerNames.Count; i++){
                    string line = playerNames[i];
                    TournamentPlayer player = new TournamentPlayer();
                    // Each line is a name, a name and rating split by a comma, or a name and
                    // rating split by an underscore. Only the first two parts are used, and a
                    // missing or non-numeric rating counts as 0.
                    if(line.Contains(',')){
                        string[] subs = line.Split(',');
                        player.name = subs[0];
                        float.TryParse(subs[1], out player.rating);
                    } else if(line.Contains('_')){
                        string[] subs = line.Split('_');
                        player.name = subs[0];
                        float.TryParse(subs[1], out player.rating);
                    } else {
                        player.name = line;
                        player.rating = 0f;
                    }
                    newTour.players.Add(player);
                }

                // The new tournament replaces whichever one was on screen.
                activeTourney = newTour;
                SyncTournament();
            }
        }

        // Runs on every path, so the dialog closes even when nothing was created.
        RemoveDBProgress();
        yield return null;
    }

    /// <summary>
    /// Matches each object by its GameObject name. Unknown names are skipped, and if a name
    /// repeats, the last object with it wins.
    /// </summary>
    public override void AssignObjects(){
        for(int i = 0; i < objects.Count; i++){
            GUIObject obj = objects[i];

            switch(obj.name){
                case "SaveFileManager":
                    saveFileManager = obj.GetComponent<SaveFileManager>();
                    break;
                case "Back":
                    backButton = obj;
                    break;
                case "Settings":
                    settingsButton = obj;
                    break;
                case "TournamentHeader":
                    tournamentHeader = obj;
                    break;
                case "ChangeView":
                    changeViewButton = obj;
                    break;
                case "NewTourney":
                    newTourneyButton = obj;
                    break;
                case "ManageStats":
                    manageStatsButton = obj;
                    break;
                case "ManagePlayers":
                    managePlayersButton = obj;
                    break;
                case "ManageRounds":
                    manageRoundsButton = obj;
                    break;
                case "ManageDivs":
                    manageDivsButton = obj;
                    break;
                case "ManageSaves":
                    manageSavesButton = obj;
                    break;
                case "Save":
                    saveButton = obj;
                    break;
                case "FilenameInput":
                    filenameInput = obj.GetComponent<TMP_InputField>();
                    break;

                case "RoundScroll":
                    roundScroll = obj;
                    break;
                case "PairingsScroll":
                    pairingsScroll = obj;
                    break;
                case "RoundBox":
                    roundBoxPrefab = obj;
                    break;
                case "PlayerBox":
                    playerBoxPrefab = obj;
                    break;
                case "PairingsBox":
                    pairingsBoxPrefab = obj;
                    break;
                case "RoundResults":
                    playerResultPrefab = obj;
                    break;
                case "PlayerScroll":
                    playerScroll = obj;
                    break;

                case "NewTournamentWindow":
                    newTourneyWindow = obj;
                    // The window's child layout is fixed: rects 1 to 3 hold the name, date and
                    // player-list fields, and five buttons follow in a set order.
                    newNameInput = obj.rects[1].GetComponent<TMP_InputField>();
                    newDateInput = obj.rects[2].GetComponent<TMP_InputField>();
                    newTextInput = obj.rects[3].GetComponent<TMP_InputField>();
                    newFileButton = obj.buttons[0];
                    newBackButton = obj.buttons[1];
                    newAddButton = obj.buttons[2];
                    newDivButton = obj.buttons[3];
                    newCreateButton = obj.buttons[4];
                    break;

                case "RoundManagerWindow":
                    roundManagerWindow = obj;
                    // The first PAIR_NUM buttons pick pairing options, and the four after them are
                    // pair, add, clear and back.
                    for(int r = 0; r < PAIR_NUM; r++){
                        roundPairOptions[r] = roundManagerWindow.buttons[r];
                        // A copy of r is captured so that each listener keeps its own option
                        // index.
                        int ind = r;
                        roundPairOptions[r].onClick.AddListener(() => { SelectPairingOption(ind); });
                    }
                    roundPairButton = roundManagerWindow.buttons[PAIR_NUM+0];
                    roundAddButton = roundManagerWindow.buttons[PAIR_NUM+1];
                    roundClearButton = roundManagerWindow.buttons[PAIR_NUM+2];
                    roundBackButton = roundManagerWindow.buttons[PAIR_NUM+3];
                    roundManagerContent = roundManagerWindow.rects[1];
                    roundDetailsBoxPrefab = roundManagerWindow.rects[2].GetComponent<GUIObject>();
                    // Row spacing in the manager list comes from the height of the row prefab.
                    roundDetailsBoxHeight = roundDetailsBoxPrefab.rects[0].sizeDelta.y;
                    roundNumberInput = roundManagerWindow.rects[3].GetComponent<TMP_InputField>();
                    break;
            }
        }
    }

    public void LoadTournamentFile(){
        StartCoroutine(LoadFileCRT());
    }
    public IEnumerator LoadFileCRT(){
        // Picks a single file with multi-select off, so only the first result is read.
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, false, null, null, "Load", "Select");
        if (FileBrowser.Success)
        {
            // The window label shows the chosen path until the next pick.
            newFilepath = FileBrowser.Result[0];
            newTourneyWindow.texts[0].SetText(newFilepath);
        } else {
            // A cancelled dialog drops any earlier pick along with its label.
            newFilepath = null;
            newTourneyWindow.texts[0].SetText("Load File");
        }
        yield return null;
    }


}
