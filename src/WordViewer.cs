/*
 * A word detail screen that shows a Word's fields and, when editing is allowed, saves changes to
 * rank, score, order, definition and tags. AssignObjects finds its GUIObjects by GameObject name
 * and wires the back and save buttons. DisplayWord opens the screen and fills it. SaveWord checks
 * and copies the edited values into the displayed Word and saves the database through wordCrow
 * only if at least one field changed and no warning was raised. Closing the screen passes false to
 * the quizzer's Pause.
 */
using TMPro;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.UI;

public class WordViewer : App
{
    /// <summary>
    /// These fields are set by name in AssignObjects; any name missing from objects leaves its
    /// field null.
    /// </summary>
    GUIObject wordViewer;
    GUIObject wordHeader;
    GUIObject leftArea;
    GUIObject correctArea;
    GUIObject alphagram,
        frontHook,
        backHook,
        tally,
        lastSeen,
        rank,
        score,
        definition,
        tag,
        order,
        value,
        backButton,
        saveButton;
    TMP_InputField defInput;
    TMP_InputField tagInput;
    TMP_InputField rankInput;
    TMP_InputField scoreInput;
    TMP_InputField orderInput;
    GUIObject warningText;

    Word displayedWord;
    bool editingAllowed;

    public override void StartCall(WordCrow wc)
    {
        base.StartCall(wc);

        // Cleared at start and on every open, so messages from the previous word are not shown.
        warningText.texts[0].SetText("");
    }

    public override void StartupCall()
    {
        base.StartupCall();

        warningText.texts[0].SetText("");
    }

    public override void ShutdownCall()
    {
        base.ShutdownCall();
        wordCrow.quizzer.Pause(false);
    }

    /// <summary>
    /// Matches each object by name; unmatched names are skipped, and if two objects share a name
    /// the later one wins. Input fields are the first TMP_InputField found in each object's
    /// children.
    /// </summary>
    public override void AssignObjects()
    {
        GUIObject g;

        for (int i = 0; i < objects.Count; i++)
        {
            g = objects[i];
            switch (g.name)
            {
                case "WordView":
                    wordViewer = g;
                    continue;
                case "Word":
                    wordHeader = g;
                    continue;
                case "LeftArea":
                    leftArea = g;
                    continue;
                case "RightArea":
                    correctArea = g;
                    continue;
                case "Alphagram":
                    alphagram = g;
                    continue;
                case "FrontHook":
                    frontHook = g;
                    continue;
                case "BackHook":
                    backHook = g;
                    continue;
                case "Tally":
                    tally = g;
                    continue;
                case "Definition":
                    definition = g;
                    defInput = definition.GetComponentInChildren<TMP_InputField>();
                    continue;
                case "LastSeen":
                    lastSeen = g;
                    continue;
                case "Rank":
                    rank = g;
                    rankInput = rank.GetComponentInChildren<TMP_InputField>();
                    continue;
                case "Score":
                    score = g;
                    scoreInput = score.GetComponentInChildren<TMP_InputField>();
                    continue;
                case "Value":
                    value = g;
                    continue;
                case "Order":
                    order = g;
                    orderInput = order.GetComponentInChildren<TMP_InputField>();
                    continue;
                case "Tag":
                    tag = g;
                    tagInput = tag.GetComponentInChildren<TMP_InputField>();
                    continue;
                case "ViewerBack":
                    backButton = g;
                    backButton.buttons[0].onClick.AddListener(delegate
                    {
                        // The back button closes the screen through the same ShutdownCall path, so
                        // the quizzer's Pause(false) runs there too.
                        ShutdownCall();
                    });
                    continue;
                case "ViewerSave":
                    saveButton = g;
                    saveButton.buttons[0].onClick.AddListener(delegate
                    {
                        SaveWord();
                    });
                    continue;
                case "WarningText":
                    warningText = g;
                    continue;
            }
        }
    }

    public void DisplayWord(Word word, bool editAllowed)
    {
        editingAllowed = editAllowed;
        // StartupCall clears the warning before the new word's values are filled in.
        StartupCall();
        displayedWord = word;

        // Front and back removal flags appear as hyphens; a word ABLE with both flags set shows as
        // -ABLE-.
        string show = word.word;
        if (word.removeFront)
            show = "-" + show;
        if (word.removeBack)
            show += "-";

        wordHeader.texts[0].SetText(show);

        alphagram.texts[1].SetText(word.alphagram);
        frontHook.texts[1].SetText(word.front);
        backHook.texts[1].SetText(word.back);
        lastSeen.texts[1].SetText(word.last.ToString());

        // Shown as correct - wrong (times quizzed), for example 3 - 1 (4).
        tally.texts[1].SetText(word.correct.ToString() + " - " + word.wrong.ToString() + " (" + word.quizzed.ToString() + ")") ;

        defInput.text = word.definition;
        tagInput.text = word.tags;

        rankInput.text = word.rank.ToString();
        scoreInput.text = word.score.ToString();

        // A value of zero or less is replaced by the computed English Scrabble value and stored on
        // the word itself, even when nothing is saved afterward.
        if (word.value <= 0)
            word.value = Utility.EnglishScrabbleWordValue(word);

        value.texts[1].SetText(word.value.ToString());
        orderInput.text = word.order.ToString();

        // With editing off, the fields still show the values but cannot be changed, and the save
        // button is hidden.
        defInput.enabled = editingAllowed;
        tagInput.enabled = editingAllowed;
        rankInput.enabled = editingAllowed;
        scoreInput.enabled = editingAllowed;
        orderInput.enabled = editingAllowed;
        saveButton.Active(editingAllowed);
    }

    /// <summary>
    /// Rank, score and order each accept only non-negative integers; empty or rejected text reverts
    /// to the stored value and adds a warning line. changes counts the fields that differ from the
    /// stored word.
    /// </summary>
    public void SaveWord()
    {
        int changes = 0;
        warningText.texts[0].SetText("");

        string num_s = rankInput.text;

        if (num_s.Length > 0)
        {
            // Text that is not an integer, such as "-" alone or a value beyond int range, counts as
            // negative input.
            int n = int.TryParse(num_s, out n) ? n : -1;
            if (n >= 0)
            {
                if (displayedWord.rank != n)
                {
                    displayedWord.rank = n;
                    changes++;
                }
            }
            else
            {
                rankInput.text = displayedWord.rank.ToString();
                warningText.texts[0].SetText("Rank cannot be negative. Reverting to saved value.");
            }
        }
        else
        {
            rankInput.text = displayedWord.rank.ToString();
            warningText.texts[0].SetText("Rank cannot be left empty. Reverting to saved value.");
        }

        num_s = scoreInput.text;

        if (num_s.Length > 0)
        {
            int n = int.TryParse(num_s, out n) ? n : -1;
            if (n >= 0)
            {
                if (displayedWord.score != n)
                {
                    displayedWord.score = n;
                    changes++;
                }
            }
            else
            {
                scoreInput.text = displayedWord.score.ToString();
                // Later warnings go on new lines after the first, so several failed fields are all
                // reported.
                if (warningText.texts[0].text.Length > 0)
                    warningText.texts[0].text += "\nScore cannot be negative. Reverting to saved value.";
                else
                    warningText.texts[0].SetText("Score cannot be negative. Reverting to saved value.");
            }
        }
        else
        {
            scoreInput.text = displayedWord.score.ToString();
            if (warningText.texts[0].text.Length > 0)
                warningText.texts[0].text += "\nScore cannot be empty. Reverting to saved value.";
            else
                warningText.texts[0].SetText("Score cannot be empty. Reverting to saved value.");
        }

        num_s = orderInput.text;

        if (num_s.Length > 0)
        {
            int n = int.TryParse(num_s, out n) ? n : -1;
            if (n >= 0)
            {
                if (displayedWord.order != n)
                {
                    displayedWord.order = n;
                    changes++;
                }
            }
            else
            {
                orderInput.text = displayedWord.order.ToString();
                if (warningText.texts[0].text.Length > 0)
                    warningText.texts[0].text += "\nOrder cannot be negative. Reverting to saved value.";
                else
                    warningText.texts[0].SetText("Order cannot be negative. Reverting to saved value.");
            }
        }
        else
        {
            orderInput.text = displayedWord.order.ToString();
            if (warningText.texts[0].text.Length > 0)
                warningText.texts[0].text += "\nOrder cannot be empty. Reverting to saved value.";
            else
                warningText.texts[0].SetText("Order cannot be empty. Reverting to saved value.");
        }

        // Underscores are removed before the comparison, so "a_b" is stored as "ab", and the field
        // shows the stripped text.
        defInput.text = defInput.text.Replace("_", "");
        if (displayedWord.definition != defInput.text)
        {
            changes++;
            displayedWord.definition = defInput.text;
        }

        tagInput.text = tagInput.text.Replace("_", "");
        if (displayedWord.tags != tagInput.text)
        {
            changes++;
            displayedWord.tags = tagInput.text;
        }

        // Valid changes are already written to displayedWord at this point, but the database is
        // saved only when no warning was raised.
        if (changes > 0)
        {
            if (warningText.texts[0].text.Length <= 0)
            {
                wordCrow.SaveDB();
                warningText.texts[0].SetText("Saved!");
            }
        }
        else
        {
            if (warningText.texts[0].text.Length <= 0)
                warningText.texts[0].SetText("Nothing was changed, so nothing to save.");
        }
    }
}
