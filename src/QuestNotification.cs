using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The banner that tells of a quest's progress. DailySystem fills it and holds the notification
/// queue of UIController until the banner has shown for showTime seconds.
/// </summary>
public class QuestNotification : MonoBehaviour {
	public static QuestNotification instance;

	public GameObject panel;
	public Text descriptionText;
	public Text quantityText;
	public GameObject completeMark;
	public float showTime = 3f;

	[HideInInspector]
	public bool isComplete;
	/// <summary>
	/// Set once the texts are filled; the launch uses them up.
	/// </summary>
	[HideInInspector]
	public bool isReady;
	[HideInInspector]
	public int index;

	private float timer;

	void Awake() {
		instance = this;
	}

	public void LaunchNotification() {
		isReady = false;
		completeMark.SetActive(isComplete);
		panel.SetActive(true);
		timer = showTime;
	}

	void Update() {
		if (timer > 0f) {
			timer -= Time.deltaTime;
			if (timer <= 0f) {
				panel.SetActive(false);
				UIController.instance.delayedNotifications = false;
			}
		}
	}
}
