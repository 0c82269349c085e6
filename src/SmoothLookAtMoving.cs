/*
 * Each late update turns the object part way toward its target, in the horizontal plane only.
 */
using UnityEngine;

/// <summary>
/// Плавно поворачивает игрока к цели по горизонтали.
/// </summary>
public class SmoothLookAtMoving : MonoBehaviour
{
    public Transform target;
    public float damping = 6.0f;

    private void LateUpdate()
    {
        if (target == null)
            return;

        Vector3 direction = target.position - transform.position;
        direction.y = 0;
        if (direction.magnitude < 0.01f)
            return;

        Quaternion rotation = Quaternion.LookRotation(direction);
        // Each frame closes deltaTime times damping of the remaining turn: 0.1 at 60 fps.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
    }
}
