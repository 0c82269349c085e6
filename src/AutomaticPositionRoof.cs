using UnityEngine;

public class AutomaticPositionRoof : MonoBehaviour
{
    public Ray ray;
    public RaycastHit raycastHit;
    private Vector3 lasttransformPosition;

    private void Start()
    {
        lasttransformPosition = transform.position;
    }

    private bool _roof;

    private void Update()
    {
                Physics.Raycast(new Vector3(transform.position.x, _roof ? lasttransformPosition.y : transform.position.y, transform.position.z), Vector3.up, out raycastHit);

                if (raycastHit.distance > 0 && raycastHit.collider != null && raycastHit.collider.gameObject != null)
                {
                    if (!_roof)
                    {
                        Vector3 vectorUP = new Vector3(transform.position.x, transform.position.y + 20, transform.position.z);
                        transform.position = vectorUP;
                        _roof = true;
                    }
                }
                else
                {
                    if (_roof)
                    {
                        _roof = false;                        
                        transform.position = new Vector3(transform.position.x, lasttransformPosition.y, transform.position.z);
                    }

                }
    }
}
