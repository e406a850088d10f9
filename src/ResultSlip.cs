/*
 * Keeps a horizontal strip of result banners. Each banner is a ResultBannerBox made from a prefab
 * or reused from a pool of removed ones. AssignObjects finds the named GUI objects and wires their
 * buttons, and StartCall creates the lists and sets up the strip if the add button was found.
 * Adding, deleting and the win/loss switch each change the list or a shared flag and push the
 * change to the boxes in the list. SyncBoxes then recomputes each box's slot, index and deletion
 * state, places the add and delete buttons after them, and resizes the banner content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResultSlip : App
{
	/// <summary>
	/// Colours are 0-255 RGB values scaled to 0-1; WIN_COLOR, for example, is (100, 150, 50).
	/// </summary>
	public static Color WIN_COLOR = new Color(100.0f / 255.0f, 150.0f / 255.0f, 50.0f / 255.0f);
	public static Color LOSS_COLOR = new Color(150.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f);
	public static Color DRAW_COLOR = new Color(200.0f / 255.0f, 200.0f / 255.0f, 50.0f / 255.0f);

	[Header("ResultSlip")]
	public GameObject resultBannerBoxPrefab;

	private GUIObject bannerView;

	private GUIObject backButton;
	private GUIObject settingsButton;
	private GUIObject wldButton;
	private GUIObject hideButton;
	private GUIObject swapButton;
	
	private GUIObject addButton;
	private GUIObject deleteButton;


	private GUIObject leftBox;
	private GUIObject rightBox;

	/// <summary>
	/// True shows boxes in win/loss mode; every box added later is given the current value.
	/// </summary>
	private bool viewMode_WinLose;

	List<ResultBannerBox> boxes;
	/// <summary>
	/// Removed boxes wait here, inactive, and AddBox reuses them before instantiating the prefab.
	/// </summary>
	List<ResultBannerBox> pool;
	bool deletionActive;

	/// <summary>
	/// Every box, the add button and the delete button sit at whole multiples of this width.
	/// </summary>
	float boxWidth;

	public const int LOSS = -1;
	public const int DRAW = 0;
	public const int WIN = 1;

	public override void StartCall(WordCrow wc)
	{
		base.StartCall(wc);
		boxes = new List<ResultBannerBox>();
		pool = new List<ResultBannerBox>();

		if (addButton != null)
		{
			deletionActive = false;
			// Width comes from the add button, so a banner and the add slot take the same space.
			boxWidth = addButton.rects[0].sizeDelta.x;
			deleteButton.Active(false);
			viewMode_WinLose = true;
		}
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
				case "BackButton":
					backButton = ob;
					backButton.buttons[0].onClick.AddListener(() =>
					{
						ShutdownCall();
					});
					break;
				case "SettingsButton":
					settingsButton = ob;
					break;
				case "WLDButton":
					wldButton = ob;
					wldButton.buttons[0].onClick.AddListener(() =>
					{
						ToggleWLD();
					});
					break;
				case "SwapButton":
					swapButton = ob;
					break;
				case "HideButton":
					hideButton = ob;
					break;
				case "ResultBannerAddBox":
					addButton = ob;
					addButton.buttons[0].onClick.AddListener(() =>
					{
						AddBox();
					});
					break;
				case "ResultBannerMinusBox":
					deleteButton = ob;
					deleteButton.buttons[0].onClick.AddListener(() =>
					{
						ToggleDeletion();
					});
					break;
				case "LeftBox":
					leftBox = ob;
					break;
				case "RightBox":
					rightBox = ob;
					break;
				case "BannerView":
					bannerView = ob;
					break;
			}
		}
	}

	public void AddBox()
	{
		// Adding ends delete mode; the SyncBoxes call below pushes the off state to every box.
		deletionActive = false;
		GameObject newObject;
		ResultBannerBox newBox;
		// Reuses the oldest pooled box first; only newly made boxes get the left/right look copied
		// here.
		if (pool.Count > 0)
		{
			newBox = pool[0];
			pool.RemoveAt(0);
			newObject = newBox.gameObject;
		}
		else
		{
			newObject = Instantiate(resultBannerBoxPrefab, bannerView.rects[1]);
			newBox = newObject.GetComponent<ResultBannerBox>();
			SyncLeftRight(newBox);
		}
		boxes.Add(newBox);
		newObject.SetActive(true);
		// StartCall runs on reused boxes too, and the current view mode is applied after it.
		newBox.StartCall(this);
		newBox.ToggleWLD(viewMode_WinLose);
		SyncBoxes();
	}

	/// <summary>
	/// Lays the banners out left to right in list order, with the add and delete boxes after them.
	/// </summary>
	public void SyncBoxes()
	{
		// With width 100 and three boxes, the boxes sit at 0, 100 and 200, add at 300, delete at
		// 400, and the content is (3 + 2) * 100 = 500 wide. With none, add sits at 0, delete is
		// hidden and the content is 100 wide.
		int i;
		for (i = 0; i < boxes.Count; i++)
		{
			boxes[i].ToggleDeletion(deletionActive);
			boxes[i].mainRect.anchoredPosition = new Vector2(boxWidth * i, 0);
			// boxIndex is rewritten each sync, so it matches list order after any removal.
			boxes[i].boxIndex = i;
		}
		addButton.rects[0].anchoredPosition = new Vector2(boxWidth * i, 0);
		i++;
		deleteButton.rects[0].anchoredPosition = new Vector2(boxWidth * i, 0);
		i = boxes.Count;
		if (i == 0)
		{
			deleteButton.Active(false);
			i = 1;
		}
		else
		{
			deleteButton.Active(true);
			i += 2;
		}
		Vector2 temp = bannerView.rects[1].sizeDelta;
		temp.x = i * boxWidth;
		bannerView.rects[1].sizeDelta = temp;
	}

	public void SyncLeftRight(ResultBannerBox box)
	{
		// Image 1 of LeftBox and RightBox supplies the sprites, and image 0 supplies the colours.
		Sprite leftSprite = leftBox.images[1].sprite;
		Sprite rightSprite = rightBox.images[1].sprite;
		Color startColor = leftBox.images[0].color;
		Color endColor = rightBox.images[0].color;
		
		box.SetLeftRight(leftSprite, rightSprite, startColor, endColor);
	}

	public void ToggleDeletion()
	{
		deletionActive = !deletionActive;
		foreach (var box in boxes)
		{
			box.ToggleDeletion(deletionActive);
		}
	}

	public void ToggleWLD()
	{
		viewMode_WinLose = !viewMode_WinLose;
		foreach (var box in boxes)
		{
			// Each box in the list gets the left/right look copied again before its mode is
			// switched; pooled boxes are not updated here.
			SyncLeftRight(box);
			box.ToggleWLD(viewMode_WinLose);
		}
	}

	/// <summary>
	/// In delete mode a click removes the banner into the pool and the rest close up; otherwise, in
	/// win/loss mode it cycles the result, and else it changes the icon.
	/// </summary>
	public void ButtonClicked(ResultBannerBox box)
	{
		// Delete mode stays on after a removal, so several banners can be removed in a row;
		// SyncBoxes re-indexes the rest and closes the gap.
		if (deletionActive)
		{
			boxes.Remove(box);
			pool.Add(box);
			box.gameObject.SetActive(false);
			SyncBoxes();
		}
		else if (box.wldMode)
		{
			box.ToggleWinStatus();
		}
		else
		{
			box.ToggleIcon();
		}
	}
}
