/*
 * Turns an NGUI widget into a steering wheel. While it is pressed, drag events add up the change
 * in angle between the wheel's centre and the Tend position read each frame from the HUD object.
 * The total is clamped to ±wheelAngleMax, rotates the widget and is published as
 * wheelAngleScaledToOne. After release, Update eases the angle back to zero at speedRotateBack
 * degrees per second, then stops until the next press.
 */
using UnityEngine;

public class NGUI_Steering : MonoBehaviour {

    [SerializeField]
    private Camera uiRootCamera;
    public float wheelAngleMax = 500.0f;
    public float wheelAngleScaledToOne = 0.0f;
    public float speedRotateBack = 1000.0f;

    private UIWidget uiWidget;
    private Vector3 wheelCenter;

    private float wheelAngle;
    private float wheelOldAngle;
    private bool isReset = false;
    
    private Vector3 Tend;
    public bool Pressing;
    private GameObject HUD;
    
    void Start ()
    {
        HUD = GameObject.Find("UI Root");
        uiWidget = GetComponent<UIWidget>();
        // Computed once at start, so later moves of the widget are not reflected.
        wheelCenter = uiRootCamera.WorldToScreenPoint(uiWidget.worldCenter);
        
        log("Widget Center: " + wheelCenter.ToString());
    }
    
    private bool isPressed = false;
    
    void Update()
    {
        Tend = HUD.GetComponent<HUD_CameraScript>().Tend;

        if(!isPressed && isReset == false)
        {
            resetWheel();
        }
    }
    
    void OnPress(bool isPressed)
    {
        this.isPressed = isPressed;
        
        // Storing the angle at press time keeps the first drag from adding the whole angle
        // measured from straight up.
        wheelOldAngle = Vector2.Angle(Vector2.up, 
                            new Vector3(Tend.x - wheelCenter.x, 
                                        Tend.y - wheelCenter.y, 
                                        0));
        
        isReset = false;
    }
    
    void OnDrag(Vector2 delta)
    {
        if(isPressed)
        {
            doSteeringCalculations();
            doSteeringWidgetRotation();
        }
    }

    private void doSteeringCalculations()
    {       
        // Vector2.Angle gives an unsigned angle from 0 to 180 degrees, so the side of the centre
        // in x decides whether the change is subtracted or added.
        float wheelNewAngle = Vector2.Angle(Vector2.up, 
                                            new Vector3(Tend.x - wheelCenter.x, 
                                                        Tend.y - wheelCenter.y, 
                                                        0));
        
       // Within 10 units of the centre the angle is not accumulated. wheelOldAngle still updates
       // below, so the wheel does not jump when the point leaves that zone.
       if(Vector2.Distance(new Vector2(Tend.x, Tend.y), new Vector2(wheelCenter.x, wheelCenter.y)) > 10)
        {
            if(Tend.x > wheelCenter.x)
                wheelAngle -=  wheelNewAngle -  wheelOldAngle;
            else
                wheelAngle +=  wheelNewAngle -  wheelOldAngle;
        }

        //Clamping the wheel to the max
        if(wheelAngle > wheelAngleMax)
        {
            wheelAngle = wheelAngleMax;        
        }
        else if(wheelAngle < -wheelAngleMax)
        {
            wheelAngle = -wheelAngleMax;
        }
        
        wheelOldAngle = wheelNewAngle;

        log("Wheel Angle: " + wheelAngle);
    }

    private void doSteeringWidgetRotation()
    {
        //Rotating the wheel
        transform.rotation = Quaternion.Euler(0, 0, wheelAngle);

        //remapping wheelAngle from -wheelAngleMax .. wheelAngleMax to -1.0f .. 1.0f
        if(wheelAngle != 0)
        {
            // The sign is flipped: with a max of 500, an angle of 250 gives -0.5.
            wheelAngleScaledToOne = -wheelAngle / wheelAngleMax;
        }
        else
        {
            wheelAngleScaledToOne = 0.0f;
        }
       
        log("Wheel Angle Scale To One: " + wheelAngleScaledToOne);
    }

    private void resetWheel()
    {    
        if(Mathf.Approximately(0, wheelAngle) == false)
        {
            log("Resetting wheel angle: " + wheelAngle);
            // The widget is drawn at the angle from before this frame's step.
            doSteeringWidgetRotation();
            
            // At 1000 per second and a 0.02 s frame the step is 20, and any smaller remaining
            // angle snaps to zero.
            float movementSpeed = speedRotateBack * Time.deltaTime;
            if(Mathf.Abs(movementSpeed) > Mathf.Abs(wheelAngle))
            {
                wheelAngle = 0;
                return;
            }
        
            if(wheelAngle > 0)
            {
                wheelAngle -= movementSpeed;
            }
            else
            {
                wheelAngle += movementSpeed;
            }
                      
        }
        else
        {
            wheelAngle = 0.0f;
            wheelAngleScaledToOne = 0.0f;
            doSteeringWidgetRotation(); 
            // Stops Update from calling resetWheel until OnPress clears the flag.
            isReset = true;
        }
    }
    
    /// <summary>
    /// Clearing isReset lets the next Update run resetWheel once, which redraws the wheel at zero
    /// and sets the flag again.
    /// </summary>
    public void reset()
    {
        wheelAngleScaledToOne = 0.0f;
        wheelAngle = 0.0f;
        wheelOldAngle = 0.0f;
        isReset = false;
        isPressed = false;
    }
    
    private void log(string info)
    {
    }
}
