/*
 * A clickable result cell on a ResultSlip that shows either a W, L or D letter on a status colour
 * or one of two sprite and colour pairs. Clicks go to the owning ResultSlip. StartCall resets the
 * cell, ToggleWLD picks letter or icon display, and ToggleDeletion swaps the result group for a
 * delete icon. winStatus holds ResultSlip's WIN, DRAW or LOSS code.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResultBannerBox : MonoBehaviour {
    private ResultSlip parent;
    public RectTransform mainRect;
    public GameObject resultParent;
    public RectTransform metricRect;
    public RectTransform resultRect;
    public RectTransform extraRect;
    public TMP_InputField metricInput, extraInput;
    public TextMeshProUGUI resultText;
    public Image resultIcon, resultBG, deleteIcon;
    public Button button;
    private Sprite leftSprite, rightSprite;
    private Color leftColor, rightColor;
    [HideInInspector]
    public bool wldMode, deletionActive, usingLeft;
    [HideInInspector]
    public int winStatus, boxIndex;

    public void StartCall(ResultSlip rs) {
        // The parent check attaches the click listener once, so calling StartCall again to reset a
        // reused box adds no second listener.
        if(parent == null) {
            parent = rs;
            button.onClick.AddListener(() => {
                parent.ButtonClicked(this);
            });
        }
        ClearFields();
        ToggleWLD(true);
        Win();
    }

    public void ClearFields() {
        metricInput.text = "";
        extraInput.text = "";
    }

    public void ToggleWLD() {
        ToggleWLD(!wldMode);
    }

    public void ToggleWLD(bool b) {
        wldMode = b;
        resultText.gameObject.SetActive(wldMode);
        resultIcon.gameObject.SetActive(!wldMode);
        // Leaving letter mode selects the left icon and its colour, which replaces the status
        // colour; returning calls Win, so the status resets to W.
        if(b)
            Win();
        else
            ToggleIcon(true);
    }

    public void ToggleDeletion() {
        ToggleDeletion(!deletionActive);
    }

    public void ToggleDeletion(bool b) {
        deletionActive = b;
        resultParent.SetActive(!b);
        deleteIcon.gameObject.SetActive(b);
    }

    public void ToggleIcon() {
        ToggleIcon(!usingLeft);
    }

    public void ToggleIcon(bool b) {
        usingLeft = b;
        if(usingLeft) {
            resultIcon.sprite = leftSprite;
            resultBG.color = leftColor;
        } else {
            resultIcon.sprite = rightSprite;
            resultBG.color = rightColor;
        }
    }

    public void ToggleWinStatus() {
        // Cycles W to D to L and back to W; any other value also goes to W.
        if(winStatus == ResultSlip.WIN)
            Draw();
        else if(winStatus == ResultSlip.DRAW)
            Loss();
        else
            Win();
    }

    public void SetStatus(int status) {
        winStatus = status;
        SyncStatus();
    }

    public void SyncStatus() {
        // Any code other than WIN or DRAW is shown, and stored, as a loss.
        if(winStatus == ResultSlip.WIN)
            Win();
        else if(winStatus == ResultSlip.DRAW)
            Draw();
        else
            Loss();
    }

    public void Win() {
        winStatus = ResultSlip.WIN;
        resultBG.color = ResultSlip.WIN_COLOR;
        resultText.SetText("W");
    }

    public void Loss() {
        winStatus = ResultSlip.LOSS;
        resultBG.color = ResultSlip.LOSS_COLOR;
        resultText.SetText("L");
    }

    public void Draw() {
        winStatus = ResultSlip.DRAW;
        resultBG.color = ResultSlip.DRAW_COLOR;
        resultText.SetText("D");
    }

    /// <summary>
    /// Call this before icon mode is used; until then the sprites are null and the colours are the
    /// default transparent black.
    /// </summary>
    public void SetLeftRight(Sprite leftSpr, Sprite rightSpr, Color leftCol, Color rightCol) {
        leftSprite = leftSpr;
        rightSprite = rightSpr;
        leftColor = leftCol;
        rightColor = rightCol;
    }
}
