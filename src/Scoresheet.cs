/*
 * Runs a two-player scoresheet with numbered rows of rack, move, score and total fields for each
 * side, final-score and event fields, notes, and a grid of letter tiles that can be dimmed by
 * clicking. AssignObjects finds the named GUI objects and pulls their input fields from fixed rect
 * positions. StartCall builds the lists, the tile grid and the button handlers, and StartupCall
 * lays out the rows. Rows are held in three parallel lists (left, right and number boxes) that
 * share one index. SyncRows fills those lists up to NUMBER_ROWS from existing entries, then from
 * the pools, then from new instances, and repositions everything. DeleteRow moves a row's three
 * objects into the pools and resyncs, so the rows below move up and are renumbered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class Scoresheet : App
{
	[Header("Scoresheet")]

	//*** player data ***
	GUIObject leftPlayer;
	GUIObject rightPlayer;
	GUIObject leftNameBox;
	GUIObject rightNameBox;
	GUIObject leftFinalBox;
	GUIObject rightFinalBox;
	TMP_InputField leftNameInput;
	TMP_InputField rightNameInput;
	TMP_InputField leftFinalExtra;
	TMP_InputField leftFinalPenalty;
	TMP_InputField leftFinalTotal;
	TMP_InputField rightFinalExtra;
	TMP_InputField rightFinalPenalty;
	TMP_InputField rightFinalTotal;
	GUIObject deleteRowButton;

	//*** info ***
	GUIObject settingsButton;
	GUIObject nestButton;
	GUIObject clearButton;
	GUIObject judgeButton;
	GUIObject switchButton;
	GUIObject infoBox;
	GUIObject notesBox;
	TMP_InputField tourneyInput;
	TMP_InputField roundInput;
	TMP_InputField dateInput;
	TMP_InputField notesInput;

	//*** moves ***
	GUIObject combinedScroll;
	RectTransform combinedScrollContent;
	RectTransform leftBoxesParent;
	RectTransform rightBoxesParent;
	RectTransform numberBoxesParent;
	GUIObject moveBoxPrefab;
	GUIObject moveBoxAddLeft;
	GUIObject moveBoxAddRight;
	GUIObject numberBoxPrefab;
	GUIObject numberBoxAdd;
	List<ScoresheetRowBox> leftBoxes;
	List<ScoresheetRowBox> rightBoxes;
	List<GUIObject> numberBoxes;
	List<ScoresheetRowBox> moveBoxPool;
	List<GUIObject> numberBoxPool;
	float moveBoxHeight;
	/// <summary>
	/// Target row count: 20 at start, changed by AddRow and DeleteRow. After SyncRows, each of the
	/// three row lists has this many entries.
	/// </summary>
	int NUMBER_ROWS;

	//*** tile tracker ***
	Tilebag tilebag;
	GUIObject tileTracker;
	GUIObject tilePrefab;
	List<GUIObject> tiles;
	int TILE_TRACKER_COLUMNS;
	Vector2 tileSize;
	Vector2 tileTrackerSize;

	bool deletionActive;

	public override void StartCall(WordCrow wc)
	{
		base.StartCall(wc);
		tilebag = Utility.EnglishTilebag();
		// Row height comes from the move box prefab and drives every vertical position and the
		// scroll height.
		moveBoxHeight = moveBoxPrefab.rects[0].sizeDelta.y;

		// The prefabs are hidden scene objects that are cloned for each row.
		moveBoxPrefab.Active(false);
		numberBoxPrefab.Active(false);
		// The right-side add box is a copy of the left one, made here rather than found by name;
		// its click handler is added below like the others.
		GameObject temp = Instantiate(moveBoxAddLeft.gameObject, rightBoxesParent);
		moveBoxAddRight = temp.GetComponent<GUIObject>();

		tileSize = tilePrefab.rects[0].sizeDelta;
		// Columns are the whole tiles that fit across the tracker; a 400-wide tracker with 40-wide
		// tiles gives 10 columns.
		TILE_TRACKER_COLUMNS = Mathf.FloorToInt(tileTracker.rects[0].rect.size.x / tileSize.x);
		tilePrefab.Active(false);

		NUMBER_ROWS = 20;

		leftBoxes = new List<ScoresheetRowBox>();
		rightBoxes = new List<ScoresheetRowBox>();
		numberBoxes = new List<GUIObject>();
		moveBoxPool = new List<ScoresheetRowBox>();
		numberBoxPool = new List<GUIObject>();

		tiles = new List<GUIObject>();

		//subscribe to button events
		clearButton.buttons[0].onClick.AddListener(() =>
		{
			ClearScoresheet();
		});
		judgeButton.buttons[0].onClick.AddListener(() =>
		{
			wordCrow.OpenApp((int)App.APP.WORD_JUDGE, false, true);
		});
		deleteRowButton.buttons[0].onClick.AddListener(() =>
		{
			ToggleDeletion();
		});
		nestButton.buttons[0].onClick.AddListener(() =>
		{
			wordCrow.OpenApp((int)App.APP.MENU, true, false);
		});
		numberBoxAdd.buttons[0].onClick.AddListener(() =>
		{
			AddRow();
		});
		moveBoxAddLeft.buttons[0].onClick.AddListener(() =>
		{
			AddRow();
		});
		moveBoxAddRight.buttons[0].onClick.AddListener(() =>
		{
			AddRow();
		});

		SyncTileTracker();

		// While the vertical resizer is active, only the left player's side is shown;
		// SwitchScoresheets swaps the sides.
		if (verticalResizer.gameObject.activeSelf)
		{
			rightPlayer.Active(false);
			rightBoxesParent.gameObject.SetActive(false);
		}
	}

	public override void StartupCall()
	{
		base.StartupCall();
		SyncRows();
	}

	public void ClearScoresheet()
	{
		int i;
		// Relies on each row list holding at least NUMBER_ROWS entries, which SyncRows guarantees.
		for (i = 0; i < NUMBER_ROWS; i++)
		{
			leftBoxes[i].Clear();
			rightBoxes[i].Clear();
		}
		// Rebuilding the tracker also clears every tile's selection and dimming.
		SyncTileTracker();

		leftNameInput.text = "";
		rightNameInput.text = "";
		leftFinalExtra.text = "";
		leftFinalPenalty.text = "";
		leftFinalTotal.text = "";
		rightFinalExtra.text = "";
		rightFinalPenalty.text = "";
		rightFinalTotal.text = "";
		tourneyInput.text = "";
		dateInput.text = "";
		roundInput.text = "";
		notesInput.text = "";
	}

	public void AddRow()
	{
		// Delete mode is turned off before a row is added.
		DeletionActive(false);
		NUMBER_ROWS++;
		SyncRows();
	}

	public void SyncTileTracker()
	{
		//ensure the right amount of tiles, with the right letters

		int i, j;
		int tileIndex = 0;
		// Makes one tracker tile per unit of each tile kind's amount. Existing tiles are reused by
		// position, new ones are created with a handler bound to that position, and any leftover
		// tiles are hidden.
		for (i = 0; i < tilebag.tiles.Count; i++)
		{
			TileInfo t = tilebag.tiles[i];
			for (j = 0; j < t.amount; j++)
			{
				GameObject go;
				GUIObject tile;
				if (tileIndex < tiles.Count)
				{
					tile = tiles[tileIndex];
					go = tile.gameObject;
				}
				else
				{
					go = Instantiate(tilePrefab.gameObject, tileTracker.rects[1]);
					tile = go.GetComponent<GUIObject>();
					// A local copy gives each handler its own index; capturing tileIndex itself
					// would give every handler the counter's final value.
					int tileind = tileIndex;
					tile.buttons[0].onClick.AddListener(() =>
					{
						TileClicked(tileind);
					});
					tiles.Add(tile);
				}
				go.SetActive(true);
				tile.index = tileIndex;
				tile.SetTextAlpha(1);
				tile.selected = false;
				tile.texts[0].SetText(t.letters);
				// Tiles fill the grid row by row: with 10 columns, tile 23 goes to column 3 of row
				// 2, at (3 * width, -2 * height).
				tile.rects[0].anchoredPosition = new Vector2((tileIndex % TILE_TRACKER_COLUMNS) * tileSize.x, -(tileIndex / TILE_TRACKER_COLUMNS) * tileSize.y);
				tileIndex++;
			}
		}
		for (i = tileIndex; i < tiles.Count; i++)
		{
			tiles[i].Active(false);
		}
	}

	public void TileClicked(int ind)
	{
		GUIObject temp = tiles[ind];
		// A click toggles selection, and a selected tile's text is dimmed to a quarter of full
		// opacity.
		if (temp.selected)
		{
			temp.selected = false;
			temp.SetTextAlpha(1);
		}
		else
		{
			temp.selected = true;
			temp.SetTextAlpha(.25f);
		}
	}

	public void SyncRows()
	{
		int i;
		GameObject moveLeftObject;
		GameObject moveRightObject;
		GameObject indexObject;
		GUIObject moveLeftBox;
		GUIObject moveRightBox;
		ScoresheetRowBox leftScore;
		ScoresheetRowBox rightScore;
		GUIObject indexBox;
		float y;
		for (i = 0; i < NUMBER_ROWS; i++)
		{
			// Rows that already exist are only repositioned and renumbered below.
			if (i < leftBoxes.Count)
			{
				leftScore = leftBoxes[i];
				rightScore = rightBoxes[i];
				indexBox = numberBoxes[i];
				moveLeftBox = leftScore.box;
				moveRightBox = rightScore.box;
				moveLeftObject = moveLeftBox.gameObject;
				moveRightObject = moveRightBox.gameObject;
				indexObject = indexBox.gameObject;
			}
			else if (numberBoxPool.Count > 0)
			{
				int lastInd = numberBoxPool.Count - 1;
				indexBox = numberBoxPool[lastInd];
				numberBoxPool.RemoveAt(lastInd);
				// A reused number box takes the current delete-mode state for its delete button.
				indexBox.buttons[0].gameObject.SetActive(deletionActive);
				// DeleteRow adds left then right, so taking from the end gives right first; the
				// first pooled box taken becomes this row's right.
				lastInd = moveBoxPool.Count;
				rightScore = moveBoxPool[lastInd - 1];
				moveBoxPool.RemoveAt(lastInd - 1);
				lastInd--;
				leftScore = moveBoxPool[lastInd - 1];
				moveBoxPool.RemoveAt(lastInd - 1);
				moveLeftBox = leftScore.box;
				moveRightBox = rightScore.box;
				moveLeftObject = moveLeftBox.gameObject;
				moveRightObject = moveRightBox.gameObject;
				indexObject = indexBox.gameObject;
			}
			else
			{
				moveLeftObject = Instantiate(moveBoxPrefab.gameObject, leftBoxesParent);
				moveRightObject = Instantiate(moveBoxPrefab.gameObject, rightBoxesParent);
				indexObject = Instantiate(numberBoxPrefab.gameObject, numberBoxesParent);
				moveLeftBox = moveLeftObject.GetComponent<GUIObject>();
				moveRightBox = moveRightObject.GetComponent<GUIObject>();
				indexBox = indexObject.GetComponent<GUIObject>();
				leftScore = new ScoresheetRowBox(moveLeftBox, i);
				rightScore = new ScoresheetRowBox(moveRightBox, i);
				GUIObject temp = indexBox;
				// The handler reads the box's index when clicked, and SyncRows rewrites that
				// index, so a row shifted by an earlier deletion still deletes the right entry.
				indexBox.buttons[0].onClick.AddListener(() =>
				{
					DeleteRow(temp);
				});
				indexBox.buttons[0].gameObject.SetActive(false);
			}
			// Only new rows are appended, and all three lists grow together so they stay aligned.
			if (i >= leftBoxes.Count)
			{
				numberBoxes.Add(indexBox);
				leftBoxes.Add(leftScore);
				rightBoxes.Add(rightScore);
			}
			moveLeftObject.SetActive(true);
			indexObject.SetActive(true);
			moveRightObject.SetActive(true);
			indexBox.index = i;
			leftScore.index = i;
			rightScore.index = i;
			indexBox.texts[0].SetText((i + 1).ToString());

			// With a row height of 50, row 3 sits at y = -150 and the add controls at -200; after
			// the loop, the add controls end up one row below the last row.
			y = -i * moveBoxHeight;
			moveLeftBox.rects[0].anchoredPosition = new Vector2(0, y);
			moveRightBox.rects[0].anchoredPosition = new Vector2(0, y);
			indexBox.rects[0].anchoredPosition = new Vector2(0, y);
			y -= moveBoxHeight;
			moveBoxAddLeft.rects[0].anchoredPosition = new Vector2(0, y);
			moveBoxAddRight.rects[0].anchoredPosition = new Vector2(0, y);
			numberBoxAdd.rects[0].anchoredPosition = new Vector2(0, y);
		}
		Vector2 totalSize = combinedScrollContent.sizeDelta;
		// One extra row height leaves room for the add row, so 20 rows of height 50 give content
		// 1050 high.
		totalSize.y = (1 + NUMBER_ROWS) * moveBoxHeight;
		combinedScrollContent.sizeDelta = totalSize;
	}

	public void ToggleDeletion()
	{
		DeletionActive(!deletionActive);
	}

	/// <summary>
	/// Shows or hides the delete button on every number box and relabels the toggle button to
	/// match.
	/// </summary>
	public void DeletionActive(bool b)
	{
		deletionActive = b;
		int i;
		for (i = 0; i < numberBoxes.Count; i++)
		{
			numberBoxes[i].buttons[0].gameObject.SetActive(b);
		}
		if (b)
		{
			deleteRowButton.texts[0].SetText("Cancel");
		}
		else
		{
			deleteRowButton.texts[0].SetText("Delete\nRow");
		}
	}

	public void DeleteRow(GUIObject row)
	{
		DeleteRow(row.index);
	}

	public void DeleteRow(int ind)
	{
		// RemoveAt shifts every later row down one place in each list; the SyncRows call at the
		// end rewrites their indexes, numbers and positions.
		GUIObject box = numberBoxes[ind];
		box.Active(false);
		numberBoxes.RemoveAt(ind);
		numberBoxPool.Add(box);

		ScoresheetRowBox sBox = leftBoxes[ind];
		// Boxes are cleared before pooling so a reused row starts empty. One number box and two
		// move boxes are pooled per row, which is the pairing the pool branch of SyncRows takes
		// back.
		sBox.Clear();
		moveBoxPool.Add(sBox);
		sBox.box.Active(false);
		leftBoxes.RemoveAt(ind);

		sBox = rightBoxes[ind];
		sBox.Clear();
		moveBoxPool.Add(sBox);
		sBox.box.Active(false);
		rightBoxes.RemoveAt(ind);
		NUMBER_ROWS--;
		SyncRows();
	}

	public override void AssignObjects()
	{
		GUIObject ob;

		int i;
		for (i = 0; i < objects.Count; i++)
		{
			ob = objects[i];
			switch (ob.name)
			{
				case "LeftPlayer":
					leftPlayer = ob;
					break;
				case "RightPlayer":
					rightPlayer = ob;
					break;
				case "LeftName":
					leftNameBox = ob;
					leftNameInput = leftNameBox.rects[1].GetComponent<TMP_InputField>();
					break;
				case "RightName":
					rightNameBox = ob;
					rightNameInput = rightNameBox.rects[1].GetComponent<TMP_InputField>();
					break;
				case "LeftFinal":
					leftFinalBox = ob;
					leftFinalExtra = leftFinalBox.rects[1].GetComponent<TMP_InputField>();
					leftFinalPenalty = leftFinalBox.rects[2].GetComponent<TMP_InputField>();
					leftFinalTotal = leftFinalBox.rects[3].GetComponent<TMP_InputField>();
					break;
				case "RightFinal":
					rightFinalBox = ob;
					rightFinalExtra = rightFinalBox.rects[1].GetComponent<TMP_InputField>();
					rightFinalPenalty = rightFinalBox.rects[2].GetComponent<TMP_InputField>();
					rightFinalTotal = rightFinalBox.rects[3].GetComponent<TMP_InputField>();
					break;
				case "DeleteRowButton":
					deleteRowButton = ob;
					break;
				case "CombinedScroll":
					combinedScroll = ob;
					// Rect 1 is the scroll content; rects 2, 3 and 4 are the left, number and
					// right columns.
					combinedScrollContent = combinedScroll.rects[1];
					leftBoxesParent = combinedScroll.rects[2];
					numberBoxesParent = combinedScroll.rects[3];
					rightBoxesParent = combinedScroll.rects[4];
					break;
				case "MoveBox":
					moveBoxPrefab = ob;
					break;
				case "MoveBoxAdd":
					moveBoxAddLeft = ob;
					break;
				case "NumberBox":
					numberBoxPrefab = ob;
					break;
				case "NumberBoxAdd":
					numberBoxAdd = ob;
					break;
				case "TileTracker":
					tileTracker = ob;
					break;
				case "InfoBox":
					infoBox = ob;
					tourneyInput = infoBox.rects[1].GetComponent<TMP_InputField>();
					dateInput = infoBox.rects[2].GetComponent<TMP_InputField>();
					roundInput = infoBox.rects[3].GetComponent<TMP_InputField>();
					break;
				case "Notes":
					notesBox = ob;
					notesInput = notesBox.rects[1].GetComponent<TMP_InputField>();
					break;
				case "TilePrefab":
					tilePrefab = ob;
					break;
				case "SettingsButton":
					settingsButton = ob;
					break;
				case "ClearButton":
					clearButton = ob;
					break;
				case "JudgeButton":
					judgeButton = ob;
					break;
				case "NestButton":
					nestButton = ob;
					break;
				case "SwitchButton":
					switchButton = ob;
					switchButton.buttons[0].onClick.AddListener(() =>
					{
						SwitchScoresheets();
					});
					break;
			}
		}
	}

	public void SwitchScoresheets()
	{
		// Each player panel and column is flipped on its own, so when one side is shown and the
		// other hidden, the shown side swaps.
		leftPlayer.Active(!leftPlayer.gameObject.activeSelf);
		rightPlayer.Active(!rightPlayer.gameObject.activeSelf);
		bool b = leftBoxesParent.gameObject.activeSelf;
		leftBoxesParent.gameObject.SetActive(!b);
		b = rightBoxesParent.gameObject.activeSelf;
		rightBoxesParent.gameObject.SetActive(!b);
	}
}

/// <summary>
/// Wraps one side's row object and its four input fields, taken from rects 1 to 4. index tracks the
/// row's position in Scoresheet's lists.
/// </summary>
public class ScoresheetRowBox
{
	public TMP_InputField rackInput;
	public TMP_InputField moveInput;
	public TMP_InputField scoreInput;
	public TMP_InputField totalInput;
	public int index;
	public GUIObject box;

	public ScoresheetRowBox()
	{

	}

	public ScoresheetRowBox(GUIObject b, int ind)
	{
		box = b;
		index = ind;
		rackInput = b.rects[1].GetComponent<TMP_InputField>();
		moveInput = b.rects[2].GetComponent<TMP_InputField>();
		scoreInput = b.rects[3].GetComponent<TMP_InputField>();
		totalInput = b.rects[4].GetComponent<TMP_InputField>();
	}

	public void Clear()
	{
		rackInput.text = "";
		moveInput.text = "";
		scoreInput.text = "";
		totalInput.text = "";
	}
}
