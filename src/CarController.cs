/*
 * Drives a Rigidbody car through Unity WheelColliders. SetupWheelColliders builds one collider and
 * Wheel record per transform in frontWheels and rearWheels, and Start then derives torque, brake
 * and top-speed values from the body mass and wheel radii. Each frame, Update estimates revs,
 * gear, engine rpm and wheel-based speed, and times how long the car has been flipped or stuck.
 * Each physics step, FixedUpdate passes steer, throttle and brake to Move, which places the wheel
 * models, sets steering, motor and brake torque, then caps speed and adds downforce and drag.
 * Fields such as m_CurrentTorque, m_GearNum, expectingSpeed and engineRPM are written by one
 * method and read by a later one. Both loops stay idle until Start finishes, and while Dead is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CarController : MonoBehaviour
{
    /// <summary>
    /// Unit used by CurrentSpeed, CurrentForwardSpeed and CapSpeed when converting from metres per
    /// second; Start selects KPH.
    /// </summary>
    public enum SpeedType
    {
        MPH,
        KPH
    }

    public enum CarDriveType
    {
        FrontWheelDrive,
        RearWheelDrive,
        FourWheelDrive
    }

    /// <summary>
    /// Per-wheel record built by SetupWheel: it ties a WheelCollider to the model transform it
    /// moves, and stores the rest pose and offsets that ApplyWheelVisual uses to place that model
    /// each step.
    /// </summary>
    [Serializable]
    public class Wheel
    {
        public WheelCollider collider;
        public Transform wheelGraphic;
        public Transform tireGraphic;
        /// <summary>
        /// SetupWheel sets these flags: front wheels always steer, rear wheels always drive, and
        /// front wheels drive only under FourWheelDrive.
        /// </summary>
        public bool driveWheel;
        public bool steerWheel;
        public bool front;
		public float spinAngle;
		// this is the amount of rotation that the wheel mesh has undergone (in degrees)
		public int lastSkidmark = -1;
		// The skidmark its making, - 1 = none
		public Vector3 lastEmitPosition = Vector3.zero;
		// The position the wheel last emitted from
		public float lastEmitTime = Time.time;
		// the time it last emitted the effect
		public Vector3 wheelVelo = Vector3.zero;
		// wheel rigidbody velocity
		public Vector3 groundSpeed = Vector3.zero;
		// The ground speed, 
		public Vector3 defaultPosition = Vector3.zero;
		public Quaternion defaultRotation = Quaternion.identity;
		public Quaternion defaultGraphicRotation = Quaternion.identity;
		public Vector3 tireOffset = Vector3.zero;
		public Vector3 tireCenter = Vector3.zero;
    }

    /// <summary>
    /// Car body dimensions; CalculateAirDrag uses x times y as the frontal area, so drag stays zero
    /// until Size is assigned.
    /// </summary>
    protected Vector3 m_Size = Vector3.zero;
    public Vector3 Size{
        get { return m_Size;}
        set {m_Size = value;}
    }
   
    protected const float k_ReversingThreshold = 0.01f;
    /// <summary>
    /// With this default, SetupWheel marks every wheel as a drive wheel and ApplyDrive splits
    /// torque over all of them.
    /// </summary>
    protected CarDriveType m_CarDriveType = CarDriveType.FourWheelDrive;
    protected Vector3 m_CentreOfMassOffset;
    protected float m_MaximumSteerAngle;
    /// <summary>
    /// Fraction of each step's yaw change that SteerHelper turns the velocity by; Start sets it to
    /// 0.644.
    /// </summary>
    [Range(0, 1)] protected float m_SteerHelper;
    [Range(0, 1)] protected float m_TractionControl;
    /// <summary>
    /// Set from the clamped thrust in CalculateParameters; AdjustTorque copies it into
    /// m_CurrentTorque, which ApplyDrive shares across the wheels.
    /// </summary>
    protected float m_FullTorqueOverAllWheels;
    protected float m_ReverseTorque;
    protected float m_MaxHandbrakeTorque;
    protected float m_Downforce = 200f;
    protected float m_Topspeed = 200f;
    protected SpeedType m_SpeedType;
    protected float m_BrakeTorque;
    protected List<WheelCollider> m_WheelColliders = new List<WheelCollider>();
    protected List<GameObject> m_WheelMeshes = new List<GameObject>();
    protected List<WheelEffects> m_WheelEffects = new List<WheelEffects>();
    protected List<Quaternion> m_WheelMeshLocalRotations;
    protected Vector3 m_Prevpos,
        m_Pos;
    protected float m_SteerAngle;
    /// <summary>
    /// Current gear index from 0 to NoOfGears - 1; CalculateEngineRPM uses it to index gearRatios,
    /// so gearRatios needs at least NoOfGears entries.
    /// </summary>
    protected int m_GearNum;
    /// <summary>
    /// Smoothed 0..1 position of the speed within the current gear's band, read by CalculateRevs.
    /// </summary>
    protected float m_GearFactor;
    /// <summary>
    /// True while ChangingGear waits, so GearChanging never starts a second shift on top of one in
    /// progress.
    /// </summary>
    protected bool isChangingGear = false;

    protected float m_OldRotation;
    /// <summary>
    /// Total motor torque that ApplyDrive divides among wheels. It starts at 0, so the first
    /// physics step drives nothing; AdjustTorque sets it at the end of each Move for the next step.
    /// </summary>
    protected float m_CurrentTorque;
    protected Rigidbody m_Rigidbody;
    protected float acceleration;
    protected float lastVelocity;
    public int NoOfGears=5;
    protected float m_RevRangeBoundary = 1f;
    /// <summary>
    /// Slip levels at or above which CheckForWheelSpin emits tyre smoke: sideways 0.2, forward 0.3.
    /// </summary>
    protected float m_SlipLimit = 0.2f;
    protected float m_ForwardSliptLimit = 0.3f;
    // engine RPM, for display purpose only
    protected float engineRPM;
    /// <summary>
    /// Speed in km/h implied by the mean absolute wheel rpm and radius, clamped to 0..maxSpeed;
    /// GearChanging reads it.
    /// </summary>
    protected float expectingSpeed;
    protected Transform m_Transform;
    protected float airDrag;
    public float suspensionRange = 0.1f;
    public float suspensionDamper = 4500;
    public float suspensionPosition = 0.1f;
    public float suspensionSpringFront = 35000;
    public float suspensionSpringRear = 35000;
    public List<Transform> frontWheels= new List<Transform>();
    public List<Transform> rearWheels = new List<Transform>();

    public float topSpeed = 100;
    public float maxSpeed = 140;
    public float[] gearSpeed = new float[0];
    public float[] gearRatios = new float[] { 2.97f, 2.07f, 1.43f, 1f, 0.84f };

    public float engineTorque = 750;
    public float brakeTorque = 1000;

    public float minEngineRPM = 100f;
    public float maxEngineRPM = 6000f;
    /// <summary>
    /// CalculateMaxSpeed replaces this with the wheel rpm that matches the top speed; ApplyDrive
    /// cuts motor torque above a fraction of it.
    /// </summary>
    public float maxWheelRPM = 1000;
    public float maxThrust = 9600;
    protected int wheelCount;
    public AnimationCurve engineTorqueCurve;
    public AnimationCurve gearRatioCurve;

    /// <summary>
    /// Start clamps this to the smallest of the body mass, this value and maxThrust; the result
    /// becomes the full torque over all wheels.
    /// </summary>
    protected float thrust = 100;
    protected float output = 500;
    /// <summary>
    /// Steer limits in degrees for EvaluateSpeedToTurn; Start overwrites minimumTurn with half of
    /// maximumTurn rounded down, so 25 gives 12.
    /// </summary>
    public int maximumTurn = 25;
    public int minimumTurn = 15;
    public bool IsUnderWater { get; set; }
    public float resetTime = 5f;
    public float stuckTime = 3f;
    protected float wheelRadius = 0.4f;
    /// <summary>
    /// Forward and sideways friction curves built by SetupWheelFrictionCurve, which has to run
    /// before any SetupWheel call because each new collider copies them.
    /// </summary>
    protected WheelFrictionCurve wfc;
    protected WheelFrictionCurve swfc;
    protected WheelFrictionCurve defaultWfc;
    protected float resetTimer = 0f;
    protected float stuckTimer = 0f;
    /// <summary>
    /// SetupWheelColliders fills this list, front wheels first and then rear. Every per-wheel loop
    /// and average uses it, so it must be filled before Start runs CalculateParameters.
    /// </summary>
    protected List<Wheel> wheels = new List<Wheel>();
    protected float handbrakeTimer = 10f;
    protected float handbrakeTime = 0f;
    protected SoundController sound;
    
    /// <summary>
    /// CalculateState recomputes these from which grounded wheels can steer or drive.
    /// </summary>
    protected bool canSteer = true;
    protected bool canDrive = true;
    
    public int CurrentGearNum { get { return m_GearNum; } }
    public bool Skidding { get; private set; }

    public float BrakeInput{get; private set;}
    
    public float CurrentSteerAngle { get { return m_SteerAngle; } }
    /// <summary>
    /// Body speed in the unit chosen by m_SpeedType: metres per second times 3.6 for km/h, or times
    /// 2.2369363 for mph, so 10 m/s reads 36 or about 22.4.
    /// </summary>
    public float CurrentSpeed
    {
        get {
            if (m_SpeedType == SpeedType.KPH)
                return m_Rigidbody.velocity.magnitude * 3.6f;
            else
                return m_Rigidbody.velocity.magnitude * 2.2369363f;
        }
    }
    
    /// <summary>
    /// Like CurrentSpeed, but only the absolute local forward component, so sideways sliding is
    /// ignored and reversing reads as positive.
    /// </summary>
    public float CurrentForwardSpeed
    {
        get
        {
            if (m_SpeedType == SpeedType.KPH)
                return Mathf.Abs(RelativeVelocity.z) * 3.6f;
            else
                return Mathf.Abs(RelativeVelocity.z) * 2.2369363f;
        }
    }
    
    public float MaxSpeed{get { return m_Topspeed; }}
    public float Revs{get; private set;}
    public float AccelInput{get; private set;}
  
    public float Thrust {
        get {
            return thrust;
        } 
        // Also sets topSpeed to the same number; Start clamps thrust in CalculateParameters, so
        // this must be set before Start to affect the torques.
        set {
            thrust = value;
            topSpeed = thrust;
        }
    }

    public float Output {
        get {
            return output;
        } 
        // Clamps to 0..maxEngineRPM and then lowers maxEngineRPM to the result, so the ceiling can
        // only fall. With maxEngineRPM at 6000, setting 4000 makes both 4000, and a later 5000 is
        // clamped to 4000.
        set {
            output = Mathf.Clamp(value, 0, maxEngineRPM);
            if(output<maxEngineRPM) {
                maxEngineRPM = output;
            }
        }
    }

    public float throttle { get; set;}
    public float steer { get; set;}
    public float brake { get; set;}
    
    /// <summary>
    /// Always km/h, whatever m_SpeedType is; GearChanging and CalculateGearFactor use this one.
    /// </summary>
    public float currentSpeed { get {
            return m_Rigidbody.velocity.magnitude * 3.6f;
        }
    }

    /// <summary>
    /// Rigidbody velocity in the car's local axes; z is forward speed and is negative when rolling
    /// backwards.
    /// </summary>
    public Vector3 RelativeVelocity {
        get {
            return transform.InverseTransformDirection(m_Rigidbody.velocity);
        }
    }

    public bool Dead {
        get { return bDead;}
        // Setting true halts the body, clears steer and throttle, and zeroes wheel torques and
        // gear. Setting false only clears the flag, so the loops resume in gear 0 with no torque
        // until AdjustTorque runs.
        set { 
        if(value) {
                m_Rigidbody.velocity = Vector3.zero;
                m_Rigidbody.angularVelocity = Vector3.zero;
                throttle = 0f;
                steer = 0f;
                StopEngine();	
            }
            bDead = value;
        } 
    }

    /// <summary>
    /// Raised every frame the flip timer exceeds resetTime. The default handler does nothing, and
    /// the timer clears only once the car is upright and moving or FlipCar runs, so it fires
    /// repeatedly until then.
    /// </summary>
    public Action<Transform> Flipped = new Action<Transform>((target)=>{});

    protected bool bDead = false;
    protected bool isSetup = false;
    public bool IsSetup {
        get {return isSetup;}
    }
    /// <summary>
    /// Mean signed rpm of all wheel colliders; with no wheels this is 0 divided by 0, which gives
    /// NaN.
    /// </summary>
    public float AverageRpm {
        get {
            float rmp = 0;
            foreach (var wheel in wheels)
            {
                rmp += wheel.collider.rpm;
            }
            rmp /= wheels.Count;
            return rmp;

        }
    } 
    
    /// <summary>
    /// Subclass hooks: Initialise runs once at the end of Start, CarUpdate after the per-frame
    /// calculations, and CarFixedUpdate after Move and Stabilize.
    /// </summary>
    protected virtual void Initialise(){}
    protected virtual void CarUpdate(){ }
    protected virtual void CarFixedUpdate(){}

    /// <summary>
    /// The Rigidbody must be cached before CalculateParameters reads its mass. isSetup is set only
    /// after both setup calls, which keeps Update and FixedUpdate idle until then.
    /// </summary>
    private void Start()
    {
        m_MaxHandbrakeTorque = float.MaxValue;
        m_SpeedType = SpeedType.KPH;
        m_SteerHelper = 0.644f;
        m_TractionControl = 1f;
        m_MaximumSteerAngle = maximumTurn;
        minimumTurn = Mathf.FloorToInt(maximumTurn / 2f);
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Transform = transform;
        
        CalculateParameters ();
        Initialise ();
        isSetup =true;
    }

    private void Update()
    {
        if (!gameObject.activeSelf || bDead || !isSetup)
            return;

        // GearChanging runs before CalculateExpectingSpeed, so gear decisions use the wheel-speed
        // estimate from the previous frame.
        CalculateRevs ();
        GearChanging ();
        CalculateEngineRPM ();
        CalculateExpectingSpeed ();
        Check_If_Car_Is_Flipped ();
        CheckIfCarIsStuck ();
        CarUpdate ();
    }

    private void FixedUpdate()
    {
        if (!gameObject.activeSelf || bDead || !isSetup)
            return;

        // Throttle feeds both accel and footbrake: Move keeps it as accel and turns its negative
        // part into a positive footbrake. Throttle -0.6 gives accel -0.6 and footbrake 0.6.
        Move (steer, throttle, throttle, brake);
        Stabilize ();
        CarFixedUpdate();
    }

    protected void CalculateParameters(){
        // Example: a 1500 kg body with thrust 100 and maxThrust 9600 keeps 100, giving 25 reverse
        // torque and 37.5 brake torque per wheel on four wheels. With no wheels, these divisions
        // give infinity or NaN.
        thrust = Mathf.Min (m_Rigidbody.mass * 1f, thrust, maxThrust);
        // calculate full torque
        m_FullTorqueOverAllWheels = thrust;
        // reverse full torque
        m_ReverseTorque = thrust / wheels.Count;
        m_BrakeTorque = thrust / wheels.Count * 1.5f;
        
        // create engine torque curve
        engineTorqueCurve = new AnimationCurve (
                                new Keyframe (0, 0.25f),
                                new Keyframe (0.5f, 1),
                                new Keyframe (1, 0.85f));
        engineTorqueCurve.postWrapMode = WrapMode.ClampForever;
        gearRatioCurve = new AnimationCurve ();
        // One key per gear index, so evaluating at a gear number returns its ratio, clamped past
        // the last gear.
        for (int i = 0; i < gearRatios.Length; i++) {
            float key = gearRatios[i];
            gearRatioCurve.AddKey (i, key);
        }
        gearRatioCurve.postWrapMode = WrapMode.ClampForever;

        CalculateMaxSpeed ();
    }

    /// <summary>
    /// Top speed in km/h. It uses the highest of twice the mass, output plus minEngineRPM, and
    /// maxEngineRPM, together with the mean wheel radius, the top gear ratio and a fixed
    /// differential of 4, and is capped at 80.
    /// </summary>
    protected void CalculateMaxSpeed(){
        float max = 80f;//80 km/h
        float engineOutput = output + minEngineRPM;
        engineOutput = Mathf.Max(m_Rigidbody.mass * 2f, engineOutput, maxEngineRPM);
        float radius = 0f;
        float differential = 4f;
        foreach (Wheel wheel in wheels) {
            radius += wheel.collider.radius;
        }
        radius /= wheels.Count;
        //Speed (in kilometer/hour) = ( (Engine RPM) x (Tire Radius) x 2 x 3.14 ) / ( (Gear Ratio) x (Differential Ratio) ) x 60 / 1000
        float theMaxSpeed = (engineOutput * radius * 2f * 3.1415926f) / (gearRatios[NoOfGears - 1] * differential) * 60f / 1000f; 
        theMaxSpeed = Mathf.Min(theMaxSpeed, max);
        // Inverse of the same formula: 80 km/h over a 2.513 m circumference is about 530 wheel
        // rpm.
        float theMaxWheelRPM = theMaxSpeed/60*1000/(radius*2*3.1415926f);
        maxSpeed = theMaxSpeed;
        m_Topspeed = theMaxSpeed;
        maxWheelRPM = theMaxWheelRPM;
    }
    
    protected void CalculateEngineRPM(){
        float rpm = 0;
        float radius = 0;
        float differential = 4f;
        foreach (Wheel wheel in wheels) {
            rpm += wheel.collider.rpm;
            radius += wheel.collider.radius;
        }
        radius /= wheels.Count;
        //Engine RPM = (Wheel RPM) x (Gear Ratio) x (Differential Ratio) and Wheel RPM = (Speed) / ((Tire Radius) x 2 x 3.14)
        engineRPM = Mathf.Abs(rpm / wheels.Count*gearRatios[CurrentGearNum]* differential * radius * 2f * 3.1415926f);
        engineRPM = Mathf.Clamp (engineRPM, minEngineRPM, maxEngineRPM);
    }

    protected void CalculateExpectingSpeed(){
        List<float> rpmList = new List<float> ();
        float rpm = 0f;
        float radius = 0f;
        foreach (Wheel wheel in wheels) {
            // Absolute rpm is averaged so wheels turning opposite ways don't cancel. Example: 300
            // rpm on 0.4 m wheels is 12.57 m/s, or 45.2 km/h.
            rpm += Mathf.Abs(wheel.collider.rpm);
            rpmList.Add (wheel.collider.rpm);
            radius += wheel.collider.radius;
        }
        rpm /= rpmList.Count;
        radius /= rpmList.Count;
        float speedm_s = radius * 2 * 3.1415926f * rpm/ 60f;
        expectingSpeed = Mathf.Clamp (speedm_s * 3.6f, 0f, maxSpeed);
    }

    public void SetupWheelColliders()
    {
        // Friction curves are built first because SetupWheel copies them into each collider; each
        // listed transform's parent must carry a Block.
        SetupWheelFrictionCurve ();
        foreach (Transform wheelObj in frontWheels) {
            Transform model = wheelObj.parent;
            Wheel wheel = SetupWheel(model.GetComponent<Block>(),true);
            wheels.Add (wheel);
        }
        foreach (Transform wheelObj in rearWheels) {
            Transform model = wheelObj.parent;
            Wheel wheel = SetupWheel(model.GetComponent<Block>(),false);
            wheels.Add (wheel);
        }
    }

    /// <summary>
    /// wfc becomes the forward curve and swfc the sideways one; sideways grip peaks at a smaller
    /// slip but falls off less. defaultWfc holds a copy, since the type is a struct.
    /// </summary>
    protected void SetupWheelFrictionCurve(){
        wfc = new WheelFrictionCurve ();
        wfc.extremumSlip = 0.4f;
        wfc.extremumValue = 1f;
        wfc.asymptoteSlip = 0.8f;
        wfc.asymptoteValue = 0.5f;
        wfc.stiffness = 1f;
        defaultWfc = wfc;
        
        swfc = new WheelFrictionCurve ();
        swfc.extremumSlip = 0.2f;
        swfc.extremumValue = 1f;
        swfc.asymptoteSlip = 0.5f;
        swfc.asymptoteValue = 0.75f;
        swfc.stiffness = 1f;

    }
     
    protected Wheel SetupWheel(Block wheelBlock,bool isFrontWheel)
    {
        Transform model = wheelBlock.model;
        // The collider lives on a new child of the block placed at the wheel model, so
        // ApplyWheelVisual can move the model without moving the collider.
        GameObject colliderObj = new GameObject (model.name + " Collider");
        colliderObj.transform.position = model.position;
        colliderObj.transform.parent = wheelBlock.transform;
        WheelParameter wheelParameter = wheelBlock.gameObject.GetComponent<WheelParameter>();
        WheelCollider collider = colliderObj.AddComponent (typeof(WheelCollider)) as WheelCollider;
        collider.gameObject.layer =  LayerMask.NameToLayer("Wheel");
        collider.suspensionDistance = suspensionRange;
        // JointSpring is a struct, so it is edited as a copy and written back afterwards. A
        // WheelParameter on the block overrides spring, damper, target position, suspension
        // distance, damping rate and force point.
        JointSpring spring = collider.suspensionSpring;
        if(isFrontWheel) {
            spring.spring = suspensionSpringFront;
        }else {
            spring.spring = suspensionSpringRear;
        }

        spring.damper = suspensionDamper;
        if(wheelParameter) {
            collider.wheelDampingRate = wheelParameter.wheelDumpingRate;
            collider.forceAppPointDistance = wheelParameter.forceAppPointDistance;
            collider.suspensionDistance = wheelParameter.suspensionDistance;
            spring.damper = wheelParameter.suspensionDumper;
            spring.spring = wheelParameter.suspensionSpring;
            spring.targetPosition = wheelParameter.suspensionTargetPosition;
        }
        collider.suspensionSpring = spring;
        collider.mass = wheelBlock.weight;
        
        // Initialize wheel data structure
        Wheel wheel = new Wheel ();
        wheel.collider = collider;
        collider.forwardFriction = wfc;
        collider.sidewaysFriction = swfc;
        wheel.wheelGraphic = model;
        wheel.tireGraphic = model;
        
        // Sets collider radius by tire graphic bounds
        Bounds bounds = wheel.tireGraphic.GetComponent<Renderer>().bounds;
        float tempoX = bounds.size.x;
        float tempoY = bounds.size.y;
        float tempoZ = bounds.size.z;
        float colliderRadius = Mathf.Max(new float[]{tempoX, tempoY, tempoZ}) / 2f;
        wheel.collider.radius =  colliderRadius;

        // configure wheel by the position of colliders
        
        if (isFrontWheel) {
            wheel.steerWheel = true;
            wheel.front = true;
            if (m_CarDriveType == CarDriveType.FourWheelDrive) {
                wheel.driveWheel = true;
            }
        } else { 
            wheel.driveWheel = true;
        }
        
        // Sets axis and other values to wheel data
        wheel.defaultRotation = wheel.tireGraphic.rotation;
        wheel.defaultGraphicRotation = wheel.tireGraphic.localRotation;
        Vector3 defaultPosition = wheel.defaultRotation * wheel.tireGraphic.localPosition;
        wheel.defaultPosition = defaultPosition;
        
        // Configure some properties for wheel tire model if it is inside other empty object
        // ... so with that we can make effects and finds ground spots
        Vector3 boundsSize = bounds.size;
        // Half the smallest bounds extent, rotated by the rest rotation, decides the offset: only
        // a negative x result changes tireOffset, tireCenter and the collider centre.
        float radiusWheel = Mathf.Min(new float[]{boundsSize.x, boundsSize.y, boundsSize.z});
        Vector3 groundCenterPosition = wheel.defaultRotation * new Vector3(radiusWheel / 2f, 0f, 0f);
        if(groundCenterPosition.x < 0f) {
            wheel.tireOffset = new Vector3 (wheel.tireOffset.x, 0f, 0f);
            wheel.collider.center = -wheel.tireOffset;
            wheel.tireCenter = wheel.tireOffset;
        }
        // wheel effects
        WheelEffects wheelEffects = colliderObj.AddComponent<WheelEffects>();
        m_WheelEffects.Add(wheelEffects);
        return wheel;
    }

    protected void Check_If_Car_Is_Flipped(){
        // A local z between 60 and 300 means the car is rolled more than 60 degrees either way.
        // Holding throttle below 1 m/s also counts. Any other frame resets the timer, so only an
        // unbroken resetTime fires Flipped.
        if (m_Transform.localEulerAngles.z > 60 && m_Transform.localEulerAngles.z < 300) {
            resetTimer += Time.deltaTime;
        } else if(throttle!=0 && m_Rigidbody.velocity.magnitude < 1f){
            resetTimer += Time.deltaTime;
        }else {
            resetTimer = 0f;
        }
        // When flipped timer is more than resetTime, it will reset the car
        if(resetTimer > resetTime) {
            Flipped(m_Transform);
        }

    }

    protected void CheckIfCarIsStuck(){
        // CurrentSpeed is in km/h under KPH, unlike the flip check, which uses m/s. Any frame
        // without throttle, or above that speed, clears the timer.
        if(CurrentSpeed < 1f && throttle !=0) {
            stuckTimer+= Time.deltaTime;
        }else {
            stuckTimer = 0f;
        }
       
    }
    
    public bool IsStuck(){
        if(stuckTimer > stuckTime){
            return true;
        }else {
            return false;
        }
    }

    /// <summary>
    /// Builds an upright rotation facing the car's current forward direction, lifts the body 1.5 m,
    /// and stops all motion. It also clears the drive torque and the flip timer, so Flipped stops
    /// firing.
    /// </summary>
    protected void FlipCar(){
        m_Rigidbody.rotation = Quaternion.identity;
        m_Rigidbody.rotation = Quaternion.LookRotation (m_Transform.forward);
        Vector3 pos = m_Transform.position + Vector3.up*1.5f;
        m_Rigidbody.position = pos;
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;
        m_CurrentTorque = 0;
        resetTimer = 0f;

    }
	
    /// <summary>
    /// Both flags start false on each call and become true if at least one grounded wheel can steer
    /// or drive; null entries are skipped.
    /// </summary>
    protected void CalculateState()
    {
        canDrive = false;
        canSteer = false;
        foreach (Wheel wheel in wheels) {
            if(wheel == null)
                continue;
            // set drive only by wehels touching the ground
            if (wheel.collider.isGrounded) {
                if (wheel.steerWheel)
                    canSteer = true;
                
                if (wheel.driveWheel)
                    canDrive = true;
            }
        }
    }
    
    protected float Convert_Miles_Per_Hour_To_Meters_Per_Second(float value){
        return value * 0.44704f;
    }
    protected float Convert_Meters_Per_Second_To_Miles_Per_Hour(float value){
        return value *2.2369363f;
    }

    /// <summary>
    /// Zero on either side gives false, so a car at exactly zero forward speed counts as opposite
    /// to any input.
    /// </summary>
    protected bool HaveTheSameSign(float first, float second){
        if (first * second > 0f) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Steer limit is maximumTurn at rest, falling linearly to minimumTurn at half the top speed,
    /// then held there. Example: MaxSpeed 80 with limits 25 and 12 gives 18.5 degrees at 20 km/h.
    /// </summary>
    protected float EvaluateSpeedToTurn()
    {
        if (CurrentSpeed > MaxSpeed/2) {
            return minimumTurn;
        } else {
            float speedFactor = 1f - (CurrentSpeed / (MaxSpeed/2));
            return minimumTurn + speedFactor * (maximumTurn - minimumTurn);
        }
    }
    /// <summary>
    /// A piecewise line that meets at 1: 0 maps to 10, 0.5 to 5.5, 1 to 1 and 2 to 0.1.
    /// </summary>
    protected float EvaluateNormPower(float normPower){
        if (normPower < 1f) {
            return 10f - (normPower * 9f);
        } else {
            return 1.9f - (normPower * 0.9f);
        }
    }

    /// <summary>
    /// Drag force = 0.3 × density × v² × frontal area / 2. Example: 20 m/s with a 2 × 1.5 front
    /// gives 216 N; water is twenty times denser. Forces under 1 N are dropped, so a near-stopped
    /// car feels none.
    /// </summary>
    protected void CalculateAirDrag(){

        float frontPrecentage = 0.3f;
        float densityOfFluid = 1.2f;
        if(IsUnderWater) {
            densityOfFluid *= 20f;
        }
        float  speed = m_Rigidbody.velocity.magnitude;
        float frontArea = m_Size.x * m_Size.y;

        airDrag = frontPrecentage * densityOfFluid * speed * speed * frontArea / 2f;
        if(airDrag < 1f) {
            airDrag = 0f;
        }
    }
    private void GearChanging()
    {
        // Speed over MaxSpeed is split into NoOfGears equal bands, and the gear follows the band.
        // The lower of the wheel-based and body speeds is used, so spinning wheels cannot force an
        // upshift. Example: with 5 gears, gear 1 holds from 0.2 to 0.4; at 35 of 80 km/h, f is
        // 0.44, so gear 2 is requested.
        float useingSpeed = Mathf.Min(expectingSpeed, currentSpeed);
        float f = Mathf.Abs(useingSpeed / MaxSpeed);
        float upgearlimit = (1f / NoOfGears) * (m_GearNum + 1);
        float downgearlimit = (1f / NoOfGears) * m_GearNum;
        if (m_GearNum > 0 && f < downgearlimit && !isChangingGear) {
            // StartCoroutine runs ChangingGear up to its first yield at once and sets
            // isChangingGear, so the upshift check below cannot start a second change in the same
            // frame.
            StartCoroutine("ChangingGear", m_GearNum-1);
        }
        if (f > upgearlimit && (m_GearNum < (NoOfGears - 1)) && !isChangingGear) {
            StartCoroutine("ChangingGear", m_GearNum+1);
        }
    }

    /// <summary>
    /// The gear number changes only after 0.5 s, so calculations keep the old gear meanwhile.
    /// </summary>
    private IEnumerator ChangingGear(int gear)
    {
        isChangingGear = true;
        yield return new WaitForSeconds(0.5f);
        isChangingGear = false;
        m_GearNum = gear;
    }

    /// <summary>
    /// Ease-out curve: 0 maps to 0, 0.5 to 0.75 and 1 to 1.
    /// </summary>
    private static float CurveFactor(float factor) { return 1 - (1 - factor) * (1 - factor); }

    /// <summary>
    /// Linear interpolation without clamping value to 0..1.
    /// </summary>
    private static float ULerp(float from, float to, float value) { return (1.0f - value) * from + value * to; }

    private void CalculateGearFactor()
    {
        float f = (1 / (float)NoOfGears);
        // InverseLerp clamps to 0..1 outside the band. Example: gear 1 of 5 spans 0.2..0.4, so 24
        // of 80 km/h gives a target of 0.5, approached at a rate of 5 per second.
        var targetGearFactor = Mathf.InverseLerp(f * m_GearNum, f * (m_GearNum + 1), Mathf.Abs(currentSpeed / MaxSpeed));
        m_GearFactor = Mathf.Lerp(m_GearFactor, targetGearFactor, Time.deltaTime * 5f);
    }

    private void CalculateRevs()
    {
        CalculateGearFactor();
        // The range start rises with gear along the ease-out curve. Example: gear 2 of 5 gives 0.4
        // and a range of 0.64..1, and a gear factor of 0.5 gives Revs 0.82.
        var gearNumFactor = m_GearNum / (float)NoOfGears;
        var revsRangeMin = ULerp(0f, m_RevRangeBoundary, CurveFactor(gearNumFactor));
        var revsRangeMax = ULerp(m_RevRangeBoundary, 1f, gearNumFactor);
        Revs = ULerp(revsRangeMin, revsRangeMax, m_GearFactor);
    }
	
	/// <summary>
	/// Puts the tyre model at the collider's world pose, pulls it back by the rotated tyre centre,
	/// and combines the collider rotation with the rest rotation.
	/// </summary>
	private void ApplyWheelVisual(Wheel wheel){
		Quaternion rotation;
		Vector3 position;
		wheel.collider.GetWorldPose (out position, out rotation);
		wheel.tireGraphic.position = position;
		wheel.tireGraphic.localPosition -= wheel.defaultRotation * wheel.tireCenter;
		wheel.tireGraphic.rotation = rotation * wheel.defaultRotation;
	}

    /// <summary>
    /// Steering is set before SteerHelper, and torque before CapSpeed clamps velocity.
    /// TractionControl sets m_CurrentTorque last, so ApplyDrive always uses the torque from the
    /// previous call.
    /// </summary>
    public void Move(float steering, float accel, float footbrake, float handbrake)
    {
		foreach (var wheel in wheels)
		{
			ApplyWheelVisual(wheel);
		}
        steering = Mathf.Clamp(steering, -1, 1);
        AccelInput = accel = Mathf.Clamp(accel, -1, 1);
        // Only negative input counts and it is flipped positive, so -0.6 becomes 0.6 and any
        // positive value becomes 0.
        BrakeInput = footbrake = -1*Mathf.Clamp(footbrake, -1, 0);
        handbrake = Mathf.Clamp(handbrake, 0, 1);

        float speedFactor = EvaluateSpeedToTurn();

        // Example: steering 0.5 under an 18.5-degree limit gives 9.25 degrees on every steer
        // wheel.
        m_SteerAngle = steering * speedFactor; 
        foreach (Wheel wheel in wheels) {
            // with this we check which wheel steer direction angle then we assign it to use
            if(wheel.steerWheel)
                wheel.collider.steerAngle = m_SteerAngle;
        }

        SteerHelper();
        ApplyDrive(accel, footbrake);
        CapSpeed();

        AddDownForce();
        AddAirDragForce();
        //calculate how much torque is being fed... and limit it.
        CheckForWheelSpin();
        TractionControl();
        // Example: forward speed going from 10 to 10.2 m/s over a 0.02 s step gives 10 m/s².
        acceleration = (RelativeVelocity.z - lastVelocity)/Time.fixedDeltaTime;
        lastVelocity = RelativeVelocity.z;
    }

    public void Brake(){
        ApplyDrive(0,1); 
    }

    public void Stop(){
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;
        throttle = 0f;
        steer = 0f;
        StopEngine();
    }
    
	/// <summary>
	/// Heights are sampled at the target and at four points offset along world x and z by the
	/// CarManager bounds. The highest one, less heightUnder, sets y, so the body doesn't start
	/// inside a rise. Needs an active terrain and a CarManager.
	/// </summary>
	public void Place(Vector3 pos, Quaternion rot) {
        CarManager c = GetComponent<CarManager>();
        float minY = c.center.y ;
        float maxZ = c.size.z / 2f + c.center.z;
        float minZ = c.size.z / 2f -  c.center.z;
        float minX = c.size.x / 2f - c.center.x;
        float maxX = c.size.x / 2f + c.center.x;
        float posteTer = Terrain.activeTerrain.SampleHeight(pos);
        float forwardP = Terrain.activeTerrain.SampleHeight(pos + new Vector3(0f, 0f, maxZ));
        float backP = Terrain.activeTerrain.SampleHeight(pos + new Vector3(0f, 0f, -minZ));
        float leftP = Terrain.activeTerrain.SampleHeight(pos + new Vector3(-minX, 0f, 0f));
        float rightP = Terrain.activeTerrain.SampleHeight(pos + new Vector3(maxX, 0f, 0f));
        float terrainHAtPos = Mathf.Max(new float[]{posteTer, forwardP, backP, leftP, rightP});
		float y = -c.heightUnder+terrainHAtPos;
        pos.y =  y ;
		throttle = 0f;
		steer = 0f;
		foreach (var wheel in wheels) {
			wheel.collider.motorTorque = 0f;
		}
		m_Rigidbody.MoveRotation(rot);
		m_Rigidbody.MovePosition(pos);
		m_Rigidbody.angularVelocity = Vector3.zero;
		m_Rigidbody.velocity = Vector3.zero;
	}

    private void Stabilize(){
        // Corrects only rolls of 15 degrees or less either way; larger rolls are left to the flip
        // check.
        if (m_Transform.localEulerAngles.z > 15 && m_Transform.localEulerAngles.z < 345) {
            return;
        }
        float factor = 0.3f; // how strong do we want to correct it?
        float factorTime = 2; //how fast should it be corrected?
        // Predicts where up will point after a little more of the current spin, then applies
        // torque back toward world up, scaled by factorTime squared.
        Vector3 predictedUp = Quaternion.AngleAxis(
                m_Rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * factor / factorTime,
                m_Rigidbody.angularVelocity) * m_Transform.up;
        Vector3 torqueVector = Vector3.Cross(predictedUp, Vector3.up);
        m_Rigidbody.AddTorque(torqueVector * factorTime* factorTime);
    }

    private void CapSpeed()
    {
        // handling top speed by controling the rigidbody
        float speed = m_Rigidbody.velocity.magnitude;
        // Example: in KPH with m_Topspeed 80, 25 m/s reads as 90 km/h and is rescaled to 22.2 m/s
        // in the same direction.
        switch (m_SpeedType)
        {
            case SpeedType.MPH:
            
                speed *= 2.2369363f;
                if (speed > m_Topspeed)
                    m_Rigidbody.velocity = (
                            m_Topspeed / 2.2369363f) 
                            * m_Rigidbody.velocity.normalized;
                break;

            case SpeedType.KPH:
                speed *= 3.6f;
                if (speed > m_Topspeed)
                    m_Rigidbody.velocity = (m_Topspeed / 3.6f) * m_Rigidbody.velocity.normalized;
                break;
        }

    }

    private void ApplyDrive(float accel, float footbrake)
    {
        
        float thrustTorque;
        float rpmLimit = 0;
        // divides torque by directions
        
        switch (m_CarDriveType)
        {
            case CarDriveType.FourWheelDrive:
                // divides by all the wheels and give torque to fully use
                thrustTorque = accel * (m_CurrentTorque / wheels.Count);
                if(accel > 0) {
                    rpmLimit = maxWheelRPM*0.99f;
                }else {
                    rpmLimit = maxWheelRPM*0.5f;
                }
                foreach (Wheel wheel in wheels) {
                    if(Mathf.Abs(wheel.collider.rpm) > rpmLimit){
						wheel.collider.motorTorque = 0;
						wheel.collider.brakeTorque = m_BrakeTorque;
                    } else {
						wheel.collider.motorTorque = thrustTorque;
					}
                }

                break;

            case CarDriveType.FrontWheelDrive:
                // Divides by frontWheels.Count, the transform list, rather than by the number of
                // Wheel records.
                thrustTorque = accel * (m_CurrentTorque / frontWheels.Count);
                foreach (Wheel wheel in wheels) {
                    if (wheel.front) {
						wheel.collider.motorTorque = thrustTorque;
						
                    }
                }
                
                break;

            case CarDriveType.RearWheelDrive:
                thrustTorque = accel * (m_CurrentTorque / rearWheels.Count);
                foreach (Wheel wheel in wheels) {
                    if (!wheel.front) {
						wheel.collider.motorTorque = thrustTorque;
						
                    }
                }
                
                break;
        }

        foreach (Wheel wheel in wheels) {
            // With no input: creeping forward under 0.1 m/s zeroes the whole body velocity, faster
            // forward motion or any backward motion is braked, and exactly zero releases all
            // torque.
            if(accel==0 && footbrake ==0) {
				if (RelativeVelocity.z > 0) {
					if(RelativeVelocity.z < 0.001f) {
						m_Rigidbody.velocity = Vector3.zero;
					   	wheel.collider.brakeTorque = 0f;
                        wheel.collider.motorTorque = 0f;
                    }else if(RelativeVelocity.z > 0 && RelativeVelocity.z <= 0.1f) {
						m_Rigidbody.velocity = Vector3.zero;
                        wheel.collider.motorTorque = 0f;
                        wheel.collider.brakeTorque = m_BrakeTorque;

                    }else if(RelativeVelocity.z > 0.1f) {
                        wheel.collider.brakeTorque = m_BrakeTorque * 1f;
                    }
					} else if(RelativeVelocity.z < 0f) {
                        wheel.collider.brakeTorque = m_BrakeTorque * 1f;
					} else if (RelativeVelocity.z == 0) {
						m_Rigidbody.velocity = Vector3.zero;
						wheel.collider.brakeTorque = 0f;
						wheel.collider.motorTorque = 0f;
					}
            }else {
                // Forward throttle above 1 m/s releases the brake when moving forward and brakes
                // while still rolling backward.
                if(accel > 0 && Mathf.Abs(RelativeVelocity.z) > 1f)
                {
                    if(HaveTheSameSign(RelativeVelocity.z, accel))
                    {
                        wheel.collider.brakeTorque = 0f;
                    }else
                    {
                        wheel.collider.brakeTorque = m_BrakeTorque * 1f;
                    }
                } 
                else if (footbrake != 0) {
                    // Reverse request: moving backward releases the brake and adds reverse torque
                    // scaled by footbrake, unless the wheel is past rpmLimit. Moving forward, or
                    // at exactly zero speed, brakes instead.
                    if (HaveTheSameSign(RelativeVelocity.z, -footbrake)) {
                        wheel.collider.brakeTorque = 0f;
                        if(Mathf.Abs(wheel.collider.rpm) > rpmLimit){
                            wheel.collider.motorTorque = 0;
                        } else {
                            wheel.collider.motorTorque = -m_ReverseTorque * footbrake;
                        }
                    }else{
                        wheel.collider.brakeTorque = m_BrakeTorque * 1f;
                    }
                    if (RelativeVelocity.z > 1f) {
                        wheel.collider.brakeTorque = m_BrakeTorque * 1f;
                    }
                }else {
                    wheel.collider.brakeTorque = 0f;
                
                }

            }
        }
    }

    /// <summary>
    /// Leaves the wheels free-rolling in gear 0 with no drive torque until AdjustTorque restores
    /// it.
    /// </summary>
    private void StopEngine()
    {
        foreach(Wheel wheel in wheels){
            wheel.collider.motorTorque = 0f;
            wheel.collider.brakeTorque = 0f;
        }
        m_GearNum = 0;
        m_CurrentTorque = 0;
    }

    /// <summary>
    /// Turns velocity by a share of this step's yaw change. Any contact with a zero normal returns
    /// early and keeps m_OldRotation. Jumps of 10 degrees or more, including the 359-to-0 wrap, are
    /// skipped. Example: a 2-degree yaw change turns velocity by 1.288 degrees.
    /// </summary>
    private void SteerHelper()
    {

        foreach (Wheel wheel in wheels)
        {
            // simple check since can be raycasting from one wheel  
            WheelHit wheelhit;
            if (wheel.collider.GetGroundHit(out wheelhit))
            {
                if (wheelhit.normal == Vector3.zero)
                    return; // wheels arent on the ground last thing for us to touch  
            }
        }

        if(Mathf.Abs(m_OldRotation - m_Transform.eulerAngles.y) < 10f)
        {
            float turnadjust = (m_Transform.eulerAngles.y - m_OldRotation) * m_SteerHelper;
            Quaternion velRotation = Quaternion.AngleAxis(turnadjust, Vector3.up);
            m_Rigidbody.velocity = velRotation * m_Rigidbody.velocity;
        }
        m_OldRotation = m_Transform.eulerAngles.y;
    }
    
    /// <summary>
    /// Pushes along the car's own down axis in proportion to speed, so 20 m/s gives 4000 N.
    /// </summary>
    private void AddDownForce()
    {
        if (wheels.Count == 0) {
            return;
        }
        m_Rigidbody.AddForce(-m_Transform.up * m_Downforce * m_Rigidbody.velocity.magnitude);

    }

    protected void AddAirDragForce() {
        CalculateAirDrag();
        // A stopped body has zero normalized velocity, so no drag is applied.
        m_Rigidbody.AddForce(-airDrag * m_Rigidbody.velocity.normalized);

    }
    
    /// <summary>
    /// Wheels without a WheelEffects are skipped; the others emit smoke each physics step while
    /// forward slip is at least 0.3 or sideways slip at least 0.2.
    /// </summary>
    private void CheckForWheelSpin()
    {
        // loop through all wheels
        foreach (Wheel wheel in wheels)
        {
			WheelCollider wheelCollider = wheel.collider;
            
            WheelHit wheelHit;
            WheelEffects wheelEffects = wheelCollider.transform.GetComponent<WheelEffects>();
            
            if (!wheelEffects) {
                continue;
            }
            // get the wheel hit result from wheels
            wheelCollider.GetGroundHit(out wheelHit);
            // is the tire slipping above the given threshhold  
            if ((Mathf.Abs(wheelHit.forwardSlip) >= m_ForwardSliptLimit || Mathf.Abs(wheelHit.sidewaysSlip) >= m_SlipLimit)) {
                wheelEffects.EmitTyreSmoke(1);
            }
        }
    }
    // this is used to add more grip in relation to speed  
    private void TractionControl()
    {
        // loop through all wheels  
        switch (m_CarDriveType)
        {
            case CarDriveType.FourWheelDrive:
                
                // loop through all wheels
                WheelHit wheelHit;
                foreach (Wheel wheel in wheels)
                {
                    wheel.collider.GetGroundHit(out wheelHit);
                    AdjustTorque(wheelHit.forwardSlip);
                }
                break;

            
            case CarDriveType.RearWheelDrive:

                foreach (Wheel wheel in wheels)
                {
                    if (!wheel.front) {
                        wheel.collider.GetGroundHit(out wheelHit);
                        AdjustTorque (wheelHit.forwardSlip);
                    }
                }
                break;

            case CarDriveType.FrontWheelDrive:

                foreach (Wheel wheel in wheels)
                {
                    if (wheel.front) {
                        wheel.collider.GetGroundHit(out wheelHit);
                        AdjustTorque (wheelHit.forwardSlip);
                    }
                }
                break;
        }
    }


    private void AdjustTorque(float forwardSlip)
    {
        // change torque by engine rpm, for real use
        float normPower = engineRPM /  maxEngineRPM;
        float maxTurnTorque = m_FullTorqueOverAllWheels * engineTorqueCurve.Evaluate(normPower);  
        m_CurrentTorque = Mathf.Clamp(m_CurrentTorque, 0, maxTurnTorque);
        // Leaves m_CurrentTorque at the full torque, which ApplyDrive splits on the next step;
        // thrust 100 over four wheels gives 25 per unit of accel.
        m_CurrentTorque = m_FullTorqueOverAllWheels;
    }

    /// <summary>
    /// True as soon as one wheel effect is playing audio; false for an empty list.
    /// </summary>
    private bool AnySkidSoundPlaying()
    {
        // loop through all wheels  
        foreach (WheelEffects skidParticle in m_WheelEffects)
        {
            if (skidParticle.PlayingAudio)
                return true; 
        }
        return false;
    }

}
