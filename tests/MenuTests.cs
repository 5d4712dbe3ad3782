using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void EachEditorOpensFromMainAndCloseSlidesItOutReturnsItsSailorsAndDestroysIt()
	{
		Play.Launch();
		CatMeta meta = (CatMeta)Scenes.Cats.allMetas[1];
		foreach (bool cats in new[] { true, false })
		{
			if (cats) UIController.instance.ShowEditCatsMenu(); else UIController.instance.ShowEditSkinsMenu();
			Play.Wait(0.5f);
			dynamic editor = cats ? CatEditorController.instance : EditorController.instance;
			Assert.Equal(UIState.Editing, UIController.uiState);
			Assert.Same(editor, BackStackAndroid.stack.Last());
			Assert.Equal(0f, (float)editor.container.position.y);
			ScrollerCell cell = editor.editPager.usedPageFillerEdit.itemTransformList[0];
			Cat cat = cell.itemCat = SailorPool.GetCat(meta);

			editor.Close();
			Play.Wait(0.1f);
			Assert.True(editor.container.position.y < 0f);
			Assert.Equal(UIState.Main, UIController.uiState);
			Play.Wait(0.5f);
			Assert.True((Object)editor == null);
			Assert.DoesNotContain(editor, BackStackAndroid.stack);
			Assert.False(cat.gameObject.activeSelf);
			Assert.Same(cat, SailorPool.GetCat(meta));
			SailorPool.ReturnCat(cat);
		}
	}

	[Fact]
	public void DebugPanelOpensFromTheCornerAndStartAllShowsTheResults()
	{
		Play.Launch();
		Testling.active = 0;
		Play.Wait(0.1f);
		Assert.DoesNotContain(Host.Gui, g => g.text == "Start All");

		Click(10f, 10f);
		Host.GuiItem start = Host.Gui.Single(g => g.text == "Start All");
		Click(start.rect.x + 1f, start.rect.y + 1f);
		Host.Step(Scenes.Frame);
		Assert.Contains(Host.Gui, g => g.text == "stop");
		Play.Wait(3f);

		Assert.Contains(Host.Gui, g => g.text == "Clear");
		Assert.Contains(Host.Gui, g => g.text == "Octahedron\n" + Octahedron.id.content);
	}

	/// <summary>A click at GUI pixels (y down from the top).</summary>
	static void Click(float _x, float _y)
	{
		Host.MouseDown(_x, Screen.height - _y);
		Host.Step(Scenes.Frame);
		Host.MouseUp(_x, Screen.height - _y);
		Host.Step(Scenes.Frame);
	}

	[Fact]
	public void EscapeClosesTheTopMenuOrPopupAndOnTheMainScreenOpensTheQuitPopup()
	{
		Play.Launch();
		UIController.instance.MapButton();
		Play.Wait(0.5f);

		Escape();
		Assert.True(MapController.instance == null);
		Assert.Equal(UIState.Main, UIController.uiState);

		Escape();
		QuitPopUp quit = Object.FindObjectOfType<QuitPopUp>();
		Assert.True(quit != null && quit.active);

		Escape();
		Assert.False(quit.gameObject.activeSelf);
		Assert.Equal(UIState.Main, UIController.uiState);
	}

	static void Escape()
	{
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
	}
}
