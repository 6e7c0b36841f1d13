/*
 * Drives the player's figure, built from back body, front body, head, blink and hair sprites, by
 * moving each sprite's parent GameObject as a unit. Awake caches those parents and lays out the
 * start pose. PrepareInitialWaitPosition runs looping DOTween breathing sequences until
 * StartMoving kills them and hands over to the animators and to the head bob in UpdateWithDelta.
 * UpdateBodyPositions takes the player's coordinate on a platform and places the front and back
 * body at offset coordinates along that platform. Turbo, helmet, tint, facing and trap-hit methods
 * change the look on top of this state.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using RenleDex;

public class PlayerRegularBody : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer bodySprite;

    [SerializeField]
    private SpriteRenderer frontBodySprite;

    [SerializeField]
    private SpriteRenderer headSprite;

    [SerializeField]
    private SpriteRenderer blinkSprite;

    [SerializeField]
    private SpriteRenderer hairSprite;

    public ParticleSystem turboCloud;

    public HelmetAnimation helmetAnimation;

    [SerializeField]
    private SpriteRenderer helmetSprite;

    [SerializeField]
    private SpriteRenderer helmetWhiteSprite;

    [SerializeField] private GameObject crashSprite;

    [SerializeField] private Animator bodyAnimator;
    [SerializeField] private Animator frontBodyAnimator;

    private GameObject head;
    private GameObject frontBody;
    private GameObject body;
    private GameObject blink;
    private GameObject hair;
    public GameObject rose;

    public Sprite mouseStartBodySprite;

    public Animator headCrashAnimator;

    public Animator hairAnimator;

    public TTAnimator blinkAnimator;
    public TTAnimation blinkAnimation;

    private bool hasHelmet;
    /// <summary>
    /// True for 0.3 s after an animated AddHelmet; HelmetAnimationFinished clears it through
    /// Invoke.
    /// </summary>
    public bool playingHelmetAnimation;

    //Animated head variables
    private float headSpriteAnimationRate = 1f;
    /// <summary>
    /// Phase of a triangle wave kept within 0..0.2 by UpdateWithDelta; headSpriteAnimationDirection
    /// is +1 or -1 and sets which way it moves.
    /// </summary>
    private float headSpriteAnimationTime;
    private float headSpriteAnimationDirection;
    /// <summary>
    /// Head height above headBasePosition carried over from the wait pose at StartMoving, then
    /// eased toward targetHeadSpriteYOffset so the head settles without a jump.
    /// </summary>
    private float headSpriteYOffset;
    private float targetHeadSpriteYOffset;

    /// <summary>
    /// Starts false, matching the counter-clockwise offsets below (body 0.28, front body -0.2).
    /// </summary>
    private bool facingClockwise;

    private Vector3 headBasePosition;
    private Vector3 hairPosition;

    private const float kPlayerStartHeadExtraY = 0.02f;

    //Body coordinate offsets
    private float frontBodyCoordOffset = -0.2f;
    /// <summary>
    /// Coordinates along the platform, relative to the player's coordinate, where the back and
    /// front body sit; SetFacingClockwise swaps their signs.
    /// </summary>
    private float bodyCoordOffset = 0.28f;
    /// <summary>
    /// Extra back-body shift for convex circular pieces; UpdateBodyPositions sets the target and
    /// UpdateWithDelta moves the current value toward it.
    /// </summary>
    private float targetBodyExtraCoordOffset;
    private float bodyExtraCoordOffset;
    /// <summary>
    /// Looping wait sequences stored by PrepareInitialWaitPosition so StartMoving can kill them.
    /// </summary>
    private List<Sequence> startSequences = new List<Sequence>(2);
    private bool isInInitialWait = true;

    private DG.Tweening.Tweener blinkTweener;

    private Color tint = Color.white;
    private bool turboMode = false;
    private double lastPlatformCoord = -1000;
    private PlatformObject lastPlatformObject;

    /// <summary>
    /// Sprite sizes in scene units used to centre the sprites inside their parents; the running
    /// variants apply in turbo mode, the mouse-start one in the wait pose.
    /// </summary>
    private Vector2 bodySpriteBounds = new Vector2(0.8f, 0.3f);
    private Vector2 runningBodySpriteBounds = new Vector2(0.84f, 0.36f);
    private Vector2 frontBodyBounds = new Vector2(0.45f, 0.3f);
    private Vector2 runningFrontBodyBounds = new Vector2(0.48f, 0.36f);
    private Vector2 mouseStartBodyBounds = new Vector2(0.84f, 0.37f);

    /// <summary>
    /// Switches to the crash pose: hides the front body, shows the body and head, freezes their
    /// animators, stops blinking, swaps in the start body sprite, lifts the head by 0.16 and shows
    /// the crash effect near the head.
    /// </summary>
    public void PlayTrapHitAnimation(bool clockwiseDirection)
    {
        //Crash animation
        frontBodySprite.gameObject.SetActive(false);
        bodySprite.gameObject.SetActive(true);
        headSprite.gameObject.SetActive(true);

        bodySprite.enabled = true;
        headSprite.enabled = true;

        GameObject[] list = { frontBodySprite.gameObject, headSprite.gameObject, bodySprite.gameObject };

        // Only objects that carry an Animator are touched; disabling it stops it from changing
        // these sprites further.
        foreach (GameObject go in list)
        {
            Animator animator = go.GetComponent<Animator>();

            if (animator != null)
            {
                animator.enabled = false;
            }
        }

        hairSprite.gameObject.SetActive(false);
        // Stops the repeating blink started in PrepareInitialWaitPosition; the next line hides any
        // blink currently showing.
        CancelInvoke("BlinkAndRepeat");
        blinkSprite.enabled = false;

        bodySprite.sprite = mouseStartBodySprite;
        headSprite.transform.localPosition = new Vector3(headSprite.transform.localPosition.x, headSprite.transform.localPosition.y + 0.16f, -0.01f);

        // Crash effect sits left of and below the head by fractions of the head sprite size, e.g.
        // a 0.6 × 0.6 head gives (-0.15, -0.1).
        crashSprite.transform.localPosition = new Vector3(-0.25f * headSprite.sprite.bounds.size.x, -0.5f * headSprite.sprite.bounds.size.y / 3, -0.1f);

        crashSprite.SetActive(true);
        headCrashAnimator.enabled = true;
    }

    /// <summary>
    /// The head is not tinted; the colour is kept so GetTint can return it.
    /// </summary>
    public void SetTint(Color c)
    {
        frontBodySprite.color = c;
        bodySprite.color = c;
        tint = c;
    }

    public Color GetTint()
    {
        return tint;
    }

    public void StartTurboMode()
    {
        //Turbo animating speed

        turboMode = true;

        headSpriteAnimationRate = 1.5f;

        headSprite.transform.localScale = new Vector3(1f, 0.9f, 1f);

        // Sprites are re-centred for the larger running frames: (0, 0.171) for the body and
        // (0.144, 0.171) for the front body.
        bodySprite.transform.localPosition = new Vector3(0, runningBodySpriteBounds.y * 0.475f);
        frontBodySprite.transform.localPosition = new Vector3(runningFrontBodyBounds.x * 0.30f,
                                                              runningFrontBodyBounds.y * 0.475f);

        UpdateTurboAnimationsState();

        // The emission module is a handle, so enabling it through the copy still affects
        // turboCloud.
        var e = turboCloud.emission;
        e.enabled = true;
    }

    public void EndTurboMode()
    {
        //Normal animating speed

        turboMode = false;

        headSpriteAnimationRate = 1f;

        headSprite.transform.localScale = Vector3.one;

        // Back to the normal frames: (0, 0.1425) for the body and (0.135, 0.1425) for the front
        // body.
        bodySprite.transform.localPosition = new Vector3(0, bodySpriteBounds.y * 0.475f);
        frontBodySprite.transform.localPosition = new Vector3(frontBodyBounds.x * 0.30f,
                                                              frontBodyBounds.y * 0.475f);


        UpdateTurboAnimationsState();

        var e = turboCloud.emission;
        e.enabled = false;
    }


    private void UpdateTurboAnimationsState()
    {
        frontBodyAnimator.SetBool(AnimatorVariables.BOOL_RUNNING, turboMode);
        bodyAnimator.SetBool(AnimatorVariables.BOOL_RUNNING, turboMode);
    }

    /// <summary>
    /// Works on the parents cached in Awake, so it must not be called before Awake.
    /// </summary>
    public void Show()
    {
        head.SetActive(true);
        frontBody.SetActive(true);
        body.SetActive(true);
        blink.SetActive(true);
        hair.SetActive(true);
    }

    public void Hide()
    {
        head.SetActive(false);
        frontBody.SetActive(false);
        body.SetActive(false);
        blink.SetActive(false);
        hair.SetActive(false);
    }

    void Awake()
    {
        // Parents are what later code moves, scales and rotates; the sprites' own local transforms
        // only hold centring offsets.
        body = bodySprite.transform.parent.gameObject;
        frontBody = frontBodySprite.transform.parent.gameObject;
        head = headSprite.transform.parent.gameObject;
        blink = blinkSprite.transform.parent.gameObject;
        hair = hairSprite.transform.parent.gameObject;

        // The start pose uses mouseStartBodyBounds, putting the body at y 0.185; StartMoving and
        // the turbo methods replace this.
        bodySprite.transform.localPosition = new Vector3(0, mouseStartBodyBounds.y * 0.5f);
        frontBodySprite.transform.localPosition = new Vector3((frontBodyBounds.x) * 0.30f,
                                                               frontBodyBounds.y * 0.475f);


        // Head x is -0.14 + 0.225 = 0.085; headBasePosition becomes the reference for all later
        // head heights.
        head.transform.localPosition = new Vector3((-0.14f + frontBodyBounds.x * 0.5f), 0.06f + headSprite.bounds.size.y * 0.5f);
        headBasePosition = head.transform.localPosition;

        hair.transform.localPosition = new Vector3(-0.06f, headSprite.bounds.size.y * 0.5f - 0.04f);
        hairPosition = hair.transform.localPosition;
    }

    /// <summary>
    /// Returns the z component of the rotation quaternion, not an angle in degrees.
    /// </summary>
    public float helmetCrashFrontBodyRotation { get { return frontBody.transform.rotation.z; } }
    public Vector3 helmetCrashPos
    {
        get
        {
            // A point a quarter head width right and about a sixth of head height down from the
            // head sprite's origin, converted to world space.
            float offX = 0.25f * headSprite.bounds.size.x;
            float offY = -headSprite.bounds.size.y * 0.167f;

            return headSprite.transform.TransformPoint(new Vector3(offX, offY, 0));
        }
    }
    /// <summary>
    /// Without animation the helmet appears at once, and the white overlay stays active at zero
    /// alpha.
    /// </summary>
    public void AddHelmet(bool withAnimation = true, float animationDelay = 0)
    {
        hasHelmet = true;
        helmetSprite.gameObject.SetActive(true);
        helmetWhiteSprite.gameObject.SetActive(true);
        helmetWhiteSprite.color = new Color(1f, 1f, 1f, 0f);
        if (withAnimation)
        {
            helmetAnimation.PlayAnimation();
            helmetSprite.transform.localScale = new Vector3(0f, 0f, 1f);
            helmetSprite.color = new Color(1f, 1f, 1f, 0f);

            // Scale grows from 0 to full over 0.2 s with an elastic overshoot, starting after
            // animationDelay.
            helmetSprite.transform.DOScale(Vector3.one, 0.2f)
                .SetDelay(animationDelay)
                .SetEase(Ease.OutElastic);

            // Zero duration, so helmet alpha jumps from 0 to 1 at delay + 0.08 s, partway through
            // the scale-up.
            helmetSprite.DOFade(1f, 0.00f)
                        .SetDelay(animationDelay + 0.08f)
                        .SetEase(Ease.Linear);

            // White overlay flashes in over 0.08 s and out over 0.16 s, then deactivates itself.
            var seq = DOTween.Sequence();
            seq.Append(helmetWhiteSprite.DOFade(1f, 0.08f)
                    .SetEase(Ease.Linear))
                    .Append(helmetWhiteSprite.DOFade(0f, 0.16f)
                    .SetEase(Ease.Linear))
                    .OnComplete(() => helmetWhiteSprite.gameObject.SetActive(false));

            seq.Play();

            playingHelmetAnimation = true;
            // The 0.3 s is measured from this call.
            Invoke("HelmetAnimationFinished", 0.3f);
        }
    }

    void HelmetAnimationFinished()
    {
        playingHelmetAnimation = false;
    }

    public void LoseHelmet()
    {
        hasHelmet = false;
        helmetSprite.gameObject.SetActive(false);
        helmetWhiteSprite.gameObject.SetActive(false);
    }

    public void PrepareInitialWaitPosition()
    {

        isInInitialWait = true;

        // Body breathes in y scale from 0.92 to 1.08 over 1.4 s and back over 0.4 s, looping
        // forever; x scale is kept so a mirrored facing survives.
        Vector2 oldScale = body.transform.localScale;
        oldScale.y = 0.92f;
        body.transform.localScale = oldScale;
        var seq = DOTween.Sequence();
        seq.Append(body.transform.DOScale(new Vector3(oldScale.x, 1.08f, 1f), 1.4f).SetEase(Ease.Linear))
            .Append(body.transform.DOScale(new Vector3(oldScale.x, 0.92f, 1f), 0.4f).SetEase(Ease.Linear))
                    .SetLoops(-1, LoopType.Restart)
                     .SetEase(Ease.Linear);
        seq.Play();

        // Front body stays hidden for the wait; StartMoving re-enables it.
        frontBodySprite.enabled = false;

        //Head
        head.transform.localPosition = new Vector3(head.transform.localPosition.x,
                                                   headBasePosition.y + kPlayerStartHeadExtraY);
        // Head rises 0.04 over 1.1 s and drops back over 0.7 s around base + 0.02, on the same
        // timing as the head scale loop below.
        var headSeq = DOTween.Sequence();
        headSeq.Append(head.transform.DOLocalMove(new Vector3(head.transform.localPosition.x,
                                                               headBasePosition.y + 0.04f + kPlayerStartHeadExtraY), 1.1f))
        .Append(head.transform.DOLocalMove(new Vector3(head.transform.localPosition.x,
                                                   headBasePosition.y + kPlayerStartHeadExtraY), 0.7f))
        .SetLoops(-1)
        .SetLoops(-1, LoopType.Restart)
        .SetEase(Ease.Linear);
        headSeq.Play();

        var oldHeadScale = headSprite.transform.localScale;
        oldHeadScale.y = 0.98f;

        headSprite.transform.localScale = oldHeadScale;
        var seqHeadScale = DOTween.Sequence();
        seqHeadScale.Append(headSprite.transform.DOScale(new Vector3(oldHeadScale.x, 1.02f, 1f), 1.1f))
                    .Append(headSprite.transform.DOScale(new Vector3(oldHeadScale.x, 0.98f, 1f), 0.7f))
                    .SetLoops(-1, LoopType.Restart)
                    .SetEase(Ease.Linear);
        seqHeadScale.Play();

        startSequences.Add(seq);
        startSequences.Add(headSeq);
        startSequences.Add(seqHeadScale);

        // Hair animator is off for the wait; StartMoving turns it back on.
        hairAnimator.enabled = false;
        // The first blink comes after 1s, then one every 3s through BlinkAndRepeat, which
        // schedules itself again until a trap hit cancels it.
        Invoke("BlinkAndRepeat", 1);
    }

    void BlinkAndRepeat()
    {
        Blink();
        Invoke("BlinkAndRepeat", 3f);

    }

    /// <summary>
    /// The PlayAnimation callback hides the blink sprite again when the animation ends.
    /// </summary>
    void Blink()
    {
        blinkSprite.enabled = true;
        blinkAnimator.PlayAnimation(blinkAnimation, false, true, () =>
        {
            BlinkFinished();
        });
    }

    public void BlinkFinished()
    {
        blinkSprite.enabled = false;
    }

    /// <summary>
    /// Hides the blink so one cut off by disabling is not left showing.
    /// </summary>
    void OnDisable()
    {
        BlinkFinished();
    }

    public void StartMoving()
    {
        // Acts once after each PrepareInitialWaitPosition; later calls do nothing.
        if (isInInitialWait)
        {
            isInInitialWait = false;
            foreach (var seq in startSequences)
            {
                // Kill(false) stops the loops without jumping to their end values, so the current
                // scale and height stay until the animators and UpdateWithDelta take over.
                seq.Kill(false);
            }

            bodyAnimator.enabled = true;
            frontBodyAnimator.enabled = true;
            hairAnimator.enabled = true;
            frontBodySprite.enabled = true;

            bodySprite.transform.localPosition = new Vector3(0, bodySpriteBounds.y * 0.475f);
            headSpriteAnimationDirection = 1;
            headSpriteAnimationRate = 1;
            // Keeps the head's current height so UpdateWithDelta eases it to 0 rather than
            // snapping; a head at base + 0.05 starts with offset 0.05.
            headSpriteYOffset = this.head.transform.localPosition.y - this.headBasePosition.y;

            targetHeadSpriteYOffset = 0;
        }
    }

    public void SetFacingClockwise(bool isClockwise)
    {
        // Acts only on a change, so the extra offset's sign flips once per turn.
        if (isClockwise != facingClockwise)
        {
            facingClockwise = isClockwise;

            if (facingClockwise)
            {
                // Mirrors both bodies with x scale -1 and mirrors the coordinate offsets, so the
                // two bodies swap sides along the platform.
                Vector3 vecls = new Vector3(-1, 1, 1);
                body.transform.localScale = vecls;
                frontBody.transform.localScale = vecls;
                bodyCoordOffset = -0.28f;
                frontBodyCoordOffset = 0.2f;
                // Keeps the eased magnitude and matches the sign that UpdateBodyPositions targets
                // when facing clockwise (+0.16).
                bodyExtraCoordOffset = Mathf.Abs(bodyExtraCoordOffset);
            }
            else
            {
                Vector3 vecls = Vector3.one;
                body.transform.localScale = vecls;
                frontBody.transform.localScale = vecls;
                bodyCoordOffset = 0.28f;
                frontBodyCoordOffset = -0.2f;
                bodyExtraCoordOffset = -Mathf.Abs(bodyExtraCoordOffset);
            }
        }
    }

    /// <summary>
    /// Wraps by at most one circumference: with circumference 10, -0.2 becomes 9.8 and 10.28
    /// becomes 0.28, while exactly 10 stays 10.
    /// </summary>
    private double ModCoord(double coord, double circumference)
    {
        if (coord < 0)
        {
            coord += circumference;
        }
        else if (coord > circumference)
        {
            coord -= circumference;
        }
        return coord;
    }

    public void UpdateWithDelta(float delta)
    {
        // Eases the extra back-body shift at rate 1 toward its target.
        if (targetBodyExtraCoordOffset != bodyExtraCoordOffset)
        {
            Utils.RecoverValue(ref bodyExtraCoordOffset, targetBodyExtraCoordOffset, 1f, delta);
        }

        // Head bob runs only after StartMoving; during the wait the DOTween loops move the head.
        if (!isInInitialWait)
        {
            //Animate head
            headSpriteAnimationTime += headSpriteAnimationDirection * delta * headSpriteAnimationRate;
            // Reflects off 0 and 0.2: a phase of 0.23 becomes 0.17 going down, and -0.03 becomes
            // 0.03 going up.
            if (headSpriteAnimationTime > 0.2f)
            {
                headSpriteAnimationDirection = -1;
                headSpriteAnimationTime = 0.4f - headSpriteAnimationTime;
            }
            else if (headSpriteAnimationTime < 0)
            {
                headSpriteAnimationDirection = 1;
                headSpriteAnimationTime = -headSpriteAnimationTime;
            }

            // Maps 0..0.2 to -0.5..0.5, so the head moves ±0.04, tilts ±0.05 degrees and scales
            // 0.95..1.05 in y.
            float headSpriteAnimationInterpolation = (headSpriteAnimationTime / 0.2f) - 0.5f;

            float headOffset = 0.08f;

            head.transform.localPosition = new Vector3(head.transform.localPosition.x,
                                                       headBasePosition.y
                                                       + headSpriteAnimationInterpolation * headOffset
                                                       + headSpriteYOffset);

            head.transform.localEulerAngles = new Vector3(0, 0, 0.1f * headSpriteAnimationInterpolation);

            float headSpriteYScale = 1 + 0.1f * headSpriteAnimationInterpolation;
            head.transform.localScale = new Vector3(1, headSpriteYScale, 1);

            if (headSpriteYOffset != targetHeadSpriteYOffset)
            {
                // The carried-over height eases out at rate 10.
                Utils.RecoverValue(ref headSpriteYOffset, targetHeadSpriteYOffset, 10f, delta);
            }
        }
    }

    /// <summary>
    /// Each body gets a platform-local position plus po.globalPos, and the platform angle is
    /// negated for the z rotation.
    /// </summary>
    public void UpdateBodyPositions(double coord, PlatformObject po)
    {
        double circ = po.platform.circumference;

        //FRONTBODY PLACEMENT

        double newFrontBodyCoord = ModCoord(coord + frontBodyCoordOffset, circ);
        PlatformPositioning positioningFront = po.platform.GetPositioning(newFrontBodyCoord);

        Vector3 newFrontBodyPos = (Vector3)positioningFront.localPos + po.globalPos;
        // The front body's z of -0.02 is lower than the body's usual -0.01.
        newFrontBodyPos.z = -0.02f;
        frontBody.transform.localPosition = newFrontBodyPos;
        frontBody.transform.localEulerAngles = new Vector3(0, 0, -positioningFront.angle);



        //BODY PLACEMENT
        if (positioningFront.piece.isCircular && positioningFront.piece.isConvex)
        {
            targetBodyExtraCoordOffset = facingClockwise ? 0.16f : -0.16f;
        }
        else
        {
            targetBodyExtraCoordOffset = 0;
        }

        double newBodyCoord = ModCoord(coord + bodyCoordOffset + bodyExtraCoordOffset, circ);
        PlatformPositioning positioningBody = po.platform.GetPositioning(newBodyCoord);

        float zOffset = -0.01f;

        // When the bodies straddle two pieces, the back body is moved to z 0.04, further behind
        // the front body.
        if (positioningFront.piece != positioningBody.piece)
        {
            zOffset = 0.04f;
        }
        Vector3 newBodyPos = (Vector3)positioningBody.localPos + po.globalPos + new Vector3(0, 0, zOffset);

        body.transform.localPosition = newBodyPos;
        body.transform.localEulerAngles = new Vector3(0, 0, -positioningBody.angle);

        lastPlatformCoord = coord;
        lastPlatformObject = po;
    }
}
