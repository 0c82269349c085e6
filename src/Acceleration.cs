/*
 * Steers the player by device tilt: while enabled, each frame tilt x turns the object about its
 * vertical axis and tilt y sets the motor's move direction along its facing. It starts disabled;
 * OnSetAccelerometer switches it.
 */
using UnityEngine;

/// <summary>
/// Управление наклоном устройства: поворачивает и двигает игрока, пока включён акселерометр.
/// </summary>
public class Acceleration : MonoBehaviour
{
    public static Acceleration acceleration;

    public ArcCharacterMotor motor;
    public float sensitivityAccelerometerX = 2.0f;
    public float sensitivityAccelerometerY = 2.0f;
    public float turnSpeed = 60.0f;

    private void Awake()
    {
        acceleration = this;
        enabled = false;
    }

    public void OnSetAccelerometer(bool state)
    {
        enabled = state;
        // Switching off clears the direction, since Update no longer runs to overwrite it.
        if (!state)
            motor.inputMoveDirection = Vector3.zero;
    }

    private void Update()
    {
        Vector3 tilt = Input.acceleration;
        transform.Rotate(0, tilt.x * sensitivityAccelerometerX * turnSpeed * Time.deltaTime, 0);
        motor.inputMoveDirection = transform.rotation * new Vector3(0, 0, -tilt.y * sensitivityAccelerometerY);
    }
}
