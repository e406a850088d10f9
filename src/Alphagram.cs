using System.Collections.Generic;

/// <summary>
/// A set of letters in alphabetical order and the words they spell.
/// </summary>
public class Alphagram
{
    public string alpha;
    public List<Word> words = new List<Word>();

    public int number => words.Count;

    public Alphagram(string a){
        alpha = a;
    }
}
