/*
 * Drags tiles from racks or board squares and drops them onto empty squares. A drag starts in
 * TileDown, which reparents the tile under dragParent and saves its size, position and parent.
 * Each frame, Update makes the tile follow the pointer. On mouse release, Update places the tile
 * on the square under the pointer or restores the saved state. Only tiles owned by the player
 * whose turn it is can be dragged, and only while tileInteraction is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dragger : MonoBehaviour
{
    App app;

    [HideInInspector]
    public bool player1Turn;

    [HideInInspector]
    public bool tileInteraction;

    [HideInInspector]
    public RectTransform resizer;

    [HideInInspector]
    public RectTransform dragParent;

    [HideInInspector]
    public RectTransform board;

    [HideInInspector]
    public RectTransform p1Rack;

    [HideInInspector]
    public RectTransform p2Rack;

    [HideInInspector]
    public RectTransform tileBag;

    [HideInInspector]
    public DragTile dragging;

    [HideInInspector]
    public DragTile tileMouseover;

    [HideInInspector]
    public BoardSquare squareMouseover;

    [HideInInspector]
    public Transform dragPrevParent;

    [HideInInspector]
    public Vector2 tileSize;

    [HideInInspector]
    public Vector2 squareSize;

    [HideInInspector]
    public Vector2 rackTileSize, dragTileSize;

    [HideInInspector]
    public Vector2 dragPrevSize, dragPrevPosition;

    [HideInInspector]
    public List<DragTile> placedTiles;

    public void StartCall(App a)
    {
        app = a;

        placedTiles = new List<DragTile>();
    }

    /// <summary>
    /// A drag starts only if interaction is enabled, the tile belongs to the current player, it is
    /// on a rack or square, it is not glued, and no other drag is in progress.
    /// </summary>
    public void TileDown(DragTile tile)
    {
        if (tileInteraction)
        {
            if ((tile.player == 1 && player1Turn) || (tile.player == 2 && !player1Turn))
            {
                if (tile.rack != null || tile.square != null)
                {
                    if (!tile.glued)
                    {
                        if (dragging == null)
                        {
                            dragging = tile;
                            // Stops the dragged tile from catching raycasts so that pointer-enter
                            // events reach the squares beneath it and update squareMouseover.
                            dragging.image.raycastTarget = false;
                            // Saved so that a drop away from a valid square can put the tile back
                            // exactly as it was.
                            dragPrevSize = tile.rect.sizeDelta;
                            dragPrevPosition = tile.rect.anchoredPosition;
                            dragPrevParent = tile.rect.parent;
                            dragging.rect.SetParent(dragParent, true);
                            dragging.rect.sizeDelta = dragTileSize;
                        }
                    }
                }
            }
        }
    }

    public void SquareEnter(BoardSquare sq)
    {
        squareMouseover = sq;
        Debug.Log(squareMouseover.x.ToString() + "," + squareMouseover.y.ToString());
    }

    public void TileEnter(DragTile tile)
    {
        if (dragging != null)
            tileMouseover = tile;
    }

    private void Update()
    {
        if (dragging != null)
        {
            Vector2 mpos = Input.mousePosition;
            // Moves the tile by subtracting half of dragTileSize from the mouse screen position.
            dragging.rect.anchoredPosition = new Vector2(mpos.x, mpos.y) - dragTileSize / 2f;

            if (Input.GetMouseButtonUp(0))
            {
                bool placed = false;
                if (squareMouseover != null)
                {
                    // squareMouseover can refer to a square the pointer has already left, so the
                    // square's own mouseOver flag and emptiness are checked before the drop.
                    if (squareMouseover.mouseOver && squareMouseover.tile == null)
                    {
                        // Moving a tile from one square to another frees the square it left.
                        if (dragging.square != null)
                        {
                            dragging.square.tile = null;
                            dragging.square = null;
                        }
                        dragging.rect.SetParent(squareMouseover.rect, false);
                        dragging.rect.sizeDelta = tileSize;
                        dragging.rect.anchoredPosition = Vector2.zero;
                        placedTiles.Add(dragging);
                        placed = true;
                        squareMouseover.tile = dragging;
                        dragging.square = squareMouseover;

                    }
                    // Cleared after every release, whether or not the drop succeeded, so a stale
                    // square cannot receive the next drop.
                    squareMouseover = null;
                }
                if (!placed)
                {
                    dragging.rect.sizeDelta = dragPrevSize;
                    dragging.rect.SetParent(dragPrevParent, false);
                    dragging.rect.anchoredPosition = dragPrevPosition;
                }

                // Raycasts are restored on every release so that the tile can be clicked again.
                dragging.image.raycastTarget = true;
                dragging = null;
            }
        }
    }
}
