using System.Collections.Generic;

/// <summary>
/// A bag of tiles: each entry is a letter and how many of it there are.
/// </summary>
public class Tilebag
{
    public List<TileInfo> tiles = new List<TileInfo>();
}

public class TileInfo
{
    public string letters;
    public int amount;

    public TileInfo(string l, int a){
        letters = l;
        amount = a;
    }
}
