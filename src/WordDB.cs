using System.Collections.Generic;

/// <summary>
/// A named list of alphagrams and their words, that a quiz draws from when it is active.
/// </summary>
public class Listbox : SaveData
{
    public string name;
    public List<Alphagram> alphagrams = new List<Alphagram>();

    public Listbox(string n){
        name = n;
    }

    // One word a line.
    public override string[] SaveStringsArray(){
        List<string> lines = new List<string>();
        foreach(Alphagram a in alphagrams){
            foreach(Word w in a.words){
                lines.Add(w.SaveString());
            }
        }
        return lines.ToArray();
    }
}

/// <summary>
/// A word database: its words, grouped into alphagrams, with the hooks worked out from the words.
/// </summary>
public class WordDB : Listbox
{
    public List<Word> words = new List<Word>();

    public WordDB(string n) : base(n){
    }

    /// <summary>
    /// Takes plain word list lines and saved lines alike; a word seen twice is kept once.
    /// </summary>
    public override void LoadStrings(List<string> list){
        Dictionary<string, Word> byWord = new Dictionary<string, Word>();
        Dictionary<string, Alphagram> byAlpha = new Dictionary<string, Alphagram>();
        foreach(string line in list){
            Word w = new Word(line);
            if(w.word.Length == 0 || byWord.ContainsKey(w.word)) continue;
            byWord[w.word] = w;
            words.Add(w);
            if(!byAlpha.TryGetValue(w.alphagram, out Alphagram a)){
                a = new Alphagram(w.alphagram);
                byAlpha[w.alphagram] = a;
                alphagrams.Add(a);
            }
            a.words.Add(w);
        }

        foreach(Word w in words){
            for(char c = 'A'; c <= 'Z'; c++){
                if(byWord.ContainsKey(c + w.word)) w.front += c;
                if(byWord.ContainsKey(w.word + c)) w.back += c;
            }
            w.removeFront = w.word.Length > 1 && byWord.ContainsKey(w.word.Substring(1));
            w.removeBack = w.word.Length > 1 && byWord.ContainsKey(w.word.Substring(0, w.word.Length - 1));
        }
    }
}
