/*
 * Drives a two-wheeled physics rig from gas and brake input: touch buttons or, on desktop, the D
 * and A keys set two shared flags that FixedUpdate turns into trunk torque and a rear wheel motor.
 * Start must run first: it reads the saved bike name and upgrade levels, finds the trunk and wheel
 * bodies, scales their masses and picks per-bike tuning. Each physics step also checks the
 * WorldController's crash and energy state, reports whether gas is held back to it, and switches
 * the exhaust smoke between a low and a high emission rate.
 */
using UnityEngine;

public class BikeControls : MonoBehaviour {

    private GameObject worldController;

	private string bikeselection;

	private float trunkTorque;

	private float trunkSpeedMultiplier = 1;
	private float trunkSpeedXY;
	private float trunkSpeedAssist = 0.5f;

	private float trunkAngle;
	private float trunkAngleTemp;
	private float trunkAngleMultiplier = 1;
	private float trunkAngleAssist = 0.5f;
	private float angleStabilization;

	private float motorSpeed;
	private float motorTorque;

	private float angularDragThrottleOn;
	private float angularDragThrottleOff;


	private int speedLevel;
	private int torqueLevel;
	/// <summary>
	/// Read from saved settings; scales all three body masses in Start.
	/// </summary>
	public float weightLevel;

	private GameObject trunk;
	private GameObject rearWheel;
	private GameObject frontWheel;
	private Rigidbody2D trunkRigidBody; 
	private Rigidbody2D rearWheelRigidBody;
	private Rigidbody2D frontWheelRigidBody;

	// Wheel joints
	private WheelJoint2D[] wheelJoints;
	private WheelJoint2D rearWheelJoint;
	private JointMotor2D jointRearMotor;
	
	/// <summary>
	/// Set by a button press, so desktop keyboard polling in FixedUpdate stops overwriting the gas
	/// and brake flags while a button is held.
	/// </summary>
	private bool uiButtonsUsed; // buttons are used, so no keyboard-check

	private bool gasButtonDownBool;
    private bool brakeButtonDownBool;
	
	// Platform (0 = pc, 1 = iOS, 2 = android)
	private int platform;

    public GameObject buttonBrake;
    public GameObject buttonGas;
	public ParticleSystem gasSystem;
	/// <summary>
	/// Together with gasReleasedFlag, this makes FixedUpdate change the smoke emission rate only
	/// when gas turns on or off, not on every step.
	/// </summary>
	private bool gasPressedFlag;
	private bool gasReleasedFlag;
	public GameObject gasArrow;

	/// <summary>
	/// The emission module and its curve are structs, so after the curve is edited it has to be
	/// assigned back to rateOverTime to take effect.
	/// </summary>
	ParticleSystem.EmissionModule em;
	ParticleSystem.MinMaxCurve c;
	
	// Use this for initialization
	void Start () 
	{
		// Set platform: 1 = iOS, 2 = Android, 0 = Windows Editor (I used the Scene "Editor" platform).
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				 platform = 1;
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				platform = 2;
			}
			else
			{
				platform = 0;
			}
	
        // WorldController has to be found before LoadSettings so it is ready for FixedUpdate.
        worldController = GameObject.Find("WorldController");
		// Must run before the bike-name checks below, which read bikeselection.
		LoadSettings();

		trunk = GameObject.Find("trunk");
		rearWheel = GameObject.Find("rearwheel");
		frontWheel = GameObject.Find("frontwheel");
		trunkRigidBody = trunk.GetComponent<Rigidbody2D>();
		rearWheelRigidBody = rearWheel.GetComponent<Rigidbody2D>();
		frontWheelRigidBody = frontWheel.GetComponent<Rigidbody2D>();

		// The arrow is hidden first and then shown again only for early drives, once countDrive is
		// checked.
		gasArrow.SetActive(false);
		SetGasArrow();

		float trunkMass = trunkRigidBody.mass;
		float rearWheelMass = rearWheelRigidBody.mass;
		float frontWheelMass = frontWheelRigidBody.mass;		
		// Mass factor is 1.05 minus weightLevel/100: level 0 keeps 1.05 times the mass, level 5
		// keeps it unchanged, and level 20 gives 0.85 times.
		trunkRigidBody.mass = trunkMass * (1.05f - weightLevel / 100);
		rearWheelRigidBody.mass = rearWheelMass * (1.05f - weightLevel / 100);
		frontWheelRigidBody.mass = frontWheelMass * (1.05f - weightLevel / 100);

		gasSystem = GameObject.Find("Smoke Particle System").GetComponent<ParticleSystem>();



		// If the saved name matches none of these bikes, trunkTorque, motorSpeed, motorTorque and
		// angleStabilization stay 0 and trunkSpeedAssist stays 0.5, so gas and brake then produce
		// no drive.
		if(bikeselection.Equals("Grand Pappa"))
		{
			// A higher torque level lowers trunk torque and raises motor torque: at level 10 this
			// bike gets a trunk torque of 47 and a motor torque of 23.
			trunkTorque = 50 + torqueLevel*(-0.3f);
			motorSpeed = 1150 + speedLevel*20;
			motorTorque = 21 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.4f;
			angleStabilization = 1.3f;
		}
		else if(bikeselection.Equals("Retro Rider"))
		{
			trunkTorque = 48 + torqueLevel*(-0.35f);
			motorSpeed = 1200 + speedLevel*20;
			motorTorque = 21 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.4f;
			angleStabilization = 0.9f;
		}
		else if(bikeselection.Equals("Custom Bike"))
		{
			trunkTorque = 54 + torqueLevel*(-0.3f);
			motorSpeed = 1300 + speedLevel*20;
			motorTorque = 21 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.3f;
			angleStabilization = 0.8f;
		}
		else if(bikeselection.Equals("Monster"))
		{
			trunkTorque = 54 + torqueLevel*(-0.3f);
			motorSpeed = 800 + speedLevel*10;
			motorTorque = 30 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.6f;
			angleStabilization = 0.5f;
		}
		else if(bikeselection.Equals("Street Racer"))
		{
			trunkTorque = 44 + torqueLevel*(-0.3f);
			motorSpeed = 1760 + speedLevel*11;
			motorTorque = 20 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.3f;
			angleStabilization = 0.6f;
		}
		else if(bikeselection.Equals("Mini Moto"))
		{
			trunkTorque = 34 + torqueLevel*(-0.3f);
			motorSpeed = 1850 + speedLevel*42;
			motorTorque = 30 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.7f;
			angleStabilization = 0.5f;
		}
		else if(bikeselection.Equals("Super Cross"))
		{
			trunkTorque = 42 + torqueLevel*(-0.1f);
			motorSpeed = 2000 + speedLevel*30;
			motorTorque = 30 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.3f;
			angleStabilization = 0.5f;
		}
		else if(bikeselection.Equals("Trial Bike"))
		{
			trunkTorque = 35 + torqueLevel*(-0.3f);
			motorSpeed = 1300 + speedLevel*20;
			motorTorque = 42 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.45f;
			angleStabilization = 0.5f;
		}
		else if(bikeselection.Equals("Quad Moto"))
		{
			trunkTorque = 45 + torqueLevel*(-0.3f);
			motorSpeed = 1200f + speedLevel*10f;
			motorTorque = 50f + torqueLevel*0.2f;
			trunkSpeedAssist = 0.2f;
			angleStabilization = 0.5f;
		}
		else if(bikeselection.Equals("Super Sport"))
		{
			trunkTorque = 34 + torqueLevel*(-0.2f);
			motorSpeed = 2000 + speedLevel*10;
			motorTorque = 30 + torqueLevel*0.1f;
			trunkSpeedAssist = 0.2f;
			angleStabilization = 0.4f;
		}
		else if(bikeselection.Equals("Road Fighter"))
		{
			trunkTorque = 35 + torqueLevel*(-0.3f);
			motorSpeed = 2100 + speedLevel*15;
			motorTorque = 30 + torqueLevel*0.2f;
			trunkSpeedAssist = 0.3f;
			angleStabilization = 0.6f;
		}

		uiButtonsUsed = false;
		gasButtonDownBool = false;
		brakeButtonDownBool = false;

		wheelJoints = trunk.GetComponents<WheelJoint2D>();
		// The first WheelJoint2D on the trunk is taken as the driven rear joint; the motor struct
		// is copied here and written back to the joint each step.
		rearWheelJoint = wheelJoints[0];
		jointRearMotor = rearWheelJoint.motor;
	}

	void SetGasArrow()
	{
		if (PlayerPrefsManager.instance.countDrive < 2)
		{
			gasArrow.SetActive(true);
		}
	}

    public void gasButtonDown()
	{
		uiButtonsUsed = true;
		gasButtonDownBool = true;

        // Tilts the button 35 degrees about x as press feedback; gasButtonUp applies the opposite
        // rotation, so down and up have to come in pairs.
        buttonGas.transform.Rotate(35.0f, 0.0f, 0.0f);
		em = gasSystem.emission;
		c = em.rateOverTime;
		c.mode = ParticleSystemCurveMode.Constant;
		c.constantMin = 50f;
		c.constantMax = 50f;
		c.constant = 50f;
		em.rateOverTime = c;
	}

    public void gasButtonUp()
	{
		// Releasing either button turns keyboard polling back on in FixedUpdate.
		uiButtonsUsed = false;
		gasButtonDownBool = false;

        buttonGas.transform.Rotate(-35.0f, 0.0f, 0.0f);
		em = gasSystem.emission;
		c = em.rateOverTime;
		c.mode = ParticleSystemCurveMode.Constant;
		c.constantMin = 10f;
		c.constantMax = 10f;
		c.constant = 10f;
		em.rateOverTime = c;
	}

    public void brakeButtonDown()
	{
		uiButtonsUsed = true;
		brakeButtonDownBool = true;

        buttonBrake.transform.Rotate(35.0f, 0.0f, 0.0f);
	}

    public void brakeButtonUp()
	{
		uiButtonsUsed = false;
		brakeButtonDownBool = false;

        buttonBrake.transform.Rotate(-35.0f, 0.0f, 0.0f);
	}
	
	void FixedUpdate () 
	{
		// appliquer moteur si PC
		if (platform == 0 && uiButtonsUsed == false)
		{
			if(Input.GetKey("d"))
			{
				gasButtonDownBool = true;
			}
			else
			{
				gasButtonDownBool = false;    
			}
			
			if(Input.GetKey("a"))
			{
				brakeButtonDownBool = true;
			}
			else
			{
				brakeButtonDownBool = false;    
			}
		}

		// if player / bike crashed
		if(worldController.GetComponent<WorldController>().playerCrashed == true)
		{
			gasButtonDownBool = false;
			brakeButtonDownBool = false;
			if(worldController.GetComponent<WorldController>().energyOut)
			{
				gasSystem.Stop ();
			}
		}


		// Trunk Speed Multiplier
		trunkSpeedXY = Mathf.Abs(trunkRigidBody.velocity.x) + Mathf.Abs(trunkRigidBody.velocity.y);
		// The faster the trunk moves, the more torque it gets: with |vx|+|vy| = 10 and an assist
		// of 0.4, the multiplier is 1 + 100 × 0.4 × 0.0035 = 1.14.
		trunkSpeedMultiplier = 1 + (trunkSpeedXY*trunkSpeedXY)*trunkSpeedAssist*0.0035f;

		// Trunk Angle Multiplier equal left side, so add up to 90 and not more
		trunkAngle = trunk.transform.eulerAngles.z;

		// eulerAngles.z lies in [0, 360), so this case covers a trunk turned counter-clockwise by
		// less than half a turn.
		if(trunkAngle > 0 && trunkAngle < 180)
		{
			trunkAngleTemp = Mathf.Abs(trunkAngle - 90)*0.0111f;
			trunkAngleMultiplier = 1;
		}


		// Runs once on release: it drops the smoke to its idle rate of 10 and re-arms the press
		// case.
		if(gasButtonDownBool == false && gasReleasedFlag == false)
		{
			gasReleasedFlag = true;
			gasPressedFlag = false;
			em = gasSystem.emission;
			c = em.rateOverTime;
			c.mode = ParticleSystemCurveMode.Constant;
			c.constantMin = 10f;
			c.constantMax = 10f;
			c.constant = 10f;
			em.rateOverTime = c;
		}

		if(gasButtonDownBool == true)
		{
			gasReleasedFlag = false;
			if(gasPressedFlag == false)
			{
				em = gasSystem.emission;
				c = em.rateOverTime;
				c.mode = ParticleSystemCurveMode.Constant;
				c.constantMin = 50f;
				c.constantMax = 50f;
				c.constant = 50f;
				em.rateOverTime = c;
			}
			gasPressedFlag = true;
			// Reports the gas state to WorldController every step; the brake and idle branches
			// clear it.
			worldController.GetComponent<WorldController>().gasButtonDown = true;
			if(worldController.GetComponent<WorldController>().gasTouched == false)
			{
				// The first gas press of the run marks gasTouched and hides the hint arrow for
				// good.
				worldController.GetComponent<WorldController>().gasTouched = true;
				gasArrow.SetActive(false);
			}
			trunkRigidBody.AddTorque(trunkTorque*trunkAngleMultiplier*trunkSpeedMultiplier);
			// A negative motor speed turns the rear wheel forward. The motor struct has to be
			// assigned back to the joint, because editing the copy alone does nothing.
			jointRearMotor.motorSpeed = -motorSpeed;
			jointRearMotor.maxMotorTorque = motorTorque;
			rearWheelJoint.motor = jointRearMotor;
			frontWheelRigidBody.angularDrag = 0.05f;
		}
		else if(brakeButtonDownBool == true)
		{
			worldController.GetComponent<WorldController>().gasButtonDown = false;
			trunkRigidBody.AddTorque(-trunkTorque*trunkAngleMultiplier*trunkSpeedMultiplier);

			if(trunkRigidBody.velocity.x > 0) // stops rotation if backflip and moving forward and breaking, else it stops doing the flip after the movement is over
			{
				// While moving in +x, braking sets a very high front wheel drag so the rear torque
				// flips the trunk instead of spinning the wheel.
				frontWheelRigidBody.angularDrag = 500f;
			}

			// Braking drives the rear motor in reverse at the same speed and torque limit as gas.
			jointRearMotor.motorSpeed = motorSpeed;
			jointRearMotor.maxMotorTorque = motorTorque;
			rearWheelJoint.motor = jointRearMotor;
		}
		else
		{
			worldController.GetComponent<WorldController>().gasButtonDown = false;
			trunkRigidBody.AddTorque(0);
			frontWheelRigidBody.angularDrag = 10f;

			// A zero max torque lets the rear wheel roll freely; the front wheel drag of 10 slows
			// it down.
			jointRearMotor.motorSpeed = 0;
			jointRearMotor.maxMotorTorque = 0;
			rearWheelJoint.motor = jointRearMotor;
		}
	}

	private void LoadSettings()
	{
		// Load refreshes the shared settings before the fields below are copied out of them.
		PlayerPrefsManager.instance.Load();
		bikeselection = PlayerPrefsManager.instance.bikeselection;
		speedLevel = PlayerPrefsManager.instance.speedLevel;
		torqueLevel = PlayerPrefsManager.instance.torqueLevel;
		weightLevel = PlayerPrefsManager.instance.weightLevel;
	}
}
