/*
 * Runs a deadly electric wire that switches on and off on a repeating cycle. Prepare reads the
 * config to size the wire, place it and rotate it. UpdateWithDelta works out where the wire is in
 * its cycle, and SetTurnedOn changes the visuals and the looped sound only when the state flips.
 * WillRemove drops the looped sound if the wire is removed while live.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using UnityEngine;
using DG.Tweening;
using RenleDex;
using Opencoding.CommandHandlerSystem;

public class ElectricWire : TTGameObject
{
	public GameObject leftDelimiter;
	public GameObject rightDelimiter;
	public GameObject electric;

	float timer;

	public Sprite offNodeSprite;

	bool isHorizontal;
	float length;

	bool isElectricityOn;

	public AudioClip electricitySound;

	protected override void SetObjectProperties()
	{
		base.SetObjectProperties();
		fatal = true;
	}

    public override void Prepare()
    {
		base.Prepare();

		isHorizontal = (config.subType == "Horizontal");

		// Config values are scaled by 0.02 into world units; a length of 200 gives 4 units, so the
		// end nodes sit at y −2 and +2.
		length = config.length * 0.02f;

		transform.localPosition = config.initialScreenPosition * 0.02f;

		Vector3 p1 = leftDelimiter.transform.localPosition;
		p1.y = -length*0.5f;
		leftDelimiter.transform.localPosition = p1;

		Vector3 p2 = rightDelimiter.transform.localPosition;
		p2.y = length*0.5f;
		rightDelimiter.transform.localPosition = p2;

		SpriteRenderer electricSr = electric.GetComponent<SpriteRenderer>();
		// The electric sprite is stretched along y to exactly span the gap between the two nodes.
		electric.transform.localScale = new Vector3(1f, length / electricSr.bounds.size.y, 1f);

		if (isHorizontal)
		{
			// The wire is built along local y, so rotating by 90° lays it horizontal.
			transform.localEulerAngles = new Vector3(0, 0, 90f);
		}
		else
		{
			transform.localEulerAngles = new Vector3(0, 0, 0);
		}

		electric.SetActive(false);
    }

	protected override void UpdateWithDelta(float delta)
	{
		timer += delta;

		// The phase is timeFromLevelStart + timer, and it is kept within one cycle. For example,
		// take onTime 2, offTime 3 and an offset of 1. When timer reaches 4.1 the phase is 5.1,
		// which is above 5, so timer becomes −0.9 and the phase 0.1. The wire is on while the
		// phase is below onTime.
		float cycleTime = config.onTime + config.offTime;
		while (config.timeFromLevelStart+timer > cycleTime)
		{
			timer -= cycleTime;
		}

		if (isElectricityOn)
		{
			if (timer + config.timeFromLevelStart > config.onTime)
			{
				SetTurnedOn(false);
			}
		}
		else 
		{
			if (timer + config.timeFromLevelStart < config.onTime)
			{
				SetTurnedOn(true);
			}
		}
	}

	void SetTurnedOn(bool isOn)
	{
		if (isElectricityOn != isOn)
		{
			isElectricityOn = isOn;
			if (isElectricityOn)
			{
				// Playing the node animators shows the live nodes. When the wire turns off they
				// are disabled before the static off sprite is set.
				leftDelimiter.GetComponent<Animator>().enabled = true;
				rightDelimiter.GetComponent<Animator>().enabled = true;
				electric.SetActive(true);

				UIController.shared.audioManager.RegisterLoopedSoundSourceForEffect(electricitySound, 1);
			}
			else 
			{
				leftDelimiter.GetComponent<Animator>().enabled = false;
				rightDelimiter.GetComponent<Animator>().enabled = false;
				electric.SetActive(false);
				leftDelimiter.GetComponent<SpriteRenderer>().sprite = offNodeSprite;
				rightDelimiter.GetComponent<SpriteRenderer>().sprite = offNodeSprite;

				UIController.shared.audioManager.RemoveLoopedSoundSourceForEffect(electricitySound);

			}
		}
	}

	public override void WillRemove()
	{
		if (isElectricityOn)
			UIController.shared.audioManager.RemoveLoopedSoundSourceForEffect(electricitySound);
	}
}
