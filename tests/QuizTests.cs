/*
 * Plays whole quizzes on a World, covering the settings pages, which alphagram a priority picks,
 * answering by tiles and keys, the credit rules, the time and wrong-answer limits, the results
 * remarks and the word viewer. Word lists mix plain words with saved lines whose
 * underscore-separated fields hold a word's statistics. Steps such as "frames 30" run frames so
 * that timed feedback can finish before the next answer.
 */
using System.IO;
using System.Linq;
using Xunit;

public class QuizTests
{
    /// <summary>
    /// These are three anagrams of the one alphagram AET, so a single question holds three words.
    /// </summary>
    static readonly string[] AET = { "eat", "tea", "ate" };

    [Fact]
    public void SettingsPagesTabsAndTogglesMakeTheQuizThatStartOpens()
    {
        using World w = new World();
        w.LoadDatabase(w.WordList("two", "cat", "dog"));
        w.Do("press Quizzer");
        Assert.Equal(("Page 1", false), (w.Text("Pages/Page"), w.Visible("Prev")));
        w.Do("press Ask Word");
        Assert.False(w.Visible("Answer Word"));
        Assert.Equal(UnityEngine.Color.green, w.Get<UnityEngine.UI.Button>("Answer Tag").image.color);
        w.Do("press Ask Alphagram", "press Answer Word", "type NumQuestions 0", "type TotalTime 2", "type AnswerTime x");

        w.Do("press Next");
        Assert.Equal(("Page 2", false, true), (w.Text("Pages/Page"), w.Visible("Next"), w.Visible("HintInputs")));
        // Turning Hints off hides its inputs. QnOpt/Time gives the three priorities new labels,
        // and pressing it a second time clears the green High choice.
        w.Do("press Hints", "press QnOpt/Time");
        Assert.False(w.Visible("HintInputs"));
        Assert.Equal(new[] { "Old", "Recent", "Never" }, new[] { w.Text("High/Label"), w.Text("Low/Label"), w.Text("Zero/Label") });
        Assert.Equal(UnityEngine.Color.green, w.Get<UnityEngine.UI.Button>("High").image.color);
        w.Do("press QnOpt/Time");
        Assert.Equal(UnityEngine.Color.white, w.Get<UnityEngine.UI.Button>("High").image.color);

        // NumQuestions 0 gives 1/2 with two words in the list, so 0 asks every alphagram.
        // TotalTime 2 reads 01:59 once the quiz runs, and AnswerTime "x" leaves no answer timer.
        w.Do("press Start");
        Assert.False(w.Visible("StartButton"));
        Assert.Equal(("1/2", "01:59", false, false), (w.Text("QuestionNumber/Text"), w.Text("TotalTime/Text"), w.Visible("AnswerTime"), w.Visible("HintButton")));
    }

    [Fact]
    public void AQuestionPriorityPicksAlphagramsByTheirWordsStatisticHighLowOrZero()
    {
        using World w = new World();
        // The fifth number after the word is the quizzed count, as the viewer test's saved line
        // shows: CAT was quizzed twice, PIG once and DOG never. With Quizzed chosen, the first
        // rack is ACT, the most quizzed.
        w.StartQuiz(new[] { "CAT___0_0_0_0_2_0_0_100", "DOG___0_0_0_0_0_0_0_200", "PIG___0_0_0_0_1_0_0_0" },
            "type NumQuestions 1", "press Next", "press QnOpt/Quizzed");
        Assert.Equal("ACT", w.Rack());
        string Again(params string[] settings)
        {
            w.Do("press End Quiz", "press QuizComplete/Back");
            w.Do(settings);
            w.Do("press Start");
            return w.Rack();
        }
        Assert.Equal("DGO", Again("press Low"));
        Assert.Equal("DGO", Again("press QnOpt/Time"));
        Assert.Equal("GIP", Again("press High"));
        // Zero picks the never-quizzed DOG. Asking for 3 questions still gives 1/1, since only one
        // alphagram matches.
        Assert.Equal("DGO", Again("press Zero", "press QnOpt/Quizzed", "press Prev", "type NumQuestions 3"));
        Assert.Equal("1/1", w.Text("QuestionNumber/Text"));
    }

    [Fact]
    public void AnswersByTilesAndKeysCountAndAWrongOneFlashesForARetry()
    {
        using World w = new World();
        w.StartQuiz(AET, "type NumQuestions 1");
        Assert.Equal(("AET", "Anagrams: 0 / 3"), (w.Rack(), w.Text("NumAnagrams/Text")));

        w.Do("press RackArea/Tile(Clone)#2", "press RackArea/Tile(Clone)#1");
        Assert.Equal("EA", w.Text("AnswerArea/Answer"));
        w.Do("key Backspace");
        Assert.Equal("E", w.Text("AnswerArea/Answer"));
        // Typing AT after E completes EAT, which counts at once: the counter reads 1 of 3, and
        // EAT's correct and quizzed counts both rise.
        w.Do("key AT");
        Assert.Equal(("Anagrams: 1 / 3", 1, 1), (w.Text("NumAnagrams/Text"), w.Word("EAT").correct, w.Word("EAT").quizzed));
        Assert.Equal(("EAT", w.WordCrow.correctIcon), (w.Text("HistoryBar(Clone)/Label#1"), w.Find("HistoryBar(Clone)/Icon#1").GetComponent<UnityEngine.UI.Image>().sprite));

        w.Do("frames 30", "key AET", "frames 3");
        // AET is not one of the words. Three frames later the counter's image is tinted (green
        // below 1), and thirty frames after that the answer clears while the count stays the same.
        Assert.True(w.Find("NumAnagrams").GetComponent<UnityEngine.UI.Image>().color.g < 1);
        w.Do("frames 30");
        Assert.Equal(("", "Anagrams: 1 / 3"), (w.Text("AnswerArea/Answer"), w.Text("NumAnagrams/Text")));
        w.Do("key TEA", "frames 30", "key ATE", "frames 30");
        Assert.Equal(("1", "0", "Quiz Complete!"), (w.Text("QuizComplete/Correct"), w.Text("QuizComplete/Wrong"), w.Text("QuizHeader")));
        // The workspace lists found words newest first: they were found as EAT, TEA, ATE and are
        // listed as ATE, TEA, EAT.
        Assert.Equal("ATE\nTEA\nEAT", string.Join("\n", w.All<UnityEngine.UI.Button>("Workspace").Select(b => b.GetComponentInChildren<TMPro.TMP_Text>().text)));
    }

    // Two thirds of a question's words make it right; a word found after a wrong try counts half.
    [Fact]
    public void AQuestionIsRightAtTwoThirdsCreditWithHalfCreditAfterAWrongTry()
    {
        using World w = new World();
        w.StartQuiz(AET, "type NumQuestions 1");
        // EAT earns full credit, and TEA, found after the AET miss, earns half. That is 1.5 of 3,
        // below two thirds, so the question is wrong; Wrong then marks ATE wrong.
        w.Do("key EAT", "frames 30", "key AET", "frames 40", "key TEA", "frames 30", "press Wrong", "frames 40");
        Assert.Equal(("0", "1"), (w.Text("QuizComplete/Correct"), w.Text("QuizComplete/Wrong")));
        Assert.Equal((1, 1), (w.Word("TEA").correct, w.Word("ATE").wrong));

        // With no wrong try, EAT and TEA give 2 of 3, exactly two thirds, which counts as right.
        w.Do("press Repeat", "key EAT", "frames 30", "key TEA", "frames 30", "press Wrong", "frames 40");
        Assert.Equal(("1", "0"), (w.Text("QuizComplete/Correct"), w.Text("QuizComplete/Wrong")));

        w.Do("press QuizComplete/Back", "press Next", "press Allow Wrong", "press Start");
        // Once Allow Wrong is toggled, the same two-word run ended by a Wrong press scores the
        // question wrong.
        w.Do("key EAT", "frames 30", "key TEA", "frames 30", "press Wrong", "frames 40");
        Assert.Equal(("0", "1"), (w.Text("QuizComplete/Correct"), w.Text("QuizComplete/Wrong")));
    }

    [Fact]
    public void AWordFoundAfterAsManyHintsAsAllowedGetsNoCredit()
    {
        using World w = new World();
        w.StartQuiz(new[] { "cat" }, "type NumQuestions 1");
        w.Do("press Hint", "press Hint");
        Assert.Equal("CA", w.Text("AnswerArea/Answer"));
        // After two hints, finishing CAT counts as a wrong word and a wrong question, shown with
        // the wrong icon; with one hint it earns credit.
        w.Do("key T", "frames 30");
        Assert.Equal((0, 1, "0"), (w.Word("CAT").correct, w.Word("CAT").wrong, w.Text("QuizComplete/Correct")));
        Assert.Equal(w.WordCrow.wrongIcon, w.Find("HistoryBar(Clone)/Icon#1").GetComponent<UnityEngine.UI.Image>().sprite);

        w.Do("press Repeat", "press Hint", "key AT", "frames 30");
        Assert.Equal((1, "1"), (w.Word("CAT").correct, w.Text("QuizComplete/Correct")));
    }

    [Fact]
    public void RackControlsRearrangeTheTilesAndAMarkOrASkipResolvesOneWord()
    {
        using World w = new World(portrait: true);
        w.StartQuiz(new[] { "TOENAIL___0_0_0_0_1_0_0_0", "ELATION___0_0_0_0_1_0_0_0", "ate" }, "type NumQuestions 1", "press Next", "press QnOpt/Quizzed");
        Assert.Equal("AEILNOT", w.Rack());
        // In portrait the seven tiles lie in two rows, and Single Row puts them in one.
        Assert.Equal(2, w.All<DragTile>("RackArea").Select(t => t.rect.anchoredPosition.y).Distinct().Count());
        w.Do("press Single Row");
        Assert.Single(w.All<DragTile>("RackArea").Select(t => t.rect.anchoredPosition.y).Distinct());

        w.Do("key I", "press Shuffle");
        Assert.Equal(("I", "AEILNOT"), (w.Text("AnswerArea/Answer"), string.Concat(w.Rack().OrderBy(c => c))));
        Assert.Equal("I", w.All<DragTile>("RackArea").Single(t => t.selected).letter);
        w.Do("press Recall");
        Assert.Equal(("", 0), (w.Text("AnswerArea/Answer"), w.All<DragTile>("RackArea").Count(t => t.selected)));

        // Correct settles one of the two words as right and Skip settles the other as skipped; the
        // Skips label counts words.
        w.Do("press Correct", "frames 30", "press Skip", "frames 60");
        Word[] words = { w.Word("TOENAIL"), w.Word("ELATION") };
        Assert.Equal((1, 1, "1"), (words.Sum(x => x.correct), words.Count(x => x.skipped), w.Text("Skips")));

        w.Do("press QuizComplete/Back", "press Low", "press Start", "press Shuffle", "key AA");
        // Low picks ATE's never-quizzed alphagram. The rack has only one A, so the second typed A
        // adds nothing.
        Assert.Equal(("AET", "A"), (string.Concat(w.Rack().OrderBy(c => c)), w.Text("AnswerArea/Answer")));
    }

    [Fact]
    public void MarkingOrSkippingAllResolvesTheRestOfTheQuestion()
    {
        using World w = new World();
        w.StartQuiz(new[] { "eat", "tea", "ate", "eta" }, "type NumQuestions 1");
        // Correct All after one found word settles the other three as right, so all four words
        // gain a correct.
        w.Do("key EAT", "frames 30", "press Correct All", "frames 200");
        Assert.Equal(("1", 4), (w.Text("QuizComplete/Correct"), w.WordCrow.activeDatabase.words.Count(x => x.correct == 1)));
        w.Do("press Repeat", "press Wrong All", "frames 200");
        Assert.Equal(("1", 4), (w.Text("QuizComplete/Wrong"), w.WordCrow.activeDatabase.words.Count(x => x.wrong == 1)));
        w.Do("press Repeat", "press Skip All", "frames 200");
        // After three runs of the same question each word has been quizzed 3 times, and Skips
        // counts the four skipped words, not the one question.
        Assert.Equal(("4", 4), (w.Text("Skips"), w.WordCrow.activeDatabase.words.Count(x => x.skipped && x.quizzed == 3)));
    }

    [Fact]
    public void TheAnswerTimeTheTotalTimeAndTheWrongLimitsEndWhatTheyShould()
    {
        using World w = new World();
        w.StartQuiz(new[] { "cat", "dog" }, "type NumQuestions 1", "type AnswerTime 1");
        string word = w.Rack() == "ACT" ? "CAT" : "DOG";
        w.Do("frames 18");
        Assert.Equal(0, w.Word(word).wrong);
        w.Do("frames 4");
        // The one-second answer limit falls between frames 18 and 22, and the one-minute total
        // between 1197 and 1200; both fit 20 frames a second. When the answer time runs out, the
        // word is marked wrong and written into the answer.
        Assert.Equal((1, word), (w.Word(word).wrong, w.Text("AnswerArea/Answer")));

        w.Do("frames 30", "press QuizComplete/Back", "type AnswerTime 0", "type TotalTime 1", "press Start", "frames 1197");
        Assert.Equal("00:00", w.Text("TotalTime/Text"));
        Assert.False(w.Visible("QuizComplete"));
        w.Do("frames 3");
        Assert.Equal("Oops, Quiz Over. Ran Outta Time...", w.Text("QuizHeader"));

        w.Do("press QuizComplete/Back", "type TotalTime 0", "type NumQuestions 2", "press Next", "type WrongPerAnswer 2", "type WrongPerQuiz 1", "press Start");
        string rack = w.Rack();
        // The rack's letters as typed match neither listed word, so each entry is a wrong try. Two
        // tries reach WrongPerAnswer 2 and fail the question, and that one wrong question reaches
        // WrongPerQuiz 1.
        w.Do("key " + rack, "frames 40", "key " + rack, "frames 60");
        Assert.Equal("Oops, Quiz Over. Too Many Wrong Answers...", w.Text("QuizHeader"));
        Assert.Equal("1", w.Text("QuizComplete/Wrong"));
    }

    [Fact]
    public void ResultsSelectAWordByRowAndSaveItsRemarkInPlaceOfItsFirstResult()
    {
        using World w = new World();
        w.StartQuiz(AET, "type NumQuestions 1", "press Next", "press Hints");
        w.Do("key EAT", "frames 30", "key T", "press Wrong", "frames 40", "press Skip", "frames 60");
        // The run leaves EAT right, TEA marked wrong after the T miss and ATE skipped, so the
        // question counts as wrong.
        Assert.Equal(("0", "1", "1"), (w.Text("QuizComplete/Correct"), w.Text("QuizComplete/Wrong"), w.Text("Skips")));
        Assert.Equal(("EAT\nTEA\nATE", "O\nX\n-"), (w.Text("WordColumn"), w.Text("ResultColumn")));

        // Rows are 20 high from the top of the 600 high word view.
        w.Do("press WordView 10 570");
        // 570 is 30 down from the top, in the second row, which is TEA. 590 (10 down) is EAT and
        // 550 (50 down) is ATE.
        Assert.Equal(("TEA", "X"), (w.Text("wordRemark"), w.Text("resultRemark")));
        w.Do("press Mark Correct", "press WordView 10 590", "press Mark Skipped", "press WordView 10 550", "press Mark Wrong");
        Assert.Equal("-\nO\nX", w.Text("ResultColumn"));
        w.Do("press Save Remarks");
        string[] saved = File.ReadAllLines(Path.Combine(w.data, "quiz.txt"));
        // The saved counts follow the remarks rather than the play: TEA gains a correct in place
        // of its wrong, ATE gains a wrong in place of its skip, and EAT gains neither but stays
        // skipped.
        Assert.StartsWith("EAT___0_0_0_0_1_0_0_", saved[0]);
        Assert.StartsWith("TEA___0_0_0_0_1_1_0_", saved[1]);
        Assert.StartsWith("ATE___0_0_0_0_1_0_1_", saved[2]);
        Assert.True(w.Word("EAT").skipped);

        w.Do("press Repeat");
        Assert.Equal(("1/1", false, "Anagrams: 0 / 3"), (w.Text("QuestionNumber/Text"), w.Visible("QuizComplete"), w.Text("NumAnagrams/Text")));
        w.Do("press End Quiz");
        Assert.Equal("Quiz has been terminated", w.Text("QuizHeader"));
        w.Do("press Regenerate", "press Same Settings");
        // Same Settings keeps the hints turned off, and Quick Quiz brings the hint button back.
        Assert.Equal((false, false, false), (w.Visible("QuizComplete"), w.Visible("RegenPrompt"), w.Visible("HintButton")));
        w.Do("press End Quiz", "press Regenerate", "press Quick Quiz");
        Assert.True(w.Visible("HintButton"));
        w.Do("press End Quiz", "press QuizComplete/Back");
        Assert.Equal((true, false), (w.Visible("StartButton"), w.Visible("End Quiz")));
    }

    [Fact]
    public void TheViewerPausesTheQuizAndSavesEditedStatisticsThatASecondStartReloads()
    {
        using World w = new World();
        w.StartQuiz(AET, "type NumQuestions 1", "type TotalTime 1");
        w.Do("press History", "key EAT", "frames 30", "press History");
        Assert.Equal(("EAT", "AET", "1 - 0 (1)", "3", "0"), (w.Text("Word/Text"), w.Text("Alphagram/Text"), w.Text("Tally/Text"), w.Text("Value/Text"), w.Field("Rank")));
        string time = w.Text("TotalTime/Text");
        // Forty frames with the viewer open leave the total time unchanged, so the quiz is paused.
        w.Do("frames 40");
        Assert.Equal(time, w.Text("TotalTime/Text"));

        w.Do("type Rank 5", "type Score -3", "press ViewerSave");
        // Only the rejected field reverts: the negative score goes back to 0 while Rank 5 is kept,
        // as the reverted 5 in the next warning shows.
        Assert.Equal(("Score cannot be negative. Reverting to saved value.", "0"), (w.Text("WarningText/Text"), w.Field("Score")));
        w.Do("type Rank -", "press ViewerSave");
        Assert.Equal(("Rank cannot be negative. Reverting to saved value.", "5"), (w.Text("WarningText/Text"), w.Field("Rank")));
        w.Do("type Order", "type Definition to_eat", "type Score 7", "press ViewerSave");
        Assert.Equal(("Order cannot be empty. Reverting to saved value.", "0"), (w.Text("WarningText/Text"), w.Field("Order")));
        w.Do("type Tag noun", "press ViewerSave");
        Assert.Equal("Saved!", w.Text("WarningText/Text"));
        // The underscore in to_eat is dropped on saving, since underscores separate the fields.
        // Rank 5 and score 7 follow the tag.
        Assert.StartsWith("EAT_toeat_noun_5_7_0_3_1_1_0_", File.ReadAllLines(Path.Combine(w.data, "quiz.txt"))[0]);
        w.Do("press ViewerSave");
        Assert.Equal("Nothing was changed, so nothing to save.", w.Text("WarningText/Text"));

        w.Do("press ViewerBack", "frames 40");
        Assert.NotEqual(time, w.Text("TotalTime/Text"));

        // A new Host on the same data folder reloads quiz.txt, and EAT still carries the edits.
        w.host = new Host(false, w.data);
        w.LoadDatabase(Path.Combine(w.data, "quiz.txt"));
        Word eat = w.Word("EAT");
        Assert.Equal(("toeat", 5, 7, 3, 1, 1), (eat.definition, eat.rank, eat.score, eat.value, eat.quizzed, eat.correct));
    }
}
