/*
 * Describes one board square or one square definition: coordinates, type, multiplier, bonus,
 * color, label and usage index. It has two string forms: SaveString holds only the usage index,
 * and SaveStringUsage holds the full definition separated by underscores. Each form is read back
 * by its matching Load method, or by the string constructor according to its usage flag.
 */
using System;
using System.Globalization;
using UnityEngine;

public class BoardSquareInfo
{
    public int x,y;

    public BoardSquare square;
    public BoardSquareType type;
    public int multiplier;
    public int bonus;

    public Color color;
    public string text;

    public int usageIndex;

    public BoardSquareInfo(){

    }
    /// <summary>
    /// Copies type, multiplier, bonus and coordinates only; color, text, square and usageIndex are
    /// left at their defaults.
    /// </summary>
    public BoardSquareInfo(BoardSquareInfo info){
        type = info.type;
        multiplier = info.multiplier;
        bonus = info.bonus;
        x = info.x;
        y = info.y;
    }
    public BoardSquareInfo(int xval, int yval){
        x = xval;
        y = yval;
        type = BoardSquareType.Plain;
    }
    public BoardSquareInfo(string str, bool usage){
        if(usage){
            LoadStringUsage(str);
        } else {
            LoadString(str);
        }
    }
    public BoardSquareInfo(BoardSquareType t, int mult, int bon){
        type = t;
        multiplier = mult;
        bonus = bon;
    }

    /// <summary>
    /// Changes the kind of the square but not its position, look or usage index.
    /// </summary>
    public void Set(BoardSquareInfo info){
        type = info.type;
        multiplier = info.multiplier;
        bonus = info.bonus;
    }

    public string SaveString(){
        return usageIndex.ToString();
    }
    public string SaveStringUsage(){
        char c = '_';
        // Fields are joined with underscores; the label comes last, so one that contains an
        // underscore is joined back on load.
        return ((int)type).ToString() + c + multiplier.ToString() + c + bonus.ToString() + c + color.r.ToString(CultureInfo.InvariantCulture) + c + color.g.ToString(CultureInfo.InvariantCulture) + c + color.b.ToString(CultureInfo.InvariantCulture) + c + text;
    }
    public void LoadString(string str){
        usageIndex = int.Parse(str);
    }
    /// <summary>
    /// Example: "2_3_0_1_0.5_0_My_Label" splits into eight parts. Parts 0 to 5 give the numbers,
    /// and parts 6 and 7 are joined back into the label "My_Label".
    /// </summary>
    public void LoadStringUsage(string str){
        string[] subs = str.Split('_');
        // A string with fewer than seven parts leaves every field unchanged instead of failing.
        if(subs.Length >= 7){
            type = (BoardSquareType)int.Parse(subs[0]);
            multiplier = int.Parse(subs[1]);
            bonus = int.Parse(subs[2]);
            // Alpha is not stored, so the loaded color gets the Color constructor's alpha of 1.
            color = new Color(float.Parse(subs[3], CultureInfo.InvariantCulture), float.Parse(subs[4], CultureInfo.InvariantCulture), float.Parse(subs[5], CultureInfo.InvariantCulture));
            text = string.Join("_", subs, 6, subs.Length - 6);
        }

    }
}
