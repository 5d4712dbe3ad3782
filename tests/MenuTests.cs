/*
 * Drives the crew editors, the trash, the debug panel and Escape handling through taps and keys.
 * Items are moved by tapping an item and then a seat or the trash. Results are checked after Close
 * and again after Scenes.Launch, which reloads the game from the same save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void EachEditorOpensOnTheCrewTheCatOneSeatsTheFreeCatInPlaceOfAnotherTheSkinOneDressesACatAndCloseKeepsBoth()
	{
		Play.Launch();
		((CatMeta)Scenes.Cats.allMetas[8]).AddUnique();
		Play.Upgrade();
		CatMeta free = (CatMeta)Scenes.Cats.allMetas[9];
		free.AddUnique();
		SkinMeta skin = (SkinMeta)Scenes.Skins.allMetas[5];
		skin.AddOne();
		BoatSlot[] seats = GameControl.instance.boat.slots;

		UIController.instance.ShowEditCatsMenu();
		Play.Wait(0.5f);
		CatEditorController cats = CatEditorController.instance;
		// The free cat is the only unused cat, so it lists first on the bench page. Tapping it and
		// then seat 1 seats it in place of seat 1's cat.
		Assert.Same(free, cats.editPager.unusedPageFillerEdit.itemTransformList[0].itemCat.meta);
		Play.Tap(cats.editPager.unusedPageFillerEdit.itemTransformList[0].transform.position);
		Play.Tap(seats[1].transform.position);
		// The cat shown for seat 1 on the used page is captured before Close, so the test can
		// check that its object is hidden afterwards.
		Cat shown = cats.editPager.usedPageFillerEdit.itemTransformList[1].itemCat;
		cats.Close();
		Play.Wait(0.5f);
		Assert.True(cats == null);
		Assert.False(shown.gameObject.activeSelf);
		Assert.Same(free, seats[1].cat.meta);

		UIController.instance.ShowEditSkinsMenu();
		Play.Wait(0.5f);
		EditPager skins = EditorController.instance.editPager;
		// The first unused skin is tapped onto seat 1, then the list's first item onto seat 0.
		// Seat 0 ends with no skin (-1), and the skin counts one use.
		foreach (BoatSlot seat in new[] { seats[1], seats[0] })
		{
			Play.Tap(skins.unusedPageFillerEdit.itemTransformList[0].transform.position);
			Play.Tap(seat.transform.position);
		}
		EditorController.instance.Close();
		Play.Wait(0.5f);
		Assert.Equal(-1, seats[0].meta.skinIdPref.content);

		Scenes.Launch();
		BoatSlot kept = GameControl.instance.boat.slots[1];
		// After the relaunch, seat 1 must still hold the free cat, and its cat must still wear the
		// skin.
		Assert.Equal(free.id, kept.cat.meta.id);
		Assert.Equal(skin.id, Worn(kept.cat).id);
		Assert.Equal(1, GeneralStats.idSkins[skin.id].used);
	}

	[Fact]
	public void TheTrashUnseatsACatToTheBenchAndTheSeatStaysEmptyAfterARelaunchButTheLeadCatStays()
	{
		Play.Launch();
		CatMeta milo = (CatMeta)Scenes.Cats.allMetas[8];
		milo.AddUnique();
		Play.Upgrade();
		UIController.instance.ShowEditCatsMenu();
		Play.Wait(0.5f);
		CatEditorController editor = CatEditorController.instance;

		// Trashing the cat in seat 1 moves milo to the top of the bench list. Trashing seat 0's
		// lead cat must still leave a lead cat after the relaunch, while seat 1 stays empty with
		// id -1.
		Play.Tap(editor.editPager.usedPageFillerEdit.itemTransformList[1].transform.position);
		Play.Tap(editor.trash.transform.position);
		Assert.Same(milo, editor.editPager.unusedPageFillerEdit.itemTransformList[0].itemCat.meta);
		Play.Tap(editor.editPager.usedPageFillerEdit.itemTransformList[0].transform.position);
		Play.Tap(editor.trash.transform.position);
		editor.Close();
		Play.Wait(0.5f);

		Scenes.Launch();
		Assert.True(GameControl.instance.leadCat != null);
		Assert.Null(GameControl.instance.boat.slots[1].cat);
		Assert.Equal(-1, GameControl.instance.boat.meta.slots[1].catIdPref.content);
	}

	/// <summary>
	/// Returns the meta of the first child carrying a Skin component, or null when the cat wears
	/// none.
	/// </summary>
	static SkinMeta Worn(Cat _cat)
	{
		foreach (Transform t in _cat.transform)
			if (t.GetComponent<Skin>() is Skin s)
				return s.meta;
		return null;
	}

	[Fact]
	public void TenCornerTapsUnlockTheDebugPanelAndStartAllShowsTheResults()
	{
		Play.Launch();
		// Ten clicks at (10, 10) must not show "Start All"; the panel appears only after the
		// eleventh.
		for (int i = 0; i < 10; i++)
			Click(10f, 10f);
		Assert.DoesNotContain(Host.Gui, g => g.text == "Start All");

		Click(10f, 10f);
		Host.GuiItem start = Host.Gui.Single(g => g.text == "Start All");
		// A click just inside Start All's rectangle shows "stop" on the next frame. After 3 s,
		// "Clear" and an Octahedron result with its id are shown.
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
		// GUI y counts down from the top, screen y counts up, hence Screen.height - y; a frame is
		// stepped after each press and release.
		Host.MouseDown(_x, Screen.height - _y);
		Host.Step(Scenes.Frame);
		Host.MouseUp(_x, Screen.height - _y);
		Host.Step(Scenes.Frame);
	}

	[Fact]
	public void EscapeClosesTheTopMenuOrPopupAndOnTheMainScreenOpensTheQuitPopupWhoseConfirmQuits()
	{
		Play.Launch();
		UIController.instance.MapButton();
		Play.Wait(0.5f);

		// From the map, Escape closes it back to Main. On Main it opens the quit popup, a further
		// Escape hides it, and a fourth reopens it for Quit.
		Escape();
		Assert.True(MapController.instance == null);
		Assert.Equal(UIState.Main, UIController.uiState);

		Escape();
		QuitPopUp quit = Object.FindObjectOfType<QuitPopUp>();
		Assert.True(quit != null && quit.active);

		Escape();
		Assert.False(quit.gameObject.activeSelf);
		Assert.Equal(UIState.Main, UIController.uiState);

		Escape();
		Assert.True(quit.active);
		quit.Quit();
		Assert.True(Host.HasQuit);
	}

	static void Escape()
	{
		Host.KeyDown(KeyCode.Escape);
		Play.Wait(0.1f);
	}
}
