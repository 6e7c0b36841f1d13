/*
 * A collectible key whose image bobs and squashes in endless loops once prepared, and which
 * removes itself when collected.
 */
using UnityEngine;

using DG.Tweening;

public class DoorKey : TTAttachableObject {

	#region Classic Variables
	public GameObject imageObject;
	#endregion

	#region Life Cycle
	public void DidGetCollected(){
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
		// These are two independent infinite loops. The bob cycle lasts 2.17 s and the squash
		// cycle 1.95 s, so the two motions drift out of phase.
		Sequence bobSequence = DOTween.Sequence();
		bobSequence.Append(imageObject.transform.DOLocalMoveY(0.27f, 1.02f));
		bobSequence.Append(imageObject.transform.DOLocalMoveY(0.22f, 1.15f));
		bobSequence.SetLoops(-1);
		bobSequence.Play();
		Sequence squashSequence = DOTween.Sequence();
		squashSequence.Append(imageObject.transform.DOScale(new Vector3(1.05f, 0.9f, 1.0f), 0.8f));
		squashSequence.Append(imageObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 1.15f));
		squashSequence.SetLoops(-1);
		squashSequence.Play();
	}
}
