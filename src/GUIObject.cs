/*
 * A general UI element with arrays of rects, images, texts and buttons, plus index, grid and size
 * fields for its owner's use. Its methods show or hide it and set alpha on its texts, images, or
 * both.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GUIObject : MonoBehaviour
{
    public RectTransform[] rects;
    public Image[] images;
    public TextMeshProUGUI[] texts;
    public Button[] buttons;

    [HideInInspector]
    public int index;

    [HideInInspector]
    public int x,y;

    [HideInInspector]
    public float height, width;

    [HideInInspector]
    public bool selected;

    /// <summary>
    /// Sets the whole GameObject active or inactive, so its children and buttons show or hide with
    /// it.
    /// </summary>
    public void Active(bool b)
    {
        gameObject.SetActive(b);
    }

    /// <summary>
    /// Changes only alpha, keeping each text's and image's RGB; it does both what SetTextAlpha and
    /// SetImageAlpha do.
    /// </summary>
    public void SetAlpha(float a)
    {
        Color c;
        for (int i = 0; i < texts.Length; i++)
        {
            c = texts[i].color;
            c.a = a;
            texts[i].color = c;
        }

        for (int i = 0; i < images.Length; i++)
        {
            c = images[i].color;
            c.a = a;
            images[i].color = c;
        }
    }

    public void SetTextAlpha(float a)
    {
        Color c;
        for (int i = 0; i < texts.Length; i++)
        {
            c = texts[i].color;
            c.a = a;
            texts[i].color = c;
        }
    }

    public void SetImageAlpha(float a)
    {
        Color c;
        for (int i = 0; i < images.Length; i++)
        {
            c = images[i].color;
            c.a = a;
            images[i].color = c;
        }
    }
}
