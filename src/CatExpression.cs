using UnityEngine;

/// <summary>
/// A face a cat can put on (see CatExpressionsCentral.cs). Setup runs when the cat starts it,
/// Update every frame while it lasts, Finish when it ends. The fields say how the cat draws it.
/// </summary>
internal class CatExpression {
	/// <summary>
	/// How fast the cat blinks; 0 keeps its eyes open.
	/// </summary>
	public float blink = 1f;
	/// <summary>
	/// Eyes shut, drawn with closedEyesReplacement or else the shared closed eyes.
	/// </summary>
	public bool closed;
	public Sprite[] closedEyesReplacement;
	public Sprite mouthReplacement;
	/// <summary>
	/// The cat breathes quicker.
	/// </summary>
	public bool superExcited;

	public virtual void Setup(Cat _cat) {
	}

	public virtual void Update(Cat _cat) {
	}

	public virtual void Finish(Cat _cat) {
	}
}
