/// <summary>
/// Edits a board layout and the square kinds it uses, and keeps named copies as text files in a
/// Boards folder under the app's persistent data path. StartCall runs the base setup, which calls
/// AssignObjects to bind GUI pieces by object name, then wires the buttons, builds the type buttons
/// and scans the saved files. Edits go to activeBoard, and SyncBoard and SyncSquares redraw its
/// cells and square kinds from pooled objects. SyncSaveFiles redraws the save list and stamps each
/// Board with its position. savedBoards and savedBoardNames are parallel lists, so one index finds
/// both.
/// </summary>
public class BoardEditor : App {
  public override void StartCall(WordCrow wc)
  {
    // This must run first. It fills objects from the active resizer and calls AssignObjects, so
    // every GUI field used below is bound, or left null, before this method reads it.
    base.StartCall(wc);

    boardSquarePrefab = wordCrow.squarePrefab;

    // Board setup
    saveFolder = UnityEngine.Application.persistentDataPath + "/Boards/";
    // CreateDirectory does nothing if the folder already exists, so SyncSaveFiles below can always
    // list it.
    System.IO.Directory.CreateDirectory(saveFolder);
    activeBoard = new Board();
    squarePool = new System.Collections.Generic.List<BoardSquare>();
    savedBoards = new System.Collections.Generic.List<Board>();
    savedBoardNames = new System.Collections.Generic.List<string>();
    savefileBoxes = new System.Collections.Generic.List<GUIObject>();
    usedSquareBoxes = new System.Collections.Generic.List<GUIObject>();

    // Some objects are only for each resizer variant.
    if (squareAddBox != null)
    {
      // The board view is split into 15 equal square cells across its width, so a 600-wide view
      // gives 40 by 40 cells.
      squareSize.x = boardView.rects[0].rect.size.x / 15;
      squareSize.y = squareSize.x;

      squareAddBoxSize = squareAddBox.rects[0].sizeDelta;
      float fullWidth = squareSelectView.rects[0].rect.size.x;
      // Fits a whole number of add boxes across the selection view, then widens each box so the
      // row fills it exactly. With a 500-wide view and 120-wide boxes, 4 columns fit and each box
      // becomes 125 by 125.
      squareAddBoxColumns = UnityEngine.Mathf.FloorToInt(fullWidth / squareAddBoxSize.x);
      if (squareAddBoxSize.x * squareAddBoxColumns != fullWidth)
      {
        float newBoxWidth = fullWidth / squareAddBoxColumns;
        squareAddBoxSize = new UnityEngine.Vector2(newBoxWidth, newBoxWidth);
        squareAddBox.rects[0].sizeDelta = squareAddBoxSize;
      }

      savefileBoxHeight = savefileBoxPrefab.rects[0].sizeDelta.y;
      savefileBoxPrefab.Active(false);

      // The add box opens the square manager. Back closes the app through ShutdownCall, which also
      // returns it to its first layer.
      saveButton.buttons[0].onClick.AddListener(delegate{SaveBoard();});
      managerButton.buttons[0].onClick.AddListener(delegate{OpenManager(true);});
      backButton.buttons[0].onClick.AddListener(delegate{ShutdownCall();});
      clearButton.buttons[0].onClick.AddListener(delegate{ClearBoard();});
      defaultButton.buttons[0].onClick.AddListener(delegate{OpenDefaultMenu(true);});
      squareAddBox.buttons[0].onClick.AddListener(delegate{OpenSquareManager(true);});
      squareBack.onClick.AddListener(delegate{OpenSquareManager(false);});
      squareAdd.onClick.AddListener(delegate{AddSquare();});
      squareDelete.onClick.AddListener(delegate{DeleteSquare();});

      defaultMenu.Active(false);
      managerScreen.Active(false);
      squareManager.Active(false);
      squareDelete.gameObject.SetActive(false);

      // This needs saveFolder and the board lists created above.
      SyncSaveFiles();

      // TypeString has five cases, and typeButtons is indexed by the square type cast to int, so
      // this count has to cover every type value passed to TypeButtonClicked.
      NUM_SQUARE_TYPES = 5;
      typeButtons = new GUIObject[NUM_SQUARE_TYPES];
      SyncTypes();
    }
  }

  /// <summary>
  /// Creates one button per square type, stacked downward by the prefab height, so the third sits
  /// at minus two heights. It then selects the first type so typeSelected is set before AddSquare
  /// reads it.
  /// </summary>
  public void SyncTypes()
  {
    UnityEngine.GameObject newObj;
    for (int i = 0; i < NUM_SQUARE_TYPES; i++)
    {
      // create the boxes
      newObj = UnityEngine.GameObject.Instantiate(squareTypePrefab.gameObject, squareTypeContent);
      typeButtons[i] = newObj.GetComponent<GUIObject>();
      typeButtons[i].index = i;
      // This is a per-iteration copy of i. Capturing i itself would give every listener the loop's
      // final value.
      int index = i;
      typeButtons[i].buttons[0].onClick.AddListener(delegate{TypeButtonClicked(index);});
      typeButtons[i].images[0].color = UnityEngine.Color.white;
      typeButtons[i].rects[0].anchoredPosition = new UnityEngine.Vector2(0, -squareTypeHeight * i);
      typeButtons[i].texts[0].SetText(TypeString(i));

      newObj.SetActive(true);
    }

    TypeButtonClicked(0);
  }

  public string TypeString(int ind)
  {
    // The button index is cast straight to the enum, so button order follows the enum's numeric
    // values.
    return TypeString((BoardSquareType)ind);
  }

  public string TypeString(BoardSquareType type)
  {
    switch (type)
    {
      case BoardSquareType.Plain:
        return "Plain";
      case BoardSquareType.MultiplyLetter:
        return "X Letter";
      case BoardSquareType.MultiplyWord:
        return "X Word";
      case BoardSquareType.Void:
        return "Void";
      case BoardSquareType.Addition:
        return "Bonus";
      default:
        // Values with no case get an empty label.
        return "";
    }
  }

  public void TypeButtonClicked(int ind)
  {
    TypeButtonClicked((BoardSquareType)ind);
  }

  /// <summary>
  /// Moves the green highlight to the chosen type and shows only the inputs that type uses:
  /// multiplier and bonus for both multiply types, bonus alone for Addition, and none for the rest.
  /// </summary>
  public void TypeButtonClicked(BoardSquareType type)
  {
    if (typeSelected != null)
    {
      typeSelected.images[0].color = UnityEngine.Color.white;
    }
    typeSelected = typeButtons[(int)type];
    typeSelected.images[0].color = UnityEngine.Color.green;

    squareMult.Active(false);
    squareBonus.Active(false);
    switch (type)
    {
      case BoardSquareType.MultiplyLetter:
      case BoardSquareType.MultiplyWord:
        squareMult.Active(true);
        squareBonus.Active(true);
        break;
      case BoardSquareType.Addition:
        squareBonus.Active(true);
        break;
    }
  }

  public void ClearBoard()
  {
    if (activeBoard != null)
    {
      activeBoard.Clear();
      SyncBoard();
    }
  }

  public void AddSquare()
  {
    // The new kind is always appended, even when a kind is selected and its values are loaded into
    // the fields.
    squareAdditionSelected = null;

    BoardSquareInfo info = new BoardSquareInfo();

    // grab all data from fields
    info.type = (BoardSquareType)(typeSelected.index);
    string tmp = squareBonusInput.text;
    // The type comes from the highlighted type button, whose index equals the enum value it was
    // built for.
    int tmpNum;
    // An empty field, or text that is not a number, gives bonus 0 and multiplier 1.
    if (tmp.Length > 0)
      tmpNum = int.TryParse(tmp, out tmpNum) ? tmpNum : 0;
    else
      tmpNum = 0;
    info.bonus = tmpNum;

    // Text such as "-2" still parses, so negative numbers pass through as they are.
    tmp = squareMultInput.text;
    if (tmp.Length > 0)
      tmpNum = int.TryParse(tmp, out tmpNum) ? tmpNum : 1;
    else
      tmpNum = 1;
    info.multiplier = tmpNum;

    info.text = squareTextInput.text;
    info.color = colorPicker.GetColor();

    // add square to the board.
    activeBoard.usedSquares.Add(info);

    // update list.
    SyncSquares();
  }

  /// <summary>
  /// Cells name their usage by index, so those after the deleted one move down with it; cells of the
  /// deleted one take the first.
  /// </summary>
  public void DeleteSquare()
  {
    if (squareAdditionSelected != null)
    {
      // For example, removing kind 2 turns cells using kinds 0, 2, 3 and 5 into 0, 0, 2 and 4.
      // Every cell keeps pointing at the same kind, or at the first one.
      int removed = squareAdditionSelected.index;
      activeBoard.usedSquares.RemoveAt(removed);
      // A board without a cell grid only loses the list entry.
      if (activeBoard.squares != null)
      {
        foreach (BoardSquareInfo cell in activeBoard.squares)
        {
          if (cell.usageIndex > removed)
            cell.usageIndex--;
          else if (cell.usageIndex == removed)
            cell.usageIndex = 0;
        }
      }
      // Redrawing also clears the selection and hides the delete button, because the positions
      // after the removed kind have shifted.
      SyncSquares();
    }
  }

  /// <summary>
  /// Shows one box per square kind in a single row. Boxes in usedSquareBoxes are reused, and more
  /// are created only when the list outgrows them. Each box keeps the listener for its own
  /// position, so box i reports kind i.
  /// </summary>
  public void SyncSquares()
  {
    GUIObject temp;

    var list = activeBoard.usedSquares;
    int listSize = list.Count;

    for (int i = 0; i < listSize; i++)
    {
      var info = list[i];
      // create prefab copies
      if (i < usedSquareBoxes.Count)
      {
        temp = usedSquareBoxes[i];
      }else
      {
        temp = UnityEngine.GameObject.Instantiate(usedSquarePrefab.gameObject, squareParent.rects[0]).GetComponent<GUIObject>();
        usedSquareBoxes.Add(temp);
        int index = i;
        temp.buttons[0].onClick.AddListener(delegate{UsedSquareClicked(index);});
      }
      temp.Active(true);
      temp.rects[0].anchoredPosition = new UnityEngine.Vector2(i * usedSquarePrefabSize.x, 0);
      // images[1] shows the kind's color. images[0] is the selection highlight, which is reset to
      // white here.
      temp.images[1].color = info.color;
      temp.images[0].color = UnityEngine.Color.white;
      temp.texts[0].text = info.text;
      temp.index = i;
    }

    // Spare boxes left over from a longer earlier list are hidden, not destroyed.
    for (int i = listSize; i < usedSquareBoxes.Count; i++)
    {
      usedSquareBoxes[i].Active(false);
    }

    // Both possible parents of the row get its full width, so either scroll view covers every box.
    // For example, 6 kinds of 50-wide boxes give a width of 300.
    UnityEngine.Vector2 usedSize = squareSelectView.rects[1].sizeDelta;
    usedSize.x = listSize * usedSquarePrefabSize.x;
    squareSelectView.rects[1].sizeDelta = usedSize;

    usedSize = squareManagerContent.sizeDelta;
    usedSize.x = listSize * usedSquarePrefabSize.x;
    squareManagerContent.sizeDelta = usedSize;

    squareDelete.gameObject.SetActive(false);
    squareAdditionSelected = null;
  }

  /// <summary>
  /// Highlights the box, shows the delete button, and loads that kind's color, numbers, text and
  /// type into the editors. From there AddSquare can use them as the base for a new kind.
  /// </summary>
  public void UsedSquareClicked(int ind)
  {
    // deselect previous
    if (squareAdditionSelected != null)
    {
      squareAdditionSelected.images[0].color = UnityEngine.Color.white;
    }
    squareAdditionSelected = usedSquareBoxes[ind];
    squareAdditionSelected.images[0].color = UnityEngine.Color.green;
    squareDelete.gameObject.SetActive(true);

    // The box index set in SyncSquares matches the kind's position in usedSquares.
    var info = activeBoard.usedSquares[squareAdditionSelected.index];
    colorPicker.SetColor(info.color);
    colorPicker.SyncColor();

    squareBonusInput.text = info.bonus.ToString();
    squareMultInput.text = info.multiplier.ToString();
    squareTextInput.text = info.text;
    TypeButtonClicked(info.type);
  }

  /// <summary>
  /// The one row of boxes is reparented between the square manager and the selection view, so both
  /// screens show the same boxes without making copies.
  /// </summary>
  public void OpenSquareManager(bool b)
  {
    squareManager.Active(b);
    if (b)
    {
      squareParent.rects[0].SetParent(squareManagerContent);
      squareParent.rects[0].anchoredPosition = UnityEngine.Vector2.zero;
    }else
    {
      squareParent.rects[0].SetParent(squareSelectView.rects[1]);
      squareParent.rects[0].anchoredPosition = UnityEngine.Vector2.zero;
    }
  }

  public void OpenManager(bool b)
  {
    managerScreen.Active(b);
  }

  public void OpenDefaultMenu(bool b)
  {
    defaultMenu.Active(b);
    if (b)
    {
      // create default buttons
      if (defaultButtons == null)
      {
        defaultButtons = new GUIObject[DEFAULTS.Length];
        for (int i = 0; i < DEFAULTS.Length; i++)
        {
          GUIObject temp = UnityEngine.GameObject.Instantiate(defaultButtonPrefab.gameObject, defaultMenu.rects[1]).GetComponent<GUIObject>();
          defaultButtons[i] = temp;
          temp.Active(true);
          temp.index = i;
          // Lays the buttons out in a grid with as many columns as whole buttons fit across. A
          // 300-wide area with 100-wide buttons gives 3 columns, so button 4 lands in column 1,
          // row 1, at (100, button height).
          temp.rects[0].anchoredPosition = new UnityEngine.Vector2((i % (int)(defaultMenu.rects[1].rect.width / defaultButtonSize.x)) * defaultButtonSize.x, (i / (int)(defaultMenu.rects[1].rect.width / defaultButtonSize.x)) * defaultButtonSize.y);
          int index = i;
          // The "D" code routes the click to the default-selection branch of ButtonClicked.
          temp.buttons[0].onClick.AddListener(delegate{ButtonClicked(index, "D");});
          temp.texts[0].SetText(DEFAULTS[i]);
        }
      }
    }
  }

  public void SyncBoard(Board b)
  {
    activeBoard = b;
    SyncBoard();
  }

  /// <summary>
  /// Places one pooled BoardSquare per cell, with x as the outer loop and y as the inner one. Cell
  /// (x, y) therefore uses pool entry x * height + y and sits at (x, y) times the cell size, and
  /// that view is linked into the cell's data.
  /// </summary>
  public void SyncBoard()
  {
    int boardSize = activeBoard.width * activeBoard.height;
    int i = 0;

    for (int x = 0; x < activeBoard.width; x++)
    {
      for (int y = 0; y < activeBoard.height; y++)
      {
        BoardSquare temp;
        UnityEngine.GameObject tempObject;
        if (i < squarePool.Count)
        {
          temp = squarePool[i];
          tempObject = temp.gameObject;
        }else
        {
          tempObject = UnityEngine.GameObject.Instantiate(boardSquarePrefab, boardView.rects[1]);
          temp = tempObject.GetComponent<BoardSquare>();
          squarePool.Add(temp);
        }
        tempObject.SetActive(true);
        temp.rect.sizeDelta = squareSize;
        temp.rect.anchoredPosition = new UnityEngine.Vector2(squareSize.x * x, squareSize.y * y);
        activeBoard.squares[x,y].square = temp;

        i++;
      }
    }

    // Pool entries past the board's cell count are hidden. Shrinking a 15 by 15 board to 11 by 11
    // hides 104 of the 225 entries.
    for (int j = boardSize; j < squarePool.Count; j++)
    {
      squarePool[j].gameObject.SetActive(false);
    }

    // The content rect is sized to the whole grid so the view can scroll over it.
    boardView.rects[1].sizeDelta = new UnityEngine.Vector2(activeBoard.width * squareSize.x, activeBoard.height * squareSize.y);
  }

  public void SaveBoard()
  {
    SaveBoard(filenameInput.text);
  }

  public void SaveBoard(string filename)
  {
    // An empty name does nothing. Otherwise the file is written, replacing any file with that
    // name, before the in-memory list is updated.
    if (filename.Length > 0)
    {
      string filepath = saveFolder + filename + ".txt";
      string[] saveStrings = activeBoard.SaveStringsArray();

      System.IO.File.WriteAllLines(filepath, saveStrings);

      int foundIndex = savedBoardNames.IndexOf(filename);
      if (foundIndex >= 0)
      {
        // If the name belongs to another saved entry, the current layout is copied into that entry
        // and it becomes the active board, so later edits and saves go to it. If it is the active
        // board's own entry, nothing more is needed.
        if (foundIndex != activeBoard.index)
        {
          savedBoards[foundIndex].Overwrite(activeBoard);
          activeBoard = savedBoards[foundIndex];
        }
      }else
      {
        // A new name gets its own Board, so the entry shows that name.
        Board saved = new Board(filename);
        saved.Overwrite(activeBoard);
        activeBoard = saved;
        savedBoardNames.Add(filename);
        savedBoards.Add(activeBoard);
      }
      SummonPopup("Saved Board!");
      // Redraws the list and stamps each saved Board with its position, which the index check
      // above relies on.
      SyncSaveFiles();
    }
  }

  /// <summary>
  /// Deletes the saved board named in the file name field, its file and its entry.
  /// </summary>
  public void DeleteBoard()
  {
    string filename = filenameInput.text;
    // Only names already in the list are deleted. Both parallel lists are cut at the same index so
    // they stay aligned.
    int foundIndex = savedBoardNames.IndexOf(filename);
    if (foundIndex >= 0)
    {
      System.IO.File.Delete(saveFolder + filename + ".txt");
      savedBoardNames.RemoveAt(foundIndex);
      savedBoards.RemoveAt(foundIndex);
      SyncSaveFiles();
    }
  }

  public void LoadBoard()
  {
    LoadBoard(filenameInput.text);
  }

  public void LoadBoard(string filename)
  {
    // The name must be non-empty and its file must exist; otherwise nothing changes.
    if (filename.Length > 0)
    {
      string filepath = saveFolder + filename + ".txt";
      if (System.IO.File.Exists(filepath))
      {
        Board b;

        int foundIndex = savedBoardNames.IndexOf(filename);
        // A known entry is cleared and refilled in place, keeping its Board object and position.
        // An unknown one is appended with the file's last write time as its date.
        if (foundIndex >= 0)
        {
          b = savedBoards[foundIndex];
          b.Clear();
        }
        else
        {
          b = new Board(filename, System.IO.File.GetLastWriteTime(filepath));
          savedBoards.Add(b);
          savedBoardNames.Add(filename);
        }

        string[] loadStrings = System.IO.File.ReadAllLines(filepath);
        b.LoadStrings(loadStrings);

        // The loaded board replaces the active one, its cells and kinds are redrawn, and the
        // manager screen closes.
        activeBoard = b;
        SyncBoard();
        SyncSquares();

        managerScreen.Active(false);
      }
    }
  }

  public void LoadDefault()
  {
    if (defaultSelected != null)
    {
      // The selected button's index equals its position in DEFAULTS, and that name is passed to
      // Utility.GenerateBoard.
      activeBoard = Utility.GenerateBoard(DEFAULTS[defaultSelected.index]);
      SyncBoard();
      SyncSquares();
      defaultMenu.Active(false);
    }
  }

  /// <summary>
  /// Adds any .txt file in saveFolder that is not yet listed and refreshes the dates of listed
  /// ones. Entries whose files are gone stay listed. It then lays out one row per saved board,
  /// downward by the row height, reusing rows where it can.
  /// </summary>
  public void SyncSaveFiles()
  {
    var filepaths = System.IO.Directory.GetFiles(saveFolder, "*.txt");

    for (int i = 0; i < filepaths.Length; i++)
    {
      var name = System.IO.Path.GetFileNameWithoutExtension(filepaths[i]);
      int foundIndex = savedBoardNames.IndexOf(name);
      if (foundIndex < 0)
      {
        savedBoards.Add(new Board(name, System.IO.File.GetLastWriteTime(filepaths[i])));
        savedBoardNames.Add(name);
      }else
      {
        savedBoards[foundIndex].date = System.IO.File.GetLastWriteTime(filepaths[i]);
      }
    }

    for (int i = 0; i < savedBoards.Count; i++)
    {
      GUIObject temp;
      UnityEngine.GameObject tempObject;
      if (i < savefileBoxes.Count)
      {
        temp = savefileBoxes[i];
        tempObject = temp.gameObject;
      }else
      {
        tempObject = UnityEngine.GameObject.Instantiate(savefileBoxPrefab.gameObject, managerScreen.rects[1]);
        temp = tempObject.GetComponent<GUIObject>();
        savefileBoxes.Add(temp);
        int index = i;
        temp.buttons[0].onClick.AddListener(delegate {ButtonClicked(index, "S");});
      }
      temp.index = i;

      // SaveBoard compares a found entry against this index.
      savedBoards[i].index = i;

      // update names and dates
      tempObject.SetActive(true);
      temp.texts[0].SetText(savedBoards[i].name);
      temp.texts[1].SetText(savedBoards[i].date.ToString());

      // images[0] is the selection marker. Every marker is hidden here, which is why
      // savefileSelected is cleared at the end.
      temp.images[0].gameObject.SetActive(false); // deselect this box

      temp.rects[0].anchoredPosition = new UnityEngine.Vector2(0, -savefileBoxHeight * i);
    }

    for (int i = savedBoards.Count; i < savefileBoxes.Count; i++)
    {
      savefileBoxes[i].Active(false);
    }

    savefileSelected = null;
  }

  public override void ButtonClicked(int ind, string code)
  {
    // The first character of code picks the list: "D" for the default-board buttons, anything else
    // for save rows. Clicking the item that is already selected changes nothing.
    if (code[0] == 'D') // default selection
    {
      if (defaultSelected != null)
      {
        if (defaultSelected.index != ind)
        {
          defaultSelected.images[0].color = UnityEngine.Color.white;
          defaultSelected = defaultButtons[ind];
          defaultSelected.images[0].color = UnityEngine.Color.green;
        }
      }else
      {
        defaultSelected = defaultButtons[ind];
        defaultSelected.images[0].color = UnityEngine.Color.green;
      }
    }else // save file selected
    {
      if (savefileSelected != null)
      {
        if (savefileSelected.index != ind)
        {
          savefileSelected.images[0].gameObject.SetActive(false);
          savefileSelected = savefileBoxes[ind];
          savefileSelected.images[0].gameObject.SetActive(true);
        }
      }else
      {
        savefileSelected = savefileBoxes[ind];
        savefileSelected.images[0].gameObject.SetActive(true);
      }

      if (savefileSelected != null)
      {
        // Picking a save row copies its name into both filename fields, so Save, Load and Delete
        // act on that board.
        filenameInput.text = savedBoardNames[savefileSelected.index];
        managerFilenameInput.text = filenameInput.text;
      }
    }
  }

  /// <summary>
  /// Matches each GUIObject by its GameObject name. Unknown names are skipped, and a repeated name
  /// keeps the last match. A missing name leaves its field null, which is why StartCall checks
  /// squareAddBox.
  /// </summary>
  public override void AssignObjects()
  {
    // Find all GUIObject array indices based on name.
    for (int i = 0; i < objects.Count; i++)
    {
      var obj = objects[i];

      switch (obj.name)
      {
        case "Manager":
          managerButton = obj;
          break;

        case "SquareAddBox":
          squareAddBox = obj;
          break;

        case "Save":
          saveButton = obj;
          break;

        case "Back":
          backButton = obj;
          break;

        case "Clear":
          clearButton = obj;
          break;

        case "Default":
          defaultButton = obj;
          break;

        case "FilenameInput":
          filenameInput = obj.GetComponent<TMPro.TMP_InputField>();
          break;

        case "ManagerScreen":
          managerScreen = obj;
          managerScreen.Active(false);
          // rects[2] holds the manager's filename field. Buttons 0 to 3 close the screen, delete,
          // load and save.
          managerFilenameInput = managerScreen.rects[2].GetComponent<TMPro.TMP_InputField>();

          managerScreen.buttons[0].onClick.AddListener(delegate{OpenManager(false);});
          managerScreen.buttons[1].onClick.AddListener(delegate{DeleteBoard();});
          managerScreen.buttons[2].onClick.AddListener(delegate{LoadBoard();});
          managerScreen.buttons[3].onClick.AddListener(delegate{SaveBoard();});

          break;

        case "DefaultMenu":
          defaultMenu = obj;
          defaultMenu.buttons[0].onClick.AddListener(delegate{OpenDefaultMenu(false);});
          defaultMenu.buttons[1].onClick.AddListener(delegate{LoadDefault();});
          break;

        case "DefaultPrefab":
          defaultButtonPrefab = obj;
          defaultButtonSize = defaultButtonPrefab.rects[0].sizeDelta;
          // Templates are hidden when they are assigned, so only their copies are ever shown.
          defaultButtonPrefab.Active(false);
          break;

        case "BoardSaveBar":
          savefileBoxPrefab = obj;
          break;

        case "SquareSelectionBox":
          squareSelectView = obj;
          break;

        case "OptionsBox":
          optionsBox = obj;
          break;

        case "Board":
          boardView = obj;
          boardContent = obj.rects[1];
          boardSquareParent = obj.rects[2];
          boardTileParent = obj.rects[3];
          break;

        case "SquareAddition":
          squareAddition = obj;
          squareTypeContent = obj.rects[1];
          colorPicker = obj.rects[2].GetComponent<ColorPicker>();

          colorPicker.StartCall(this); // tell the color picker to create its children
          break;

        case "SquareTypePrefab":
          squareTypePrefab = obj;
          squareTypeHeight = squareTypePrefab.rects[0].sizeDelta.y;
          squareTypePrefab.Active(false);
          break;

        case "SquareManager":
          squareManager = obj;
          squareManagerContent = obj.rects[1];

          squareBack = obj.buttons[0];
          squareDelete = obj.buttons[1];
          squareAdd = obj.buttons[2];
          break;

        case "SquareMult":
          squareMult = obj;
          squareMultInput = obj.rects[1].GetComponent<TMPro.TMP_InputField>();
          break;

        case "SquareBonus":
          squareBonus = obj;
          squareBonusInput = obj.rects[1].GetComponent<TMPro.TMP_InputField>();
          break;

        case "SquareText":
          squareText = obj;
          squareTextInput = obj.rects[1].GetComponent<TMPro.TMP_InputField>();
          break;

        case "SquarePrefab":
          usedSquarePrefab = obj;
          usedSquarePrefabSize = usedSquarePrefab.rects[0].sizeDelta;
          usedSquarePrefab.Active(false);
          break;

        case "SquareParent":
          squareParent = obj;
          break;
      }
    }
  }

  /// <summary>
  /// Parallel to savedBoardNames: the same index gives a board's name and the board itself.
  /// </summary>
  private System.Collections.Generic.List<Board> savedBoards;
  /// <summary>
  /// Reusable cell views. SyncBoard shows the first width * height of them and hides the rest.
  /// </summary>
  private System.Collections.Generic.List<BoardSquare> squarePool;
  private System.Collections.Generic.List<string> savedBoardNames;
  private System.Collections.Generic.List<GUIObject> savefileBoxes;
  /// <summary>
  /// The board that all edits, redraws and saves act on.
  /// </summary>
  private Board activeBoard;

  // Main editor GUI
  private static string[] DEFAULTS = new string[] {"Standard"};
  private GUIObject boardView;
  private UnityEngine.RectTransform boardContent;
  private UnityEngine.RectTransform boardTileParent;
  private UnityEngine.RectTransform boardSquareParent;
  private GUIObject squareSelectView;
  private GUIObject squareAddBox;
  private GUIObject optionsBox;
  private GUIObject saveButton;
  private GUIObject backButton;
  private GUIObject managerButton;
  private GUIObject clearButton;
  private GUIObject defaultButton;
  private GUIObject managerScreen;
  private TMPro.TMP_InputField filenameInput;
  private TMPro.TMP_InputField managerFilenameInput;

  /// <summary>
  /// The add box size after StartCall widens it to fill the row, and how many of these boxes fit
  /// across.
  /// </summary>
  private UnityEngine.Vector2 squareAddBoxSize;
  private int squareAddBoxColumns;

  // Manager Screen
  private GUIObject savefileBoxPrefab;
  private float savefileBoxHeight;
  private GUIObject savefileSelected;

  // Default Menu
  private GUIObject defaultMenu;
  private GUIObject defaultButtonPrefab;
  private GUIObject[] defaultButtons;

  // Square Creation GUI
  private GUIObject[] typeButtons;
  private UnityEngine.Vector2 defaultButtonSize;
  private GUIObject defaultSelected;

  string saveFolder;
  UnityEngine.GameObject boardSquarePrefab;
  /// <summary>
  /// The cell size, set once in StartCall from the board view width.
  /// </summary>
  UnityEngine.Vector2 squareSize;

  // SquareManager (HEADER)
  [UnityEngine.Header("SquareManager")]
  private GUIObject squareManager;

  private UnityEngine.RectTransform squareManagerContent;
  private GUIObject squareAddition;
  private GUIObject usedSquarePrefab;

  private GUIObject squareTypePrefab;
  private UnityEngine.RectTransform squareTypeContent;

  private GUIObject squareBonus;
  private GUIObject squareMult;
  private GUIObject squareText;

  private TMPro.TMP_InputField squareBonusInput;
  private TMPro.TMP_InputField squareMultInput;
  private TMPro.TMP_InputField squareTextInput;

  private ColorPicker colorPicker;

  private UnityEngine.UI.Button squareBack;
  private UnityEngine.UI.Button squareDelete;
  private UnityEngine.UI.Button squareAdd;

  float squareTypeHeight;
  UnityEngine.Vector2 usedSquarePrefabSize;

  /// <summary>
  /// The selected square kind box, or null. DeleteSquare needs it set.
  /// </summary>
  GUIObject squareAdditionSelected;
  GUIObject typeSelected;
  GUIObject squareParent;

  /// <summary>
  /// Pool of square kind boxes, where box i shows usedSquares[i].
  /// </summary>
  System.Collections.Generic.List<GUIObject> usedSquareBoxes;
  /// <summary>
  /// The number of type buttons, set in StartCall before SyncTypes runs.
  /// </summary>
  int NUM_SQUARE_TYPES;
}
