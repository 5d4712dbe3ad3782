/*
 * Draws an on-screen panel of runtime checks with IMGUI, hidden until the top-left corner square
 * has been tapped enough times. Start builds the list of check units and sets the static instance
 * that the units use to run their coroutines. Each unit draws a row with its name and squares for
 * an automatic (A) check and, when manual is set, a manual (M) check, each colored by its state.
 * Start All runs every auto check in turn, a stop button ends the run early, and Clear resets the
 * states; a separate button cycles the static ads override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Belnoren;

// Debugging
public class Testling : MonoBehaviour {

    public static Testling instance;

    public enum ForceAds
    {
        DontForce,
        ForceOn,
        ForceOff,
    }

    /// <summary>
    /// Value cycled by the ADS button on the panel.
    /// </summary>
    public static ForceAds noAdsDebug = ForceAds.DontForce;
    public static bool panelOpen = false;

    private class TestlingUnit {
        public enum State {
            Before,
            Processing,
            Unclear,
            Passed,
            Failed,
        }
        /// <summary>
        /// state colors the A square and stateManual the M square: Processing shows cyan, Passed
        /// green, Failed red, Unclear yellow and Before white.
        /// </summary>
        public State state = State.Before;
        public State stateManual = State.Before;
        public string name = string.Empty;
        public bool manual = false;
        public bool auto = true;

        private Color StateToColor(State _state) {
            Color res = Color.white;
            switch(_state) {
                case State.Processing:
                    res = Color.cyan;
                    break;
                case State.Passed:
                    res = Color.green;
                    break;
                case State.Failed:
                    res = Color.red;
                    break;
                case State.Unclear:
                    res = Color.yellow;
                    break;
            }
            return res;
        }

        public virtual void Clear() {
            state = State.Before;
            stateManual = State.Before;
        }

        public virtual int Print(float _x, float _y) {
            Color colorMain = StateToColor(state);
            Color colorManual = StateToColor(stateManual);
            float height = Screen.height * 0.1f;
            // One square of side height is reserved on the right for each enabled check button; on
            // a 1000x600 screen height is 60, so with both the name button is 880 wide, M sits at
            // 880 and A at 940.
            float sizeFromRight = (manual ? height : 0f) + (auto ? height : 0f);
            
            // Tapping the name runs the manual check when there is one, otherwise the automatic
            // one, and is ignored while state is Processing.
            if(GUI.Button(new Rect(_x, _y, Screen.width - sizeFromRight, height), name) && state != State.Processing) {
                if(manual) {
                    Testling.instance.StartCoroutine(Manual());
                } else {
                    Testling.instance.StartCoroutine(Pass());
                }
            }
            if(auto) {
                GUI.color = colorMain;
                if(GUI.Button(new Rect(_x + Screen.width - height, _y, height, height), "A")) {
                    Testling.instance.StartCoroutine(Pass());
                }
                // The color is reset so later controls are not tinted.
                GUI.color = Color.white;
            }
            if (manual) {
                GUI.color = colorManual;
                if (GUI.Button(new Rect(_x + Screen.width - sizeFromRight, _y, height, height), "M")) {
                    Testling.instance.StartCoroutine(Manual());
                }
                GUI.color = Color.white;
            }
            return 1;
        }

        public virtual IEnumerator Pass() {
            yield return null;
        }

        public virtual IEnumerator Manual() {
            yield return null;
        }
    }

    private class TInternet : TestlingUnit {
        public TInternet() {
            name = "Internet access";
        }

        public override int Print(float _x, float _y) {
            base.Print(_x, _y);
            return 1;
        }

        public override IEnumerator Pass() {
            // Only reachability is checked, so any network type other than NotReachable passes.
            state = Application.internetReachability != NetworkReachability.NotReachable ? State.Passed : State.Failed;
            yield return null;
        }
    }

    private class TGameCenter : TestlingUnit {
        public TGameCenter() {
            name = "Game Center";
        }

        public override void Clear() {
            base.Clear();
            name = "Game Center";
        }

        public override IEnumerator Pass() {
            bool hasId = !string.IsNullOrEmpty(GCenter.id) && GCenter.id.Length > 4;
            // Passes either when the connected option is off or when the id is longer than four
            // characters; a found id is added to the label on a second line, which Clear removes.
            bool res = !Options.connected.content || hasId;
            state = res ? State.Passed : State.Failed;
            name = "Game Center" + (hasId ? "\n" + GCenter.id : string.Empty);
            yield return null;
        }
    }

    private class TOctahedron : TestlingUnit {
        public TOctahedron() {
            name = "Octahedron";
        }

        public override void Clear() {
            base.Clear();
            name = "Octahedron";
        }

        public override IEnumerator Pass() {
            // Same length rule as the Game Center check, but with no option that lets it pass
            // without an id.
            bool hasId = !string.IsNullOrEmpty(Octahedron.id.content) && Octahedron.id.content.Length > 4;
            state    = hasId ? State.Passed : State.Failed;
            name     = "Octahedron" + (hasId ? "\n" + Octahedron.id.content : string.Empty);
            yield return null;
        }
    }

    private class TIronsourceInterstitial : TestlingUnit {
        public TIronsourceInterstitial() {
            name = "IronSource Interstitial";
            manual = true;
        }

        public override IEnumerator Pass() {
            // Passes when no-ads is set, even if no interstitial is loaded.
            bool res = Publi.noads || Publi_IronSource.instance.InterstitialReady();
            state = res ? State.Passed : State.Failed;
            yield return null;
        }

        public override IEnumerator Manual() {

            Publi_IronSource.instance.ShowInterstitial();
            yield return null;
        }
    }

    private class TIronsourceVideo : TestlingUnit {
        public TIronsourceVideo() {
            name = "IronSource Video";
            manual = true;
        }

        public override IEnumerator Pass() {
            bool res = Publi_IronSource.instance.VideoReady();
            state = res ? State.Passed : State.Failed;
            yield return null;
        }

        public override IEnumerator Manual() {

            // The manual check just asks for the video to be shown.
            Publi_IronSource.instance.ShowVideo();
            yield return null;
        }
    }



    /// <summary>
    /// The debug panel is drawn only while this is zero or less; each tap on the corner square
    /// lowers it by one.
    /// </summary>
    public static int unlockTapsLeft = 10;
    /// <summary>
    /// Filled in Start; OnGUI and AllStart walk it in this order.
    /// </summary>
    private List<TestlingUnit> testlings;
    public UnityEngine.EventSystems.EventSystem system;

    private bool stop;
    private bool running;
    /// <summary>
    /// clean is true until a run starts and again after ClearAll; it picks the label of the start
    /// button.
    /// </summary>
    private bool clean = true;

    private void Start() {
        instance = this;
        testlings = new List<TestlingUnit>();
        testlings.Add(new TInternet());
        testlings.Add(new TGameCenter());
        testlings.Add(new TOctahedron());
        testlings.Add(new TIronsourceInterstitial());
        testlings.Add(new TIronsourceVideo());
    }

    public void OnGUI() {
        // The event system is turned off only while the panel is open and unlockTapsLeft is zero or
        // less, so taps on the panel do not reach the game UI.
        bool eventSystemEnabled = unlockTapsLeft > 0 || !panelOpen;
        if(system.enabled != eventSystemEnabled) {
            system.enabled = eventSystemEnabled;
        }
        if(unlockTapsLeft <= 0) {
            float height = Screen.height * 0.05f;
            // This square is 10% of the screen height, the same size and place as the unlock
            // square, and toggles the panel.
            if (GUI.Button(new Rect(0, 0, height * 2f, height * 2f), string.Empty)) { panelOpen = !panelOpen; }
            if (panelOpen) {
                string forceAdsName = "Normal";
                switch (noAdsDebug)
                {
                    case ForceAds.DontForce:
                        forceAdsName = "Normal";
                        break;
                    case ForceAds.ForceOn:
                        forceAdsName = "Force ON";
                        break;
                    case ForceAds.ForceOff:
                        forceAdsName = "Force OFF";
                        break;
                }

                if (GUI.Button(new Rect(Screen.width - height * 3, 0, height * 3f, height * 2f), "ADS\n" + forceAdsName))
                {
                    int forceAdsValue = (int)noAdsDebug;
                    // The value steps DontForce, ForceOn, ForceOff and back; for example ForceOff
                    // is 2, so (2+1)%3 gives 0, which is DontForce, and the clamp keeps the cast
                    // in range.
                    forceAdsValue = (forceAdsValue + 1) % 3;
                    noAdsDebug = (ForceAds)Mathf.Clamp(forceAdsValue, (int)ForceAds.DontForce, (int)ForceAds.ForceOff);
                    // The interstitial is reloaded after every step except the one into ForceOff.
                    if (noAdsDebug != ForceAds.ForceOff)
                    {
                        Publi.ReloadInterstitial();
                    }
                }

                // One button does three jobs: it stops a run, starts one when clean, or clears the
                // results left by the last run.
                if (GUI.Button(new Rect(height * 3, 0, height * 3f, height * 2f), running ? "stop" : (clean ? "Start All" : "Clear"))) {
                    if(running) {
                        stop = true;
                    } else if(clean) {
                        StartCoroutine(AllStart());
                    } else {
                        ClearAll();
                    }
                }

                float y = 3;
                float x = 0;
                float xSpace = 0;
                for (int i = 0; i < testlings.Count; i++) {
                    // Rows start three half-heights down, below the top buttons, and step by two,
                    // matching the 10% row height of each unit; after 17 rows the list moves to a
                    // second column at half the screen width.
                    testlings[i].Print(xSpace, (y + x * 2f) * height);
                    x++;
                    if(x >= 17) {
                        x = 0;
                        xSpace = Screen.width * 0.5f;
                    }
                }
            }
        } else if (GUI.Button(new Rect(0, 0, Screen.height * 0.1f, Screen.height * 0.1f), string.Empty)) {
            // Until then the same invisible corner square counts down the taps that unlock it.
            unlockTapsLeft--;
        }
    }

    private IEnumerator AllStart() {
        clean = false;
        running = true;
        // stop is checked only between units, so a unit already running finishes first.
        for (int i = 0; i < testlings.Count && !stop; i++) {
            if(testlings[i].auto) {
                // Yielding the enumerator makes the coroutine run the unit's Pass to its end
                // before the half-second pause.
                yield return testlings[i].Pass();
                yield return new WaitForSeconds(0.5f);
            }
        }
        running = false;
        // Both flags are reset so the next run starts fresh, while clean stays false and the
        // button shows Clear.
        stop = false;
        yield return null;
    }

    private void ClearAll() {
        for(int i = 0; i < testlings.Count; i++) {
            testlings[i].Clear();
        }
        // Names changed by a run are restored by the units' Clear overrides, and the button goes
        // back to Start All.
        clean = true;
    }
}
