/*
 * After a collision, waits secondsDelayDisable seconds, then destroys this object's Rigidbody, its
 * Collider and this component.
 */
using System.Collections;
using UnityEngine;

public class DisableRigbody : MonoBehaviour
{
	
	public int secondsDelayDisable = 2;

	void OnCollisionEnter(Collision collision)
	{
		StartCoroutine(WaitForDisable());
	}
	
	IEnumerator WaitForDisable()
	{

	    yield return new WaitForSeconds(secondsDelayDisable);
			
		Destroy(gameObject.rigidbody);
		Destroy(gameObject.collider);
		Destroy(this);
	}
}
