using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The program's start: it starts every app, opens them by id, makes the quizzes and holds what
/// the apps share, with its own popup and progress dialog.
/// </summary>
public class WordCrow : MonoBehaviour
{
    // Indexed by App.APP; an id with no app stays empty.
    public App[] apps;
    public Quizzer quizzer;
    public WordViewer wordViewer;
    public RectTransform upperLayer;

    public GameObject squarePrefab, consPrefab, dragTilePrefab;
    public Sprite correctIcon, wrongIcon, skipIcon;
    public GUIObject popup, progressDialog;

    public WordDB activeDatabase;
    public Listbox activeListbox;
    public Wordbank wordbank = new Wordbank();

    List<App> shown = new List<App>();
    QuizSettingsProfile lastProfile;

    public void Start()
    {
        popup.buttons[0].onClick.AddListener(() => { popup.Active(false); });
        popup.Active(false);
        RemoveDBProgress();

        List<App> all = apps.Where(a => a != null).ToList();
        all.Add(quizzer);
        all.Add(wordViewer);
        foreach (App app in all)
        {
            app.StartCall(this);
            app.Active(false);
        }
        OpenApp((int)App.APP.MENU, false, false);
    }

    public void OpenApp(int id, bool hide = true, bool last = false)
    {
        if (id >= 0 && id < apps.Length && apps[id] != null)
            Show(apps[id], hide, last);
    }

    /// <summary>
    /// hide shuts the app on screen; last opens the new one over it, on the layer above.
    /// </summary>
    void Show(App app, bool hide, bool last)
    {
        shown.RemoveAll(a => !a.gameObject.activeSelf);
        if (hide && shown.Count > 0)
            shown[shown.Count - 1].ShutdownCall();
        if (last)
            app.MoveToLayer(upperLayer);
        app.StartupCall();
        shown.Remove(app);
        shown.Add(app);
    }

    /// <summary>
    /// Up to numQuestions alphagrams of the active listbox, else the active database, at random or,
    /// with a question priority, by that statistic high, low or zero.
    /// </summary>
    public void GenerateQuiz(QuizSettingsProfile prof)
    {
        lastProfile = prof;
        // Shuffled first, so that equal statistics come in random order.
        List<Alphagram> pool = (activeListbox != null ? activeListbox.alphagrams : activeDatabase.alphagrams)
            .OrderBy(a => Random.Range(0, int.MaxValue)).ToList();

        int priority = prof.questionPriority;
        if (priority != QuizSettings.QN_NULL)
        {
            if (prof.questionPriorityAmount == QuizSettings.QN_ZERO)
                pool = pool.FindAll(a => Statistic(a, priority) == 0);
            // Time is kept as the time last seen, so its high end, "Old", is the earliest.
            else if ((prof.questionPriorityAmount != QuizSettings.QN_LOW) != (priority == QuizSettings.QN_TIME))
                pool = pool.OrderByDescending(a => Statistic(a, priority)).ToList();
            else
                pool = pool.OrderBy(a => Statistic(a, priority)).ToList();
        }

        Quiz quiz = new Quiz(pool.GetRange(0, System.Math.Min(prof.numQuestions, pool.Count)));
        Show(quizzer, true, true);
        quizzer.RunQuiz(quiz, prof);
    }

    // The largest of the alphagram's words; never seen is a time of zero.
    static long Statistic(Alphagram a, int priority)
    {
        return a.words.Max(w => priority == QuizSettings.QN_TIME ? w.last.Ticks
            : priority == QuizSettings.QN_QUIZ ? w.quizzed
            : priority == QuizSettings.QN_WRONG ? w.wrong
            : priority == QuizSettings.QN_CORRECT ? w.correct
            : priority == QuizSettings.QN_RANK ? w.rank : w.score);
    }

    public void RegenerateQuiz(bool quick)
    {
        GenerateQuiz(quick ? ((QuizSettings)apps[(int)App.APP.QUIZZER]).QuickQuiz() : lastProfile);
    }

    // The quiz's last answered word in the viewer, over the quiz; with none the quiz goes on.
    public void ViewQuiz(Quiz quiz)
    {
        if (quiz.answeredWords.Count == 0)
        {
            quizzer.Pause(false);
            return;
        }
        Show(wordViewer, false, true);
        wordViewer.DisplayWord(quiz.answeredWords[quiz.answeredWords.Count - 1], true);
    }

    public void SaveDB()
    {
        Save(activeDatabase, Application.persistentDataPath);
    }

    public void SaveListbox()
    {
        Save(activeListbox, Path.Combine(Application.persistentDataPath, "Listboxes"));
    }

    void Save(Listbox list, string folder)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllLines(Path.Combine(folder, list.name + ".txt"), list.SaveStringsArray());
    }

    public void SummonPopup(string text)
    {
        popup.texts[0].SetText(text);
        popup.Active(true);
    }

    public void UpdateProgressDialog(string status, float perc, string title)
    {
        progressDialog.texts[0].SetText(title);
        progressDialog.texts[1].SetText(status);
        progressDialog.texts[2].SetText(Mathf.RoundToInt(perc * 100) + "%");
        progressDialog.Active(true);
    }

    public void RemoveDBProgress()
    {
        progressDialog.Active(false);
    }
}
