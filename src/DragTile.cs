/*
 * A letter tile that can sit on a rack or a board square and be dragged. It stores its letter,
 * score, owning player and current square or rack, and sends pointer-down and pointer-enter events
 * to its App. The Set overloads update both the stored values and the displayed text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class DragTile : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    App app;

    public RectTransform rect;
    public Image image;
    public TextMeshProUGUI letterText, numberText;

    [HideInInspector]
    public bool mouseOver, glued, selected;

    [HideInInspector]
    public string letter;

    [HideInInspector]
    public string code;

    [HideInInspector]
    public int score;

    [HideInInspector]
    public int index, player;

    [HideInInspector]
    public BoardSquare square;

    [HideInInspector]
    public RectTransform rack;

    public void StartCall(App a)
    {
        app = a;
    }

    public void Set(string l, int sc)
    {
        letter = l;
        score = sc;
        letterText.SetText(letter);
        // Any negative score hides the number, so a tile can show a letter alone.
        if (sc >= 0)
            numberText.SetText(score.ToString());
        else
            numberText.SetText("");
    }

    public void Set(char l, int sc)
    {
        letter = l.ToString();
        score = sc;
        letterText.SetText(letter);
        if (sc >= 0)
            numberText.SetText(score.ToString());
        else
            numberText.SetText("");
    }

    /// <summary>
    /// The overloads without a score store -1, which leaves the number text blank.
    /// </summary>
    public void Set(string l)
    {
        letter = l;
        score = -1;
        letterText.SetText(letter);
        numberText.SetText("");
    }

    public void Set(char l)
    {
        letter = l.ToString();
        score = -1;
        letterText.SetText(letter);
        numberText.SetText("");
    }

    /// <summary>
    /// Changes only the alpha of the background, letter and number, keeping each one's RGB.
    /// </summary>
    public void SetAlpha(float a)
    {
        Color c;
        c = image.color;
        c.a = a;
        image.color = c;

        c = letterText.color;
        c.a = a;
        letterText.color = c;

        c = numberText.color;
        c.a = a;
        numberText.color = c;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A tile whose App was never set ignores clicks.
        if (app != null)
            app.TileDown(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseOver = true;

        if (app != null)
            app.TileEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseOver = false;
    }
}
