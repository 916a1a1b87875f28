/*
 * Extends MoonBuggy with a middle wheel collider (m_wheel), two visual middle-wheel models and a
 * separate front rigidbody whose contacts a GE_AssaultFront tracks. initBuggy must run first: it
 * sets the tuning values from the upgrade percentages, assigns springs and friction curves to all
 * three wheels, and caches the rest positions and suspension distances. Each frame, Update
 * computes a frame-normalized deltaP and calls mainBuggyUpdate, which raycasts under the middle
 * wheel to place and spin its two models. accelerate and decellerate copy the rear wheel's motor
 * torque onto the middle wheel.
 */
using UnityEngine;

public class GE_AssaultBuggy : MoonBuggy {
	
	private float wheelSuspensionDist_m;
	
	public Rigidbody rbFront;
	public GE_AssaultFront front;
	
	public GameObject go_m_wheel;
	public GameObject go_mod_mr_wheel;
	public GameObject go_mod_ml_wheel;
	
	private Vector3 go_mod_ml_wheel_localPos;
	private Vector3 go_mod_mr_wheel_localPos;
	
	private float m_rotationValue;
	private WheelCollider m_wheel;
	
	private float m_offsetRadian;
	private float m_offsetMag;
	
	private void Start () {
		
	}
	
	/// <summary>
	/// True when either the inherited contact timer or the front part's timer is above 2, so
	/// contact by the front body alone counts.
	/// </summary>
	public override bool  hasSolidContact ()
	{
		return (solidContactTimer > 2 || front.isColliding());
	}
	
	/// <summary>
	/// Base setup runs first and these assignments then overwrite its tuning; connected is cleared
	/// when any middle-wheel reference is missing.
	/// </summary>
	public override void  initBuggy ()
	{
		base.initBuggy();
		
		if(go_m_wheel)
			m_wheel = go_m_wheel.GetComponent<WheelCollider>();
		if(go_m_wheel == null)
			connected = false;
		if(go_mod_ml_wheel == null)
			connected = false;
		if(go_mod_mr_wheel == null)
			connected = false;
		if(m_wheel == null) 
			connected = false;
			
		if(!connected)
			Debug.Log("### ERROR: MoonBuggy > objects are no connected, script cannot run.");
		
		impactBounceModifyer = 0.1f;
		
		// The centre of mass drops with engine upgrades, e.g. upgradePercent_engine 1 gives a y of
		// -0.25 instead of -0.15.
		comOffset = new Vector3(-0.45f, -0.15f-0.05f*upgradePercent_engine, 0);
		rbFront.centerOfMass = new Vector3(-0.2f, 0, 0);
		
		meteorHP = 6;
		
		airSteerMultiplyer = 2.2f;
		
		radarHitpoints = 220f;
		
		boostVelVase = 44f+10*upgradePercent_boost;
		boostDeplete = 0.6f-0.1f*upgradePercent_boost;
		
		forward_power = 28f+upgradePercent_engine*6;
		reverse_power = 25f+upgradePercent_engine*6;
		
		breakTorqueBase = 600;
		
		accelTargetRPM = 355+upgradePercent_engine*25;
		decelTargetRPM = 355+upgradePercent_engine*25;
		
		accelMultiplyer_r = 1.0f;
		accelMultiplyer_f = 1.0f;
		
		breakTorqueMultiplyer_f = 0.44f;
		breakTorqueMultiplyer_r = 1.50f;
		
		f_wheel.suspensionDistance = 0.50f;
		r_wheel.suspensionDistance = 0.50f;
		m_wheel.suspensionDistance = 0.50f;
		
		// Front and rear springs soften with shock upgrades, e.g. upgradePercent_shocks 1 gives
		// spring 1300, damper 50 and targetPosition 0.2.
		JointSpring suspensionSpring_1 = new JointSpring();
		suspensionSpring_1.spring = 1800f-500f*upgradePercent_shocks;
		suspensionSpring_1.damper = 25f+25f*upgradePercent_shocks;
		suspensionSpring_1.targetPosition = 0.25f-0.05f*upgradePercent_shocks;
		
		JointSpring suspensionSpring_2 = new JointSpring();
		suspensionSpring_2.spring = 1800f-500f*upgradePercent_shocks;
		suspensionSpring_2.damper = 25f+25f*upgradePercent_shocks;
		suspensionSpring_2.targetPosition = 0.25f-0.05f*upgradePercent_shocks;
		
		JointSpring suspensionSpring_3 = new JointSpring();
		// The middle spring softens only half as fast, reaching 1550 at the same upgrade.
		suspensionSpring_3.spring = 1800f-250f*upgradePercent_shocks;
		suspensionSpring_3.damper = 25f+25f*upgradePercent_shocks;
		suspensionSpring_3.targetPosition = 0.25f-0.05f*upgradePercent_shocks;
		
		r_wheel.suspensionSpring = suspensionSpring_2;
		m_wheel.suspensionSpring = suspensionSpring_3;
		f_wheel.suspensionSpring = suspensionSpring_1;
		
		curve_f = new WheelFrictionCurve();
		curve_f.extremumSlip = 0.4f;
		curve_f.extremumValue = 2000f;
		curve_f.asymptoteSlip = 2f;
		curve_f.asymptoteValue = 1000;
		
		// Front tires grip more than the rear, e.g. 0.27 against 0.11 at upgradePercent_tires 1.
		stiffness_f = 0.22f+upgradePercent_tires*0.05f;
		curve_f.stiffness = stiffness_f;
		
		curve_r = new WheelFrictionCurve();
		curve_r.extremumSlip = 0.4f;
		curve_r.extremumValue = 2000f;
		curve_r.asymptoteSlip = 2f;
		curve_r.asymptoteValue = 1000;
		
		stiffness_r = 0.08f+upgradePercent_tires*0.03f;
		curve_r.stiffness = stiffness_r;
		
		groundTilt = 0.5f;
		
		f_wheel.forwardFriction = curve_f;
		r_wheel.forwardFriction = curve_r;
		// The middle wheel reuses the rear friction curve, so it grips like a rear wheel.
		m_wheel.forwardFriction = curve_r;
		
		impactBounceModifyer = 0.005f;
		
		rb.centerOfMass = comOffset;
		
		// mainBuggyUpdate offsets the middle models from these rest positions every frame, so they
		// must be captured before the first update.
		go_mod_fl_wheel_localPos = go_mod_fl_wheel.transform.localPosition;
		go_mod_fr_wheel_localPos = go_mod_fr_wheel.transform.localPosition;
		go_mod_rl_wheel_localPos = go_mod_rl_wheel.transform.localPosition;
		go_mod_rr_wheel_localPos = go_mod_rr_wheel.transform.localPosition;
		go_mod_ml_wheel_localPos = go_mod_ml_wheel.transform.localPosition;
		go_mod_mr_wheel_localPos = go_mod_mr_wheel.transform.localPosition;
		
		wheelSuspensionDist_r = r_wheel.suspensionDistance;
		wheelSuspensionDist_f = f_wheel.suspensionDistance;
		wheelSuspensionDist_m = m_wheel.suspensionDistance;
	}
	
	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
       	
		if(rbFront)
		{
			Gizmos.color = Color.red;
        	Gizmos.DrawSphere(rbFront.gameObject.transform.position + rbFront.centerOfMass, 0.2f);
		}
		if(rb)
		{
			Gizmos.color = Color.red;
        	Gizmos.DrawSphere(transform.position + rb.centerOfMass, 0.2f);
		}
	}
	
	protected override void accelerate (float deltaP, bool alsoTilt)
	{
		// Picks an overdrive damping factor for each rear surface friction type; tire upgrades
		// raise the factor for types 1 and 2.
		if(currentFriction_r == 0)
			overdriveDampenBySurfaceFrictionType = 1;
		
		if(currentFriction_r == 1)
			overdriveDampenBySurfaceFrictionType = 0.5f+0.2f*upgradePercent_tires;
		
		if(currentFriction_r == 2)
			overdriveDampenBySurfaceFrictionType = 0.33f+0.33f*upgradePercent_tires;
		
		base.accelerate(deltaP, alsoTilt);
		// Copied after the base call so the middle wheel drives with the torque the base has just
		// set on the rear wheel.
		m_wheel.motorTorque = r_wheel.motorTorque;
	}
	
	protected override void decellerate (float deltaP)
	{
		base.decellerate(deltaP);
		m_wheel.motorTorque = r_wheel.motorTorque;
		
		if(wheelsAreGrounded())
		{
			// While grounded, the first torque works against the body's z spin in proportion to
			// its z rate times its total spin rate; the second adds a constant z push on the front
			// body.
			rbFront.AddTorque(new Vector3(0, 0, -rb.angularVelocity.z*rb.angularVelocity.magnitude*rb.mass*0.5f*deltaP));
			
			rbFront.AddTorque(new Vector3(0, 0, 30000f*deltaP));
		}
		
		// Only reverse (negative) torque on the middle wheel is decayed here.
		if(m_wheel.motorTorque < 0)
			m_wheel.motorTorque = MathLib.deltaDecay(m_wheel.motorTorque, 0.66f, deltaP);
	}
	
	private void mainBuggyUpdate (float deltaP)
	{
		base.mainBuggyUpdate(deltaP);
		
		Vector3 vecDown = Vector3.down;
		
		Vector3 traceOffset = m_wheel.transform.TransformDirection(Vector3.down);
		
		RaycastHit hit;
		
		// Casts down along the wheel's own down axis, reaching one metre beyond full suspension
		// travel.
		if (Physics.Raycast (m_wheel.transform.position + m_wheel.center, traceOffset, out hit, m_wheel.radius+m_wheel.suspensionDistance+1f))
		{
			
			bool processAlt = true;
			
			// A coin under the wheel is collected, and that hit does not change the suspension
			// value.
			if(hit.collider.gameObject.name == "coin1" || hit.collider.gameObject.name == "coin5" || hit.collider.gameObject.name == "coin10")
			{
				CollectableCoin coinScript = hit.collider.gameObject.GetComponent<CollectableCoin>();
				GameEngine.instance.collectCoin(coinScript);
				
				processAlt = false;
			}
			
			if(processAlt)
			{
				// Example: a hit 0.7 m away on a 0.4 m wheel gives 0.3, which is kept because it
				// is under the 0.5 m travel; results are floored at 1 cm.
				float dist_m = hit.distance-m_wheel.radius;
				
				if(dist_m < 0.01f)
					dist_m = 0.01f;//1cm
				
				if(dist_m < m_wheel.suspensionDistance)
					wheelSuspensionDist_m = dist_m;
			}
		}
		else
		{
			// With no ground hit, the value eases toward full travel by 10% of the remaining gap
			// per deltaP unit.
			wheelSuspensionDist_m += (m_wheel.suspensionDistance-wheelSuspensionDist_m)*(0.1f*deltaP);
		}
		
		m_wheel.motorTorque = MathLib.deltaDecay(m_wheel.motorTorque, 0.92f, deltaP);
		
		go_mod_ml_wheel.transform.localPosition = go_mod_ml_wheel_localPos+vecDown*wheelSuspensionDist_m;
		go_mod_mr_wheel.transform.localPosition = go_mod_mr_wheel_localPos+vecDown*wheelSuspensionDist_m;
		
		// rpm times 6 converts revolutions per minute into degrees per second.
		m_rotationValue += m_wheel.rpm*6f*Time.deltaTime;
		go_mod_ml_wheel.transform.rotation = Quaternion.Euler(0, 0, m_rotationValue);
		go_mod_mr_wheel.transform.rotation = Quaternion.Euler(0, 0, m_rotationValue);
		
	}
	
	private void  Update ()
	{
		if(Time.timeScale == 0)
			return;
		
		// deltaP is 1 at 60 fps; at 20 fps it would be 3 and is clamped to 2.5, and timeScale 0.5
		// halves it.
		float deltaP = Time.unscaledDeltaTime/0.01666666666f;
		deltaP *= Time.timeScale;
		if(deltaP > 2.5f)
			deltaP = 2.5f; //dont allow too much speed build up when changing frame rate
		lastDeltaP = deltaP;
		
		// The buggy explodes once it goes past x = -12.
		if(transform.position.x < -12)
			explode();
		
		mainBuggyUpdate(deltaP);
	}
	
	
}
