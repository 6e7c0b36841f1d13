/*
 * Drives a menu mouse built from four layered sprite renderers. Start places the layers, starts
 * endless DOTween breathing loops on the body's Y scale and on the head and arm heights, and
 * schedules the first clip. Update then advances one shared clock that picks frames from the
 * per-clip sprite arrays at 24 frames per second. When a clip runs out, CurrentAnimationDidEnd
 * restores the default sprites and zeroes the clock, and after more than three idle seconds
 * StartNextAnimation picks another clip. Growl also starts a stoppable sound, which OnDisable
 * stops.
 */
using UnityEngine;
using DG.Tweening;

public class HomeMouse : MonoBehaviour
{
	private const float AnimationFrameDuration = 1f / 24f;

	public AudioClip mouseGrowl;
	public SpriteRenderer bodySprite;
	public SpriteRenderer armsSprite;
	public SpriteRenderer headSprite;
	public SpriteRenderer frontSprite;
	
	public Sprite headDefault;
	public Sprite bodyDefault;
	public Sprite armsDefault;
	public Sprite frontDefault;
	
	public Sprite[] growlArmsSprites;
	public Sprite[] growlHeadSprites;
	public Sprite[] growlFrontSprites;
	public Sprite[] waveArmsSprites;
	public Sprite[] waveHeadSprites;
	public Sprite[] waveFrontSprites;
	public Sprite[] pointArmsSprites;
	public Sprite[] pointHeadSprites;
	public Sprite[] pointFrontSprites;
	
	enum MouseAnimationType
	{
		MouseAnimationDefault,
		MouseAnimationBlink,
		MouseAnimationGrowl,
		MouseAnimationWave,
		MouseAnimationPoint
	}
	
	private MouseAnimationType currentAnimationType;
	private float currentAnimationTime;
	
	private int nextAnimationTypeIndex;
	private bool randomNextAnimation = false;
	
	// Use this for initialization
	void Start ()
	{			
		var tempPos = bodySprite.transform.localPosition;
		// Lowers the body by half its sprite height. The z values set here and below (-0.1, -0.11,
		// -0.12, -0.2) give each layer its own depth.
		tempPos.y = -bodySprite.sprite.bounds.size.y * 0.5f;
		tempPos.z = -0.1f;
		
		bodySprite.transform.localPosition = tempPos;
		bodySprite.transform.localScale = new Vector3(1.0f, 0.975f, 0.0f);
		
		// One breathing cycle scales up to 1.025 over 1.2 s and back down to 0.975 over 0.8 s, so
		// each loop lasts 2 s; -1 loops repeats it forever. Head and arms use the same 1.2/0.8
		// timing so they stay in step with the body.
		var tempSeq = DOTween.Sequence();
		tempSeq.Append(bodySprite.transform.DOScaleY(1.025f,1.2f).SetEase(Ease.Linear));
		tempSeq.Append(bodySprite.transform.DOScaleY(0.975f,0.8f).SetEase(Ease.Linear));
		tempSeq.SetLoops (-1,LoopType.Restart);
		tempSeq.Play();
		
		tempSeq = DOTween.Sequence();
		var increment = 0.05f;
		// The head bobs between -0.05 and +0.05, and the arms below between -0.02 and +0.02.
		headSprite.transform.localPosition = new Vector3(0.0f, -increment, -0.12f);
		
		tempSeq.Append(headSprite.transform.DOLocalMoveY(increment,1.2f).SetEase(Ease.Linear));
		tempSeq.Append(headSprite.transform.DOLocalMoveY(-increment,0.8f).SetEase(Ease.Linear));
		tempSeq.SetLoops (-1,LoopType.Restart);
		tempSeq.Play();
		
		
		tempSeq = DOTween.Sequence();
		increment = 0.02f;

		armsSprite.transform.localPosition = new Vector3(0.0f, -increment, -0.11f);
		
		tempSeq.Append(armsSprite.transform.DOLocalMoveY(increment,1.2f).SetEase(Ease.Linear));
		tempSeq.Append(armsSprite.transform.DOLocalMoveY(-increment,0.8f).SetEase(Ease.Linear));
		tempSeq.SetLoops (-1,LoopType.Restart);
		tempSeq.Play();
		
		tempPos = frontSprite.transform.localPosition;
		tempPos.z = -0.2f;
		
		frontSprite.transform.localPosition = tempPos;
		// Called by method name, so renaming StartNextAnimation silently stops the first clip from
		// being scheduled.
		Invoke("StartNextAnimation",0.5f);
	}
	
	void OnDisable()
	{
		// Any exception while reaching the audio manager during teardown is swallowed, so
		// disabling the object never throws from here.
		try
		{
			if (Application.isPlaying)
			{
				//stop sound.
				UIController.shared.audioManager.StopStoppableSoundEffect(mouseGrowl, false);
			}
		}
		catch (System.Exception)
		{
		}
	}
	
	void StartGrowlAnimation()
	{
		UIController.shared.audioManager.PlayStoppableSoundEffect(mouseGrowl);
		
		currentAnimationType = MouseAnimationType.MouseAnimationGrowl;
		currentAnimationTime = 0.0f;
	}
	
	void StartWaveAnimation()
	{
		currentAnimationType = MouseAnimationType.MouseAnimationWave;
		currentAnimationTime = 0.0f;
	}
	
	void StartPointAnimation()
	{
		currentAnimationType = MouseAnimationType.MouseAnimationPoint;
		currentAnimationTime = 0.0f;
	}
	
	void StartBlinkAnimation()
	{
		currentAnimationType = MouseAnimationType.MouseAnimationBlink;
		currentAnimationTime = 0.0f;
	}
	
	void CurrentAnimationDidEnd()
	{
		currentAnimationType = MouseAnimationType.MouseAnimationDefault;
		// The front layer is empty between clips; only blink and the frame clips fill it.
		frontSprite.sprite = null;
		headSprite.sprite = headDefault;
		bodySprite.sprite = bodyDefault;
		armsSprite.sprite = armsDefault;
		currentAnimationTime = 0.0f;
	}
	
	void StartNextAnimation()
	{
		// The index starts at 0 and is incremented after each pick, so the first four calls play
		// blink, growl, point and wave in that order. On the fifth call the index is 4, the flag
		// latches, and every later pick is random.
		if (nextAnimationTypeIndex > 3 || randomNextAnimation)
		{
			randomNextAnimation = true;
			
			// Traced example: 0.55 is not below 0.4 but is below 0.6, so it picks growl. A draw of
			// exactly 1.0 falls to wave.
			var randomNumber = Random.Range(0.0f, 1.0f);
			//blink 40%
			if (randomNumber < 0.4f)
			{
				nextAnimationTypeIndex = 0;
			}
			//growl 20%
			else if (randomNumber < 0.6f)
			{
				nextAnimationTypeIndex = 1;
			}
			//point 20%
			else if (randomNumber < 0.8f)
			{
				nextAnimationTypeIndex = 2;
			}
			//wave 20%
			else
			{
				nextAnimationTypeIndex = 3;
			}
		}
		
		switch (nextAnimationTypeIndex) {
		case 0:
			StartBlinkAnimation();
			break;
		case 1:
			StartGrowlAnimation();
			break;
		case 2:
			StartPointAnimation();
			break;
		case 3:
			StartWaveAnimation();
			break;
		default:
			break;
		}
		
		// In random mode this value is overwritten on the next call, so it only matters for the
		// ordered first four picks.
		nextAnimationTypeIndex++;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// don't animate on low end devices
		if (!Device.supportsLargeCompressedAnimations) {
			return;
		}
		// The clock advances only past the early return above, so on devices that return there no
		// clip advances or ends and no further clip is picked.
		var delta = Time.deltaTime;
		currentAnimationTime = currentAnimationTime + delta;
		// Works out to floor(t × 24). For example, t = 0.1 s gives floor(1 + 2.4) − 1 = 2, the
		// third frame.
		var index = (int)(Mathf.Floor(Mathf.Floor(1.0f + currentAnimationTime / AnimationFrameDuration))) - 1;
		switch (currentAnimationType)
		{
		case MouseAnimationType.MouseAnimationDefault:
		{
			//don't animate as often everytime as we animate time passes;
			if(currentAnimationTime > 3)
			{
				StartNextAnimation();
			}
		}
			break;
		case MouseAnimationType.MouseAnimationBlink:
		{
			// Shows the blink sprite for two frames, under 1/12 s, then ends the clip.
			if(currentAnimationTime < 2 *AnimationFrameDuration)
			{
				frontSprite.sprite = frontDefault;
			}
			else
			{
				CurrentAnimationDidEnd();
			}
		}
			break;
		case MouseAnimationType.MouseAnimationGrowl:
		{
			// Each growl array must hold at least 57 sprites (about 2.4 s). Wave needs 40 and
			// point needs 32 below.
			if(index < 57)
			{
				armsSprite.sprite = growlArmsSprites[index];
				frontSprite.sprite = growlFrontSprites[index];
				headSprite.sprite = growlHeadSprites[index];
			}
			else
			{
				CurrentAnimationDidEnd();
			}
		}
			break;
		case MouseAnimationType.MouseAnimationWave:
		{
			if(index < 40)
			{
				armsSprite.sprite = waveArmsSprites[index];
				headSprite.sprite = waveHeadSprites[index];
				frontSprite.sprite = waveFrontSprites[index];
			}
			else
			{
				CurrentAnimationDidEnd();
			}
		}
			break;
		case MouseAnimationType.MouseAnimationPoint:
		{
			if(index < 32)
			{
				headSprite.sprite = pointHeadSprites[index];
				armsSprite.sprite = pointArmsSprites[index];
				frontSprite.sprite = pointFrontSprites[index];
			}
			else
			{
				CurrentAnimationDidEnd();
			}
		}
			break;
		default:
			break;
		}
	}
}
