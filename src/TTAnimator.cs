using UnityEngine;
using System;

/// <summary>
/// Holds the frames and timing of a sprite animation.
/// </summary>
[Serializable]
public class TTAnimation
{
	/// <summary>
	/// frameTime is seconds per frame and must be above zero. Frame index = elapsed / frameTime,
	/// e.g. 0.35 / 0.1 gives frame 3.
	/// </summary>
	public bool boundsOverriden;
	public Vector2 bounds;
	public Sprite[] frames;
	public float frameTime;
}

/// <summary>
/// Used in UI tabs, doesn't use any REAL individual animation implementation (we created a bunch of other scripts to sort of mimic animation mechanism).
/// This class actually animates the sprite renderer frames.
/// Used in tutorial hints (pointing holes and explanations).
/// </summary>
public class TTAnimator : MonoBehaviour
{
	/// <summary>
	/// Class holding onto the actual frames and time information.
	/// </summary>
	public TTAnimation animation;

	/// <summary>
	/// The sprite renderer holding on to the animated frames.
	/// </summary>
	public SpriteRenderer spriteRenderer;

	/// <summary>
	/// The sprite shown when the animation starts playing.
	/// Reset to this frame when necessary (animation is finished).
	/// </summary>
	public Sprite originalFrame;

	Action endCallback;
	Action<int> frameCallback;
	bool reverse;

	/// <summary>
	/// Can be either TTLoopType.Accumulating, stopping at the last frame. Or TTLoopType.Looped, basically repeating the animation forever.
	/// </summary>
	public TTLoopType loopType;

	/// <summary>
	/// Should use timeScale factored deltaTime or not (hint explanation tab uses unscaled deltaTime).
	/// </summary>
	public bool usesUnscaledTime;

	float animationTime;
	bool playing;
	bool isFinished;
	bool returnToOriginalFrame;
	int prevFrame;


#region Unity methods
	/// <summary>
	/// Called on init, sets up the sprite renderer.
	/// </summary>
	void Awake()
	{
		if(spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}
#endregion

	/// <summary>
	/// Activate the animation after setting up animated frames and properties.
	/// </summary>
	public void PlayAnimation(TTAnimation anAnimation, bool aReverse = false, bool aReturnToOriginalFrame = false, Action anEndCallback = null, Action<int> aFrameCallback = null)
	{
		animation = anAnimation;
		playing = true;
		isFinished = false;
		animationTime = 0;
		// -1 makes the first Update show step 0 and fire the frame callback.
		prevFrame = -1;
		returnToOriginalFrame = aReturnToOriginalFrame;
		reverse = aReverse;
		endCallback = anEndCallback;
		frameCallback = aFrameCallback;

		// This is captured on every play, replacing any inspector value, so it must come before
		// frames[0] is shown. frames must not be empty.
		originalFrame = spriteRenderer.sprite;
		// This also applies when reversed. The first Update then switches to the last frame.
		spriteRenderer.sprite = animation.frames[0];
	}

	/// <summary>
	/// Explicitly ends the animation.
	/// </summary>
	public void EndAnimation()
	{
		// This guard lets endCallback run at most once per play, whether the end comes from here
		// or from Update.
		if(playing && !isFinished)
		{
			playing = false;
			isFinished = true;

			if(returnToOriginalFrame)
			{
				spriteRenderer.sprite = originalFrame;
			}

			if(endCallback != null)
			{
				endCallback();
			}
		}
	}

#region Unity methods
	/// <summary>
	/// Calls the frame callback when the frame is changed.
	/// In the accumulating scenario when the animation is finished the last animation frame stays there.
	/// Sets the original frame if it is requested.
	/// Calls the end callback (if set).
	/// Loops forever in looped loop type.
	/// </summary>
	void Update()
	{
		if(playing && !isFinished && animation != null && animation.frames != null && spriteRenderer != null)
		{
			float dt = usesUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

			animationTime += dt;
			var currentFrame = (int)(animationTime / animation.frameTime);

			// The sprite changes only when the computed index changes, not on every Update.
			if(currentFrame != prevFrame)
			{
				var frameNum = animation.frames.Length;

				// Looped wraps to step 0 and drops the leftover time. It never finishes, so Update
				// never calls endCallback. Every other loop type ends past the last frame.
				if(currentFrame >= frameNum && loopType == TTLoopType.Looped)
				{
					currentFrame = 0;
					animationTime = 0;
				}

				prevFrame = currentFrame;

				if(currentFrame >= 0 && currentFrame < frameNum)
				{
					// With 5 frames, step 0 shows frame 4 and step 4 shows frame 0. The callback
					// gets the index that is shown.
					var correctFrame = reverse ? frameNum - 1 - currentFrame : currentFrame;
					spriteRenderer.sprite = animation.frames[correctFrame];

					if(frameCallback != null)
					{
						frameCallback(correctFrame);
					}
				}
				else if(currentFrame >= frameNum)
				{
					// Without returnToOriginalFrame the last shown frame stays.
					isFinished = true;

					if(returnToOriginalFrame)
					{
						spriteRenderer.sprite = originalFrame;
					}

					if(endCallback != null)
					{
						endCallback();
					}
				}
			}
		}
	}
#endregion
}
