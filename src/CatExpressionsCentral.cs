/*
 * A scene singleton holds the sprites, materials, effects, objects and curve that the expression
 * classes below read through its static instance. Each expression sets fields it inherits from
 * CatExpression in Setup, changes the cat every frame in Update and undoes its changes in Finish.
 * The star expressions build their star renderers on the first Setup, so Setup has to run before
 * Update or Finish. The singleton's Awake has to run before any Setup, because every Setup here
 * reads CatExpressionsCentral.instance.
 */
using UnityEngine;

/// <summary>
/// Shared assets are assigned in the inspector and reached only through the static instance. If
/// more than one copy is in the scene, the last one to run Awake wins.
/// </summary>
public class CatExpressionsCentral : MonoBehaviour
{
    public Material tailMaterial;
    public Material tailMaterialMasked;
    public Sprite[] eyesClosed;
    public Sprite[] dizzyEyes;
    public Sprite[] straightClosedEyes;
    public Sprite[] loveEyes;
    public Sprite[] shyEyes;
    public Sprite[] forcedEyes;
    public Sprite[] sleepEyes;
    public Sprite openMouth;
    public Sprite seriousMouth;
    public Sprite forcedMouth;
    public Sprite sleepMouth;
    public Sprite eyeStar;
    public Sprite dirty;
    public ParticleSystem exclam;
    public ParticleSystem sleeping;
    public GameObject shineEyes;
    public GameObject net;
    public GameObject spyGlass;
    public GameObject armNet;
    public GameObject tailRod;
    public AnimationCurve minihappyAnimCurve;
    /// <summary>
    /// This stays null until Awake runs, and every Setup below dereferences it.
    /// </summary>
    public static CatExpressionsCentral instance;

    private void Awake()
    {
        instance = this;
    }
}

/// <summary>
/// Two star sprites are laid over the eyes and spun while this expression is active.
/// </summary>
internal class DiscoverExpression : CatExpression
{
    private SpriteRenderer[] stars;

    public override void Setup(Cat _cat)
    {
        // The stars are built once per expression object and reused on later Setup calls. Each
        // star is a clone of the eye's GameObject, so it keeps the eye's renderer settings except
        // for the sprite that is swapped in.
        if (this.stars == null)
        {
            this.stars = new SpriteRenderer[2];
            this.stars[0] = UnityEngine.Object.Instantiate(_cat.eyeLRend.gameObject).GetComponent<SpriteRenderer>();
            this.stars[0].sprite = CatExpressionsCentral.instance.eyeStar;
            this.stars[0].transform.SetParent(_cat.eyeLRend.transform);
            // SetParent keeps the clone's world pose, so scale and position are set again
            // afterwards in the eye's local space.
            this.stars[0].transform.localScale = Vector3.one;
            this.stars[0].transform.localPosition = new Vector3(0.01f, -0.015f, 0f);
            this.stars[1] = UnityEngine.Object.Instantiate(_cat.eyeRRend.gameObject).GetComponent<SpriteRenderer>();
            this.stars[1].sprite = CatExpressionsCentral.instance.eyeStar;
            this.stars[1].transform.SetParent(_cat.eyeRRend.transform);
            this.stars[1].transform.localScale = Vector3.one;
            this.stars[1].transform.localPosition = new Vector3(-0.018f, -0.01f, 0f);
        }
        this.blink = 0f;
        this.stars[0].enabled = true;
        this.stars[1].enabled = true;
        this.mouthReplacement = CatExpressionsCentral.instance.openMouth;
        this.superExcited = true;
    }

    public override void Update(Cat _cat)
    {
        // The stars turn 80 degrees a second clockwise, scaled by frame time. At 60 fps that is
        // about 1.33 degrees a frame.
        this.stars[0].transform.localRotation *= Quaternion.Euler(0f, 0f, -80f * Time.deltaTime);
        this.stars[1].transform.localRotation *= Quaternion.Euler(0f, 0f, -80f * Time.deltaTime);
        // Sorting is copied every frame, so each star draws one order above its eye even if the
        // eye's layer or order changes.
        this.stars[0].sortingLayerID = _cat.eyeLRend.sortingLayerID;
        this.stars[1].sortingLayerID = _cat.eyeRRend.sortingLayerID;
        this.stars[0].sortingOrder = _cat.eyeLRend.sortingOrder + 1;
        this.stars[1].sortingOrder = _cat.eyeRRend.sortingOrder + 1;
    }

    /// <summary>
    /// The stars are hidden, not destroyed, and the next Setup shows them again. Calling this
    /// before any Setup would throw, because the array is still null.
    /// </summary>
    public override void Finish(Cat _cat)
    {
        this.stars[0].enabled = false;
        this.stars[1].enabled = false;
    }
}

/// <summary>
/// This builds the same rotating stars as DiscoverExpression but does not set superExcited.
/// </summary>
internal class SurpriseExpression : CatExpression
{
    private SpriteRenderer[] stars;

    public override void Setup(Cat _cat)
    {
        if (this.stars == null)
        {
            this.stars = new SpriteRenderer[2];
            this.stars[0] = UnityEngine.Object.Instantiate(_cat.eyeLRend.gameObject).GetComponent<SpriteRenderer>();
            this.stars[0].sprite = CatExpressionsCentral.instance.eyeStar;
            this.stars[0].transform.SetParent(_cat.eyeLRend.transform);
            this.stars[0].transform.localScale = Vector3.one;
            this.stars[0].transform.localPosition = new Vector3(0.01f, -0.015f, 0f);
            this.stars[1] = UnityEngine.Object.Instantiate(_cat.eyeRRend.gameObject).GetComponent<SpriteRenderer>();
            this.stars[1].sprite = CatExpressionsCentral.instance.eyeStar;
            this.stars[1].transform.SetParent(_cat.eyeRRend.transform);
            this.stars[1].transform.localScale = Vector3.one;
            this.stars[1].transform.localPosition = new Vector3(-0.018f, -0.01f, 0f);
            this.mouthReplacement = CatExpressionsCentral.instance.openMouth;
        }
        this.blink = 0f;
        this.stars[0].enabled = true;
        this.stars[1].enabled = true;
    }

    public override void Update(Cat _cat)
    {
        this.stars[0].transform.localRotation *= Quaternion.Euler(0f, 0f, -80f * Time.deltaTime);
        this.stars[1].transform.localRotation *= Quaternion.Euler(0f, 0f, -80f * Time.deltaTime);
        this.stars[0].sortingLayerID = _cat.eyeLRend.sortingLayerID;
        this.stars[1].sortingLayerID = _cat.eyeRRend.sortingLayerID;
        this.stars[0].sortingOrder = _cat.eyeLRend.sortingOrder + 1;
        this.stars[1].sortingOrder = _cat.eyeRRend.sortingOrder + 1;
    }

    public override void Finish(Cat _cat)
    {
        this.stars[0].enabled = false;
        this.stars[1].enabled = false;
    }
}

/// <summary>
/// Only Setup is overridden: closed eyes use the straight sprite set and the mouth uses the forced
/// sprite.
/// </summary>
internal class AngryExpression : CatExpression
{
    public override void Setup(Cat _cat)
    {
        this.closed = true;
        this.closedEyesReplacement = CatExpressionsCentral.instance.straightClosedEyes;
        this.mouthReplacement = CatExpressionsCentral.instance.forcedMouth;
    }
}

/// <summary>
/// The cat squashes and stretches along the shared curve while both arms are raised outward.
/// </summary>
internal class MinihappyAnimExpression : CatExpression
{
    private float time;
    /// <summary>
    /// The elapsed seconds are divided by this value, so the curve's 0 to 1 span plays over 2
    /// seconds.
    /// </summary>
    private const float maxTime = 2f;

    public override void Setup(Cat _cat)
    {
        this.time = 0f;
        this.closed = true;
        this.mouthReplacement = CatExpressionsCentral.instance.openMouth;
        this.superExcited = true;
        // The arms tilt in opposite directions, -60 and +60 degrees around z.
        _cat.armLRend.transform.localRotation = Quaternion.Euler(0f, 0f, -60f);
        _cat.armRRend.transform.localRotation = Quaternion.Euler(0f, 0f, 60f);
        // Each arm's scale is its default with x negated, mirroring it.
        _cat.armLRend.transform.localScale = new Vector3(-1f, 1f, 1f);
        _cat.armRRend.transform.localScale = new Vector3(1f, 1f, 1f);
        // These offsets are added to the current positions. Finish restores originalLArm and
        // originalRArm instead of subtracting them back.
        _cat.armLRend.transform.localPosition += new Vector3(-0.2f, 0.15f, 0f);
        _cat.armRRend.transform.localPosition += new Vector3(0.2f, 0.15f, 0f);
        // While overrideScale is set, the cat takes its scale from reScaleX and reScaleY, which
        // Update writes.
        _cat.overrideScale = true;
    }

    public override void Update(Cat _cat)
    {
        this.time += Time.deltaTime;
        // t is not clamped. After 2 seconds it goes past 1, and the curve's wrap mode decides the
        // value. For example, 0.5 s gives t = 0.25.
        float t = this.time / maxTime;
        float value = CatExpressionsCentral.instance.minihappyAnimCurve.Evaluate(t);
        // Width is 2 minus height, so the two always add up to 2. A curve value of 1.2 gives a
        // height of 1.2 and a width of 0.8.
        _cat.reScaleX = 2f - value;
        _cat.reScaleY = value;
    }

    public override void Finish(Cat _cat)
    {
        // The arms go back to identity rotation and to the default scales, with the left at x = 1
        // and the right mirrored at x = -1.
        this.mouthReplacement = null;
        this.closed = false;
        _cat.armLRend.transform.localRotation = Quaternion.identity;
        _cat.armRRend.transform.localRotation = Quaternion.identity;
        _cat.armLRend.transform.localScale = new Vector3(1f, 1f, 1f);
        _cat.armRRend.transform.localScale = new Vector3(-1f, 1f, 1f);
        _cat.armLRend.transform.localPosition = _cat.originalLArm;
        _cat.armRRend.transform.localPosition = _cat.originalRArm;
        _cat.overrideScale = false;
    }
}

/// <summary>
/// This is the same squash-and-stretch as MinihappyAnimExpression, but only the left arm is raised.
/// </summary>
internal class Minihappy2AnimExpression : CatExpression
{
    private float time;
    private const float maxTime = 2f;

    public override void Setup(Cat _cat)
    {
        this.time = 0f;
        this.closed = true;
        this.mouthReplacement = CatExpressionsCentral.instance.openMouth;
        this.superExcited = true;
        _cat.armLRend.transform.localRotation = Quaternion.Euler(0f, 0f, -60f);
        _cat.armLRend.transform.localScale = new Vector3(-1f, 1f, 1f);
        _cat.armLRend.transform.localPosition += new Vector3(-0.2f, 0.15f, 0f);
        _cat.overrideScale = true;
    }

    public override void Update(Cat _cat)
    {
        this.time += Time.deltaTime;
        float t = this.time / maxTime;
        float value = CatExpressionsCentral.instance.minihappyAnimCurve.Evaluate(t);
        _cat.reScaleX = 2f - value;
        _cat.reScaleY = value;
    }

    /// <summary>
    /// Only the left arm is restored, matching the single arm this expression's Setup moved.
    /// </summary>
    public override void Finish(Cat _cat)
    {
        this.mouthReplacement = null;
        this.closed = false;
        _cat.armLRend.transform.localRotation = Quaternion.identity;
        _cat.armLRend.transform.localScale = new Vector3(1f, 1f, 1f);
        _cat.armLRend.transform.localPosition = _cat.originalLArm;
        _cat.overrideScale = false;
    }
}
