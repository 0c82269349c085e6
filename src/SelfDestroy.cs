/*
 * When the player enters this trigger, stops the player's walk and removes this object.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {	


	void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player")
        {

            other.gameObject.GetComponent<GoToPointPosition>().Stop();
            Destroy(gameObject);

        }
	}
}
