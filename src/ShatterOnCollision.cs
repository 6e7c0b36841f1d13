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
		// Impacts before cooldownTime has passed since spawn, or slower than requiredVelocity,
		// never cause a shatter.
		if (timeSinceInstantiated >= cooldownTime && collision.relativeVelocity.magnitude >= requiredVelocity)
		{
			foreach (ContactPoint iter_collision in collision.contacts)
			{
				if (iter_collision.otherCollider == collision.collider)
				{
					// Only the first matching contact gets Shatter, so it is sent once per
					// collision.
					iter_collision.thisCollider.SendMessage("Shatter", iter_collision.point, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
    }
	
}
