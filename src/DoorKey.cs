using UnityEngine;

using DG.Tweening;

/// <summary>
/// Collectible key that bobs and squashes in place until collected.
/// </summary>
public class DoorKey : TTAttachableObject {

	#region Classic Variables
	public GameObject imageObject;
	#endregion

	#region Life Cycle
	public void DidGetCollected(){
		// WillRemove runs before Destroy so the base class can detach while the object still
		// exists.
		WillRemove();
		Destroy(this.gameObject);
	}

	public override void Prepare()
	{
		base.Prepare();
		PlayAnim();
	}
	#endregion

	public void PlayAnim(){
		// Two endless sequences with different periods, 2.17 s for the bob and 1.95 s for the
		// squash, so the motion drifts rather than repeating in lockstep.
		Sequence mySequence1 = DOTween.Sequence();
		mySequence1.Append(imageObject.transform.DOLocalMoveY(0.27f, 1.02f));
		mySequence1.Append(imageObject.transform.DOLocalMoveY(0.22f, 1.15f));
		mySequence1.SetLoops(-1);
		mySequence1.Play();
		Sequence mySequence2 = DOTween.Sequence();
		mySequence2.Append(imageObject.transform.DOScale(new Vector3(1.05f, 0.9f, 1.0f), 0.8f));
		mySequence2.Append(imageObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 1.15f));
		mySequence2.SetLoops(-1);
		mySequence2.Play();
	}
}
