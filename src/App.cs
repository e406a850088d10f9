public class App : UnityEngine.MonoBehaviour {
  // The ids that WordCrow.OpenApp takes.
  public enum APP { QUIZZER = 0, DB_MANAGER, LISTBOX, SCORESHEET, LOST_SLOTS, CHESSWORDS, TILEBAG_EDITOR, WORD_JUDGE = 7, DICTIONARY, CLOCK, MENU = 10, BOARD_EDITOR, RESULT_SLIP, CROSSWORD, CAWPAIR }

  /*
  * APP
  * This is the main app class. Any one thing the user does on the app counts as an "app", and this is the script that handles all of that.
  * The app also assigns all of the app's respective objects to directly script using the GUIObject script to store all of its Unity components, and assigns all of that to the actual GUIObject that is called.
  */

  // The rect transforms of the two possible resizers.
  public UnityEngine.RectTransform horizontalResizer;
  public UnityEngine.RectTransform verticalResizer;

  // objects that need to be turned on when the app is created
  public UnityEngine.GameObject[] activateOnStart;

  protected UnityEngine.RectTransform mainRect;
  protected UnityEngine.Transform initialLayer; // the layer that the app starts on.
  protected System.Collections.Generic.List<GUIObject> objects; // List of GUIObjects used by the app
  protected WordCrow wordCrow;

  protected UnityEngine.RectTransform resizer; // the current resizer that this app should use

  // called when this app is created by the WordCrow class
  public virtual void StartCall(WordCrow wc)
  {
    wordCrow = wc;

    objects = new System.Collections.Generic.List<GUIObject>();
    mainRect = this.GetComponent<UnityEngine.RectTransform>();
    initialLayer = mainRect.parent;

    // hardcoded active objects
    for (int i = 0; i < activateOnStart.Length; i++)
    {
      activateOnStart[i].SetActive(true);
    }

    // the app must be set up based on whichever aspect ratio the phone is on (landscape or portrait).
    if (UnityEngine.Screen.width > UnityEngine.Screen.height)
    {
      horizontalResizer.gameObject.SetActive(true);
      verticalResizer.gameObject.SetActive(false);

      // the app assigns all of the GUIObjects that it uses from the appropriate resizer on its startup.
      objects.AddRange(horizontalResizer.GetComponentsInChildren<GUIObject>());

      resizer = horizontalResizer;
    }else
    {
      horizontalResizer.gameObject.SetActive(false);
      verticalResizer.gameObject.SetActive(true);

      // the app assigns all of the GUIObjects that it uses from the appropriate resizer on its startup.
      objects.AddRange(verticalResizer.GetComponentsInChildren<GUIObject>());

      resizer = verticalResizer;
    }

    Utility.ResizeBG(resizer, true);

    // Runs last, because subclasses read the objects list filled above and the resizer chosen
    // here.
    AssignObjects();
  }

  // Forces the app to return to its original layer.
  // During this step, the app becomes a child of that layer as well.
  public void ReturnToLayer()
  {
    mainRect.SetParent(initialLayer);
    mainRect.anchoredPosition = UnityEngine.Vector2.zero;
  }

  // Forces the app to move to a coded layer.
  // This is used for popups and such to enable multiple layers.
  public void MoveToLayer(UnityEngine.Transform layer)
  {
    mainRect.SetParent(layer);
    mainRect.anchoredPosition = UnityEngine.Vector2.zero;
  }

  // called when the app should begin. used for animations.
  public virtual void StartupCall()
  {
    this.gameObject.SetActive(true);
  }
  // called when the app should end. used for animations.
  public virtual void ShutdownCall()
  {
    this.gameObject.SetActive(false);

    // Hiding also sends the app back to its starting parent, undoing any MoveToLayer.
    ReturnToLayer();
  }

  public void Active(bool b)
  {
    this.gameObject.SetActive(b);
  }

  // OnClick functions to assign to their respective things as needed.
  public virtual void Back()
  {}
  public virtual void ButtonClicked(int ind)
  {}
  /// <summary>
  /// A nonempty code is ignored here; subclasses that use codes must override this overload.
  /// </summary>
  public virtual void ButtonClicked(int ind, string code)
  {
    if (code.Length <= 0)
    {
      ButtonClicked(ind);
    }
  }
  public virtual void ButtonClicked(string str)
  {}
  public virtual void ColorChanged(UnityEngine.Color col, UnityEngine.Color texCol)
  {}
  public virtual void TileDown(DragTile tile)
  {}
  public virtual void TileEnter(DragTile tile)
  {}
  // This is called by each square to the current app whenever it is pressed and/or hovered.
  public virtual void SquareDown(BoardSquare sq)
  {}
  public virtual void SquareEnter(BoardSquare sq)
  {}

  // This is called when the app starts. This function should assign all the GUIObjects in the objects List to their respective GUIObjects.
  public virtual void AssignObjects()
  {}

  public virtual void SummonPopup(string text)
  {
    wordCrow.SummonPopup(text);
  }

  public virtual void UpdateProgressDialog(string statusText, float perc, string title = "Generating Database...")
  {
    wordCrow.UpdateProgressDialog(statusText, perc, title);
  }

  /// <summary>
  /// These three names all do the same thing, so any can be bound to a button.
  /// </summary>
  public void HideProgressDialog()
  {
    RemoveDBProgress();
  }

  public void CloseProgressDialog()
  {
    RemoveDBProgress();
  }

  public void DismissProgressDialog()
  {
    RemoveDBProgress();
  }

  public virtual void RemoveDBProgress()
  {
    wordCrow.RemoveDBProgress();
  }
}
