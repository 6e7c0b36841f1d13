/*
 * Serializable reference to a method, by name, on a target component. It is invoked through
 * SendMessage on the target's GameObject, only in play mode and only when both target and name are
 * set.
 */
namespace I2.Loc
{
    using UnityEngine;
	
	[System.Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName=string.Empty;
		
		public void Execute( Object Sender=null )
		{
			// SendMessage reaches every component on the target's GameObject, not just Target; a
			// missing receiver is ignored.
			if (HasCallback() && Application.isPlaying)
				Target.gameObject.SendMessage( MethodName, Sender, SendMessageOptions.DontRequireReceiver );
		}
		
		public bool HasCallback()
		{
			return Target!=null && !string.IsNullOrEmpty(MethodName);
		}
	}
}
