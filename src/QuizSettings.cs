/*
 * Implements the quiz settings screen: it reads number inputs and tab buttons into a
 * QuizSettingsProfile and passes that profile to wordCrow.GenerateQuiz when the start button is
 * pressed. Each tab's selected state is held only in its image color (green means selected), and
 * IsSelected reads it back from there. AssignObjects fills every field reference by matching
 * object and button names, so StartCall and StartupCall rely on it having run first. StartCall
 * then pushes a default profile into the UI through SyncConfig and shows page 1. The ask and
 * answer tabs limit each other's choices, and the question tabs form a priority group and an
 * amount group.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class QuizSettings : App
{
    /// <summary>
    /// Tab selection is stored as this color on the button image, so a tab painted any other color
    /// reads as unselected.
    /// </summary>
    private static Color BUTTON_SELECTED_COLOR = Color.green;
    private static Color BUTTON_IDLE_COLOR = Color.white;

    private GUIObject numQuestionsBox, totalTimeBox, answerTimeBox;

    private TMP_InputField numQnInput, totalTimeInput, answerTimeInput;
    private TMP_InputField wrongAnsInput, wrongQuizInput, hintAnsInput, hintQuizInput;

    /// <summary>
    /// Holders for the wrong-answer and hint limit inputs, shown only while the matching difficulty
    /// tab is selected.
    /// </summary>
    private RectTransform wrongInputParent, hintInputParent;

    private GUIObject askOptionBox, answerOptionBox, diffOptionBox, questionOptionBox;

    private GUIObject backButton;

    private GUIObject helpButton;

    private GUIObject startButton;

    /* PAGINATION */

    private GUIObject pageParent; // prev, next
    private GUIObject paperBoard;

    /* Ask Options */
    private Button[] askOptTabs;
    /// <summary>
    /// Slots in askOptTabs; AssignObjects writes all four, so the Ask box needs at least four
    /// buttons.
    /// </summary>
    public const int ASK_ALPHA = 0, ASK_DEF = 1, ASK_WORD = 2, ASK_TAG = 3;
    private Button ask_alpha, ask_def, ask_word, ask_tag;
    /* Answer Options */
    private Button[] ansOptTabs;
    /// <summary>
    /// Slots in ansOptTabs. ANS_NOYES switches the ask tabs into a mode where alpha is hidden and
    /// ask colors are inverted.
    /// </summary>
    public const int ANS_WORD = 0, ANS_NOYES = 1, ANS_HOOK = 2, ANS_TAG = 3;
    private Button ans_word, ans_noyes, ans_hook, ans_tag;

    /// <summary>
    /// Fallbacks for the hint and wrong limits, used by ParseDefault in GenerateQuiz and by the
    /// QuizSettingsProfile constructor.
    /// </summary>
    public const int DEFAULT_HINT_ANS = 2, DEFAULT_HINT_QUIZ = 0;
    public const int DEFAULT_WRONG_ANS = 3, DEFAULT_WRONG_QUIZ = 0;

    /* Difficulties */
    private Button[] diffOptTabs;
    /// <summary>
    /// Slots in diffOptTabs; each difficulty tab toggles on its own.
    /// </summary>
    public const int DIFF_HINT = 0, DIFF_WRONG = 1, DIFF_MARK = 2, DIFF_HIDENUM = 3, DIFF_PHONY = 4;
    private Button diff_hint, diff_wrong, diff_mark, diff_hideNum, diff_phony;
    /* Question Options */
    private Button[] qnOptTabs;
    /// <summary>
    /// QuestionOptionTabClicked treats indices below QN_HIGH as priorities and QN_HIGH and above as
    /// amounts, so renumbering these moves tabs between groups. QN_NULL means nothing is chosen.
    /// </summary>
    public const int QN_NULL = -1, QN_TIME = 0, QN_QUIZ = 1, QN_WRONG = 2, QN_CORRECT = 3, QN_RANK = 4, QN_SCORE = 5, QN_HIGH = 6, QN_LOW = 7, QN_ZERO = 8;
    private Button qn_time, qn_quiz, qn_wrong, qn_correct, qn_rank, qn_score, qn_high, qn_low, qn_zero;
    /// <summary>
    /// Labels of the amount tabs, rewritten when the priority changes.
    /// </summary>
    private TextMeshProUGUI qn_high_text, qn_low_text, qn_zero_text;

    /// <summary>
    /// AskOptionTabClicked can briefly set ansOptSelected to -1 while it falls back to an answer
    /// that is still visible.
    /// </summary>
    private int askOptSelected = ASK_ALPHA,
                ansOptSelected = ANS_WORD;
    private int qnOptSelected = QN_NULL;
    /// <summary>
    /// Chosen amount tab, tracked apart from the priority so each group keeps a single selection.
    /// </summary>
    private int qnAmountSelected = QN_NULL;

    /// <summary>
    /// GenerateQuiz overwrites this same instance and passes it on, so the same object is handed
    /// out for every quiz.
    /// </summary>
    private QuizSettingsProfile config;
    /// <summary>
    /// This class never changes it after creation, so QuickQuiz returns constructor defaults unless
    /// the caller alters them.
    /// </summary>
    private QuizSettingsProfile quickConfig;

    /// <summary>
    /// Index into paperBoard.rects of the page currently shown.
    /// </summary>
    private int activePage;

    /// <summary>
    /// Before any profile exists, sets tab colors and answer visibility from the initial field
    /// values: ASK_ALPHA with ANS_WORD.
    /// </summary>
    public override void StartCall(WordCrow wc) {
        base.StartCall(wc);

        /* Default settings */
        AskOptionTabClicked(askOptSelected);
        AnswerOptionTabClicked(ansOptSelected);

        config = new QuizSettingsProfile();
        quickConfig = new QuizSettingsProfile();

        // Fills the inputs from a fresh profile: 50 questions, times of 0, and hints, mark and
        // wrong toggled on.
        SyncConfig(config);

        // Pagination runs only when a Pages object exists. paperBoard is used without a check
        // here, so a PaperBoard must exist alongside it. All pages are hidden, then page 0 is
        // shown with the previous button hidden.
        if(pageParent != null) {
            for(int i=0; i<paperBoard.rects.Length ; i++) {
                paperBoard.rects[i].gameObject.SetActive(false);
            }
            paperBoard.rects[0].gameObject.SetActive(true);
            pageParent.buttons[0].gameObject.SetActive(false);
            pageParent.buttons[1].gameObject.SetActive(true);
            pageParent.texts[0].SetText("Page 1");
            activePage = 0;
        }
    }

    /// <summary>
    /// Applies a profile through the same click handlers a user would trigger, so the ask and
    /// answer limits are enforced. If answerOption is ANS_NOYES, the answer call sets the ask
    /// choice to ASK_TAG, replacing conf.askOption.
    /// </summary>
    public void SyncConfig(QuizSettingsProfile conf) {
        numQnInput.text = conf.numQuestions.ToString();
        totalTimeInput.text = conf.totalTime.ToString();
        answerTimeInput.text = conf.answerTime.ToString();

        AskOptionTabClicked(conf.askOption);
        AnswerOptionTabClicked(conf.answerOption);

        // Sets each difficulty to an absolute value instead of toggling it, so repeated syncs give
        // the same result.
        SetDifficultyOptionTab(DIFF_HIDENUM, conf.hideNumAns);
        SetDifficultyOptionTab(DIFF_HINT, conf.allowHints);
        SetDifficultyOptionTab(DIFF_MARK, conf.allowMark);
        SetDifficultyOptionTab(DIFF_PHONY, conf.randomPhony);
        SetDifficultyOptionTab(DIFF_WRONG, conf.allowWrong);

        hintAnsInput.text = conf.hintPerAns.ToString();
        hintQuizInput.text = conf.hintPerQuiz.ToString();
        wrongAnsInput.text = conf.wrongPerAns.ToString();
        wrongQuizInput.text = conf.wrongPerQuiz.ToString();

        // A priority equal to the one already selected gets deselected by this call. With the
        // default QN_NULL for both values, every question tab goes idle and the amount is cleared.
        QuestionOptionTabClicked(conf.questionPriority);
        QuestionOptionTabClicked(conf.questionPriorityAmount);
    }

    /// <summary>
    /// Shows the limit inputs only for difficulties that are selected at startup.
    /// </summary>
    public override void StartupCall() {
        base.StartupCall();

        wrongInputParent.gameObject.SetActive(IsSelected(diff_wrong));
        hintInputParent.gameObject.SetActive(IsSelected(diff_hint));
    }

    /// <summary>
    /// Each object is matched by its name. Tabs inside a box are matched by the first letter of the
    /// button name, then placed into the arrays at the constant indices, so array order follows the
    /// constants, not the hierarchy.
    /// </summary>
    public override void AssignObjects() {

        for(int i=0 ; i<objects.Count ; i++) {
            GUIObject objScript = objects[i];
            switch(objScript.name) {
                /* INPUTS */
                case "NumQuestions":
                    numQuestionsBox = objScript;
                    numQnInput = numQuestionsBox.GetComponentInChildren<TMP_InputField>();
                    break;
                case "TotalTime":
                    totalTimeBox = objScript;
                    totalTimeInput = totalTimeBox.GetComponentInChildren<TMP_InputField>();
                    break;
                case "AnswerTime":
                    answerTimeBox = objScript;
                    answerTimeInput = answerTimeBox.GetComponentInChildren<TMP_InputField>();
                    break;

                /* OPTIONS */
                case "Ask":
                    askOptionBox = objScript;
                    // This count sits in the switch block's shared scope, so the later cases
                    // assign it without declaring it again.
                    int count;

                    count = askOptionBox.buttons.Length;
                    askOptTabs = new Button[count];
                    for(int j=0 ; j<count ; j++) {
                        Button tab = askOptionBox.buttons[j];
                        // Only the first character is checked, so tab names in one box must start
                        // with different letters.
                        switch(tab.name[0]) {
                            case 'A': ask_alpha = tab; break;
                            case 'D': ask_def = tab; break;
                            case 'W': ask_word = tab; break;
                            case 'T': ask_tag = tab; break;
                        }
                    }

                    askOptTabs[ASK_ALPHA] = ask_alpha;
                    askOptTabs[ASK_DEF] = ask_def;
                    askOptTabs[ASK_TAG] = ask_tag;
                    askOptTabs[ASK_WORD] = ask_word;

                    for(int j=0 ; j<count ; j++) {
                        // Copied into a fresh local each pass so that each listener captures its
                        // own index instead of the shared loop variable.
                        int ind = j;
                        askOptTabs[j].onClick.AddListener(delegate {AskOptionTabClicked(ind);});
                    }

                    break;
                case "Answer":
                    answerOptionBox = objScript;

                    count = answerOptionBox.buttons.Length;
                    ansOptTabs = new Button[count];
                    for(int j=0 ; j<count ; j++) {
                        Button tab = answerOptionBox.buttons[j];
                        switch(tab.name[0]) {
                            case 'W': ans_word = tab; break;
                            case 'N': ans_noyes = tab; break;
                            case 'H': ans_hook = tab; break;
                            case 'T': ans_tag = tab; break;
                        }
                    }

                    ansOptTabs[ANS_HOOK] = ans_hook;
                    ansOptTabs[ANS_TAG] = ans_tag;
                    ansOptTabs[ANS_NOYES] = ans_noyes;
                    ansOptTabs[ANS_WORD] = ans_word;

                    for(int j=0 ; j<count ; j++) {
                        int ind = j;
                        ansOptTabs[j].onClick.AddListener(delegate {AnswerOptionTabClicked(ind);});
                    }

                    break;
                case "DiffOpt":
                    diffOptionBox = objScript;

                    count = diffOptionBox.buttons.Length;
                    diffOptTabs = new Button[count];
                    for(int j=0 ; j<count ; j++) {
                        Button tab = diffOptionBox.buttons[j];
                        switch(tab.name[0]) {
                            case 'H': diff_hint = tab; break;
                            case 'N': diff_hideNum = tab; break;
                            // A tab starting with 'O' is recognized but assigned to nothing.
                            case 'O': break;
                            case 'M': diff_mark = tab; break;
                            case 'W': diff_wrong = tab; break;
                            case 'P': diff_phony = tab; break;
                        }
                    }

                    diffOptTabs[DIFF_HIDENUM] = diff_hideNum;
                    diffOptTabs[DIFF_WRONG] = diff_wrong;
                    diffOptTabs[DIFF_HINT] = diff_hint;
                    diffOptTabs[DIFF_MARK] = diff_mark;
                    diffOptTabs[DIFF_PHONY] = diff_phony;

                    // Fixed positions in rects: 1 holds the hint group, 2 the wrong group, and 3
                    // to 6 the hint and wrong input fields.
                    hintInputParent = diffOptionBox.rects[1];
                    wrongInputParent = diffOptionBox.rects[2];

                    hintAnsInput = diffOptionBox.rects[3].GetComponent<TMP_InputField>();
                    hintQuizInput = diffOptionBox.rects[4].GetComponent<TMP_InputField>();
                    wrongAnsInput = diffOptionBox.rects[5].GetComponent<TMP_InputField>();
                    wrongQuizInput = diffOptionBox.rects[6].GetComponent<TMP_InputField>();

                    for(int j=0 ; j<count ; j++) {
                        int ind = j;
                        diffOptTabs[j].onClick.AddListener(delegate {DifficultyOptionTabClicked(ind);});
                    }

                    break;
                case "QnOpt":
                    questionOptionBox = objScript;

                    count = questionOptionBox.buttons.Length;
                    qnOptTabs = new Button[count];
                    for(int j=0 ; j<count ; j++) {
                        Button tab = questionOptionBox.buttons[j];
                        switch(tab.name[0]) {
                            case 'T': qn_time = tab; break;
                            case 'Q': qn_quiz = tab; break;
                            case 'W': qn_wrong = tab; break;
                            case 'C': qn_correct = tab; break;
                            case 'R': qn_rank = tab; break;
                            case 'S': qn_score = tab; break;
                            // The amount tabs also keep their label, so QuestionOptionTabClicked
                            // can rename them.
                            case 'H': qn_high = tab; qn_high_text = qn_high.GetComponentInChildren<TextMeshProUGUI>(); break;
                            case 'L': qn_low = tab; qn_low_text = qn_low.GetComponentInChildren<TextMeshProUGUI>(); break;
                            case 'Z': qn_zero = tab; qn_zero_text = qn_zero.GetComponentInChildren<TextMeshProUGUI>(); break;
                        }
                    }

                    qnOptTabs[QN_CORRECT] = qn_correct;
                    qnOptTabs[QN_HIGH] = qn_high;
                    qnOptTabs[QN_LOW] = qn_low;
                    qnOptTabs[QN_QUIZ] = qn_quiz;
                    qnOptTabs[QN_RANK] = qn_rank;
                    qnOptTabs[QN_SCORE] = qn_score;
                    qnOptTabs[QN_TIME] = qn_time;
                    qnOptTabs[QN_WRONG] = qn_wrong;
                    qnOptTabs[QN_ZERO] = qn_zero;

                    for(int j=0 ; j<count ; j++) {
                        int ind = j;
                        qnOptTabs[j].onClick.AddListener(delegate {QuestionOptionTabClicked(ind);});
                    }

                    break;

                case "BackButton":
                    backButton = objScript;
                    backButton.buttons[0].onClick.AddListener(delegate { CloseQuizSettings(); });
                    break;
                case "HelpButton":
                    helpButton = objScript;
                    helpButton.buttons[0].onClick.AddListener(delegate { SummonHelp(); });
                    break;
                case "StartButton":
                    startButton = objScript;
                    startButton.buttons[0].onClick.AddListener(delegate {GenerateQuiz();});
                    break;
                case "PaperBoard": paperBoard = objScript; break;
                case "Pages":
                    pageParent = objScript;
                    // Button 0 steps back a page and button 1 steps forward.
                    pageParent.buttons[0].onClick.AddListener(delegate {ShiftPage(-1);});
                    pageParent.buttons[1].onClick.AddListener(delegate {ShiftPage(1);});
                    break;

            }
        } // END ASSIGNED
    }

    /// <summary>
    /// ind is a step, not a page number. A step out of range is ignored, but the buttons and label
    /// are still refreshed. With 3 pages at page 0, ShiftPage(1) shows page 1, keeps both buttons
    /// visible (1 &lt; 2) and sets the label to "Page 2".
    /// </summary>
    public void ShiftPage(int ind) {
        if(activePage+ind >= 0 && activePage+ind < paperBoard.rects.Length) {
            paperBoard.rects[activePage].gameObject.SetActive(false);
            activePage += ind;
            paperBoard.rects[activePage].gameObject.SetActive(true);
        }

        pageParent.buttons[0].gameObject.SetActive(activePage>0);
        pageParent.buttons[1].gameObject.SetActive(activePage<(paperBoard.rects.Length-1));
        pageParent.texts[0].SetText("Page "+(activePage+1).ToString());
    }

    public QuizSettingsProfile QuickQuiz() {
        return quickConfig;
    }

    public void CloseQuizSettings() {
        ShutdownCall();
    }

    public void SummonHelp() {

    }

    /// <summary>
    /// Rebuilds config entirely from the current UI state. Blank, non-numeric or negative text
    /// falls back to a default through ParseDefault.
    /// </summary>
    public void GenerateQuiz() {
        /* STEP ONE: RECEIVE INFORMATION */

        /* Question Settings */

        /* Null/emptyset value =  0 for number of questions */
        config.numQuestions = ParseDefault(numQnInput.text, 0);
        config.totalTime = ParseDefault(totalTimeInput.text, 0);
        config.answerTime = ParseDefault(answerTimeInput.text, 0);

        // Both blank and "0" lead here. Unity's integer Random.Range excludes the max, so the
        // count is between 50 and 249.
        if(config.numQuestions == 0) {
            config.numQuestions = Random.Range(50, 250);
        }

        /* No null. We have default value defined <- 0 */
        if(askOptSelected >= 0 && ansOptSelected >= 0) {
            // If either selection is negative, the values from the previous run, or the
            // constructor's 0, stay in config.
            config.askOption = askOptSelected;
            config.answerOption = ansOptSelected;
        }

        /* Wrong input will be replaced by defaults */
        config.wrongPerAns = ParseDefault(wrongAnsInput.text, DEFAULT_WRONG_ANS);
        config.wrongPerQuiz = ParseDefault(wrongQuizInput.text, DEFAULT_WRONG_QUIZ);
        config.hintPerAns = ParseDefault(hintAnsInput.text, DEFAULT_HINT_ANS);
        config.hintPerQuiz = ParseDefault(hintQuizInput.text, DEFAULT_HINT_QUIZ);

        // Cleared first so that each flag mirrors only the current tab colors.
        config.hideNumAns = false;
        config.allowHints = false;
        config.allowMark = false;
        config.allowWrong = false;
        config.randomPhony = false;
        
        if(IsSelected(diff_hideNum)) config.hideNumAns = true;
        if(IsSelected(diff_hint)) config.allowHints = true;
        if(IsSelected(diff_mark)) config.allowMark = true;
        if(IsSelected(diff_phony)) config.randomPhony = true;
        if(IsSelected(diff_wrong)) config.allowWrong = true;

        // Either value may be QN_NULL, meaning no priority or no amount.
        config.questionPriority = qnOptSelected;
        config.questionPriorityAmount = qnAmountSelected;

        wordCrow.GenerateQuiz(config);
    }

    /// <summary>
    /// Has two modes. While the answer is no/yes, the clicked ask tab is painted white and the
    /// other two green, an inverted look, and answer visibility is left alone. Otherwise the
    /// clicked tab goes green and only compatible answers are shown: alpha and tag offer word and
    /// no/yes, def adds tag, and word offers hook, tag and no/yes.
    /// </summary>
    public void AskOptionTabClicked(int ind) {
        if(ansOptSelected == ANS_NOYES) {
            askOptSelected = ind;
            switch(ind) {
                case ASK_TAG:
                    ask_tag.image.color = BUTTON_IDLE_COLOR;
                    ask_def.image.color = BUTTON_SELECTED_COLOR;
                    ask_word.image.color = BUTTON_SELECTED_COLOR;
                    break;
                case ASK_DEF:
                    ask_def.image.color = BUTTON_IDLE_COLOR;
                    ask_word.image.color = BUTTON_SELECTED_COLOR;
                    ask_tag.image.color = BUTTON_SELECTED_COLOR;
                    break;
                case ASK_WORD:
                    ask_word.image.color = BUTTON_IDLE_COLOR;
                    ask_def.image.color = BUTTON_SELECTED_COLOR;
                    ask_tag.image.color = BUTTON_SELECTED_COLOR;
                    break;
            }
        } else {
            /* Resetting Ask Options */
            for(int i =0 ; i<askOptTabs.Length ; i++) {
                askOptTabs[i].image.color = BUTTON_IDLE_COLOR;
            }
            
            /* Clean Ans Options */
            for(int i=0 ; i<ansOptTabs.Length ; i++) {
                ansOptTabs[i].gameObject.SetActive(false);
            }

            askOptSelected = ind;
            switch(ind) {
                case ASK_ALPHA:
                    ask_alpha.image.color = BUTTON_SELECTED_COLOR;
                    ans_word.gameObject.SetActive(true);
                    ans_noyes.gameObject.SetActive(true);
                    break;
                case ASK_DEF:
                    ask_def.image.color = BUTTON_SELECTED_COLOR;
                    ans_word.gameObject.SetActive(true);
                    ans_tag.gameObject.SetActive(true);
                    ans_noyes.gameObject.SetActive(true);
                    break;
                case ASK_TAG:
                    ask_tag.image.color = BUTTON_SELECTED_COLOR;
                    ans_word.gameObject.SetActive(true);
                    ans_noyes.gameObject.SetActive(true);
                    break;
                case ASK_WORD:
                    ask_word.image.color = BUTTON_SELECTED_COLOR;
                    ans_hook.gameObject.SetActive(true);
                    ans_tag.gameObject.SetActive(true);
                    ans_noyes.gameObject.SetActive(true);
                    break;
            }

            // If the current answer has just been hidden, falls back to one that is visible. For
            // example, with hook selected, clicking ASK_DEF hides hook and selects ANS_WORD.
            // ASK_WORD falls back to ANS_TAG because it does not offer word.
            if(ansOptSelected >= 0 && ansOptTabs[ansOptSelected].gameObject.activeSelf == false) {
                ansOptTabs[ansOptSelected].image.color = BUTTON_IDLE_COLOR;
                ansOptSelected = -1;

                /* Revert to default if selecting tag+ hook */
                if(ind != ASK_WORD) AnswerOptionTabClicked(ANS_WORD);
                else AnswerOptionTabClicked(ANS_TAG);
            }
        }
    }

    /// <summary>
    /// Choosing no/yes hides alpha, shows every answer and forces the ask choice to ASK_TAG with
    /// inverted colors.
    /// </summary>
    public void AnswerOptionTabClicked(int ind) {
        if(ind == ANS_NOYES) {
            /* Hide Alpha */
            ask_alpha.gameObject.SetActive(false);

            /* Clearing all Ans Options */
            for(int i=0 ; i<ansOptTabs.Length ; i++) { 
                ansOptTabs[i].image.color = BUTTON_IDLE_COLOR;
                ansOptTabs[i].gameObject.SetActive(true);
            }
            
            ansOptTabs[ind].image.color = BUTTON_SELECTED_COLOR;
            ansOptSelected = ind;

            askOptSelected = ASK_TAG;
            ask_word.image.color = BUTTON_SELECTED_COLOR;
            ask_def.image.color = BUTTON_SELECTED_COLOR;
            ask_tag.image.color = BUTTON_IDLE_COLOR;

            ask_alpha.image.color = BUTTON_IDLE_COLOR;
        } else {
            /* Show Alpha */
            ask_alpha.gameObject.SetActive(true);

            // Leaving no/yes goes back through AskOptionTabClicked(ASK_ALPHA), which hides answers
            // alpha cannot use. Choosing hook from no/yes therefore ends on ANS_WORD.
            if(ansOptSelected == ANS_NOYES) {
                /* Clearing Ans Options */
                for(int i=0 ; i<ansOptTabs.Length ; i++) {
                    ansOptTabs[i].image.color = BUTTON_IDLE_COLOR;
                }

                ansOptTabs[ind].image.color = BUTTON_SELECTED_COLOR;
                ansOptSelected = ind;

                AskOptionTabClicked(ASK_ALPHA);
            } else {
                /* Clearing Ans Options */
                for(int i=0 ; i<ansOptTabs.Length ; i++) {
                    ansOptTabs[i].image.color = BUTTON_IDLE_COLOR;
                }

                ansOptTabs[ind].image.color = BUTTON_SELECTED_COLOR;
                ansOptSelected = ind;
            }
        }
    }

    /// <summary>
    /// A negative index clears the tabs, an amount index picks one of high, low or zero, and any
    /// other index selects a priority or toggles it off.
    /// </summary>
    public void QuestionOptionTabClicked(int ind) {
        if(ind < 0) { /* Deselecting */
            for(int i=0 ; i<qnOptTabs.Length ; i++) {
                qnOptTabs[i].image.color = BUTTON_IDLE_COLOR;
            }
            qnAmountSelected = QN_NULL;
        } else if(ind >= QN_HIGH) { /* Amounts */

            qn_high.image.color = BUTTON_IDLE_COLOR;
            qn_low.image.color = BUTTON_IDLE_COLOR;
            qn_zero.image.color = BUTTON_IDLE_COLOR;

            qnOptTabs[ind].image.color = BUTTON_SELECTED_COLOR;
            qnAmountSelected = ind;
        } else { /* Priority */
            for(int i=0 ; i<QN_HIGH ; i++) {
                qnOptTabs[i].image.color = BUTTON_IDLE_COLOR;
            }

            // Clicking the active priority again deselects it and also clears any amount.
            if(qnOptSelected >= 0 && qnOptSelected == ind) { /* Deselecting same */
                qnOptSelected = QN_NULL;
                if(qnAmountSelected >= 0) {
                    qnOptTabs[qnAmountSelected].image.color = BUTTON_IDLE_COLOR;
                    qnAmountSelected = QN_NULL;
                }
                return;
            }
            qnOptTabs[ind].image.color = BUTTON_SELECTED_COLOR;
            qnOptSelected = ind;

            // A time priority gives the amount tabs time-based labels instead of high, low and
            // zero.
            if(ind == QN_TIME) {
                qn_high_text.SetText("Old");
                qn_low_text.SetText("Recent");
                qn_zero_text.SetText("Never");
            } else {
                qn_high_text.SetText("High");
                qn_low_text.SetText("Low");
                qn_zero_text.SetText("Zero");
            }

            // Selects QN_HIGH as the default amount. The recursive call ends in the amount branch
            // because QN_HIGH is not below QN_HIGH.
            if(qnAmountSelected == QN_NULL) QuestionOptionTabClicked(QN_HIGH);
        }
    }

    /// <summary>
    /// Called from the tab listeners. It refreshes the limit input groups because wrong or hint may
    /// just have changed.
    /// </summary>
    public void DifficultyOptionTabClicked(int ind) {
        Toggle(diffOptTabs[ind]);
        wrongInputParent.gameObject.SetActive(IsSelected(diff_wrong));
        hintInputParent.gameObject.SetActive(IsSelected(diff_hint));
    }

    /// <summary>
    /// Toggles only when the state differs, giving an absolute set.
    /// </summary>
    public void SetDifficultyOptionTab(int ind, bool b) {
        if(IsSelected(diffOptTabs[ind]) != b) Toggle(diffOptTabs[ind]);
        wrongInputParent.gameObject.SetActive(IsSelected(diff_wrong));
        hintInputParent.gameObject.SetActive(IsSelected(diff_hint));
    }

    /// <summary>
    /// Gives def for null, empty, non-numeric or negative text. For example, "12" gives 12, while
    /// "-5" and "abc" give def. A failed TryParse leaves value at 0, which is why it is reset to
    /// def.
    /// </summary>
    public int ParseDefault(string str, int def = 0) {
        int value = def;
        if(str != null && str.Length > 0) {
            if(!int.TryParse(str, out value)) value = def;
            if(value < 0) value = def;
        }
        return value;
    }

    /// <summary>
    /// Flips between the two colors. A tab of any other color counts as unselected and becomes
    /// selected.
    /// </summary>
    public void Toggle(Button tab) {
        if(IsSelected(tab)) tab.image.color = BUTTON_IDLE_COLOR;
        else tab.image.color = BUTTON_SELECTED_COLOR;
    }

    /// <summary>
    /// Selection is read only from the image color, so code that repaints a tab also changes its
    /// state.
    /// </summary>
    public bool IsSelected(Button tab) {
        if(tab.image.color == BUTTON_SELECTED_COLOR) return true;
        return false;
    }


}
