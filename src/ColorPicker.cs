/*
 * A three-slider RGB color picker that keeps slider positions, number fields, a hex field and the
 * hex field's background color in step. Slider positions run from 0 to 1, one per channel. Drags,
 * number edits and hex edits all change the positions or the swatch color, update the other
 * controls, and end in ColorChanged, which passes the color and a black or white text color to the
 * parent App. StartCall must run first because it allocates the position arrays and wires the
 * knobs and fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ColorPicker : EventReceiver
{
    App parent;

    public RectTransform mainRect;
    public RectTransform[] sliders;
    public RectTransform[] sliderAreae;
    public BoardSquare[] knobs;

    public TMP_InputField[] inputs;
    public TMP_InputField colorHexInput;
    public TextMeshProUGUI colorHexText;

    /// <summary>
    /// Per-channel arrays indexed by RED, GREEN and BLUE: the normalized position and the knob's
    /// leftmost and rightmost anchored x.
    /// </summary>
    float[] sliderPositions, minPositions, maxPositions;
    float sliderPosGrabPoint;
    Vector2 mposGrabPoint;

    public const int RED = 0;
    public const int GREEN = 1;
    public const int BLUE = 2;
    public const int NUM_KNOBS = 3;
    const float SENSITIVITY = 2f;

    /// <summary>
    /// Index of the knob being dragged, or -1 while no drag is active.
    /// </summary>
    int knobGrabbed = -1;

    public void StartCall(App a)
    {
        parent = a;
        sliderPositions = new float[NUM_KNOBS];
        minPositions = new float[NUM_KNOBS];
        maxPositions = new float[NUM_KNOBS];

        for (int i = 0; i < NUM_KNOBS; i++)
        {
            knobs[i].StartCall(this);
            knobs[i].index = i;
            // Half the knob width keeps the knob inside its slider area; with a 20-wide knob and a
            // 200-wide area, x runs from 10 to 190.
            minPositions[i] = knobs[i].rect.sizeDelta.x / 2;
            maxPositions[i] = sliderAreae[i].rect.size.x - minPositions[i];
            knobs[i].rect.anchoredPosition = new Vector2(minPositions[i], 0f);
            sliderPositions[i] = 0;

            inputs[i].text = "0";
            // Editing any one field re-reads all three, so InputEdited does not need to know which
            // field changed.
            inputs[i].onEndEdit.AddListener(delegate { InputEdited(); });
        }

        UpdateColor();

        colorHexInput.onEndEdit.AddListener(delegate { HexEdited(); });
    }

    public void InputEdited()
    {
        for (int i = 0; i < NUM_KNOBS; i++)
        {
            string num_s = inputs[i].text;
            if (num_s.Length > 0)
            {
                // Text that isn't a number, values outside 0 to 1 and empty text revert to the
                // current position.
                float f;
                if (float.TryParse(num_s, out f) && f >= 0 && f <= 1f)
                {
                    sliderPositions[i] = f;
                    UpdateKnob(i);
                }
                else
                {
                    inputs[i].text = sliderPositions[i].ToString();
                }
            }
            else
            {
                inputs[i].text = sliderPositions[i].ToString();
            }
        }
        // Runs after every field is checked, so the color always reflects the accepted or reverted
        // positions.
        UpdateColor();
    }

    public void UpdateKnob(int ind)
    {
        inputs[ind].text = sliderPositions[ind].ToString();
        // Maps the 0 to 1 position linearly onto the knob's range; with a range of 10 to 190,
        // position 0.5 gives 10 + 180 × 0.5 = 100.
        knobs[ind].rect.anchoredPosition = new Vector2(minPositions[ind] + (maxPositions[ind] - minPositions[ind]) * sliderPositions[ind], 0f);
    }

    public void UpdateColor()
    {
        SetColor(new Color(sliderPositions[RED], sliderPositions[GREEN], sliderPositions[BLUE]));
    }

    public Color GetColor()
    {
        return colorHexInput.image.color;
    }

    public Color GetTextColor()
    {
        return colorHexText.color;
    }

    /// <summary>
    /// Text over the swatch is black when luminance exceeds 0.5 and white otherwise, so it
    /// contrasts with the fill.
    /// </summary>
    public void SetColor(Color c)
    {
        colorHexInput.image.color = c;
        colorHexInput.text = ColorUtility.ToHtmlStringRGB(colorHexInput.image.color);
        if (Utility.Luminance(colorHexInput.image.color) > 0.5f)
            colorHexText.color = Color.black;
        else
            colorHexText.color = Color.white;
        ColorChanged();
    }

    /// <summary>
    /// Works in the opposite direction to UpdateColor: it moves the sliders to match the swatch
    /// color instead of coloring the swatch from the sliders.
    /// </summary>
    public void SyncColor()
    {
        Color c = colorHexInput.image.color;
        sliderPositions[RED] = c.r;
        sliderPositions[GREEN] = c.g;
        sliderPositions[BLUE] = c.b;
        UpdateKnob(RED);
        UpdateKnob(GREEN);
        UpdateKnob(BLUE);
        ColorChanged();
    }

    public void ColorChanged()
    {
        if (parent != null)
            parent.ColorChanged(colorHexInput.image.color, colorHexText.color);
    }

    public void HexEdited()
    {
        Color c;
        // On a failed parse the field is rewritten from the current swatch color, so bad hex text
        // is discarded.
        if (Utility.HexToColor(colorHexInput.text, out c))
        {
            colorHexInput.image.color = c;
            if (Utility.Luminance(colorHexInput.image.color) > 0.5f)
                colorHexText.color = Color.black;
            else
                colorHexText.color = Color.white;
            SyncColor();
        }
        else
        {
            colorHexInput.text = ColorUtility.ToHtmlStringRGB(colorHexInput.image.color);
        }
    }

    /// <summary>
    /// Records the starting slider position and mouse position; LateUpdate measures the drag
    /// relative to both.
    /// </summary>
    public override void SquareDown(BoardSquare sq)
    {
        knobGrabbed = sq.index;
        sliderPosGrabPoint = sliderPositions[knobGrabbed];
        mposGrabPoint = Input.mousePosition;
    }

    private void LateUpdate()
    {
        if (knobGrabbed > -1)
        {
            Vector2 mpos = Input.mousePosition;
            // Movement is scaled by screen width, so with SENSITIVITY 2, dragging 250 px on a 1000
            // px wide screen adds 2 × 250 / 1000 = 0.5.
            float dx = SENSITIVITY * (mpos.x - mposGrabPoint.x) / Screen.width;
            sliderPositions[knobGrabbed] = Mathf.Clamp01(dx + sliderPosGrabPoint);
            UpdateKnob(knobGrabbed);

            // The release frame still applies the final position before the grab ends.
            if (Input.GetMouseButtonUp(0))
                knobGrabbed = -1;

            UpdateColor();
        }
    }
}
