/*
 * Keeps prewarmed, inactive copies of popup prefabs grouped by a string key and hands them out on
 * request, so popups are recycled instead of created each time. Start builds one queue per
 * inspector-configured Pool, and each entry wraps an instantiated object in a PopupInstance, which
 * hides it on creation and shows it again in Reuse. The generic ReusePopup finds a queue by type
 * name plus "Pool", takes the first entry whose popup is inactive, and grows the queue from the
 * matching Pool's prefab when every entry is in use. Both lookups switch UIController into the
 * popup state before returning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupPool : MonoBehaviour
{
	//Singleton
	private static PopupPool _instance;

	[HideInInspector]
	public static PopupPool Instance
	{
		get
		{
			// Instance required for the first time, we look for it
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<PopupPool>();
			}

			return _instance;
		}
	}

	public List<Pool> pools;
	/// <summary>
	/// The generic lookup walks this queue looking for an idle entry, while the string lookup
	/// rotates it front to back.
	/// </summary>
	private Dictionary<string, Queue<PopupInstance>> popupPoolDictionary = new Dictionary<string, Queue<PopupInstance>>(); //queque = fifo FirstInFirstOut

	// Use this for initialization
	void Start () 
	{
		// Pools exist only after Start, so a ReusePopup call made earlier finds no key and returns
		// null.
		for (int i = 0; i < pools.Count; i++)
		{
			CreatePopupPool (pools[i]);
		}
	}

	//RETURNS -1 IF  NOT FOUND
	public int GetPoolIndex(string tag) {
		int index = 0;
		foreach (Pool p in pools) {
			if (p.tag == tag) {
				return index;
			}
			index++;
		}
		return -1;

	}

	public void CreatePopupPool(Pool pool) {
		string poolTag = pool.tag;
		GameObject popupPrefab = pool.prefab;
		int popupPoolSize = pool.size;

		//tag is -1 means it was no tag on editor

		string key = poolTag == "-1"?popupPrefab.GetInstanceID().ToString():poolTag;

		// The parent object is created even for an existing key, but popups are only added for a
		// new key, so a duplicate key leaves the first queue unchanged.
		pool.parent = new GameObject(popupPrefab.name + "Pool");
		pool.parent.transform.parent = gameObject.transform;
		if (!popupPoolDictionary.ContainsKey (key)) {
			popupPoolDictionary.Add(key, new Queue<PopupInstance>());
			for (int i = 0; i < popupPoolSize; i++)
			{
				PopupInstance pi = new PopupInstance(Instantiate(popupPrefab));
				popupPoolDictionary[key].Enqueue(pi);
				pi.SetParent(pool.parent.transform);
			}
		}
	}

	/// <summary>
	/// Looks up the key tag + "PopupPool", so tag "Skin" needs a pool keyed "SkinPopupPool".
	/// Entries rotate: with three popups the fourth call returns the first again, whether or not it
	/// is still shown. An empty queue makes Dequeue throw.
	/// </summary>
	public PopupInstance ReusePopup(string tag) {
		string key = tag + "PopupPool";
		if (popupPoolDictionary.ContainsKey (key)) {
			UIController.instance.ChangeState(UIState.PopUp);
			PopupInstance popupInstance = popupPoolDictionary[key].Dequeue();
			popupPoolDictionary [key].Enqueue (popupInstance);

			popupInstance.Reuse();//The object is Set Active on False 1st, so you have to Reuse It to Set it On Again
			return popupInstance;
		}
		return null;
	}

	/// <summary>
	/// The key is the type's full name plus "Pool", so a FishingPopup pool must be tagged
	/// "FishingPopupPool" here and in the Pool list for growth to find its prefab.
	/// </summary>
	public T ReusePopup<T>() where T : Popup {
		string key = typeof(T).ToString() + "Pool";
		if (popupPoolDictionary.ContainsKey (key)) {

			UIController.instance.ChangeState(UIState.PopUp);
			PopupInstance popupInstance = null;

			//Searching an unused popup, if all of them are in use, create a new one 
			foreach (PopupInstance pin in popupPoolDictionary[key]) {
				// Idle means the Popup.active flag that PopupInstance sets, not the GameObject's
				// active state.
				if (pin.popup.active == false) {
					popupInstance = pin;
					break;
				}
			}
			if (popupInstance == null) {//Popup not finded
				Pool pool = null;
				// check if we have enough popups on the pull
				foreach (Pool p in pools) {
					if (p.tag == key) {
						pool = p;
						break;
					}
				}

				// The new popup joins the queue, so the pool grows by one each time every existing
				// popup is busy.
				popupInstance = new PopupInstance (Instantiate (pool.prefab));
				popupPoolDictionary [key].Enqueue (popupInstance);
				popupInstance.SetParent (pool.parent.transform);

			}
			popupInstance.Reuse (); //The object is Set Active on False 1st, so you have to Reuse It to Set it On Again

			// Yields null when the prefab carries no component of type T.
			return popupInstance.popupGO.GetComponent (typeof(T)) as T;
		}
		return null;
	}

	public void DestroyPopup (GameObject popup)
	{
		// Only hides the GameObject and leaves Popup.active as it was.
		popup.SetActive (false);
	}
		
	[Serializable]
	public class Pool {
		public string tag;
		public GameObject prefab;
		public int size;
		public List<PopupInstance> popups;
		[HideInInspector]
		public GameObject parent;
	}
}

/// <summary>
/// Wraps one pooled GameObject and caches its transform and Popup component for repeated reuse.
/// </summary>
public class PopupInstance
{
	public GameObject popupGO;
	private Transform transform;
	private bool hasPopupComponent;
	public Popup popup;
	private bool active;	

	// Constructor for instances of popups
	public PopupInstance(GameObject popupGameObject)
	{
		popupGO = popupGameObject;
		transform = popupGO.transform;
		// Hidden at creation so prewarmed copies stay invisible until Reuse is called.
		popupGO.SetActive(false);

		if (popupGO.GetComponent<Popup>())
		{
			hasPopupComponent = true;
			popup = popupGO.GetComponent<Popup>();
			popup.active = false;
		}
	}

	// Triggers the reuse function on each component that needs it
	public void Reuse()
	{
		// The reuse hook runs while the object is still inactive, before it is shown.
		if (hasPopupComponent)
		{
			popup.OnPopupReuse();
		}

		popupGO.SetActive(true);
		popup.active = true;
	}

	public void SetParent(Transform parentTransform)
	{
		transform.SetParent(parentTransform);
	}

	/// <summary>
	/// Maps a short tag to the matching popup component on this object; an unknown tag, or a
	/// missing component, gives null.
	/// </summary>
	public Component GetPopupType(string tag) {
		switch (tag) {
		case "Skin":
			return popupGO.GetComponent<SkinPopup> ();
		case "Cat":
			return popupGO.GetComponent<CatPopup> ();
		case "SocialCat":
			return popupGO.GetComponent<SocialCatPopup> ();
		case "Fished":
			return popupGO.GetComponent<FishingPopup> ();
		case "Level":
			return popupGO.GetComponent<LevelPopup> ();
		case "Quit":
			return popupGO.GetComponent<QuitPopUp> ();
		case "Relic":
			return popupGO.GetComponent<RelicPopup> ();
		case "Season":
			return popupGO.GetComponent<SeasonPopup> ();
		case "Rate":
			return popupGO.GetComponent<RatePopup> ();
		case "Box":
			return popupGO.GetComponent<BoxPopup> ();
		case "Resources":
			return popupGO.GetComponent<ResourcesPopup> ();
		}
		return null;
	}
}
