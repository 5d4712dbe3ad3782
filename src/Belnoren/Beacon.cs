/*
 * Keeps one persistent Beacon that creates or destroys the analytics object as consent changes,
 * and that runs timed web reads as coroutines for the static Legal class. Legal stores the minor,
 * consent and asked flags and a fetched consent text as local prefs, created on first use by
 * Initialize. When the player answers or the text arrives, Legal compares consented before and
 * after and calls its registered listeners, among them Beacon's ConsiderGameAnalytics. Each answer
 * is also reported through Beacon.ReadFirebaseWS, so a Beacon must have woken before Legal sends
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using System.Runtime.CompilerServices;

namespace Belnoren {
	public class Beacon : MonoBehaviour {
		/// <summary>
		/// Set by the first Beacon to wake; every Legal web request starts its coroutine on it, so
		/// it must be set before any request.
		/// </summary>
		public static Beacon instance;
		public GameObject gameAnalyticsPrefab;
		public GameObject consentPrefab;

		GameObject gameAnalytics = null;
		private void Awake() {
			// A second Beacon, for example from reloading the scene that holds it, destroys itself
			// so only the first one survives scene loads.
			if (instance != null) {
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
			instance = this;
			ConsiderGameAnalytics();
			Legal.Register(ConsiderGameAnalytics);
		}

		private void OnDestroy() {
			Legal.Forget(ConsiderGameAnalytics);
		}

		/// <summary>
		/// Creates the analytics object when consent is given and none exists, and destroys it when
		/// consent is absent.
		/// </summary>
		private void ConsiderGameAnalytics() {
			if (gameAnalyticsPrefab != null && Legal.consented && gameAnalytics == null) {
				gameAnalytics = Instantiate(gameAnalyticsPrefab);
				GameAnalytics.Initialize();
			}
			if (!Legal.consented && gameAnalytics != null) {
				Destroy(gameAnalytics);
			}
		}

		public void ShowConsent() {
			Instantiate(consentPrefab);
		}

        public static void ReadFirebaseWS(string _url, Action<string> _onSuccess, Action<bool> _onEnd, float _timeOut = 3) {
            instance.StartCoroutine(M_ReadFirebaseWS(_url, _onSuccess, _onEnd, _timeOut));
        }

        public static IEnumerator M_ReadFirebaseWS(string _url, Action<string> _onSuccess, Action<bool> _onEnd, float _timeOut) {
            WWW www = new WWW(_url);
            float timer = 0;
            bool failed = false;

            // The timer adds each frame's deltaTime and is checked before adding, so with the
            // default 3 seconds at 60 fps the request is abandoned after about 181 frames.
            while (!www.isDone) {
                if (timer > _timeOut) {
                    failed = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }

            // A timeout disposes the request without calling _onSuccess; an error or an empty body
            // also skips _onSuccess but does not count as failed.
            if (failed) {
                www.Dispose();
            } else {
                if (www.error == null && !string.IsNullOrEmpty(www.text)) {
                    if (_onSuccess != null) {
                        _onSuccess(www.text);
                    }
                }
                www.Dispose();
            }
            // _onEnd gets true whenever the request finished in time, even with an error, and
            // false only on timeout.
            if (_onEnd != null) {
                _onEnd(!failed);
            }
        }
    }

	public static class Legal {

		enum LegalState {
			yes,
			no,
			min
		}

		private static PrefBool minor;
		private static PrefBool consent;
		private static PrefBool askedFirst;
		public static PrefString consentText = null;


		private static LegalState state {
			get { 
				if (minor.content) { return LegalState.min; } else { return (consent.content ? LegalState.yes : LegalState.no); }	
			}
		}

		static Action onChangedConsent;

		public const string defaultConsentText = "n";
		/// <summary>
		/// A consent text of N or n makes consented true whatever the stored answers say; otherwise
		/// it needs consent set and minor unset.
		/// </summary>
		public static bool consented { get { Initialize(); return hideConsent || !minor.content && consent.content; } }
		public static bool hideConsent { get { return consentText.content == "N" || consentText.content == "n"; } }
		const float timeOut = 3;

		//consent api
		public const string checkConsent = "https://consent-service.example/activeG_ANDROID";
        /// <summary>
        /// read turns true after the first successful fetch and stops later fetches; reading blocks
        /// a second fetch while one is still running.
        /// </summary>
        public static bool read = false;
        private static bool reading = false;

		const string stats_base = "https://consent-service.example/g_android_";

		public static bool Initialize() { 
			if (minor == null) {
				minor = new PrefBool("legal_minor", Pref.MergeType.Local, false, false);
				consent = new PrefBool("legal_consent", Pref.MergeType.Local, false, false);
				askedFirst = new PrefBool("legal_asked", Pref.MergeType.Local, false, true);
				consentText = new PrefString("legal_text", Pref.MergeType.Local, Legal.defaultConsentText);
			}
			return askedFirst.content;
		}

		public static void Register(Action _onChangedConsent) {
			onChangedConsent = onChangedConsent + _onChangedConsent;
		}

		public static void Forget(Action _onChangedConsent) {
			onChangedConsent = onChangedConsent - _onChangedConsent;
		}

		public static void HitMinor() {
			// Each Hit method snapshots state and consented before writing, notifies listeners
			// only if consented changed, then reports: the first answer ever sends a base count
			// and sets askedFirst, later answers send the transition instead.
			LegalState stateBefore = state;
			bool consentedBefore = consented;
			minor.SetValue(true, false);
			if (onChangedConsent != null && consented != consentedBefore) {
				onChangedConsent();
			}
			if (!askedFirst.content) {
				SendBase(state);
				askedFirst.SetValue(true, false);
			} else {
				SendChange(stateBefore, state);
			}
		}

		public static void HitNoConsent() {
			LegalState stateBefore = state;
			bool consentedBefore = consented;
			minor.SetValue(false, false);
			consent.SetValue(false, false);
			if (onChangedConsent != null && consented != consentedBefore) {
				onChangedConsent();
			}
			if (!askedFirst.content) {
				SendBase(state);
				askedFirst.SetValue(true, false);
			} else {
				SendChange(stateBefore, state);
			}
		}

		public static void HitConsent() {
			LegalState stateBefore = state;
			bool consentedBefore = consented;
			minor.SetValue(false, false);
			consent.SetValue(true, false);
			if (onChangedConsent != null && consented != consentedBefore) {
				onChangedConsent();
			}
			if (!askedFirst.content) {
				SendBase(state);
				askedFirst.SetValue(true, false);
			} else {
				SendChange(stateBefore, state);
			}
		}

		public static void RefreshConsent(Action _callback, GameObject _caller) {

			Initialize();

			// If a fetch fails or times out, read stays false, so a later call tries again.
			if(!read && !reading){
                reading = true;
				Beacon.ReadFirebaseWS(checkConsent, text => {
					read = true;
					// The text can turn consented on or off, so listeners hear of it as of an answer.
					bool consentedBefore = consented;
					consentText.SetValue(text);
					if (onChangedConsent != null && consented != consentedBefore) {
						onChangedConsent();
					}
				}, success => {
					reading = false;
                    // Comparing _caller with null also catches a GameObject destroyed while the
                    // request ran, so its callback is skipped.
                    if(_caller != null && _callback != null) {
    					_callback();
					}
				}, timeOut);
			}
		}

		private static void SendBase(LegalState _state) {
			Initialize();

			string url = stats_base;
			url += LegalStateToString(_state);

			Beacon.ReadFirebaseWS(url, text => {}, success => {
				string totalUrl = "https://consent-service.example/g_android_total";
				Beacon.ReadFirebaseWS(totalUrl, text => {}, success0 => {}, timeOut);
			}, timeOut);
		}


		private static void SendChange(LegalState _from, LegalState _to) {
			if (_to == _from) { return; }

			Initialize();

			string url = stats_base;
			url += LegalStateToString(_from);
			// For example, going from min to yes adds min_yes to the base address.
			url += "_" + LegalStateToString(_to);
			Beacon.ReadFirebaseWS(url, text => { }, success => {}, timeOut);
		
		}

		private static string LegalStateToString(LegalState _state) {
			string str = string.Empty;
			switch(_state) {
				case LegalState.no: str = "no"; break;
				case LegalState.yes: str = "yes"; break;
				case LegalState.min: str = "min"; break;
			}
			return str;
		}
	}

}
