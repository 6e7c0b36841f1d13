/*
 * Toggles EasyTouch auto-selection, auto-update of the picked object, and bits 8, 9 and 10 of the
 * 3D pickable layer mask. Each layer setter reads the current mask, changes one bit and writes it
 * back.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {

	public void	SetAutoSelect(bool value)
	{
		EasyTouch.SetEnableAutoSelect(value);
	}

	public void	SetAutoUpdate(bool value)
	{
		EasyTouch.SetAutoUpdatePickedObject(value);
	}

	public void Layer1(bool value)
	{
		LayerMask mask = EasyTouch.Get3DPickableLayer ();

		if (value == true) {
			mask = mask | 1<<8;
		} else {
			// The two inversions clear the bit, since ~(~mask | bit) equals mask & ~bit. A mask
			// with bits 0 and 8 becomes bit 0 alone.
			mask = ~mask;
			mask = ~(mask | 1<<8);
		}

		EasyTouch.Set3DPickableLayer (mask);
	}

	public void Layer2(bool value)
	{
		LayerMask mask = EasyTouch.Get3DPickableLayer ();
		
		if (value == true) {
			mask = mask | 1<<9;
		} else {
			mask = ~mask;
			mask = ~(mask | 1<<9);
		}
		
		EasyTouch.Set3DPickableLayer (mask);
	}

	public void Layer3(bool value)
	{
		LayerMask mask = EasyTouch.Get3DPickableLayer ();
		
		if (value == true) {
			mask = mask | 1<<10;
		} else {
			mask = ~mask;
			mask = ~(mask | 1<<10);
		}
		
		EasyTouch.Set3DPickableLayer (mask);
	}
}
