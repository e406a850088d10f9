/*
 * Base class with no-op handlers for button, tile and square events, which subclasses such as
 * ColorPicker override to receive only the events they need.
 */
using UnityEngine;

public class EventReceiver : MonoBehaviour
{
    public virtual void ButtonClicked(int ind)
    {
    }

    public virtual void ButtonClicked(int ind, string code)
    {
        // Passes the click to the index-only overload only when code is empty.
        if (code.Length <= 0)
            ButtonClicked(ind);
    }

    public virtual void ButtonClicked(string str)
    {
    }

    public virtual void TileDown(DragTile tile)
    {
    }

    public virtual void TileEnter(DragTile tile)
    {
    }

    public virtual void SquareDown(BoardSquare sq)
    {
    }

    public virtual void SquareEnter(BoardSquare sq)
    {
    }
}
