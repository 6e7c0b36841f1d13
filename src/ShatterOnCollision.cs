/*
 * Once the cooldown since creation has passed, a hard enough impact sends Shatter with the contact
 * point to the collider here that touched the other body; only the first matching contact is used.
 */
using UnityEngine;

public class ShatterOnCollision : MonoBehaviour
{
	protected float timeSinceInstantiated;
	public float requiredVelocity = 1f;
	public float cooldownTime = 0.5f;
	


	public void Update()
	{
		timeSinceInstantiated += Time.deltaTime;
	}

    public void OnCollisionEnter(Collision collision)
    {
		if (timeSinceInstantiated >= cooldownTime && collision.relativeVelocity.magnitude >= requiredVelocity)
		{
			foreach (ContactPoint contact in collision.contacts)
			{
				if (contact.otherCollider == collision.collider)
				{
					contact.thisCollider.SendMessage("Shatter", contact.point, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
    }
	
}
