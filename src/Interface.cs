using UnityEngine;

/// <summary>
/// Base of the menus and popups that answer the Android back key. A subclass joins
/// BackStackAndroid.stack in its Suscribe and calls base.Back once it has closed, which takes it
/// off the stack again.
/// </summary>
public class Interface : MonoBehaviour {
	public virtual void Suscribe() {
	}

	public virtual void Back() {
		BackStackAndroid.stack.Remove(this);
	}
}
