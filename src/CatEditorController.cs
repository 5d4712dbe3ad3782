/*
 * Slides an editor panel up from below the view and back down, then tears it down. Back starts the
 * closing slide unless the tutorial is on its editor step. Update moves the container each frame
 * and, once a close reaches fully hidden, returns every cell's sailor to SailorPool and destroys
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatEditorController : Interface {
	public static CatEditorController instance;

	public AnimationCurve inAnim;

	[HideInInspector]
	public bool hide = false;
	bool close = false;

	/// <summary>
	/// Slide progress, which Update keeps in 0..1; starting at -1 makes the first clamp land on 0,
	/// so the panel opens from fully hidden.
	/// </summary>
	float prog = -1f;

	public Transform container;
	public CanvasGroup canvasGroup;

	public EditPagerCats editPager;

	public Image trash;

	public void Close() {
		Back();
	}

	public override void Suscribe() {
		BackStackAndroid.stack.Add(this);

		base.Suscribe();
	}

	public override void Back() {

		if(GeneralStats.tutorialPhase.content != TutorialStep.EDITOR) {
			MelvovexAudio.WEvent("button", 0f, 1f, 1f);
			MelvovexAudio.WEvent("swipe", 0f, 1f, 1f);

			Tutorial.instance.ClosedEditor();

			canvasGroup.interactable = false;

			close = true;
			hide = true;

			editPager.CleanDirtyMeta ();
			GameControl.instance.boat.SlotsVisible(false);
			GameControl.instance.boat.CleanSlotsMetas();

			UIController.instance.HideEditMenu();
			trash.enabled = false;

			GameControl.instance.CheckMohinos();
			UIController.instance.CheckCatNotif();

			base.Back();
		}

	}

	void Start() {
		Suscribe();
	}

	void Awake() {

		instance = this;

		// Runs one step at once so the container sits at its hidden start before the first frame
		// is drawn.
		Update();

	}

	void Update() {
		// Moves by three times the frame time, so a full slide takes about a third of a second.
		prog = Mathf.Clamp01(prog + (hide ? -1f : 1f) * Time.deltaTime * 3f);

		container.position = new Vector3(0f, Mathf.LerpUnclamped(-4f, 0f, inAnim.Evaluate(prog)), 0f);

		if(prog >= 0.75f && !close && !trash.enabled) {
			trash.enabled = true;
		}

		// Only a Back call sets close, so an opening panel is never destroyed here.
		if(close && hide && prog <= 0f) {
			foreach (ScrollerCell c in editPager.usedPageFillerEdit.itemTransformList) {
				SailorPool.ReturnSailor(c.itemCat, c.itemSkin);
				c.itemCat = null;
				c.itemSkin = null;
			}
			foreach (ScrollerCell c in editPager.unusedPageFillerEdit.itemTransformList) {
				SailorPool.ReturnSailor(c.itemCat, c.itemSkin);
				c.itemCat = null;
				c.itemSkin = null;
			}
			Destroy(gameObject);
		}
	}
}
