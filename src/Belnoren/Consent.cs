using UnityEngine;

namespace Belnoren {
	/// <summary>
	/// The consent panel that Beacon.ShowConsent makes: each of its three buttons gives Legal the
	/// answer and closes it.
	/// </summary>
	public class Consent : MonoBehaviour {
		public void HitConsent() {
			Legal.HitConsent();
			Destroy(gameObject);
		}

		public void HitNoConsent() {
			Legal.HitNoConsent();
			Destroy(gameObject);
		}

		public void HitMinor() {
			Legal.HitMinor();
			Destroy(gameObject);
		}
	}
}
