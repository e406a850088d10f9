/*
 * Holds a board as a width-by-height grid of square settings, together with usedSquares (a list of
 * distinct square definitions) and the starter coordinates. Squares are edited through Set or
 * MirrorSet, which copy only type, multiplier and bonus into the existing cell objects.
 * SaveStringsArray and LoadStrings share one flat string layout: width, height, starterX, starterY
 * and the usage count, then one string per usedSquares entry, then each cell's usage index with x
 * as the outer loop. The default and name-only constructors leave the grid null and the size zero,
 * so Set does nothing until Init or LoadStrings gives the board a size.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Board : SaveData
{
    /// <summary>
    /// Both starter coordinates stay -1 until a load or Overwrite sets them.
    /// </summary>
    public int starterX = -1;
    public int starterY = -1;

    public DateTime date = DateTime.Now;

    /// <summary>
    /// Indexed [x, y], where x runs over width and y over height.
    /// </summary>
    public BoardSquareInfo[,] squares;
    public int width, height;

    public string name;
    public int index;

    /// <summary>
    /// SaveStringsArray writes each entry here in full, while a grid cell is written only as its
    /// usageIndex.
    /// </summary>
    public List<BoardSquareInfo> usedSquares;

    public Board(){ 
        usedSquares = new List<BoardSquareInfo>();
    }
    public Board(int w, int h){
        usedSquares = new List<BoardSquareInfo>();
        width = w;
        height = h;
        squares = new BoardSquareInfo[width, height];
        Clear();
    }
    public Board(string n, int w, int h){
        usedSquares = new List<BoardSquareInfo>();
        name = n;
        width = w;
        height = h;
        squares = new BoardSquareInfo[width, height];
        Clear();
    }
    /// <summary>
    /// Leaves width, height and squares unset, so the grid stays null until Init or LoadStrings
    /// runs.
    /// </summary>
    public Board(string n, DateTime d){
        usedSquares = new List<BoardSquareInfo>();
        name = n;
        date = d;
    }
    public Board(string n){
        usedSquares = new List<BoardSquareInfo>();
        name = n;
    }

    //Copy data
    public void Overwrite(Board board){
        width = board.width;
        height = board.height;
        starterX = board.starterX;
        starterY = board.starterY;
        // Init uses the copied width and height, so they must be set first; the square copy leaves
        // out the usage index, which is copied after it.
        Init();
        // The list is new, but it holds the same BoardSquareInfo objects as the source, so editing
        // an entry changes both boards.
        usedSquares = new List<BoardSquareInfo>(board.usedSquares);
        for(int i = 0; i < width; i++){
            for(int j = 0; j < height; j++){
                squares[i,j] = new BoardSquareInfo(board.squares[i,j]);
                squares[i,j].usageIndex = board.squares[i,j].usageIndex;
            }
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored without error. Only type, multiplier and bonus are copied,
    /// so the cell keeps its own x, y, color, text and usage index.
    /// </summary>
    public void Set(int xind, int yind, BoardSquareInfo info){
        if(xind >= 0 && xind < width && yind >= 0 && yind < height)
        {
            squares[xind,yind].Set(info);
        }
    }

    /// <summary>
    /// Sets up to eight symmetric squares. Example on a 15 by 15 board, setting (2,5): cornerX is
    /// 12 and cornerY is 9, so (2,5), (12,5), (2,9) and (12,9) are set; the transposed call then
    /// sets (5,2), (9,2), (5,12) and (9,12). On the centre row or column a corner equals the
    /// original, and that copy is skipped.
    /// </summary>
    public void MirrorSet(int xind, int yind, BoardSquareInfo info, bool flip = true){
        if(xind >= 0 && xind < width && yind >= 0 && yind < height)
        {
            int cornerX = width - 1 - xind;
            int cornerY = height - 1 - yind;

            squares[xind,yind].Set(info);

            if(cornerX != xind){
                squares[cornerX,yind].Set(info);
            }
            if(cornerY != yind){
                squares[xind,cornerY].Set(info);
            }
            squares[cornerX,cornerY].Set(info);

            // The transposed call passes flip as false so it does not recurse again. On a
            // non-square board the swapped indices may fall outside the grid, and that call's own
            // bounds check skips them. A square on the diagonal is its own transpose, so it is not
            // repeated.
            if(flip && xind != yind){
                MirrorSet(yind, xind, info, false);
            }
        }
    }

    /// <summary>
    /// Replaces the whole grid with fresh plain squares, discarding every existing cell.
    /// </summary>
    public void Init(int w, int h){
        width = w;
        height = h;
        Init();
    }
    public void Init(){
        squares = new BoardSquareInfo[width, height];
        Clear();
    }

    //Loop through and initialize all squares
    public void Clear(){
        // Returns early for a board that was built without a size.
        if(squares == null) return;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Each cell gets its own coordinates and the Plain type, with zero multiplier and
                // bonus.
                squares[i,j] = new BoardSquareInfo(i,j);
            }
        }
    }

    public override string[] SaveStringsArray(){
        int cellCount = width * height;
        int usageCount = usedSquares.Count;
        int basenum = 5;
        // Example: a 15 by 15 board with 3 used squares yields 5 + 3 + 225 = 233 strings.
        string[] strings = new string[cellCount + basenum + usageCount];
        strings[0] = width.ToString();
        strings[1] = height.ToString();
        strings[2] = starterX.ToString();
        strings[3] = starterY.ToString();
        strings[4] = usageCount.ToString();
        for(int i = 0; i < usageCount; i++){
            // basenum doubles as the write cursor, starting just after the five header slots.
            strings[basenum] = usedSquares[i].SaveStringUsage();
            basenum++;
        }
        for(int i = 0; i < width; i++){
            for(int j = 0; j < height; j++){
                strings[basenum] = squares[i,j].SaveString();
                basenum++;
            }
        }
        return strings;
    }

    /// <summary>
    /// Reads from index 0 whatever startIndex is, so the list must start at the header. Usages
    /// replace the existing list.
    /// </summary>
    public override void LoadStrings(string[] list, int startIndex){
        width = int.Parse(list[0]);
        height = int.Parse(list[1]);
        starterX = int.Parse(list[2]);
        starterY = int.Parse(list[3]);
        int usageCount = int.Parse(list[4]);
        // Init discards the old grid before the cells are read. The cells must then be read in the
        // same x-outer order that the save used.
        Init(width, height);
        usedSquares.Clear();
        int ind = 5;
        for(int i = 0; i < usageCount; i++){
            usedSquares.Add(new BoardSquareInfo(list[ind], true));
            ind++;
        }
        for(int i = 0; i < width; i++){
            for(int j = 0; j < height; j++){
                // A loaded cell carries only its usage index; its coordinates and type keep their
                // default values.
                squares[i,j] = new BoardSquareInfo(list[ind], false);
                ind++;
            }
        }
    }
}
