using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cat (or a mannequin, which has no meta) drawn from sprite parts. It breathes in idle, blinks,
/// and plays the expressions of CatExpressionsCentral.cs: Setup when one starts, Update each
/// frame, Finish when it ends. freezeAnims holds every animation still.
/// </summary>
public class Cat : MonoBehaviour {
	public enum CatExpressions { None, Angry, Minihappy, Minihappy2 }

	public SpriteRenderer bodyRend;
	public SpriteRenderer eyeLRend;
	public SpriteRenderer eyeRRend;
	public SpriteRenderer mouthRend;
	public SpriteRenderer armLRend;
	public SpriteRenderer armRRend;
	public SpriteRenderer dirtyRend;

	[HideInInspector]
	public CatMeta meta;
	[HideInInspector]
	public CatExpressions prevExpression = CatExpressions.None;
	[HideInInspector]
	public bool freezeAnims;
	/// <summary>
	/// While set, the idle scale is reScaleX by reScaleY instead of the breathing.
	/// </summary>
	[HideInInspector]
	public bool overrideScale;
	[HideInInspector]
	public float reScaleX = 1f, reScaleY = 1f;
	/// <summary>
	/// The arms' local positions as built.
	/// </summary>
	[HideInInspector]
	public Vector3 originalLArm, originalRArm;

	const float happyLength = 2f;

	CatExpression[] expressions = { null, new AngryExpression(), new MinihappyAnimExpression(), new Minihappy2AnimExpression() };
	CatExpression expression;
	float happyTime;
	Action onHappyEnd;
	bool sulking;
	float idleTime;
	float blinkTime;
	Skin skin;
	List<SpriteRenderer> rends = new List<SpriteRenderer>();
	List<int> orders = new List<int>();
	Sprite eyeL, eyeR, mouth;

	void Awake() {
		foreach (SpriteRenderer r in new SpriteRenderer[] { bodyRend, eyeLRend, eyeRRend, mouthRend, armLRend, armRRend, dirtyRend }) {
			if (r != null) {
				rends.Add(r);
				orders.Add(r.sortingOrder);
			}
		}
		originalLArm = armLRend.transform.localPosition;
		originalRArm = armRRend.transform.localPosition;
		eyeL = eyeLRend.sprite;
		eyeR = eyeRRend.sprite;
		mouth = mouthRend.sprite;
	}

	void Update() {
		if (freezeAnims) return;
		if (happyTime > 0f) {
			happyTime -= Time.deltaTime;
			if (happyTime <= 0f) {
				Play(sulking ? CatExpressions.Angry : CatExpressions.None);
				Action end = onHappyEnd;
				onHappyEnd = null;
				if (end != null) end();
			}
		}
		if (expression != null) expression.Update(this);
		Idle(transform.localScale.z);
		Face();
	}

	/// <summary>
	/// A two-second happy bounce, with both arms up or only the left one. _onEnd runs when it ends.
	/// </summary>
	public void MiniHappy(bool _bothArms, Action _onEnd) {
		Play(_bothArms ? CatExpressions.Minihappy : CatExpressions.Minihappy2);
		happyTime = happyLength;
		onHappyEnd = _onEnd;
	}

	/// <summary>
	/// A cat with a need sulks (the angry face) whenever it is not bouncing.
	/// </summary>
	public void Sulk(bool _sulk) {
		sulking = _sulk;
		if (happyTime <= 0f) Play(_sulk ? CatExpressions.Angry : CatExpressions.None);
	}

	void Play(CatExpressions _expression) {
		if (expression != null) expression.Finish(this);
		prevExpression = _expression;
		expression = expressions[(int)_expression];
		if (expression != null) expression.Setup(this);
	}

	/// <summary>
	/// Breathing around the uniform scale _z, quicker when super excited.
	/// </summary>
	public void Idle(float _z) {
		if (overrideScale) {
			transform.localScale = new Vector3(_z * reScaleX, _z * reScaleY, _z);
			return;
		}
		idleTime = GameControl.instance.Idle(gameObject, _z, idleTime, 0.97f, 1.03f, expression != null && expression.superExcited ? 12f : 4f);
	}

	/// <summary>
	/// Eyes shut while the expression closes them or for a moment every three seconds of blink;
	/// the expression's mouth, if any, replaces the cat's own.
	/// </summary>
	void Face() {
		float blink = expression != null ? expression.blink : 1f;
		blinkTime += Time.deltaTime * blink;
		if (blinkTime > 3f) blinkTime = 0f;
		bool shut = (expression != null && expression.closed) || (blink > 0f && blinkTime > 2.85f);
		Sprite[] closedEyes = expression != null && expression.closedEyesReplacement != null ? expression.closedEyesReplacement : CatExpressionsCentral.instance.eyesClosed;
		eyeLRend.sprite = shut ? closedEyes[0] : eyeL;
		eyeRRend.sprite = shut ? closedEyes[0] : eyeR;
		mouthRend.sprite = expression != null && expression.mouthReplacement != null ? expression.mouthReplacement : mouth;
	}

	/// <summary>
	/// Puts _skin on the cat, hung from _parent (the cat itself when null) at the skin's offset.
	/// </summary>
	public void SetupSkin(Skin _skin, Transform _parent = null) {
		skin = _skin;
		skin.transform.SetParent(_parent != null ? _parent : transform);
		skin.transform.localPosition = skin.meta.skinOffset;
		skin.transform.localScale = Vector3.one;
	}

	public void SetupLayer(string _layer) {
		foreach (SpriteRenderer r in rends) r.sortingLayerName = _layer;
		if (skin != null) skin.SetupLayer(_layer);
	}

	/// <summary>
	/// Each part keeps its place above _order as built; so does the skin's.
	/// </summary>
	public void SetupOrder(int _order) {
		for (int i = 0; i < rends.Count; i++) rends[i].sortingOrder = _order + orders[i];
		if (skin != null) skin.SetupOrder(_order);
	}

	/// <summary>
	/// Takes the skin off, for the pool to have back.
	/// </summary>
	public Skin TakeSkin() {
		Skin s = skin;
		skin = null;
		return s;
	}
}
