/*
 * Lifts the object 20 units while any collider lies straight above it, and returns it to its
 * starting height once nothing is overhead. Each frame one upward ray decides which of the two
 * states applies, and _roof records which one is current so that each move happens only once.
 */
using UnityEngine;

public class AutomaticPositionRoof : MonoBehaviour
{
    public Ray ray;
    public RaycastHit raycastHit;
    private Vector3 groundPosition;

    private void Start()
    {
        // The starting height is captured once and is later both the ray origin while raised and
        // the height to return to.
        groundPosition = transform.position;
    }

    private bool _roof;

    private void Update()
    {
                // While raised, the ray starts at the ground height; from 20 units up it could
                // pass above the roof, find nothing, and drop the object again, making it flicker
                // every frame.
                Physics.Raycast(new Vector3(transform.position.x, _roof ? groundPosition.y : transform.position.y, transform.position.z), Vector3.up, out raycastHit);

                if (raycastHit.distance > 0 && raycastHit.collider != null && raycastHit.collider.gameObject != null)
                {
                    if (!_roof)
                    {
                        transform.position = new Vector3(transform.position.x, transform.position.y + 20, transform.position.z);
                        _roof = true;
                    }
                }
                else
                {
                    if (_roof)
                    {
                        _roof = false;                        
                        transform.position = new Vector3(transform.position.x, groundPosition.y, transform.position.z);
                    }

                }
    }
}
