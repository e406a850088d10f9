/*
 * A board or slider square that records whether the pointer is over it and passes pointer-down and
 * pointer-enter events to an App, an EventReceiver, or both, whichever its StartCall overloads
 * have set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class BoardSquare : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    App app;
    EventReceiver receiver;

    public RectTransform rect;
    public Image image, icon, highlight;
    public TextMeshProUGUI text;

    [HideInInspector]
    public BoardSquareInfo info;

    [HideInInspector]
    public bool mouseOver;

    [HideInInspector]
    public int index;

    [HideInInspector]
    public int x, y;

    [HideInInspector]
    public DragTile tile;

    public void StartCall(App a)
    {
        app = a;
    }

    /// <summary>
    /// Sets only the receiver and leaves any App from another overload in place, so one square can
    /// notify both.
    /// </summary>
    public void StartCall(EventReceiver er)
    {
        receiver = er;
    }

    public void StartCall(App a, int xind, int yind)
    {
        app = a;
        x = xind;
        y = yind;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (app != null)
            app.SquareDown(this);

        if (receiver != null)
            receiver.SquareDown(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Dragger reads this flag on mouse release to check that the pointer is still over the
        // square before it drops a tile here.
        mouseOver = true;

        if (app != null)
            app.SquareEnter(this);

        if (receiver != null)
            receiver.SquareEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseOver = false;
    }
}
