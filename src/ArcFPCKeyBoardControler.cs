/*
 * Sets the motor's move direction from one forward or backward value, turned by this object's
 * rotation.
 */
using UnityEngine;

/// <summary>
/// Передаёт мотору игрока движение вперёд или назад.
/// </summary>
public class ArcFPCKeyBoardControler : MonoBehaviour
{
    public static ArcFPCKeyBoardControler arcFPCKeyBoardControler;

    public ArcCharacterMotor motor;

    private void Awake()
    {
        arcFPCKeyBoardControler = this;
    }

    public void MoveZ(float z)
    {
        Vector3 directionVector = new Vector3(0, 0, z);
        float magnitude = directionVector.magnitude;
        if (magnitude > 0)
        {
            directionVector = directionVector / magnitude;
            magnitude = Mathf.Min(1, magnitude);
            // The clamped length is squared: z of 0.5 gives 0.25, while z of 2 or -2 gives the
            // full length 1.
            magnitude *= magnitude;
            directionVector = directionVector * magnitude;
        }
        motor.inputMoveDirection = transform.rotation * directionVector;
    }
}
