using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads word and name files for the apps.
/// </summary>
public class Wordbank
{
    /// <summary>
    /// Adds the file's lines, trimmed and without blank ones, to the list; a long file is read over
    /// several frames.
    /// </summary>
    public IEnumerator FileToList(List<string> list, string path){
        int n = 0;
        foreach(string line in File.ReadLines(path)){
            if(line.Trim().Length > 0) list.Add(line.Trim());
            if(++n % 10000 == 0) yield return null;
        }
    }
}
