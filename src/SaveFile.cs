using System;
using System.Collections.Generic;

public class SaveFile {
    public string name;
    public DateTime saveDate;
    public SaveData data;
    /// <summary>
    /// Set to the row position on each sync.
    /// </summary>
    public int index; //Used only as a temp variable for the save file manager

    public SaveFile() {}
    public SaveFile(string n) {
        name = n;
        saveDate = System.DateTime.Now;
    }
    public SaveFile(string n, DateTime date) {
        name = n;
        saveDate = date;
    }
}

/// <summary>
/// Base type whose methods do nothing, or return an empty string or null, until overridden.
/// </summary>
public class SaveData { //just exists to be overwritten
    public SaveData() {}
    
    //Base is a noop, overriden in derived classes (suppresses warnings)
    public virtual void LoadString(string str) {}
    public virtual void LoadStrings(List<string> list) {}
    /// <summary>
    /// Non-virtual; it always goes to the virtual overload starting at index 0.
    /// </summary>
    public void LoadStrings(string[] list) { LoadStrings(list, 0); }
    public virtual void LoadStrings(string[] list, int startIndex) {}

    public virtual string SaveString() { return ""; }
    public virtual List<string> SaveStrings() { return null; }
    public virtual string[] SaveStringsArray() { return null; }
}
