using UnityEngine;

public class QuizSettingsProfile {
    public int numQuestions;

    /* measured in seconds, 0 for infinite time */
    public int totalTime, answerTime;

    /* Self-explanatory, everything is allowed, when marked as true */
    public bool allowHints, allowMark, hideNumAns, allowWrong, randomPhony;

    /* Quiz Style */
    public int askOption;
    public int answerOption;

    /* If anything other than -1, then pick questions within threshold based on time/rank/answered/correct/wrong/score */
    public int questionPriority;
    public int questionPriorityAmount; /* High, Low, Zero */

    public int wrongPerAns, wrongPerQuiz, hintPerAns, hintPerQuiz;

    public QuizSettingsProfile() {
        numQuestions = 50;
        totalTime = answerTime = 0;
        /* Wrong and Hint has default settings */
        wrongPerAns = QuizSettings.DEFAULT_WRONG_ANS;
        wrongPerQuiz = QuizSettings.DEFAULT_WRONG_QUIZ;
        hintPerAns = QuizSettings.DEFAULT_HINT_ANS;
        hintPerQuiz = QuizSettings.DEFAULT_HINT_QUIZ;
        allowHints = allowMark = true;
        hideNumAns = false;
        allowWrong = true;
        randomPhony = false;
        askOption = 0;
        answerOption = 0;

        questionPriority = QuizSettings.QN_NULL;
        questionPriorityAmount = QuizSettings.QN_NULL;
    }

}
