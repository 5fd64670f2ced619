/*
 * Tests single UI components on hand-built GameObjects in a reset engine, without booting the
 * game. Each test builds a small hierarchy, adds the component under test, then steps or runs the
 * engine and checks positions, sizes, callbacks or tap results. Every tapped object gets a
 * BoxCollider so Engine.Tap can hit it by path. Child is the helper that parents a new object
 * under another.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class NguiTests
{
	public NguiTests()
	{
		Engine.Reset();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void TappingAMissionCellCallsItsHandlerWithTheCellAndPlaysTheSelectSound()
	{
		// Instantiates the SoundControl prefab so a SoundManager exists to play the select clip.
		Object.Instantiate(Resources.Load("Prefabs/SoundControl"));
		GameObject grid = new GameObject("Grid");
		GameObject cell = Child(grid, "Mission");
		cell.AddComponent<BoxCollider>();
		UIScrollSubView subView = cell.AddComponent<UIScrollSubView>();
		List<Transform> clicked = new List<Transform>();
		// The handler records the transform it receives, which must be the cell itself.
		subView.onClick += t => clicked.Add(t);

		Assert.True(Engine.Tap("Grid/Mission"));

		Assert.Equal(new[] { cell.transform }, clicked);
		AudioSource source = Object.FindObjectOfType<SoundManager>().GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		Assert.Same(DHSound.Instance.button_click_selectlevel, source.clip);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TouchInputReportsATapAtTheTouchedPointAsClickedPressedThenReleased()
	{
		GameObject pad = new GameObject("TouchPad");
		// The pad sits at (300, 200); the tap must report Clicked, Pressed and Released in that
		// order, each at that point.
		pad.transform.position = new Vector3(300f, 200f, 0f);
		pad.AddComponent<BoxCollider>();
		TouchInput input = pad.AddComponent<TouchInput>();
		List<string> seen = new List<string>();
		input.touchAction = (type, pos) => seen.Add(type + " " + pos.x + "," + pos.y);

		Engine.Tap("TouchPad");

		Assert.Equal(new[] { "Clicked 300,200", "Pressed 300,200", "Released 300,200" }, seen);
	}

	[Fact]
	public void EnergyBarSpacesItsUnitsEvenlyAcrossItsWidthAQuarterOfTheHeightDown()
	{
		GameObject unit = new GameObject("Unit");
		unit.AddComponent<UISprite>().spriteName = "energy";
		// The unit template is kept inactive; the bar ends up with ten children.
		unit.SetActive(false);
		GameObject bar = new GameObject("EnergyBar");
		UIWidget widget = bar.AddComponent<UIWidget>();
		// Spacing is 500 / 10 = 50, so x runs -225, -175 … 225: unit 4 sits at -225 + 4 × 50 =
		// -25. y is -40 / 4 = -10.
		widget.SetDimensions(500, 40);
		EnergyBar energy = bar.AddComponent<EnergyBar>();
		energy.EnergyUnit = unit;

		Engine.Step(1f / 30f);

		Assert.Equal(10, bar.transform.childCount);
		Assert.Equal(new Vector3(-225f, -10f, 0f), bar.transform.GetChild(0).localPosition);
		Assert.Equal(new Vector3(-25f, -10f, 0f), bar.transform.GetChild(4).localPosition);
		Assert.Equal(new Vector3(225f, -10f, 0f), bar.transform.GetChild(9).localPosition);
	}

	[Fact]
	public void IndicatorInitResizesTheFrameAndReanchorsItsFourCorners()
	{
		GameObject frame = new GameObject("Indicator");
		// The frame stays inactive while the four corner anchors are added, and is activated only
		// once UIIndicator is on it too.
		frame.SetActive(false);
		frame.AddComponent<UIWidget>().SetDimensions(100, 100);
		UIAnchor.Side[] sides = { UIAnchor.Side.TopLeft, UIAnchor.Side.TopRight, UIAnchor.Side.BottomLeft, UIAnchor.Side.BottomRight };
		foreach (UIAnchor.Side side in sides)
		{
			UIAnchor anchor = Child(frame, side.ToString()).AddComponent<UIAnchor>();
			anchor.container = frame;
			anchor.side = side;
		}
		UIIndicator indicator = frame.AddComponent<UIIndicator>();
		frame.SetActive(true);
		Engine.Step(1f / 30f);
		// After one frame BottomRight sits at half of 100 in each direction, and its anchor has
		// disabled itself.
		Assert.Equal(new Vector3(50f, -50f, 0f), frame.transform.Find("BottomRight").localPosition);
		Assert.False(frame.transform.Find("BottomRight").GetComponent<UIAnchor>().enabled);

		// With the anchors off, Init itself must place the corners at ±150, ±60 for a 300 × 120
		// size.
		indicator.Init(new Vector2(300f, 120f));
		Engine.Step(1f / 30f);

		Assert.Equal(new Vector2(300f, 120f), frame.GetComponent<UIWidget>().localSize);
		Assert.Equal(new Vector3(-150f, 60f, 0f), frame.transform.Find("TopLeft").localPosition);
		Assert.Equal(new Vector3(150f, 60f, 0f), frame.transform.Find("TopRight").localPosition);
		Assert.Equal(new Vector3(-150f, -60f, 0f), frame.transform.Find("BottomLeft").localPosition);
		Assert.Equal(new Vector3(150f, -60f, 0f), frame.transform.Find("BottomRight").localPosition);
	}

	[Fact]
	public void ALockedButtonIgnoresTapsUntilItsLockTimeIsOver()
	{
		GameObject go = new GameObject("Buy");
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		ButtonLockDelay lockDelay = go.AddComponent<ButtonLockDelay>();
		int clicks = 0;
		// toLock is added before the counter, so the first tap both counts and disables the
		// button.
		button.onClick.Add(new EventDelegate(lockDelay, "toLock"));
		button.onClick.Add(new EventDelegate(() => clicks++));
		Engine.Step(1f / 30f);

		Engine.Tap("Buy");
		Assert.Equal(1, clicks);
		Assert.False(button.enabled);

		// A tap at 0.3 s is ignored; by 0.6 s the button is enabled again and counts a second tap.
		Engine.Run(0.3f);
		Engine.Tap("Buy");
		Assert.Equal(1, clicks);

		Engine.Run(0.3f);
		Assert.True(button.enabled);
		Engine.Tap("Buy");
		Assert.Equal(2, clicks);
	}

	[Fact]
	public void UnlockNoticeShowsTheChapterAndItsCloseButtonHidesIt()
	{
		GameObject notice = new GameObject("LockTip");
		MissionUnlockPanel panel = notice.AddComponent<MissionUnlockPanel>();
		panel.lblTitle = Child(notice, "Title").AddComponent<UILabel>();
		panel.lblContent = Child(notice, "Content").AddComponent<UILabel>();
		GameObject close = Child(notice, "Close");
		close.AddComponent<BoxCollider>();
		panel.btnClose = close.AddComponent<UIButton>();
		panel.btnClose.onClick.Add(new EventDelegate(panel, "OnCloseClick"));

		// With only regionNum set, Init shows the chapter title and default content and hides the
		// close button.
		panel.Init(new MissionUnlockPanel.Data { regionNum = 3 });
		string shown = Engine.Dump("LockTip");
		Assert.Contains("Title  label \"第3章\"", shown);
		Assert.Contains("Content  label \"完成之前的章节解锁\"", shown);
		Assert.False(close.activeSelf);

		// Setting content and showCloseBtn shows the given text and the close button, and tapping
		// it deactivates the whole notice.
		panel.Init(new MissionUnlockPanel.Data { regionNum = 2, content = "Beat chapter 1", showCloseBtn = true });
		Assert.Equal("Beat chapter 1", panel.lblContent.text);
		Engine.Tap("LockTip/Close");

		Assert.False(notice.activeSelf);
	}

	[Fact]
	public void TurnBoxSpinsSixLoopsPlusFiveItemsWithTheViewFollowing()
	{
		GameObject page = new GameObject("TurnBox");
		TurnBoxPage turnBox = page.AddComponent<TurnBoxPage>();
		GameObject strip = Child(page, "Strip");
		turnBox.panel = strip.AddComponent<UIPanel>();
		turnBox.scrollView = strip.AddComponent<UIScrollView>();
		turnBox.tweenPosition = strip.AddComponent<TweenPosition>();
		turnBox.tweenPosition.enabled = false;
		turnBox.tweenPosition.duration = 2f;
		// The strip starts at x -4300 and TurnBegin tweens it over 2 s to -17250. At 1 s it must
		// lie strictly between, and at 2.1 s it must be at the end with the tween disabled.
		strip.transform.localPosition = new Vector3(-4300f, 0f, 0f);

		turnBox.TurnBegin();
		Engine.Run(1f);
		float halfway = strip.transform.localPosition.x;
		Engine.Run(1.1f);

		Assert.InRange(halfway, -17250f + 1f, -4300f - 1f);
		Assert.Equal(-17250f, strip.transform.localPosition.x, 2);
		Assert.False(turnBox.tweenPosition.enabled);
		// The panel's clip offset moves opposite the strip, offset by a fixed amount.
		Assert.Equal(17250f - 232.9969f, turnBox.panel.clipOffset.x, 2);
	}

	[Fact]
	public void RootLinkStretchesItsWidgetOverTheWholeScreen()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		GameObject back = Child(root, "Back");
		back.transform.localPosition = new Vector3(40f, 25f, 0f);
		UIWidget widget = back.AddComponent<UIWidget>();
		// After 0.1 s the widget is sized to the screen and moved from (40, 25) to the root's
		// origin.
		back.AddComponent<UIRootLink>();

		Engine.Run(0.1f);

		Assert.Equal(new Vector2(Screen.width, Screen.height), widget.localSize);
		Assert.Equal(Vector3.zero, back.transform.localPosition);
	}
}
