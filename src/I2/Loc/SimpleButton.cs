/*
 * When a mouse click on this object ends, sends OnClick to its components; none needs to handle
 * it.
 */
using UnityEngine;

namespace I2.Loc
{
	public class SimpleButton : MonoBehaviour 
	{
		public void OnMouseUp()
		{
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
