using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quiz: one question per alphagram, asked in random order, and its running counts.
/// </summary>
public class Quiz
{
    public List<Question> questions = new List<Question>();
    public int numQuestions, qnNumber, correct, wrong;
    public List<Word> answeredWords = new List<Word>();

    List<Question> remaining;

    public Quiz(List<Alphagram> alphas){
        foreach(Alphagram a in alphas){
            questions.Add(new Question(a));
        }
        numQuestions = questions.Count;
        Prepare();
    }

    // Back to the start, so that every question is asked again.
    public void Prepare(){
        qnNumber = correct = wrong = 0;
        answeredWords.Clear();
        remaining = new List<Question>(questions);
    }

    // A question not asked yet, or null when none is left; remove takes it out of those left.
    public Question RandomQuestion(bool remove){
        if(remaining.Count == 0) return null;
        int ind = Random.Range(0, remaining.Count);
        Question q = remaining[ind];
        if(remove) remaining.RemoveAt(ind);
        return q;
    }
}

/// <summary>
/// One alphagram to answer: the words still open and those answered.
/// </summary>
public class Question
{
    public Alphagram alpha;
    public List<Word> words;
    public List<Word> answered = new List<Word>();

    public Question(Alphagram a){
        alpha = a;
        Prepare();
    }

    public void Prepare(){
        words = new List<Word>(alpha.words);
        answered.Clear();
    }

    public Word FindWord(string str){
        return words.Find(w => w.word == str);
    }
}
