/// <summary>
/// What a board square does; the order is that of BoardEditor.TypeString.
/// </summary>
public enum BoardSquareType
{
    Plain, MultiplyLetter, MultiplyWord, Void, Addition
}
