/*
 * Moves the object each frame along inputMoveDirection at the speed of the current mode, and runs
 * a jump arc that lands back at the take-off height. ChangeSpeedState cycles the mode, which is
 * reported to Controllers at Start and on each change.
 */
using UnityEngine;

/// <summary>
/// Двигает игрока: по inputMoveDirection со скоростью текущего режима, прыжок и падение обратно на землю.
/// </summary>
public class ArcCharacterMotor : MonoBehaviour
{
    public enum MoveSpeed { Down, Walk, Run, RunFast }

    public static ArcCharacterMotor arcCharacterMotor;

    public Vector3 inputMoveDirection;
    public MoveSpeed moveSpeed = MoveSpeed.Walk;

    public float speedDown = 1.5f;
    public float speedWalk = 4.0f;
    public float speedRun = 8.0f;
    public float speedRunFast = 14.0f;

    public float jumpSpeed = 6.0f;
    public float gravity = 20.0f;
    public bool grounded = true;

    private float verticalSpeed;
    private float groundY;

    private void Awake()
    {
        arcCharacterMotor = this;
    }

    private void Start()
    {
        Controllers.SetMoveSpeed(moveSpeed);
    }

    private float GetSpeed()
    {
        switch (moveSpeed)
        {
            case MoveSpeed.Down: return speedDown;
            case MoveSpeed.Run: return speedRun;
            case MoveSpeed.RunFast: return speedRunFast;
            default: return speedWalk;
        }
    }

    public void ChangeSpeedState()
    {
        // Cycles Down, Walk, Run, RunFast, then back to Down.
        moveSpeed = moveSpeed == MoveSpeed.RunFast ? MoveSpeed.Down : moveSpeed + 1;
        Controllers.SetMoveSpeed(moveSpeed);
    }

    public void OnSetJamp(bool state)
    {
        // A jump starts only when grounded, so a press in mid-air does nothing; groundY keeps the
        // take-off height.
        if (state && grounded)
        {
            grounded = false;
            groundY = transform.position.y;
            verticalSpeed = jumpSpeed;
        }
    }

    private void Update()
    {
        Vector3 direction = inputMoveDirection;
        // Longer directions are cut to length 1; shorter ones keep their length and give less than
        // full speed.
        if (direction.magnitude > 1)
            direction = direction / direction.magnitude;

        Vector3 position = transform.position + direction * GetSpeed() * Time.deltaTime;

        if (!grounded)
        {
            verticalSpeed -= gravity * Time.deltaTime;
            position.y += verticalSpeed * Time.deltaTime;
            // With the defaults, jumpSpeed 6 and gravity 20 give a peak 0.9 above take-off after
            // 0.3 s, and a landing near 0.6 s.
            if (position.y <= groundY)
            {
                position.y = groundY;
                verticalSpeed = 0;
                grounded = true;
            }
        }

        transform.position = position;
    }
}
