using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers the apps share: screen fitting, letters and keys, times, colours, and the standard
/// English tile values, tile bag and board.
/// </summary>
public static class Utility
{
    // Standard English tile values and tile counts, A to Z; the bag adds two blanks.
    static readonly int[] LETTER_VALUES = { 1, 3, 3, 2, 1, 4, 2, 4, 1, 8, 5, 1, 3, 1, 1, 3, 10, 1, 1, 1, 1, 4, 4, 8, 4, 10 };
    static readonly int[] LETTER_AMOUNTS = { 9, 2, 2, 4, 12, 2, 3, 2, 9, 1, 1, 4, 2, 6, 8, 2, 1, 6, 4, 6, 4, 2, 2, 1, 2, 1 };

    /// <summary>
    /// Scales a background to the screen; with keepAspect both axes take the smaller factor.
    /// </summary>
    public static void ResizeBG(RectTransform bg, bool keepAspect)
    {
        float sx = Screen.width / bg.sizeDelta.x;
        float sy = Screen.height / bg.sizeDelta.y;
        if (keepAspect)
            sx = sy = Mathf.Min(sx, sy);
        bg.localScale = new Vector3(sx, sy, 1);
    }

    public static string Alphagram(string word)
    {
        char[] letters = word.ToCharArray();
        System.Array.Sort(letters);
        return new string(letters);
    }

    public static int EnglishScrabbleWordValue(Word word)
    {
        int sum = 0;
        foreach (char c in word.word)
        {
            if (c >= 'A' && c <= 'Z')
                sum += LETTER_VALUES[c - 'A'];
        }
        return sum;
    }

    public static Tilebag EnglishTilebag()
    {
        Tilebag bag = new Tilebag();
        for (int i = 0; i < LETTER_AMOUNTS.Length; i++)
            bag.tiles.Add(new TileInfo(((char)('A' + i)).ToString(), LETTER_AMOUNTS[i]));
        bag.tiles.Add(new TileInfo("?", 2));
        return bag;
    }

    public static KeyCode LetterCharToKeyCode(char c)
    {
        return (KeyCode)((int)KeyCode.A + (c - 'A'));
    }

    // A to Z for their keys, a space for any other key.
    public static char KeyCodeToLetterChar(KeyCode code)
    {
        if (code >= KeyCode.A && code <= KeyCode.Z)
            return (char)('A' + (code - KeyCode.A));
        return ' ';
    }

    // "MM:SS", whole seconds.
    public static string SecondsToTime(float seconds)
    {
        int s = (int)seconds;
        return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
    }

    public static void SetAlpha(this Image image, float a)
    {
        Color c = image.color;
        c.a = a;
        image.color = c;
    }

    // "RRGGBB", with or without '#'; false leaves the text unread.
    public static bool HexToColor(string hex, out Color color)
    {
        color = Color.black;
        hex = hex.TrimStart('#');
        if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, null, out int rgb))
            return false;
        color = new Color((rgb >> 16) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
        return true;
    }

    public static float Luminance(Color c)
    {
        return 0.2126f * c.r + 0.7152f * c.g + 0.0722f * c.b;
    }

    /// <summary>
    /// The default boards: the standard 15 by 15 layout of double and triple letter and word squares,
    /// started from the centre. Board.MirrorSet places each square of one eighth on the rest.
    /// </summary>
    public static Board GenerateBoard(string name)
    {
        Board board = new Board(name, 15, 15);
        board.starterX = board.starterY = 7;
        board.usedSquares.Add(new BoardSquareInfo(BoardSquareType.Plain, 0, 0) { color = Color.white, text = "" });
        board.usedSquares.Add(new BoardSquareInfo(BoardSquareType.MultiplyLetter, 2, 0) { color = new Color(0.6f, 0.8f, 1f), text = "DL" });
        board.usedSquares.Add(new BoardSquareInfo(BoardSquareType.MultiplyLetter, 3, 0) { color = new Color(0.2f, 0.4f, 1f), text = "TL" });
        board.usedSquares.Add(new BoardSquareInfo(BoardSquareType.MultiplyWord, 2, 0) { color = new Color(1f, 0.7f, 0.7f), text = "DW" });
        board.usedSquares.Add(new BoardSquareInfo(BoardSquareType.MultiplyWord, 3, 0) { color = new Color(1f, 0.2f, 0.2f), text = "TW" });

        // x, y and the usage placed there
        int[,] eighth = { { 0, 0, 4 }, { 0, 7, 4 }, { 1, 1, 3 }, { 2, 2, 3 }, { 3, 3, 3 }, { 4, 4, 3 }, { 7, 7, 3 },
            { 1, 5, 2 }, { 5, 5, 2 }, { 0, 3, 1 }, { 2, 6, 1 }, { 3, 7, 1 }, { 6, 6, 1 } };
        for (int i = 0; i < eighth.GetLength(0); i++)
            board.MirrorSet(eighth[i, 0], eighth[i, 1], board.usedSquares[eighth[i, 2]]);

        foreach (BoardSquareInfo cell in board.squares)
            cell.usageIndex = board.usedSquares.FindIndex(u => u.type == cell.type && u.multiplier == cell.multiplier);
        return board;
    }
}
