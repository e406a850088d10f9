using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Quizzer : App {

    [Header("UpperPanel")]
    // Upper panel objects
    private GUIObject upperPanel; // Whole panel; time, correct, wrong
    private GUIObject backButton; // Back to start
    private GUIObject settingsButton; // Settings for quiz during runtime maybe
    private GUIObject totalTimeBox; // Panel; total quiz time
    private GUIObject answerTimeBox; // Panel; time to answer one question
    private GUIObject correctCounter; // Panel; # correct
    private GUIObject wrongCounter; // Panel; # wrong
    private GUIObject questionCounter; // NOTE: CURRENTLY UNUSED; Panel; # questions need to answer
    private GUIObject numAnagramCounter; // Panel; # anagrams currently found
    private Image anagramCorrectDisplay; // Green color for correct anagrams
    private Image anagramWrongDisplay; // Red color for wrong anagrams | NOTE: UNUSED?
    private TextMeshProUGUI correctCounterText; // Text version of correct counter; used for setting # correct
    private TextMeshProUGUI wrongCounterText; // Text version of wrong counter; used for setting # wrong
    private TextMeshProUGUI questionCounterText; // Text version of question counter; used for setting # answered | NOTE: UNUSED?
    private TextMeshProUGUI numAnagramText; // Text version of anagram counter; used for setting # found anagrams
    private TextMeshProUGUI totalTimeText; // Text for displaying total quiz time
    private TextMeshProUGUI answerTimeText; // Text for displaying time left for one answer
    private TextMeshProUGUI answerAreaText; // Currently same as AnswerWord; used for filling with correct solution word | NOTE: UNUSED?

    [Header("QuizArea")]
    // Quiz area objects
    private GUIObject answerArea; // Panel; top area that displays current word
    private GUIObject divider; // Divider between answer area and rack area
    private RectTransform dividerBlocker; // Empty object on top of divider preventing things from being dragged through
    private GUIObject rackArea; // Panel; holds the drag tiles
    private Vector2 rackAreaSize;
    private GUIObject workspace; // Panel; holds the history bars
    private GUIObject correctButton; // Single lines correct mark
    private GUIObject wrongButton; // Single lines wrong mark
    private GUIObject hintButton; // Hint; adds letter to letters already guessed
    private GUIObject historyButton; // NOTE: CURRENTLY UNIMPLEMENTED; button to show history; currently always visible
    private GUIObject shuffleButton; // Shuffles tiles
    private GUIObject correctAllButton; // Multilines correct mark
    private GUIObject wrongAllButton; // Multilines wrong mark
    private GUIObject skipButton; // Single line skip
    private GUIObject skipAllButton; // Mujltiline skip
    private GUIObject singleRowButton; // Forces single letter drag tile row
    private GUIObject recallButton; // Returns letter tiles to rack

    [Header("QuizComplete")]
    // Quiz completed objects
    private GUIObject quizComplete;
    private GUIObject quizRegenBox;
    private TextMeshProUGUI quizComp_Correct; // # correct
    private TextMeshProUGUI quizComp_Wrong; // # wrong
    private TextMeshProUGUI quizComp_Time; // Time taken to complete quiz
    private TextMeshProUGUI quizComp_Hint; // # hints used
    private TextMeshProUGUI quizComp_Skip; // # skips used
    private TextMeshProUGUI quizComp_WordColumn; // History column of words
    private TextMeshProUGUI quizComp_ResultColumn; // History column of results; colored O/X/-
    private TextMeshProUGUI quizComp_Header; // Quiz Complete / Timed Quiz End / Too many wrong
    private Button quizComp_Back; // Back to main screen
    private Button quizComp_Repeat; // Run the same quiz
    private Button quizComp_Regen; // Regenerate quiz with previous settings
    private Button quizComp_ViewWords; // View quiz History// once words view, replaces column texts
    private const int QUIZCOMP_BACK = 0;
    private const int QUIZCOMP_REPEAT = 1;
    private const int QUIZCOMP_REGEN = 2;
    private const int QUIZCOMP_VIEWWORDS = 3;

    private TextMeshProUGUI quizComp_wordRemark; // Display history string of selected word
    private TextMeshProUGUI quizComp_resultRemark; // Display result of selected word
    private Button quizComp_remarkCorrect; // Mark selected word correct | counted in save only
    private Button quizComp_remarkSkip; // Mark selected word skip | counted in save only
    private Button quizComp_remarkWrong; // Mark selected word wrong | counted in save only
    private Button quizComp_remarkSave; // Saves correct/wrong/skip markings to output file
    private const int QUIZCOMP_CORRECT = 4;
    private const int QUIZCOMP_SKIP = 5;
    private const int QUIZCOMP_WRONG = 6;
    private const int QUIZCOMP_SAVE = 7;
    private Word remarkSelected; // Currently selected word when marking
    private bool quizCompleteActive;

    private RectTransform quizComp_RemarkPanel;
    private GUIObject quizCompWordView;
    private int[] remarkEdits; // 0 == no change, 2 == mark correct, 3 == mark wrong, 9 == mark skip
    private DragTile quizCompWordViewDT;
    private float remarkHeight;

    [Header("LowerPanel")]
    // Quiz played history objects
    private GUIObject lowerPanel; // View panel showing quiz played words as history bars
    private GUIObject historyBarPrefab; // Prefab of history bar
    private Vector2 historyBarSize;
    private int historyBarRows; // The number of rows displayed in the view
    private int historyBarCols; // The number of cols displayed in the view
    private int numHistoryBars; // The number of history bars physically existing ( number that can be displayed, not a count of the words )
    private List<GUIObject> historyBars;
    private List<string> historyStrings; // Strings displayed in history bar; word combined with results or other prefix
    private List<int> historyStatuses; // Ints describing whether history bar is correct or not
    private const int STATUS_WRONG = 0;
    private const int STATUS_CORRECT = 1;
    private const int STATUS_SKIP = 2;
    private Sprite[] historyIcons; // Icons used in history bars, section between string and end

    public const int BTN_HINT = 1;
    public const int BTN_MARK_CORRECT = 2;
    public const int BTN_MARK_WRONG = 3;
    public const int BTN_BACK = 4;
    public const int BTN_MENU = 5;
    public const int BTN_HISTORY = 6;
    public const int BTN_ALL_CORRECT = 7;
    public const int BTN_ALL_WRONG = 8;
    public const int BTN_SKIP = 9;
    public const int BTN_ALL_SKIP = 10;
    public const int BTN_SINGLE_ROW = 11;
    public const int BTN_RECALL = 12;
    public const int BTN_SHUFFLE = 13;
    public const int RESULT_CORRECT = 1;
    public const int RESULT_CORRECT_AFTER_WRONG = 2;
    public const int RESULT_WRONG = -1;
    public const int RESULT_ALL_CORRECT = 11;
    public const int RESULT_ALL_WRONG = -11;
    public const int RESULT_CORRECT_UNCREDITED = 3;
    private static Color HISTORY_BAR_PINK = new Color(1.0f, 0.7f , 0.9f );
    private static Color HISTORY_BAR_BLUE = new Color(0.6f, 1.0f, 1.0f);
    private static Color HISTORY_BAR_RED = new Color(1.0f, 0.85f, 0.7f);

    // Settings
    private int numberQuestionsOpt; // Number of questions in quiz
    private int totalTimeOpt; // Total time in seconds
    private int answerTimeOpt; // Time in seconds per answer

    // Main word pool
    private string wordLengthString; // String of word lengths used for quiz
    private List<int> wordLengths; // List version of above
    private List<int> wordLengthIndices; // Internal indices to the arrays in word database for each word length | NOTE: DEPRECATED?
    private List<Alphagram> workingAlphaList; // NOTE: UNUSED? | Alphagram list of all alphagrams under the word length constraints
    private List<Word> workingWordsList; // Word list of all words under the word settings constraints | since we are sorting by word length, this should also be usable to pull words from

    // Current pools
    private Quiz activeQuiz;
    private Question activeQuestion;
    private QuizSettingsProfile activeProfile;
    private WordDB activeDB;

    // Rack (working word input)
    private GameObject dragTilePrefab;
    private List<DragTile> tiles;
    private List<DragTile> tilesSelected;
    private int RACK_COLUMNS; // 4 columns is "ideal" but can do single row also
    private string answerWord;

    private float totalTime; // Total time left in quiz
    private float answerTime; // Time left to complete answer
    private float timeTakenQuiz; // Time actually taken in quiz

    private int marked; // NOTE: UNUSED? | 1 == correct, -1 == wrong, marking word right after completion
    private int result; // NOTE: UNUSED? | Whether currently loaded word is correct or not

    private bool paused;
    private bool timing_total; // Whether total time is being tracked; 0 if option is disabled
    private bool timing_answer; // Whether per-answer time is being tracked; 0 if option is disabled
    
    private bool skip; // Skip one word
    private bool skipAll; // Skip all remaining words

    private bool quizRunning;

    private int hintsGivenAnswer; // Number of hints used on this answer
    private int hintsGivenQuiz; // Total hints used on entire quiz
    private int wrongAnswersAnswer; // Number of wrong answers on this answer | NOTE: UNUSED?
    private int wrongAnswersQuiz; // Total wrong answres on entire quiz | NOTE: UNUSED?
    private int skipsUsedQuiz; // Total skipped words in quiz

    private List<KeyCode> activeKeys;
    private bool awaitingAnswer;
    private bool forceSingleRow;

    public override void StartCall(WordCrow wc){
        base.StartCall(wc);
        dragTilePrefab = wordCrow.dragTilePrefab;
        tiles = new List<DragTile>();
        tilesSelected = new List<DragTile>();
        workingAlphaList = new List<Alphagram>();
        workingWordsList = new List<Word>();
        wordLengths = new List<int>();
        wordLengthIndices = new List<int>();
        activeKeys = new List<KeyCode>();

        historyBars = new List<GUIObject>();
        historyStrings = new List<string>();
        historyStatuses = new List<int>();
        historyIcons = new Sprite[3];
        historyIcons[ STATUS_WRONG ] = wordCrow.wrongIcon;
        historyIcons[ STATUS_CORRECT ] = wordCrow.correctIcon;
        historyIcons[ STATUS_SKIP ] = wordCrow.skipIcon;

        // The history bar grid size comes from the workspace size over one prefab bar, rounded to
        // the nearest whole count.
        historyBarSize = historyBarPrefab.rects[0].sizeDelta;
        historyBarPrefab.Active( false ); // Prefab should always be inactive
        historyBarCols = Mathf.RoundToInt( workspace.rects[0].sizeDelta.x / historyBarSize.x );
        historyBarRows = Mathf.RoundToInt( workspace.rects[0].sizeDelta.y / historyBarSize.y );
        numHistoryBars = (historyBarCols * historyBarRows);

        correctButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_MARK_CORRECT ); } );
        wrongButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_MARK_WRONG ); } );
        backButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_BACK ); } );
        settingsButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_MENU ); } );
        hintButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_HINT ); } );

        historyButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_HISTORY ); } );

        correctAllButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_ALL_CORRECT ); } );
        wrongAllButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_ALL_WRONG ); } );
        skipButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_SKIP ); } );
        skipAllButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_ALL_SKIP ); } );
        shuffleButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_SHUFFLE ); } );
        if ( singleRowButton != null ) {
            singleRowButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_SINGLE_ROW ); } );
        }
        recallButton.buttons[0].onClick.AddListener( () => { ButtonClicked( BTN_RECALL ); } );

        paused = false;

        rackAreaSize = rackArea.rects[0].rect.size;

        // One bar is made for each cell the workspace can hold; bars fill rows left to right,
        // going downward.
        for ( int i = 0; i < numHistoryBars; i++ ) {
            GUIObject gO = Instantiate( historyBarPrefab.gameObject, workspace.rects[1] ).GetComponent<GUIObject>();
            historyBars.Add( gO );
            gO.rects[0].anchoredPosition = new Vector2( ( i % historyBarCols ) * historyBarSize.x, (-i/historyBarCols) * historyBarSize.y );

            int ind = i;
            // For bar clicky function
            gO.buttons[0].onClick.AddListener( () => { HistoryBarClicked(ind); } );

            // Bars cycle through three colours by index so neighbouring bars are told apart.
            if ( i % 3 == 0 ) {
                gO.images[0].color = HISTORY_BAR_BLUE;
            } else if ( i % 3 == 1 ) {
                gO.images[0].color = HISTORY_BAR_PINK;
            }
            else {
                gO.images[0].color = HISTORY_BAR_RED;
            }
        }
    }

    public override void StartupCall() {
        base.StartupCall();
        Cleanup();
    }

    public void Pause( bool p ) {
        paused = p;
    }

    public override void AssignObjects() {
        for ( int i = 0; i < objects.Count; i++ ) {
            GUIObject obj = objects[i];
            switch ( obj.name ) {
                case "UpperPanel":
                    upperPanel = obj;
                    break;
                case "SettingsButton":
                    settingsButton = obj;
                    break;
                case "BackButton":
                    backButton = obj;
                    break;

                case "QuestionNumber":
                    questionCounter = obj;
                    questionCounterText = questionCounter.texts[0];
                    break;
                case "Correct":
                    correctCounter = obj;
                    correctCounterText = correctCounter.texts[0];
                    break;
                case "Wrong":
                    wrongCounter = obj;
                    wrongCounterText = wrongCounter.texts[0];
                    break;
                case "TotalTime":
                    totalTimeBox = obj;
                    totalTimeText = totalTimeBox.texts[0];
                    break;
                case "AnswerTime":
                    answerTimeBox = obj;
                    answerTimeText = answerTimeBox.texts[0];
                    break;
                case "NumAnagrams":
                    numAnagramCounter = obj;
                    numAnagramText = numAnagramCounter.texts[0];
                    anagramCorrectDisplay = numAnagramCounter.images[1];
                    anagramWrongDisplay = numAnagramCounter.images[2];
                    break;

                case "AnswerArea":
                    answerArea = obj;
                    answerAreaText = answerArea.texts[0];
                    break;
                case "Divider":
                    divider = obj;
                    dividerBlocker = divider.rects[3];
                    break;
                case "WrongButton":
                    wrongButton = obj;
                    break;
                case "WrongAllButton":
                    wrongAllButton = obj;
                    break;
                case "CorrectButton":
                    correctButton = obj;
                    break;
                case "CorrectAllButton":
                    correctAllButton = obj;
                    break;
                case "SkipButton":
                    skipButton = obj;
                    break;
                case "SkipAllButton":
                    skipAllButton = obj;
                    break;
                case "HintButton":
                    hintButton = obj;
                    break;
                case "HistoryButton":
                    historyButton = obj;
                    break;
                case "SingleRowButton":
                    singleRowButton = obj;
                    break;
                case "RecallButton":
                    recallButton = obj;
                    break;
                case "ShuffleButton":
                    shuffleButton = obj;
                    break;
                case "RackArea":
                    rackArea = obj;
                    break;
                case "Workspace":
                    workspace = obj;
                    break;

                case "LowerPanel":
                    lowerPanel = obj;
                    break;
                case "HistoryBar":
                    historyBarPrefab = obj;
                    break;
                case "WordView":
                    quizCompWordView = obj;
                    quizCompWordViewDT = obj.GetComponent<DragTile>();
                    quizCompWordViewDT.StartCall( this );
                    break;

                case "QuizComplete":
                    quizComplete = obj;
                    quizComp_RemarkPanel = obj.rects[4];
                    for ( int j = 0; j < quizComplete.texts.Length; j++ ) {
                        TextMeshProUGUI text = quizComplete.texts[j];
                        // Completion-screen texts are told apart by the first letter of their
                        // name, and 'W' names by the second letter too, so renaming these objects
                        // changes which field they fill.
                        switch ( text.name[0] ) {
                            case 'W':
                                if ( text.name[1] == 'r' ) {
                                    quizComp_Wrong = text;
                                }
                                else {
                                    quizComp_WordColumn = text;
                                }
                                break;
                            case 'H':
                                quizComp_Hint = text;
                                break;
                            case 'C':
                                quizComp_Correct = text;
                                break;
                            case 'T':
                                quizComp_Time = text;
                                break;
                            case 'S':
                                quizComp_Skip = text;
                                break;
                            case 'R':
                                quizComp_ResultColumn = text;
                                break;
                            case 'Q':
                                quizComp_Header = text;
                                break;

                            case 'w':
                                quizComp_wordRemark = text;
                                break;
                            case 'r':
                                quizComp_resultRemark = text;
                                break;
                        }
                    }
                    for ( int j = 0; j < quizComplete.buttons.Length; j++ ) {
                        Button button = quizComplete.buttons[j];
                        switch ( button.name[0] ) {
                            case 'V':
                                quizComp_ViewWords = button;
                                quizComp_ViewWords.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_VIEWWORDS ); } );
                                break;
                            case 'B':
                                quizComp_Back = button;
                                quizComp_Back.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_BACK ); } );
                                break;
                            case 'R':
                                // The two 'R' buttons are told apart by the third letter of their
                                // name.
                                if ( button.name[2] == 'p' ) {
                                    quizComp_Repeat = button;
                                    quizComp_Repeat.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_REPEAT ); } );
                                }
                                else {
                                    quizComp_Regen = button;
                                    quizComp_Regen.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_REGEN ); } );
                                }
                                break;

                            case 'w':
                                quizComp_remarkWrong = button;
                                quizComp_remarkWrong.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_WRONG ); } );
                                break;
                            case 'c':
                                quizComp_remarkCorrect = button;
                                quizComp_remarkCorrect.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_CORRECT ); } );
                                break;
                            case 's':
                                quizComp_remarkSkip = button;
                                quizComp_remarkSkip.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_SKIP ); } );
                                break;
                            case 'v':
                                quizComp_remarkSave = button;
                                quizComp_remarkSave.onClick.AddListener( () => { QuizCompleteButtonClicked( QUIZCOMP_SAVE ); } );
                                break;
                        }
                    }
                    break;
                case "RegenPrompt":
                    quizRegenBox = obj;
                    quizRegenBox.buttons[0].onClick.AddListener( () => { quizRegenBox.Active( false ); } );
                    quizRegenBox.buttons[1].onClick.AddListener( () => { wordCrow.RegenerateQuiz(false); } );
                    quizRegenBox.buttons[2].onClick.AddListener( () => { wordCrow.RegenerateQuiz(true); } );
                    break;
            }
        }
    }

    public void Cleanup() {
        paused = false;
        timing_total = false;
        timing_answer = false;
        numAnagramCounter.images[0].color = Color.white;
        anagramCorrectDisplay.SetAlpha( 0 );
        anagramWrongDisplay.SetAlpha( 0 );
        hintButton.Active( true );
        totalTimeBox.Active( true );
        answerTimeBox.Active( true );
        correctButton.Active( true );
        correctAllButton.Active( true );
        skipAllButton.Active( true );
        skipButton.Active( true );
        correctCounterText.SetText( "0" );
        wrongCounterText.SetText( "0" );
        answerTimeText.text = "00:00";
        totalTimeText.SetText( "00:00" );

        quizComplete.Active( false );
        quizCompleteActive = false;
        quizRegenBox.Active( false );

        historyStatuses.Clear();
        historyStrings.Clear();
        SyncHistory();
    }

    public void RunQuiz( Quiz quiz, QuizSettingsProfile prof ) { // NOTE: Combine wordDB, quiz, and prof settings into a Quiz object
        Cleanup();
        activeQuiz = quiz;
        activeProfile = prof;
        if ( prof.totalTime <= 0 ) { // No time limit
            totalTimeBox.Active( false );
            timing_total = false;
        }
        else { // Has a time limit
            totalTimeBox.Active( true );
            timing_total = true;
        }
        if ( prof.answerTime <= 0 ) { // No time limit
            answerTimeBox.Active( false );
            timing_answer = false;
        }
        else { // Has a time limit
            answerTimeBox.Active( true );
            timing_answer = true;
        }
        if ( prof.allowMark ) {
            correctButton.Active( true );
            correctAllButton.Active( true );
            skipAllButton.Active( true );
            skipButton.Active( true );
        }
        else {
            correctButton.Active( false );
            correctAllButton.Active( false );
            skipAllButton.Active( false );
            skipButton.Active( false );
        }
        if ( prof.allowHints ) {
            hintButton.Active( true );
        }
        else {
            hintButton.Active( false );
        }
        StartCoroutine( RunQuizCRT() );
    }

    public IEnumerator RunQuizCRT() { // For running the actual quiz
        quizRunning = true;

        activeQuiz.Prepare();
        awaitingAnswer = true;

        // The profile's total time is multiplied by 60 here, so it is read as minutes and
        // totalTime holds seconds; for example 5 gives 300 seconds of countdown.
        totalTime = activeProfile.totalTime * 60;
        
        wrongAnswersQuiz = 0;
        hintsGivenQuiz = 0;
        skipsUsedQuiz = 0;
        timeTakenQuiz = 0;
        // Each pass of this loop is one question; qnNumber is advanced before the question is
        // drawn, so a null question still counts toward qnNumber and the "Quiz Complete" check
        // after the loop.
        while ( activeQuiz.qnNumber < activeQuiz.numQuestions ) { // while there are remaining questions to complete
            activeQuiz.qnNumber++;
            questionCounterText.SetText( activeQuiz.qnNumber.ToString() + "/" + activeQuiz.numQuestions.ToString() ); // NOTE: Change to just set object not active
            activeQuestion = activeQuiz.RandomQuestion( true ); // NOTE: Change to use weighted random question
            if ( activeQuestion == null ) {
                break;
            }

            // NOTE: Active question should be prepareC'ed and prepareF'ed
            // NOTE: Active question should be prepareF'ed upon actually seeing it
            activeQuestion.Prepare();
            string alphaStr = activeQuestion.alpha.alpha;
            int length = alphaStr.Length;
            int numAnags = activeQuestion.alpha.number;
            int ansAnags = 0; // Current number of correct words
            float corAnags = 0f;

            // Reset skip settings
            skip = false;
            skipAll = false;

            // Set up Anagram counter for question
            if ( activeProfile.hideNumAns ) {
                numAnagramText.SetText( "Anagrams: " + ansAnags.ToString() + " / ???" );
            }
            else {
                numAnagramText.SetText( "Anagrams: " + ansAnags.ToString() + " / " + numAnags.ToString() );
            }

            result = 0;
            marked = 0;

            // The wrong-answer limit is only checked when a new question starts, so a question in
            // progress always runs to its end even after the limit is passed.
            if ( activeProfile.wrongPerQuiz > 0 ) { // only lose based on wrongs if it is enabled, otherwise ignore
                if ( wrongAnswersQuiz >= activeProfile.wrongPerQuiz ) { // lose if too many wrong
                    QuizLost();
                    yield break;
                }
            }

            // A question stays open until every anagram of its alphagram has been answered, marked
            // or skipped; ansAnags goes up by one for each and ends equal to numAnags.
            while ( ansAnags < numAnags ) { // while there are remaining anagrams to complete
                // The per-answer timer is reset for every anagram of the question, not once per
                // question, and it is not multiplied by 60, so answerTime is taken directly as
                // seconds.
                answerTime = activeProfile.answerTime;
                awaitingAnswer = true;

                // Alphagram answer area
                anagramCorrectDisplay.SetAlpha( 0 );
                anagramWrongDisplay.SetAlpha( 0 );
                tilesSelected.Clear();
                SyncDragTiles( alphaStr );
                SetAnswerWord( "" );

                wrongAnswersAnswer = 0; // Number of times answer guessed wrong for this question
                hintsGivenAnswer = 0;

                // While an all-correct or all-wrong mark is in force, it is fed back as a button
                // press for each following anagram, so the rest of the question resolves without
                // input.
                if ( result == RESULT_ALL_CORRECT ) { // All correct
                    ButtonClicked( BTN_MARK_CORRECT );
                }
                else if ( result == RESULT_ALL_WRONG ) {
                    ButtonClicked( BTN_MARK_WRONG );
                }
                else {
                    result = 0;
                    dividerBlocker.gameObject.SetActive( false );
                }

                // This loop runs once per frame; the yield at its end hands control back to Update
                // so keys and timers can change answerWord, skip and answerTime between checks.
                while ( awaitingAnswer ) {
                    if ( timing_answer ) {
                        // When the answer timer runs out, this marks the closest word wrong and
                        // fills it into the answer, so the length check below then resolves it on
                        // this same frame.
                        if ( answerTime <= 0 ) { // Ran out of time
                            ButtonClicked( BTN_MARK_WRONG );
                        }
                    }
                    if ( activeProfile.wrongPerAns > 0 ) {
                        if ( wrongAnswersAnswer >= activeProfile.wrongPerAns ) {
                            ButtonClicked( BTN_MARK_WRONG );
                        }
                    }
                    // A skip is checked before the answer length, so a full answer typed in the
                    // same frame as a skip press is skipped and not scored.
                    if ( skip || skipAll ) { // skipping the word
                        skipsUsedQuiz++;
                        awaitingAnswer = false;
                        dividerBlocker.gameObject.SetActive( true );

                        result = 0;
                        marked = 0;

                        // A skip resolves only one word, the closest match to the current input;
                        // if every word is already answered, FindClosestAnswer returns null and
                        // nothing is counted.
                        Word closeAns = FindClosestAnswer();
                        if ( closeAns != null ) {
                            closeAns.Skipped();
                            ShiftWord( closeAns );
                            SyncWord( closeAns.word );
                            ansAnags++;
                            if ( activeProfile.hideNumAns ) {
                                numAnagramText.SetText( "Anagrams: " + ansAnags.ToString() + " / ???" );
                            }
                            else {
                                numAnagramText.SetText( "Anagrams: " + ansAnags.ToString() + " / " + numAnags.ToString() );
                            }
                            AddHistory( closeAns.HistoryString(), STATUS_SKIP );
                            yield return CorrectResultCRT( false );
                            ReturnTiles();
                        }

                        // A single skip is cleared once one word has been handled; skipAll stays
                        // set, so every remaining anagram of this question is skipped in turn on
                        // later frames.
                        if ( skip ) {
                            skip = false;
                            dividerBlocker.gameObject.SetActive( false );
                        }
                        awaitingAnswer = false;
                    }
                    else if ( answerWord.Length == length ) { // Otherwise check if enough letters have been written
                        awaitingAnswer = false;
                        dividerBlocker.gameObject.SetActive( true );

                        Word ansWord = activeQuestion.FindWord( answerWord );
                        // Answer correct
                        if ( ansWord != null ) { // A word for this answer exists
                            // A manual mark set by a button takes priority over the automatic
                            // result, unless an all-correct or all-wrong mark is already in force
                            // for the question.
                            if ( marked != 0 ) {
                                if ( result != RESULT_ALL_CORRECT && result != RESULT_ALL_WRONG ) {
                                    result = marked;
                                }
                            }
                            else if ( result >= 0 ) {
                                // With hintPerAns at 0 there is no hint limit; otherwise reaching
                                // that many hints still accepts the word but gives it no credit.
                                if ( activeProfile.hintPerAns > 0 && hintsGivenAnswer >= activeProfile.hintPerAns ) { // Gave too many hints for correct word | NOTE: Split these checks up, right now has marked off as a feature, its not, leaving it unimplemented and making words marked correct after too many hints just remain unmarked NOTE: SPLIT UP
                                    result = RESULT_CORRECT_UNCREDITED;
                                }
                                else {
                                    result = RESULT_CORRECT;
                                }
                            }
                            else { // words wrong?
                                if ( activeProfile.hintPerAns > 0 && hintsGivenAnswer >= activeProfile.hintPerAns ) {
                                    result = RESULT_CORRECT_UNCREDITED;
                                }
                                else {
                                    result = RESULT_CORRECT_AFTER_WRONG;
                                }
                            }
                        }
                        else {
                            if ( marked != 0 ) {
                                if ( result != RESULT_ALL_CORRECT && result != RESULT_ALL_WRONG ) {
                                    result = marked;
                                }
                            }
                            else {
                                // An unmarked wrong guess does not finish the anagram; it only
                                // raises the wrong counts and sets result negative so the tiles
                                // are handed back below.
                                result = RESULT_WRONG;
                                wrongAnswersQuiz++;
                                wrongAnswersAnswer++;
                            }
                        }

                        // An anagram is resolved by any positive result, or by a negative one only
                        // when the player marked it wrong; a plain wrong guess goes to the retry
                        // branch instead.
                        if ( result > 0 || ( result < 0 && marked < 0 ) ) {
                            ansAnags++;
                            if ( activeProfile.hideNumAns ) {
                                numAnagramText.SetText( "Anagrams: " + ansAnags.ToString() + " / ???" );
                            } else {
                                numAnagramText.SetText( "Anagrams: " + ansAnags.ToString() + " / " + numAnags.ToString() );
                            }

                            // A marked-wrong answer may not spell a real word, so the closest
                            // remaining word is taken to be the one recorded and removed from the
                            // question.
                            if ( ansWord == null ) {
                                ansWord = FindClosestAnswer();
                            }
                            ShiftWord( ansWord );
                            // Credit per anagram: 1 for a clean or all-correct answer, 0.5 after a
                            // wrong try, 0 when uncredited or wrong.
                            if ( result == RESULT_CORRECT || result == RESULT_ALL_CORRECT ) {
                                corAnags += 1;
                                ansWord.Answer( true, wordCrow.activeListbox );
                                AddHistory( ansWord.HistoryString(), STATUS_CORRECT );
                                yield return CorrectResultCRT( true );
                            } else if ( result == RESULT_CORRECT_AFTER_WRONG) {
                                ansWord.Answer( true, wordCrow.activeListbox );
                                // Half credit: a 3-anagram question with two clean answers and one
                                // after a mistake gives 2.5.
                                corAnags += 0.5f;
                                AddHistory( ansWord.HistoryString(), STATUS_CORRECT );
                                yield return CorrectResultCRT( true );
                            } else if ( result == RESULT_CORRECT_UNCREDITED ) {
                                ansWord.Answer( false, wordCrow.activeListbox );
                                AddHistory( ansWord.HistoryString(), STATUS_WRONG );
                                yield return CorrectResultCRT( true );
                            }
                            else {
                                ansWord.Answer( false, wordCrow.activeListbox );
                                AddHistory( ansWord.HistoryString(), STATUS_WRONG );
                                yield return CorrectResultCRT( false );
                            }
                            marked = 0;
                            awaitingAnswer = false;
                        }
                        else {
                            // A wrong guess flashes red, then the tiles go back to the rack and
                            // the same anagram waits again with the divider blocker lowered; the
                            // wrong result stays, so that the word found next counts half.
                            yield return CorrectResultCRT( false );
                            ReturnTiles();
                            awaitingAnswer = true;
                            dividerBlocker.gameObject.SetActive( false );
                        }
                    }
                    yield return null;
                }
            }

            // When allowWrong is set, a question counts as correct at two thirds credit; for
            // example 6 anagrams need corAnags of 4 or more. Without it, every anagram needs full
            // credit.
            if ( activeProfile.allowWrong ) {
                if ( corAnags >= numAnags * 2f / 3f ) {
                    activeQuiz.correct += 1;
                }
                else {
                    activeQuiz.wrong += 1;
                }
            }
            else {
                if ( corAnags >= numAnags ) {
                    activeQuiz.correct += 1;
                }
                else {
                    activeQuiz.wrong += 1;
                }
            }

            correctCounterText.SetText( activeQuiz.correct.ToString() );
            wrongCounterText.SetText( activeQuiz.wrong.ToString() );
        }
        // Only a full run reaches this header; the lost path leaves the coroutine above, and the
        // timeout and back paths call QuizComplete themselves, whose StopAllCoroutines ends it.
        if ( activeQuiz.qnNumber >= activeQuiz.numQuestions ) {
            quizComp_Header.SetText( "Quiz Complete!" );
            QuizComplete();
        }
        quizRunning = false;
        yield return null;
    }

    /// <summary>
    /// Fades the counter colour and the correct or wrong overlay in and then out. At speed 2 each
    /// half takes about half a second; at speed 1, used for all-marks and skips, about one second
    /// each.
    /// </summary>
    public IEnumerator CorrectResultCRT( bool cor ) {
        float a = 0;
        float speed = 2;
        if ( result == RESULT_ALL_CORRECT || result == RESULT_ALL_WRONG || skip || skipAll) {
            speed = 1;
        }

        anagramCorrectDisplay.SetAlpha( 0 );
        anagramWrongDisplay.SetAlpha( 0 );
        while ( a < 1 ) {
            a += Time.deltaTime * speed;
            if ( a >= 1 ) {
                a = 1;
            }
            // Skip is checked before cor, so a skip always shows blue whatever cor is passed.
            if ( skip || skipAll ) { // Skipped, so turn blue
                numAnagramCounter.images[0].color = new Color( 1f - a, 1f - a, 1f );
            }
            else if ( cor ) {
                anagramCorrectDisplay.SetAlpha( a );
                numAnagramCounter.images[0].color = new Color( 1f - a, 1f, 1f - a );
            }
            else {
                anagramWrongDisplay.SetAlpha( a );
                numAnagramCounter.images[0].color = new Color( 1f, 1f - a, 1f - a );
            }
            yield return null;
        }
        while ( a > 0 ) {
            a -= Time.deltaTime * speed;
            if ( a <= 0 ) {
                a = 0;
            }
            if ( skip || skipAll) { // Skipped, so turn blue
                numAnagramCounter.images[0].color = new Color( 1f - a, 1f - a, 1f );
            }
            else if ( cor ) {
                anagramCorrectDisplay.SetAlpha( a );
                numAnagramCounter.images[0].color = new Color( 1f - a, 1f, 1f - a );
            }
            else {
                anagramWrongDisplay.SetAlpha( a );
                numAnagramCounter.images[0].color = new Color( 1f, 1f - a, 1f - a );
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Moving the word out of the question's open list keeps hints, closest-match lookups and
    /// FindWord from returning it again; answeredWords also sets the order of the results list.
    /// </summary>
    public void ShiftWord( Word w ) { // Move word to answered lists so that it can't be chosen for hints
        activeQuiz.answeredWords.Add( w );
        activeQuestion.words.Remove( w );
        activeQuestion.answered.Add( w );
    }

    /// <summary>
    /// Chooses how many tile columns to use for a word of len letters. Up to 5 uses one row; listed
    /// lengths use fixed widths; others use ceil(len/3), for example 16 gives 6 and 18 gives 6.
    /// </summary>
    public int CalculateColumns( int len ) {
        if ( len <= 5 ) { // 3 or under, or 5 as its just better this way
            return len;
        }
        switch ( len ) {
            case 9: case 10: case 13: case 14: case 15: {
                return 5;
            }
            case 7: case 8: case 11: case 12: {
                return 4;
            }
            case 6: {
                return 3;
            }
            default: {
                if ( ( len % 3 ) != 0 ) {
                    return 1 + len / 3;
                }
                else {
                    return len / 3;
                }
            }
        }
    }

    public void SyncDragTiles() {
        SyncDragTiles( activeQuestion.alpha.alpha );
    }
    public void SyncDragTiles( string word ) {
        if ( verticalResizer.gameObject.activeSelf && !forceSingleRow) {
            RACK_COLUMNS = CalculateColumns(word.Length);
        }
        else {
            RACK_COLUMNS = word.Length;
        }

        // Rows are rounded up, so 7 letters in 4 columns give 2 rows, the second holding 3 tiles.
        int rows = Mathf.CeilToInt( 1f * word.Length / RACK_COLUMNS );

        DragTile tile;
        GameObject tileGO;

        // Tiles are square, sized by whichever of width per column or height per row is smaller,
        // so the grid fits both ways; the offsets centre the grid in the rack.
        float val1 = rackAreaSize.x / RACK_COLUMNS;
        float val2 = rackAreaSize.y / rows;
        float tVal = val1;
        if ( val2 < val1 ) {
            tVal = val2;
        }

        float yOff = ( rackAreaSize.y - ( tVal * rows ) ) / 2;
        float xOff = ( rackAreaSize.x - ( tVal * RACK_COLUMNS ) ) / 2;
        float x, y;
        Vector2 sizeV2 = new Vector2( tVal, tVal );

        activeKeys.Clear();
        for ( int i = 0; i < word.Length; i++ ) {
            // Tiles are pooled: existing ones are reused and only extra ones are created, and
            // tiles beyond the word length are hidden below rather than destroyed.
            if ( i < tiles.Count ) { // already exists
                tile = tiles[ i ];
                tileGO = tile.gameObject;
            }
            else { // needs to be created in
                tileGO = Instantiate( dragTilePrefab, rackArea.rects[0] );
                tile = tileGO.GetComponent<DragTile>();
                tile.StartCall( this ); // NOTE: Pass DragTileTranslater class only, and setup so StartCall is only used once per unity object | maybe createonly
                tiles.Add( tile );
            }

            tileGO.SetActive( true ); // Active it
            tile.SetAlpha( 1 ); // Restore alpha in case it was disabled previously
            tile.selected = false; // not selected on setup
            tile.rect.sizeDelta = sizeV2; // Update size to new size

            char let = word[ i ];
            tile.Set( let ); // Setup contents
            // Only A to Z get a key binding; keys are added once each, even when a letter repeats
            // in the word.
            if ( let >= 'A' && let <= 'Z' ) { // Only add A-Z to active keys
                KeyCode kc = Utility.LetterCharToKeyCode( let );
                if ( !activeKeys.Contains( kc ) ) {
                    activeKeys.Add( kc );
                }
            }

            // Update neccesary position
            if ( rows > 1 ) {
                x = xOff + tile.rect.sizeDelta.x * ( i % RACK_COLUMNS );
                // Rows are laid out from the top, because row 0 gets the highest y value,
                // following anchoredPosition where y grows upward.
                y = yOff + tile.rect.sizeDelta.y * ( ( rows - 1 ) - ( i / RACK_COLUMNS ) );
            }
            else {
                x = xOff + tile.rect.sizeDelta.x * i;
                y = yOff;
            }
             
            tile.rect.anchoredPosition = new Vector2( x, y );
        }

        // For extra tiles, hide
        for ( int i = word.Length; i < tiles.Count; i++ ) {
            tiles[ i ].gameObject.SetActive( false );
        }
    }

    public void ReturnTiles() {
        tilesSelected.Clear();
        for ( int i = 0; i < tiles.Count; i++ ) {
            tiles[i].SetAlpha( 1 );
            tiles[i].selected = false;
        }
        SetAnswerWord( "" );
    }

    /// <summary>
    /// Only the letters of tiles still in the rack are redistributed among those same tiles, so
    /// tiles already placed in the answer keep their letters.
    /// </summary>
    public void ShuffleTiles() {
        List<string> letters = new List<string>();
        for(int i = 0; i < tiles.Count && tiles[i].gameObject.activeSelf; i++ ) {
            if ( !tiles[i].selected ) { // only non-used tiles
                letters.Add( tiles[i].letter );
            }
        }
        for(int i = 0; i < tiles.Count && tiles[i].gameObject.activeSelf; i++ ) {
            if ( !tiles[i].selected ) {
                // Random.Range with ints excludes the upper bound, so ind always indexes a letter
                // still in the list.
                int ind = Random.Range(0, letters.Count);
                tiles[i].letter = letters[ind];
                tiles[i].letterText.SetText( tiles[i].letter );
                letters.RemoveAt(ind);
            }
        }
    }

    public void SyncWord() { // Syncs the drag tiles selected with the current text
        answerWord = "";
        for(int i = 0; i < tilesSelected.Count; i++ ) {
            answerWord += tilesSelected[i].letterText.text;
        }
        answerArea.texts[0].text = answerWord;
    }

    public void SetAnswerWord( string str ) {
        answerWord = str;
        answerArea.texts[0].SetText( str );
    }
    /// <summary>
    /// Rebuilds the selection from the string: for each letter, the first free tile with that
    /// letter is taken. A letter with no free tile is passed over without moving ind, so later
    /// letters are then compared against that unmatched letter.
    /// </summary>
    public void SyncWord( string str ) { // Syncs the given string with the drag tiles, returning those not part of word to rack
        ReturnTiles();
        SetAnswerWord( str );
        int j;
        int ind = 0;
        for ( int i = 0; i < answerWord.Length; i++ ) {
            for ( j = 0; j < tiles.Count && tiles[j].gameObject.activeSelf; j++ ) { // check for a tile that is not currently selected and matches letter
                if ( !tiles[j].selected && tiles[j].letter[0] == answerWord[ind] ) {
                    tiles[j].SetAlpha( 0.5f );
                    tiles[j].selected = true;
                    tilesSelected.Add( tiles[j] );
                    ind++;
                    break;
                }
            }
        }
    }

    public override void TileDown( DragTile tile ) {
        // The word view in the results panel shares the tile callback; its name starting with 'W'
        // is what tells it apart from rack tiles.
        if ( tile.name[0] == 'W' ) { // quizCompWordView
            // Turns the mouse height into a row of the results list: distance from the top of the
            // view plus the scroll offset, divided by the height of one row.
            int ind = Mathf.FloorToInt( ( quizCompWordViewDT.rect.position.y + quizCompWordViewDT.rect.rect.height - Input.mousePosition.y + Mathf.Abs( quizCompWordView.rects[1].anchoredPosition.y ) ) / remarkHeight );
            if ( ind >= 0 && ind < activeQuiz.answeredWords.Count ) {
                SelectRemarkWord( activeQuiz.answeredWords[ind] );
            }
        }
        else if ( tile.selected ) {
            tile.SetAlpha( 1 );
            tile.selected = false;
            tilesSelected.Remove( tile );
        }
        else {
            tile.SetAlpha( 0.5f );
            tile.selected = true;
            tilesSelected.Add( tile );
        }
        SyncWord();
    }

    
    public Word FindClosestAnswer() { // Finds the word closest to given answer; if no answer, return a random word
        if ( activeQuestion != null ) {
            int numVars = activeQuestion.words.Count;
            if ( numVars == 1 ) {
                return activeQuestion.words[ 0 ];
            }
            else if ( numVars == 0 ) {
                return null;
            }
            else {
                // With input, the word with the most letters matching in the same place wins; on a
                // tie the earlier word stays. This assumes every open word is at least as long as
                // the input.
                if ( answerWord.Length > 0 ) { // has some input
                    int i, j;
                    int ind = 0;
                    int max = -1; // max is general "how close"
                    int score = 0; // scores running total
                    string chkr; // checker word
                    for ( i = 0; i < numVars; i++ ) {
                        score = 0;
                        chkr = activeQuestion.words[ i ].word;
                        for ( j = 0; j < answerWord.Length; j++ ) {
                            if(answerWord[ j ] == chkr[ j ] ) {
                                score++;
                            }
                        }
                        if(score > max ) {
                            ind = i;
                            max = score;
                        }
                    }
                    return activeQuestion.words[ind];
                }
                else { // return random word
                    // With no input there is no basis to choose, so a random open word is used.
                    return activeQuestion.words[ Random.Range( 0, numVars ) ];
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Hint: keeps the answer up to its first wrong letter and puts in the right letter there; if
    /// the whole input matches so far, it adds the next letter. For example "TA" against "TEA"
    /// gives "TE".
    /// </summary>
    public void AddOne( Word w, string ans ) {
        string q = w.word;
        answerWord = "";
        int j;
        bool foundWrong = false;
        for ( j = 0; j < ans.Length; j++ ) {
            if ( ans[ j ] == q[ j ] ) { // copy over correct letters
                answerWord += ans[ j ].ToString();
            }
            else { // once find incorrect, add correct and get out
                answerWord += q[ j ].ToString();
                foundWrong = true;
                break;
            }
        }
        if ( !foundWrong ) { // entire answer correct already, get next letter
            answerWord += q[ answerWord.Length ].ToString();
        }
        SyncWord( answerWord );
    }

    public override void ButtonClicked( int ind ) {
        switch ( ind ) {
            case BTN_HINT: { // Hint
                Word closeAns = FindClosestAnswer();
                if ( closeAns != null ) {
                    AddOne( closeAns, answerWord );
                    hintsGivenQuiz++;
                    hintsGivenAnswer++;
                    // A hintPerQuiz of 0 means no limit; when it is set, the button hides once
                    // that many hints have been used.
                    if ( activeProfile.hintPerQuiz > 0 && hintsGivenQuiz >= activeProfile.hintPerQuiz ) {
                        hintButton.Active( false );
                    }
                }
                break;
            }
            // Marking only sets marked and fills in the closest word; the running quiz loop scores
            // it on its next frame because the answer is then full length.
            case BTN_MARK_CORRECT: {// word correct
                Word closeAns = FindClosestAnswer();
                if ( closeAns != null ) {
                    marked = RESULT_CORRECT;
                    SyncWord( closeAns.word );
                }
                break;
            }
            
            case BTN_ALL_CORRECT: {
                Word closeAns = FindClosestAnswer();
                if ( closeAns != null ) {
                    marked = RESULT_ALL_CORRECT;
                    SyncWord( closeAns.word );
                }
                break;
            }
            case BTN_MARK_WRONG: {
                Word closeAns = FindClosestAnswer();
                if ( closeAns != null ) {
                    marked = RESULT_WRONG;
                    SyncWord( closeAns.word );
                }
                break;
            }
            case BTN_ALL_WRONG: {
                Word closeAns = FindClosestAnswer();
                if ( closeAns != null ) {
                    marked = RESULT_ALL_WRONG;
                    SyncWord( closeAns.word );
                }
                break;
            }
            case BTN_BACK: { // back, send back to pre-settings page
                QuizEnded();
                break;
            }
            case BTN_HISTORY: { // view history
                paused = true;
                wordCrow.ViewQuiz( activeQuiz );
                break;
            }
            // Skip and skip-all cancel each other, so only the last one pressed is in force.
            case BTN_ALL_SKIP: {
                skipAll = true;
                skip = false;
                break;
            }
            case BTN_SKIP: {
                skip = true;
                skipAll = false;
                break;
            }
            case BTN_SINGLE_ROW: {
                forceSingleRow = !forceSingleRow;
                ReturnTiles();
                SyncDragTiles();
                break;
            }
            case BTN_RECALL: { // Recall tiles
                ReturnTiles();
                break;
            }
            case BTN_SHUFFLE: { // shuffle
                ShuffleTiles();
                break;
            }

            case BTN_MENU: { // Settings button
                break;
            }
        }
    }

    public void RemarkWord( int rem ) { // 0 == no change, 2 == mark correct, 3 == mark wrong, 9 == mark skip
        if ( remarkSelected != null ) {
            // tempIndex is set by QuizComplete to the word's row in the results, so the edit, the
            // result column and the row all line up.
            remarkEdits[remarkSelected.tempIndex] = rem;

            // Change result string to new value
            char[] chArr = quizComp_ResultColumn.text.ToCharArray();
            // Each result row is one code character plus a newline, so row n's character sits at
            // index n*2.
            chArr[remarkSelected.tempIndex * 2] = WordResultCode( rem );
            quizComp_ResultColumn.SetText( chArr );

            // Reselect the word to trigger a display update of the remark panel
            SelectRemarkWord(remarkSelected);
        }
    }

    /// <summary>
    /// Turns the stored remarks back into word statistics: the counts from the first scoring are
    /// undone and the new result is recorded. Edits that match the word's current state are dropped
    /// and not counted.
    /// </summary>
    public void SaveRemarks(  ) {
        int ind;
        Word word;
        int numEditsMade = 0; // Total count of edits made.
        for ( ind = 0; ind < remarkEdits.Length; ind++ ) {
            if ( remarkEdits[ind] != 0 ) {
                word = activeQuiz.answeredWords[ind];

                // Rewind changes made so far
                if ( remarkEdits[ind] == 2 ) {
                    if ( word.skipped ) { // Marked correct and confirmed being skipped still
                        word.skipped = false;
                        word.quizzed--;
                        word.Answer( true, wordCrow.activeListbox );
                        numEditsMade++;
                    }
                    else  if ( !word.quizAnswer ) { // Marked correct and confirmed as wrong still
                        word.wrong--;
                        word.quizzed--;
                        word.Answer( true, wordCrow.activeListbox );
                        numEditsMade++;
                    }
                }
                else if ( remarkEdits[ind] == 3 ) {
                    if ( word.skipped ) { // Marked wrong and confirming as skip still
                        word.skipped = false;
                        word.quizzed--;
                        word.Answer( false, wordCrow.activeListbox );
                        numEditsMade++;
                    }
                    else if ( word.quizAnswer ) { // Marked wrong and confirming as correct still
                        word.correct--;
                        word.quizzed--;
                        word.Answer( false, wordCrow.activeListbox );
                        numEditsMade++;
                    }
                }
                else if ( remarkEdits[ind] == 9 ) {
                    if ( !word.skipped ) {
                        word.quizzed--;
                        if ( word.quizAnswer ) {
                            word.correct--;
                        }
                        else {
                            word.wrong--;
                        }
                        word.Skipped();
                        numEditsMade++;
                    }
                }
            }
            // Edits are cleared after each save, so saving twice does not apply them twice.
            remarkEdits[ind] = 0;
        }

        // A write happens only when at least one word's statistics changed.
        if ( numEditsMade > 0 ) { // Only save if changes actually made
            if ( wordCrow.activeListbox != null ) { // From listbox
                wordCrow.SaveListbox();
            }
            else { // From default DB
                wordCrow.SaveDB();
            }
        }
    }

    public void QuizTimeout() { // session ended due to time limit
        quizComp_Header.SetText( "Oops, Quiz Over. Ran Outta Time..." );
        QuizComplete();
    }

    public void QuizLost() {
        quizComp_Header.SetText( "Oops, Quiz Over. Too Many Wrong Answers..." );
        QuizComplete();
    }

    public void QuizEnded() { // session ended prematurely

        quizComp_Header.SetText( "Quiz has been terminated" );
        QuizComplete();
    }

    public void QuizCompleteButtonClicked( int code ) {
        switch ( code ) {
            case QUIZCOMP_BACK: {
                quizComplete.Active( false );
                wordCrow.OpenApp( (int)App.APP.QUIZZER );
                break;
            }
            case QUIZCOMP_REGEN: {
                quizRegenBox.Active( true );
                break;
            }
            case QUIZCOMP_REPEAT: {
                RunQuiz( activeQuiz, activeProfile );
                break;
            }
            case QUIZCOMP_VIEWWORDS: {
                ButtonClicked( BTN_HISTORY );
                break;
            }

            case QUIZCOMP_CORRECT: {
                RemarkWord( 2 );
                break;
            }
            case QUIZCOMP_WRONG: {
                RemarkWord( 3 );
                break;
            }
            case QUIZCOMP_SKIP: {
                RemarkWord( 9 );
                break;
            }
            case QUIZCOMP_SAVE: {
                SaveRemarks();
                break;
            }
        }
    }

    public void QuizComplete() {
        paused = true;
        quizRunning = false;
        quizCompleteActive = true;
        // Stopping all coroutines ends the running quiz loop and any fade, so calling this from
        // the timer or a button ends play at once.
        StopAllCoroutines();
        // Statistics are saved only the first time the results panel opens, so repeated calls
        // while it is showing do not save again.
        if ( !quizComplete.gameObject.activeSelf ) {
            // NOTE: Save stat info then data stuff
            if ( wordCrow.activeListbox != null ) {
                wordCrow.SaveListbox();
            }
            else {
                wordCrow.SaveDB();
            }
        }
        quizComplete.Active( true );

        quizComp_Hint.SetText( hintsGivenQuiz.ToString() );
        quizComp_Skip.SetText( skipsUsedQuiz.ToString() );
        quizComp_Time.SetText( timeTakenQuiz.ToString() );
        quizComp_Wrong.SetText( activeQuiz.wrong.ToString() );
        quizComp_Correct.SetText( activeQuiz.correct.ToString() );

        string history = "";
        string histR = "";
        char code;

        int i;
        string val;
        Word word;
        int count = activeQuiz.answeredWords.Count;
        // The remark edits array is rebuilt for each results screen, indexed by position in
        // answeredWords.
        remarkEdits = new int[count];
        SelectRemarkWord( null );
        for ( i = 0; i < count; i++ ) {
            word = activeQuiz.answeredWords[i];
            word.tempIndex = i;
            val = word.HistoryString();
            code = WordResultCode( word );
            // No newline after the last row keeps one code character for each row in the result
            // column, which RemarkWord relies on.
            if ( i != ( count - 1 ) ) {
                history += val + "\n";
                histR += code.ToString() + "\n";
            }
            else {
                history += val;
                histR += code.ToString();
            }
        }
        quizComplete.rects[2].localScale = Vector3.one;
        quizComplete.rects[3].localScale = Vector3.one;
        quizComp_ResultColumn.SetText( histR );
        quizComp_WordColumn.SetText( history );
        quizComp_WordColumn.ForceMeshUpdate();
        quizComp_ResultColumn.ForceMeshUpdate();

        float val1, val2;
        Vector2 sizeV2 = quizComplete.rects[2].sizeDelta;
        sizeV2.y = quizComp_WordColumn.preferredHeight;
        quizComplete.rects[2].sizeDelta = sizeV2;
        val1 = sizeV2.y;
        sizeV2 = quizComplete.rects[3].sizeDelta;
        sizeV2.y = quizComp_ResultColumn.preferredHeight;
        quizComplete.rects[3].sizeDelta = sizeV2;
        val2 = sizeV2.y;

        sizeV2 = quizComplete.rects[1].sizeDelta;
        // The shorter column is stretched vertically so both columns line up row for row, and the
        // panel takes the taller height.
        if ( val1 > val2 ) { // word column had more vertical space taken up
            quizComplete.rects[3].localScale = new Vector3( 1, val1 / val2, 1 );
            sizeV2.y = val1;
        }
        else { // answer column has more vertical space taken up
            if ( val1 <= 0 ) {
                quizComplete.rects[3].localScale = Vector3.one;
            }
            else {
                quizComplete.rects[3].localScale = new Vector3( 1, val2 / val1, 1 );
            }
            sizeV2.y = val2;
        }

        // Row height used to map clicks to rows; with no answered words count is 0, and float
        // division then gives infinity or NaN, not an exception.
        remarkHeight = sizeV2.y / count;
        quizComplete.rects[1].sizeDelta = sizeV2;
    }

    public void SelectRemarkWord( Word w ) {
        remarkSelected = w;
        if ( w == null ) {
            quizComp_RemarkPanel.gameObject.SetActive( false );
            quizComp_wordRemark.SetText( "" );
            quizComp_resultRemark.SetText( "" );
        }
        else {
            quizComp_RemarkPanel.gameObject.SetActive( true );
            quizComp_wordRemark.SetText( w.HistoryString() );

            if ( remarkEdits[w.tempIndex] != 0 ) { // 0 == no change, 2 == mark correct, 3 == mark wrong, 9 == mark skip
                quizComp_resultRemark.SetText( WordResultCode(remarkEdits[w.tempIndex]).ToString() );
            } else {
                quizComp_resultRemark.SetText( WordResultCode( w ).ToString() );
            }
        }
    }

    public char WordResultCode( Word word ) {
        if ( word.skipped ) {
            return '-';
        }
        else if ( word.quizAnswer ) {
            return 'O';
        }
        return 'X';
    }

    public char WordResultCode( int val ) {
        if ( val == 9 ) {
            return '-';
        }
        else if ( val == 2 ) {
            return 'O';
        }
        else if ( val == 3 ) {
            return 'X';
        }
        return ' ';
    }

    /// <summary>
    /// Called with no argument, this removes the last placed tile. Otherwise it places the first
    /// free tile with that letter.
    /// </summary>
    public void PressKey( KeyCode code = KeyCode.Backspace ) { // No code given, delete letter; Otherwise, try to find a matching letter tile
        if ( code == KeyCode.Backspace ) {
            if ( tilesSelected.Count > 0 ) {
                TileDown( tilesSelected[ tilesSelected.Count - 1 ] );
            }
        }
        else {
            int i;
            char let = Utility.KeyCodeToLetterChar( code );
            if ( let >= 'A' && let <= 'Z' ) {
                for ( i = 0; i < tiles.Count && tiles[i].gameObject.activeSelf; i++ ) {
                    if ( tiles[i].letter[0] == let && !tiles[i].selected ) {
                        TileDown( tiles[i] );
                        return;
                    }
                }
            }
        }
    }


    public void AddHistory( string str, int sta ) { // Add string and status to history to display in history bars
        historyStrings.Add( str );
        historyStatuses.Add( sta );
        SyncHistory();
    }

    public void SyncHistory() { // Update history bars with data in lists
        int i;
        int count = historyStrings.Count;
        for ( i = 0; i < numHistoryBars; i++ ) {
            if ( i < count ) { // Show it
                historyBars[i].Active( true );
                // Bars are filled newest first, so bar 0 shows the latest answer; entries older
                // than the number of bars are not shown.
                historyBars[i].texts[0].SetText( historyStrings[ (count - 1) - i ] );
                historyBars[i].images[1].sprite = historyIcons[historyStatuses[(count - 1) - i]];
            }
            else {
                historyBars[ i ].Active( false );
            }

        }
    }

    public void HistoryBarClicked( int ind ) { // If closeup on quiz, switch over, otherwise don't
    }

    private void Update() {
        // Keys and timers only run while an answer is awaited, so the clocks stop during result
        // fades.
        if ( awaitingAnswer ) {
            // Backspace acts on key release and letters on key press; only one letter is taken per
            // frame.
            if ( Input.GetKeyUp( KeyCode.Backspace ) ) {
                PressKey(); // Just backspace
            }
            else {
                for ( int i = 0; i < activeKeys.Count; i++ ) {
                    if ( Input.GetKeyDown( activeKeys[i] ) ) {
                        PressKey( activeKeys[i] );
                        break;
                    }
                }
            }
            if ( !paused && quizRunning ) {
                timeTakenQuiz += Time.deltaTime;
                if ( timing_answer && answerTime > 0 ) { // Per answer timer
                    answerTime -= Time.deltaTime;
                    if ( answerTime <= 0 ) {
                        answerTime = 0;
                    }
                    answerTimeText.SetText( Utility.SecondsToTime( answerTime ) );
                }
                if ( timing_total && totalTime > 0 ) { // Total time for quiz
                    totalTime -= Time.deltaTime;
                    // When total time runs out, the quiz ends here from Update and not from the
                    // quiz loop.
                    if ( totalTime <= 0 ) {
                        totalTime = 0;
                        QuizTimeout();
                    }
                    totalTimeText.SetText( Utility.SecondsToTime( totalTime ) );
                }
            }
        }
    }
}
