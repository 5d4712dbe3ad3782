using UnityEngine;

/// <summary>
/// Base of the pooled popups. PopupPool keeps each one inactive until it reuses it: OnPopupReuse
/// runs while the popup is still inactive, then the pool shows it and sets active.
/// </summary>
public class Popup : Interface {
	/// <summary>
	/// True while the popup is shown; the pool only hands out popups where it is false.
	/// </summary>
	public bool active;

	/// <summary>
	/// Taps outside the popup close it only once this has run out, so the tap that opened it does
	/// not close it again.
	/// </summary>
	protected float closeCooldown;

	public virtual void OnPopupReuse() {
		closeCooldown = UIController.outsideCooldownTime;
		Suscribe();
	}

	public virtual void Update() {
		if (closeCooldown > 0f) {
			closeCooldown -= Time.deltaTime;
		}
	}
}
