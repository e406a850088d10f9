using System;

/// <summary>
/// One word of a database: its hooks, worked out on load, and its quiz statistics. It saves as one
/// line, fields joined by '_'; a plain word list line is the word alone.
/// </summary>
public class Word : SaveData
{
    public string word, alphagram;
    public string front = "", back = "";
    public bool removeFront, removeBack;

    public string definition = "", tags = "";
    public int rank, score, order, value;

    public int quizzed, correct, wrong;
    public DateTime last;
    public bool skipped, quizAnswer;
    public int tempIndex;

    public Word(string str){
        LoadString(str);
    }

    // Counts one answer; Quizzer.SaveRemarks undoes exactly these counts.
    public void Answer(bool cor, Listbox lb){
        quizzed++;
        if(cor) correct++;
        else wrong++;
        quizAnswer = cor;
        skipped = false;
        last = DateTime.Now;
    }

    public void Skipped(){
        skipped = true;
        quizzed++;
    }

    /// <summary>
    /// The word with its front hooks before it and back hooks after it, in lower case, e.g. "c ARE s".
    /// </summary>
    public string HistoryString(){
        return (front.ToLower() + " " + word + " " + back.ToLower()).Trim();
    }

    public override string SaveString(){
        char c = '_';
        return word + c + definition + c + tags + c + rank + c + score + c + order + c + value + c + quizzed + c + correct + c + wrong + c + last.Ticks;
    }

    public override void LoadString(string str){
        string[] subs = str.Split('_');
        word = subs[0].Trim().ToUpper();
        alphagram = Utility.Alphagram(word);
        if(subs.Length >= 11){
            definition = subs[1];
            tags = subs[2];
            rank = int.Parse(subs[3]);
            score = int.Parse(subs[4]);
            order = int.Parse(subs[5]);
            value = int.Parse(subs[6]);
            quizzed = int.Parse(subs[7]);
            correct = int.Parse(subs[8]);
            wrong = int.Parse(subs[9]);
            last = new DateTime(long.Parse(subs[10]));
        }
    }
}
