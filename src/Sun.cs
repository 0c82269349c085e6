/*
 * Moves a sun over the daylight hours. This transform is rotated 15 degrees per hour around the
 * target's right axis. The sun object is then raised to an elevation that rises and falls with the
 * hour, and this transform is tilted around the sun object by the change in elevation. Finally the
 * color and intensity animation is sampled at the hour. Updates happen only when hour changes,
 * either through testMode or from outside.
 */
using UnityEngine;

public class Sun : MonoBehaviour {

    public bool testMode;

    public GameObject targetObject;
    public GameObject sunObject;

    
    public Vector3 TargetObjectPosition;
    public Quaternion TargetObjectAngel;    

    public float radius;

    
    public float latitude=65.0f;
    
    public float hour = 9.0f;
    
    public float BeginMorningHour = 7.0f;
    public float EndMorningHour = 10.0f;
    
    public float BeginEveningHour = 18.0f;
    public float EndEveningHour = 19.0f;    

    public float sunSpeed = 2.0f;
    
    public Animation sunAnimationColorAndIntesity;
    private Transform _centerSUN;
    private float lasthour, last_vert_angle, count, lastTime;
    private bool executSecond;


    bool _isCorrectTarget = false;
    Transform _centerTransform;
    AnimationState animState;    




    void Start()
    {
        animState = sunAnimationColorAndIntesity[sunAnimationColorAndIntesity.clip.name];
        _centerSUN = sunObject.GetComponent<Transform>();

        // Start rotates back by BeginMorningHour·15 degrees. The first update then rotates forward
        // by the whole hour, because lasthour starts at 0. With defaults that is −105 then +135, a
        // net 30 degrees, which is two hours past morning start.
        if(targetObject!=null)
        {
            _centerTransform = targetObject.GetComponent<Transform>();

            if (_centerTransform != null)
                _isCorrectTarget = true;

            TargetObjectPosition = _centerTransform.position;
            TargetObjectAngel = _centerTransform.localRotation;

            //Start Angel, 0 - sunset, 90 -midday, 180 -next sunset
            transform.RotateAround (_centerTransform.position, _centerTransform.right, (-BeginMorningHour) *15.0f);
        }
        else
        {
            _isCorrectTarget = false;
        }

        
     }



    /// <summary>
    /// Called in nonframe rate time.
    /// </summary>
    void FixedUpdate() {

        // lastTime is only clamped here.
        if (lastTime > Time.fixedTime)
            lastTime = Time.fixedTime;


        if(_isCorrectTarget)
        {
            // The target is restored to its starting pose each step, so the pivot and axis used
            // below stay fixed.
            _centerTransform.position = TargetObjectPosition;   //Center
            _centerTransform.localRotation = TargetObjectAngel; //Center
            
            if (testMode)
            {
                // The hour advances by sunSpeed/100 each fixed step. With 2 that is 0.02 hours, or
                // one hour per second at 50 fixed steps a second.
                hour += sunSpeed/100;                //Speed
            }


                   

            // The hour wraps within the daylight range. Going past EndEveningHour jumps to
            // BeginMorningHour, so deltaHours becomes negative (7−19 = −12) and the sun swings
            // back 180 degrees.
            if (hour < BeginMorningHour)
            {
                hour = EndEveningHour;
            }
            else
                if (hour > EndEveningHour)
                {
                    hour = BeginMorningHour;
                }


            
            if (lasthour !=hour)
            {

                float deltaHours = hour - lasthour;


                lasthour = hour;
                // - ( angle=1 UNITY UNIT = 1 Hour = 1 Angel )
                float angle0 = deltaHours * 15;

                

                
                transform.RotateAround (_centerTransform.position, _centerTransform.right, angle0);    // draw the elipsis on the way of sun!!


                // Elevation follows a half sine over the day: 0 at morning start, 90−latitude at
                // the midpoint, and 0 at evening end. With defaults at hour 9: hourHALF = 6,
                // sin(π/2·2/6) = 0.5, so angle = 25·0.5 = 12.5.
                float hourHALF = 0.5f*(EndEveningHour-BeginMorningHour);                
                float angle = (90.0f-latitude)*(float) System.Math.Sin ( 1.5707952f*(hour-BeginMorningHour)/hourHALF);                                                                                
                               

                Vector3 sunPosition = _centerSUN.position;
                // radius is the sun object's horizontal distance from the target, ignoring height.
                radius = (float)System.Math.Sqrt ( (sunPosition.x-_centerTransform.position.x)*(sunPosition.x-_centerTransform.position.x)
                        +(sunPosition.z-_centerTransform.position.z)*(sunPosition.z-_centerTransform.position.z));

                // The factor is half the degrees-to-radians constant, so height is
                // radius·tan(angle/2). For angle 25 and radius 100 that is about 22.2.
                sunPosition.y = (float)System.Math.Tan(0.00872664f*angle)*radius;

                _centerSUN.position = sunPosition;                
                // Only the change since the last elevation is applied, because rotations
                // accumulate on the transform.
                transform.RotateAround (_centerSUN.position, _centerSUN.right, angle-last_vert_angle);
                  



                last_vert_angle=angle;    

                // Play, Sample and Stop apply the animation frame at time hour without leaving the
                // clip running.
                animState.time = hour;
                sunAnimationColorAndIntesity.Play();
                sunAnimationColorAndIntesity.Sample();
                sunAnimationColorAndIntesity.Stop();

            }

        }
    }

}
