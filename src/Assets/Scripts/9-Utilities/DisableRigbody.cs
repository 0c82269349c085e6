using System.Collections;
using UnityEngine;

public class DisableRigbody : MonoBehaviour
{
	
	public int secondsDelayDisable = 2;

	void OnCollisionEnter(Collision collision)
	{
		Destroy(gameObject.rigidbody);
		Destroy(gameObject.collider);
		Destroy(this);
	}
	
	IEnumerator WaitForDisable()
	{

	    yield return new WaitForSeconds(secondsDelayDisable);
			
		Destroy(gameObject.rigidbody);
		Destroy(gameObject.collider);
		Destroy(this);
	}
}
