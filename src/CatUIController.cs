/*
 * Runs the panel for a focused cat. PrepareForCat fills the name field and shows the HUD, and a
 * pointer event more than interactDistance from the cat body leaves focus. Starting one of three
 * minigames hides the HUD. While the left button is held, Update then moves the matching cursor
 * and particle system with the pointer and accumulates time near the cat. Going past scratchTime
 * calls FinishMinigame, which cures a matching slot state, pays one or two coins, restores the HUD
 * and exits focus when the slot has a relic. The static interacting value tells which care action
 * is under the pointer right now.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CatUIController : MonoBehaviour {
    /// <summary>
    /// The disabled and main values do no per-frame work; the other three choose which update
    /// method Update runs.
    /// </summary>
    public enum CatHUDStatus { disabled, main, scratch, type2, type3 }

    /// <summary>
    /// PrepareForCat sets actualCat and actualSlot together and ExitFocus clears them together.
    /// Every method except FinishMinigames dereferences them, so those methods need a focused cat.
    /// </summary>
    [HideInInspector] public Cat actualCat;
    BoatSlot actualSlot;
    public InputField nameField;
    /// <summary>
    /// Awake sets up only the first instance; a later one skips all setup, including wiring the
    /// name field's listener.
    /// </summary>
    public static CatUIController instance;
    public CanvasGroup catHUD;
    public Button work;
    public CanvasGroup noWorkHUD;
    public SpriteRenderer handCursor, spongeCursor, foodCursor;
    public Sprite[] foodCursors;
    public ParticleSystem handCursorParts, spongeCursorParts, foodCursorParts;
    /// <summary>
    /// Distance in world units, used both for leaving focus and as the hit range of every minigame.
    /// </summary>
    const float interactDistance = 1f;
    public CatHUDStatus status;
    public GUIStyle myStyle;
    /// <summary>
    /// Backing field of interacting; it holds Idle whenever no care stroke is landing on the cat.
    /// </summary>
    public static SlotMeta.SlotState m_interacting = SlotMeta.SlotState.Idle;

    void Awake() {
        if(instance == null) {
            instance = this;
            // Assigning a fresh SubmitEvent replaces whatever listeners onEndEdit already had,
            // leaving OnEditEnd as its only handler.
            InputField.SubmitEvent se = new InputField.SubmitEvent();
            se.AddListener(OnEditEnd);
            nameField.onEndEdit = se;
            actualCat = null;
            SetHUDEnabled(false);
        }
    }

    /// <summary>
    /// Reapplies the current cat and slot to refresh the HUD; both must already be set, since the
    /// overload reads actualCat.meta.
    /// </summary>
    public void PrepareForCat() {
        PrepareForCat(actualCat, actualSlot);
    }

    public void PrepareForCat(Cat _cat, BoatSlot slot) {
        actualCat = _cat;
        actualSlot = slot;
        nameField.text = actualCat.meta.GetName();
        SetHUDEnabled(true);
        status = CatHUDStatus.main;
        // The work button is shown and usable only when the slot state is Bored.
        work.interactable = (actualSlot.meta.getState == SlotMeta.SlotState.Bored);
        work.gameObject.SetActive(actualSlot.meta.getState == SlotMeta.SlotState.Bored);
        // In main status no minigame is running, so all three cursors are hidden.
        handCursor.enabled = false;
        spongeCursor.enabled = false;
        foodCursor.enabled = false;
    }

    public static SlotMeta.SlotState interacting {
        get { return m_interacting; }
        set { m_interacting = value; }
    }

    /// <summary>
    /// The argument is ignored and the field text is read instead. Text longer than characterLimit
    /// is not stored, and the field is then reset to the stored name either way, so a rejected edit
    /// reverts on screen.
    /// </summary>
    public void OnEditEnd(string _name) {
        if(nameField.text.Length <= nameField.characterLimit)
            actualCat.meta.catName.SetValue(nameField.text);
        nameField.text = actualCat.meta.GetName();
    }

    /// <summary>
    /// No per-frame work runs in main; clicks there are handled by PointerEvent.
    /// </summary>
    void Update() {
        switch(status) {
            case CatHUDStatus.scratch:
                ScratchUpdate();
                break;
            case CatHUDStatus.type2:
                Type2Update();
                break;
            case CatHUDStatus.type3:
                Type3Update();
                break;
        }
    }

    /// <summary>
    /// Works only in main status, so a click far from the cat during a minigame does not leave
    /// focus. With the cat at (0,0), a click at (0.8,0.8) is about 1.13 units away, which is more
    /// than 1, so focus ends.
    /// </summary>
    public void PointerEvent() {
        if(status == CatHUDStatus.main) {
            Vector2 mousePos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 catPos = actualCat.bodyRend.transform.position;
            float dist = Vector2.Distance(mousePos, catPos);
            if(dist > interactDistance) {
                //hide
                ExitFocus();
            }
        }
    }

    /// <summary>
    /// FinishMinigames runs before the references are cleared, because it hides actualCat's dirty
    /// renderer.
    /// </summary>
    public void ExitFocus() {
        FinishMinigames();
        UIController.instance.ResetCamera();
        actualCat = null;
        actualSlot = null;
        SetHUDEnabled(false);
        status = CatHUDStatus.disabled;
        MelvovexAudio.WEvent("cat_ronron_stop");
    }

    /// <summary>
    /// Alpha 0 alone would still catch clicks; turning off interactable and blocksRaycasts lets
    /// pointer input pass through to the world.
    /// </summary>
    void SetHUDEnabled(bool _enabled) {
        catHUD.alpha = _enabled ? 1 : 0;
        catHUD.interactable = _enabled;
        catHUD.blocksRaycasts = _enabled;
    }

    public void ScratchMiniGame() { StartMiniGame(CatHUDStatus.scratch); }
    public void Type2MiniGame() { StartMiniGame(CatHUDStatus.type2); }
    public void Type3MiniGame() { StartMiniGame(CatHUDStatus.type3); }
    /// <summary>
    /// Progress and the timer restart at zero, and the HUD is hidden so that drags belong to the
    /// minigame.
    /// </summary>
    void StartMiniGame(CatHUDStatus _minigame) {
        status = _minigame;
        minigameCompletition = 0;
        SetHUDEnabled(false);
        minigameTime = 0;
    }

    /// <summary>
    /// typeFinished is the state the minigame treats: scratch passes Bored, type2 passes Dirty and
    /// type3 passes Hungry.
    /// </summary>
    void FinishMinigame(SlotMeta.SlotState typeFinished) {
        status = CatHUDStatus.main;
        minigameCompletition = 0;
        SetHUDEnabled(true);
        MelvovexAudio.WEvent("cat_ronron_stop");
        // Cure only when the finished minigame matches the slot's current need, compared
        // against getState. Otherwise the reward below is still paid.
        if(typeFinished == actualSlot.meta.getState) {
            // Both prefs are set to -1 before SetIdle changes the slot state.
            actualSlot.meta.nextSickPref.SetValue(-1L);
            actualSlot.meta.nextSickStatePref.SetValue(-1);
            actualSlot.meta.SetIdle();
            // The first cat cared for: the tutorial's bubble follows it up (step 10).
            if(!GeneralStats.firstCatCared.content)
                NewTutorial.instance.PrepareFor(10);
            GeneralStats.firstCatCared.SetValue(true);
        }

        // Recomputed after a possible cure changed the state; PrepareForCat below repeats this,
        // sets status to main and hides the cursors.
        work.interactable = (actualSlot.meta.getState == SlotMeta.SlotState.Bored);
        work.gameObject.SetActive(actualSlot.meta.getState == SlotMeta.SlotState.Bored);
        PrepareForCat(actualCat, actualSlot);
        GameControl.instance.CheckMohinos();
        actualCat.MiniHappy(true, null);

        // Runs after PrepareForCat, so the final state has all emission stopped, interacting back
        // at Idle and the dirty renderer hidden.
        FinishMinigames();

        // Random.value lies in [0,1], giving 1 coin about 75% of the time and otherwise 2.
        int value = Random.value < 0.75f ? 1 : 2;
        GeneralStats.AddCoins(value);
        UIController.instance.coinsController.StartAnim(1,
            actualCat.transform.position + Vector3.up, value);

        // ExitFocus clears actualSlot and actualCat, so nothing after this point may use them; the
        // quest event below does not.
        if(actualSlot.meta.hasRelic) {
            ExitFocus();
        }
        DailySystem.QuestEvent(QuestType.CareCat, 1);
    }

    /// <summary>
    /// minigameCompletition is minigameTime divided by scratchTime; a minigame ends once it goes
    /// above 1.
    /// </summary>
    float minigameCompletition = 0f;
    Vector2 prevPos;
    /// <summary>
    /// All three minigames share this required duration in seconds.
    /// </summary>
    public float scratchTime;
    /// <summary>
    /// Minimum pointer speed in world units per second for scratching and sponging to count.
    /// </summary>
    const float minUnitsSecond = 0.1f;
    float minigameTime;
    void ScratchUpdate() {
        if(Input.GetMouseButton(0)) {
            if(!handCursor.enabled) {
                handCursor.enabled = true;
            }
            Vector3 tempPos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos.z = 0;
            handCursor.transform.position = tempPos;
            handCursorParts.transform.position = tempPos;
            Vector2 mousePos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dist = Vector2.Distance(mousePos, prevPos);
            // For example, moving 0.005 units in a 0.016 s frame gives about 0.31 units/s, which
            // counts; a still pointer gives 0 and adds no time. With scratchTime 3, about 3 s of
            // movement over the cat finishes the game.
            float pointerSpeed = dist / Time.deltaTime;
            Vector2 catPos = actualCat.bodyRend.transform.position;
            float distCat = Vector2.Distance(catPos, mousePos);
            ParticleSystem.EmissionModule emission = handCursorParts.emission; //stop the system from emmiting when pointing away from it
            ParticleSystem.MainModule main = handCursorParts.main;
            // The particles simulate in the slot's space, so those already emitted move with the
            // slot.
            main.customSimulationSpace = actualSlot.transform;
            // Progress and particles only run within interactDistance of the cat body. Leaving that
            // range pauses progress without resetting it.
            if(distCat < interactDistance) {
                emission.enabled = true;
                interacting = SlotMeta.SlotState.Bored;
                if(pointerSpeed > minUnitsSecond) {
                    minigameTime += Time.deltaTime;
                    minigameCompletition = minigameTime / scratchTime;
                    if(minigameCompletition > 1) {
                        interacting = SlotMeta.SlotState.Idle;
                        emission.enabled = false;
                        handCursor.enabled = false;
                        FinishMinigame(SlotMeta.SlotState.Bored);
                    }
                }
            } else {
                interacting = SlotMeta.SlotState.Idle;
                emission.enabled = false;
            }
            // prevPos updates only while the button is held, so the first frame after pressing
            // again measures speed from the last held position.
            prevPos = tempPos;
        } else {
            ParticleSystem.EmissionModule emission = handCursorParts.emission;
            if(emission.enabled)
                emission.enabled = false;
            interacting = SlotMeta.SlotState.Idle;
        }
    }

    void Type2Update() {
        if(Input.GetMouseButton(0)) {
            if(!spongeCursor.enabled) {
                spongeCursor.enabled = true;
            }
            Vector3 tempPos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos.z = 0;
            spongeCursor.transform.position = tempPos;
            spongeCursorParts.transform.position = tempPos;
            Vector2 mousePos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dist = Vector2.Distance(mousePos, prevPos);
            float pointerSpeed = dist / Time.deltaTime;
            Vector2 catPos = actualCat.bodyRend.transform.position;
            float distCat = Vector2.Distance(catPos, mousePos);
            ParticleSystem.EmissionModule emission = spongeCursorParts.emission; //stop the system from emmiting when pointing away from it
            ParticleSystem.MainModule main = spongeCursorParts.main;
            main.customSimulationSpace = actualSlot.transform;
            // Normal speed while sponging; on completion it is raised to 5 so the leftover
            // particles play out quickly.
            main.simulationSpeed = 1;
            if(distCat < interactDistance) {
                emission.enabled = true;
                interacting = SlotMeta.SlotState.Dirty;
                if(pointerSpeed > minUnitsSecond) {
                    minigameTime += Time.deltaTime;
                    minigameCompletition = minigameTime / scratchTime;
                    if(minigameCompletition > 1) {
                        interacting = SlotMeta.SlotState.Idle;
                        main.simulationSpeed = 5;
                        emission.enabled = false;
                        spongeCursor.enabled = false;
                        FinishMinigame(SlotMeta.SlotState.Dirty);
                    }
                }
            } else {
                interacting = SlotMeta.SlotState.Idle;
                emission.enabled = false;
            }
            prevPos = tempPos;
        } else {
            ParticleSystem.EmissionModule emission = spongeCursorParts.emission;
            if(emission.enabled)
                emission.enabled = false;
            interacting = SlotMeta.SlotState.Idle;
        }
    }

    void Type3Update() {
        if(Input.GetMouseButton(0)) {
            if(!foodCursor.enabled) {
                foodCursor.enabled = true;
            }
            Vector3 tempPos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos.z = 0;
            foodCursor.transform.position = tempPos;
            foodCursorParts.transform.position = tempPos;
            Vector2 mousePos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dist = Vector2.Distance(mousePos, prevPos);
            float pointerSpeed = dist / Time.deltaTime;
            Vector2 catPos = actualCat.bodyRend.transform.position;
            float distCat = Vector2.Distance(catPos, mousePos);
            ParticleSystem.EmissionModule emission = foodCursorParts.emission; //stop the system from emmiting when pointing away from it
            ParticleSystem.MainModule main = foodCursorParts.main;
            main.customSimulationSpace = actualSlot.transform;
            // This minigame has no speed check, so just holding still on the cat advances it.
            if(distCat < interactDistance) {
                emission.enabled = true;
                // The sprite is picked before progress updates, using last frame's value: index 0
                // below half, 1 from half on.
                foodCursor.sprite = foodCursors[minigameCompletition < 0.5 ? 0 : 1];
                minigameTime += Time.deltaTime;
                minigameCompletition = minigameTime / scratchTime;
                interacting = SlotMeta.SlotState.Hungry;
                if(minigameCompletition > 1) {
                    emission.enabled = false;
                    interacting = SlotMeta.SlotState.Idle;
                    foodCursor.enabled = false;
                    FinishMinigame(SlotMeta.SlotState.Hungry);
                }
            } else {
                interacting = SlotMeta.SlotState.Idle;
                emission.enabled = false;
            }
            prevPos = tempPos;
        } else {
            ParticleSystem.EmissionModule emission = foodCursorParts.emission;
            if(emission.enabled)
                emission.enabled = false;
            interacting = SlotMeta.SlotState.Idle;
        }
    }

    /// <summary>
    /// Stops and hides all three minigames' cursors and particles whatever the status. It tolerates
    /// a null actualCat and can be called repeatedly.
    /// </summary>
    void FinishMinigames() {
        ParticleSystem.EmissionModule emission = foodCursorParts.emission; //stop the system from emmiting when pointing away from it
        if(emission.enabled)
            emission.enabled = false;
        foodCursor.enabled = false;

        ParticleSystem.MainModule main = spongeCursorParts.main;
        // Speeding up the sponge system makes any remaining particles finish quickly after
        // emission stops.
        main.simulationSpeed = 5;
        emission = spongeCursorParts.emission;
        if(emission.enabled)
            emission.enabled = false;
        spongeCursor.enabled = false;

        emission = handCursorParts.emission;
        if(emission.enabled)
            emission.enabled = false;
        handCursor.enabled = false;

        if(actualCat != null && actualCat.dirtyRend != null)
            actualCat.dirtyRend.enabled = false;

        interacting = SlotMeta.SlotState.Idle;
    }
}
