/*
 * Simulates a two-wheeled moon buggy in a side-on physics world and keeps score for its run.
 * initBuggy reads the active shop upgrades and consumables, picks per-vehicle tuning for the wheel
 * colliders, springs, friction curves and boost, then calls resetBuggy. Each Update turns frame
 * time into a 60 fps-relative step and runs mainBuggyUpdate, which tracks air time, flips,
 * distance, fuel and boost, moves and spins the wheel meshes, and feeds the three control flags
 * into accelerate, decellerate and boost. Collision callbacks count solid contact, damage the
 * radar, and call detachTop or explode, which hand the wreck over to GameEngine. initBuggy must
 * run before the first Update, because the wheel colliders it caches are used every frame without
 * a null check.
 */
using UnityEngine;
using System;

public class MoonBuggy : MonoBehaviour
{
    /// <summary>
    /// Checked by detachTop, explode and the reset-timer explosion. While set, mainBuggyUpdate also
    /// refills fuel and boost every frame. The seven-touch cheat can turn it on.
    /// </summary>
    public bool indestructible = false;

    /// <summary>
    /// Cached world position. It is refreshed at the start of mainBuggyUpdate, in explode and in
    /// OnDrawGizmos, and Update reads it after mainBuggyUpdate for the off-world check.
    /// </summary>
    Vector3 tpos;

    public ParticleSystem wheelParticles;
    public ParticleSystem sparkBox;
    public ParticleSystem boostEmitter;
    public GameObject spaceman;
    /// <summary>
    /// Holds the spaceman after detachTop or explode has given him his own physics. spaceman is
    /// nulled at the same moment, so the hand-over happens at most once, and removeDude destroys
    /// this object.
    /// </summary>
    GameObject rigidSpaceman;

    /// <summary>
    /// Moved to the buggy position, 0.1 higher, at the end of every mainBuggyUpdate.
    /// </summary>
    public GameObject camLead;

    // Controls
    public bool accelerateActive = false;
    /// <summary>
    /// mainBuggyUpdate reads all three control flags once per frame. When the AI pilot is on, it
    /// clears and rewrites them each frame, so values written from outside are overridden.
    /// </summary>
    public bool breakActive = false;
    public bool boostActive = false;

    // Wheel Models (seperated from physics components)
    public GameObject go_f_wheel;
    /// <summary>
    /// go_f_wheel and go_r_wheel carry the WheelColliders that do the physics. The four go_mod_*
    /// objects are only visuals, which mainBuggyUpdate positions and rotates to follow the
    /// colliders.
    /// </summary>
    public GameObject go_r_wheel;
    public GameObject go_mod_rl_wheel;
    public GameObject go_mod_rr_wheel;
    public GameObject go_mod_fl_wheel;
    public GameObject go_mod_fr_wheel;

    /// <summary>
    /// Rest positions taken once in initBuggy. Each frame a mesh is placed at its rest position
    /// plus a downward suspension offset, so offsets never pile up from frame to frame.
    /// </summary>
    protected Vector3 go_mod_rl_wheel_localPos;
    protected Vector3 go_mod_rr_wheel_localPos;
    protected Vector3 go_mod_fl_wheel_localPos;
    protected Vector3 go_mod_fr_wheel_localPos;

    // Set from the vehicle configuration when the buggy is initialised
    float comXShift = 0f;

    /// <summary>
    /// Subtracted from the buggy's x before distAchieved is converted, so distance counts from this
    /// point rather than from the world origin.
    /// </summary>
    public float distanceStartingPoint = 0f;

    public TrailRenderer trailRenderer;
    /// <summary>
    /// Grows by 0.05 per step while boosting, up to 1.5, and is decayed each frame. The trail end
    /// width is this value plus 0.1.
    /// </summary>
    float trtime = 0f;

    /// <summary>
    /// Accumulated wheel-mesh angles in degrees. rpm × 6 × seconds equals rpm × 360 / 60, so 100
    /// rpm turns the mesh 600 degrees per second.
    /// </summary>
    float f_rotationValue = 0;
    float r_rotationValue = 0;

    protected WheelCollider f_wheel;
    protected WheelCollider r_wheel;

    /// <summary>
    /// Extra rear traction multiplier. It grows by 0.25 per step while accelerating with the rear
    /// wheel grounded and rpm above -100. The check is against 10, so it can end slightly above 10.
    /// The buffer keeps it for 25 steps after that condition ends before decay starts.
    /// </summary>
    float antiSlipOverdrive_r = 0;
    float antiSlipOverdrive_r_buffer = 0;
    float antiSlipOverdrive_f = 0;

    /// <summary> time inbetween meteor strikes</summary>
    float meteorStrikeBuffer = 0f;


    // #### DRIVE MODE MOON BUGGY >> AI USED BY TITLE SCREEN TO DEMO GAME PLAY
    bool aiPilotEnabled = false;
    /// <summary>
    /// Cumulative count of frames with Q held. It is never reset, so once it passes 100, any later
    /// press of Q turns the pilot back on immediately.
    /// </summary>
    int aiPilotStep = 0;

    // #### DRIVE MODE MOON BUGGY >> AI USED BY TITLE SCREEN TO DEMO GAME PLAY >> end //

    float boostIntermittant = 0f;

    /// <summary>
    /// Remembers that setAirTime was shown, so that stopAirTime is called only once afterwards.
    /// </summary>
    bool airTimeActive = false;
    /// <summary>
    /// Frame counter that cycles through 0 to 9. Engine pitch is sent when it reaches 10, and
    /// engine volume is sent on even values.
    /// </summary>
    int pitchToggler = 0;

    // ===================================== //

    public Rigidbody rb;
    public GameObject go_bcol_top; // object containing the box collider for the rover (top, radar)
    public GameObject go_detachableTop; // radar object

    /// <summary>
    /// Filled in initBuggy from the first BoxCollider found under go_bcol_top, the object itself
    /// included. The collision callbacks compare contacts against it by reference to route hits to
    /// radarCollision.
    /// </summary>
    BoxCollider bcol_top; // box collider of the detachable top object/section

    // RESET VARS
    // ==================================== //
    float resetTimer;
    /// <summary>
    /// While resetBuffer is positive, mainBuggyUpdate raises resetTimer by deltaP and explodes a
    /// destructible buggy once it passes 120. Otherwise resetTimer drains toward -1. resetBuggy and
    /// refuel zero the timer.
    /// </summary>
    float resetBuffer;


    // ==================================== //



    // DETERMIN WHEN THE BUGGY NEEDS TO REVIVE
    // ==================================== //
    protected float solidContactTimer;
    /// <summary>
    /// Every contact point in a collision callback sets the buffer to 4 and adds lastDeltaP to the
    /// timer, capped at 4. A callback with three contacts at deltaP 1 therefore adds 3 at once.
    /// After the buffer runs out, the timer falls 1 per step, and hasSolidContact needs more than
    /// 2.
    /// </summary>
    protected float solidContactBuffer;

    /// <summary>
    /// Raised toward 1 by accelerate and toward 2 by boost, and decayed on frames without throttle.
    /// </summary>
    protected float exhaustParticleP;

    /// <summary>
    /// Boost refills only after this drops below 0. Each boost frame resets it to 120 steps, or 75
    /// with boostPlus, which is 2 s or 1.25 s at 60 fps.
    /// </summary>
    protected float boostRechargeDelay;
    /// <summary>
    /// Scales tilt torque. accelerate sets it to 0.35 and decellerate to 0.40 while grounded.
    /// mainBuggyUpdate grows it by 0.085 per step up to 0.75, so tilting in the air strengthens
    /// over about 5 steps.
    /// </summary>
    float airSteerP;

    /// <summary>
    /// High-water marks of converted distance. distAchieved is measured from distanceStartingPoint,
    /// and distAchievedAbsolute from world x. Both are clamped at 0.
    /// </summary>
    float distAchieved;
    float distAchievedAbsolute;

    /// <summary>
    /// Visual suspension offsets used to place the wheel meshes. They are measured by raycast, or
    /// eased back to full extension when the ray finds nothing.
    /// </summary>
    protected float wheelSuspensionDist_f;
    protected float wheelSuspensionDist_r;

    /// <summary>
    /// Steps since the last ghost snapshot. Both mainBuggyUpdate and OnCollisionEnter zero it when
    /// they take one.
    /// </summary>
    float ghostFrameElapse;

    public virtual void initBuggy()
    {
        // A new run starts with its revival point back at the origin.
        lastRevivalPoint = new Vector3(0, 0, 0);

        if (indestructibleCheatEnabled)
        {
            Debug.Log("### @@@ !!!!!!!!!!! INDESTRUCTABLE CHEAT IS ENABLED -- disable for live build");
        }

        if (warpCheatEnabled)
        {
            Debug.Log("### @@@ !!!!!!!!!!! WARP CHEAT IS ENABLED -- disable for live build");
        }

        if (fuelCheatEnabled)
        {
            Debug.Log("### @@@ !!!!!!!!!!! FUEL CHEAT IS ENABLED -- disable for live build");
        }


        // Missing wheel objects leave their collider fields null, and the connected checks below
        // catch that.
        if (go_f_wheel)
        {
            f_wheel = go_f_wheel.GetComponent<WheelCollider>();
        }

        if (go_r_wheel)
        {
            r_wheel = go_r_wheel.GetComponent<WheelCollider>();
        }

        // Takes element 0 of the array, so go_bcol_top must be assigned and must contain at least
        // one BoxCollider, or this line throws.
        bcol_top = go_bcol_top.GetComponentsInChildren<BoxCollider>()[0];

        // -- check that all required objects are connected
        if (go_f_wheel == null)
        {
            // connected starts true and only ever turns false here. A false value makes
            // mainBuggyUpdate stop after its fuel and timer bookkeeping, before the wheel, control
            // and effect handling.
            connected = false;
        }

        if (go_r_wheel == null)
        {
            connected = false;
        }

        if (go_mod_rl_wheel == null)
        {
            connected = false;
        }

        if (go_mod_rr_wheel == null)
        {
            connected = false;
        }

        if (go_mod_fl_wheel == null)
        {
            connected = false;
        }

        if (go_mod_fr_wheel == null)
        {
            connected = false;
        }

        if (f_wheel == null)
        {
            connected = false;
        }

        if (r_wheel == null)
        {
            connected = false;
        }

        if (!connected)
        {
            Debug.Log("### ERROR: MoonBuggy > objects are no connected, script cannot run.");
        }



        // --# # # # # # # # #
        // -- Gather properties from buggy upgrades active
        var upgrades = Shop.vehicleConfig.GetItemsActive(ShopItem.eType.upgrade);
        // The tuning formulas below treat each upgradeLevelPercentage as a 0-to-1 factor, as the
        // inline ranges show: rover boost at 0.5 gives 38 + 8 × 0.5 = 42.
        var consumables = Shop.vehicleConfig.GetItemsActive(ShopItem.eType.consumable);

        Debug.Log("upgrades / upgrades.Count: " + upgrades + " / " + upgrades.Count);

        // Each matching item overwrites the field, so if the collection holds two items of one
        // product, the later one wins. Other product types are ignored.
        foreach (var sItem in upgrades)
        {
            switch (sItem.typeProduct)
            {
                case ShopItem.eTypeProduct.upgradeBoost:
                    upgradePercent_boost = sItem.upgradeLevelPercentage;
                    Debug.Log("upgradePercent_boost >> sItem.upgradeLevelPercentage: " + sItem.upgradeLevelPercentage + " sItem.buyLevel: " + sItem.buyLevel);
                    break;
                case ShopItem.eTypeProduct.upgradeEngine:
                    upgradePercent_engine = sItem.upgradeLevelPercentage;
                    Debug.Log("upgradePercent_engine >> sItem.upgradeLevelPercentage: " + sItem.upgradeLevelPercentage + " sItem.buyLevel: " + sItem.buyLevel);
                    break;
                case ShopItem.eTypeProduct.upgradeShocks:
                    upgradePercent_shocks = sItem.upgradeLevelPercentage;
                    Debug.Log("upgradePercent_shocks >> sItem.upgradeLevelPercentage: " + sItem.upgradeLevelPercentage + " sItem.buyLevel: " + sItem.buyLevel);
                    break;
                case ShopItem.eTypeProduct.upgradeTyres:
                    upgradePercent_tires = sItem.upgradeLevelPercentage;
                    Debug.Log("upgradePercent_tires >> sItem.upgradeLevelPercentage: " + sItem.upgradeLevelPercentage + " sItem.buyLevel: " + sItem.buyLevel);
                    break;
                default:
                    break;
            }
        }

        // Consumables are helpers that can be purchased to help the player achieve feats / stunts
        foreach (var sItem in consumables)
        {
            // Consumable flags are only ever set to true here and never cleared, so they persist
            // if initBuggy runs again on the same component.
            Debug.Log("sItem.id: " + sItem.name + " sItem.upgradeLevelPercentage: " + sItem.upgradeLevelPercentage + " sItem.upgradeLevelLength: " + sItem.upgradeLevelLength);
            Debug.Log("sItem.typeProduct: " + sItem.typeProduct);
            switch (sItem.typeProduct)
            {
                case ShopItem.eTypeProduct.cBoostPlus:
                    upgradeActive_boostPlus = true;
                    break;
                case ShopItem.eTypeProduct.cCoinDoubler:
                    upgradeActive_coinDoubler = true;
                    break;
                case ShopItem.eTypeProduct.cCoinMagnet:
                    upgradeActive_coinMagnet = true;
                    break;
                case ShopItem.eTypeProduct.cDriverReviver:
                    upgradeActive_driverReviver = true;
                    break;
                case ShopItem.eTypeProduct.cHeadStart:
                    upgradeActive_headStart = true;
                    break;
                default:
                    break;
            }
        }
        Debug.Log("upgradeActive_headStart: " + upgradeActive_headStart);

        // Overrides bypass the shop settings and let the designer/dev work out upgrades in the live build
        if (GameEngine.instance.vehicleUpgradeLevelBoostOverride > -1 && Const.DO_ENGINE_VARS_OVERRIDE)
        {
            // Overrides are applied after the shop loops so they win. A value of -1 leaves the
            // shop level in place, and any override also needs Const.DO_ENGINE_VARS_OVERRIDE.
            upgradePercent_boost = GameEngine.instance.vehicleUpgradeLevelBoostOverride;
        }

        if (GameEngine.instance.vehicleUpgradeLevelEngineOverride > -1 && Const.DO_ENGINE_VARS_OVERRIDE)
        {
            upgradePercent_engine = GameEngine.instance.vehicleUpgradeLevelEngineOverride;
        }

        if (GameEngine.instance.vehicleUpgradeLevelShocksOverride > -1 && Const.DO_ENGINE_VARS_OVERRIDE)
        {
            upgradePercent_shocks = GameEngine.instance.vehicleUpgradeLevelShocksOverride;
        }

        if (GameEngine.instance.vehicleUpgradeLevelTiresOverride > -1 && Const.DO_ENGINE_VARS_OVERRIDE)
        {
            upgradePercent_tires = GameEngine.instance.vehicleUpgradeLevelTiresOverride;
        }
        // END Overrides bypass the shop settings and let the designer/dev work out upgrades in the live build

        comXShift = 0f;

        // -----------------------------------------------------------------------------------------------
        switch (Shop.vehicleConfig.type) // type = buggy name
        {
            // ROVER
            case ShopVehicleConfig.eType.rover:
                // Each vehicle case sets centre of mass, radar hitpoints, boost strength and
                // drain, motor power, RPM targets, per-axle multipliers, suspension and friction,
                // and the upgrade fractions scale these linearly.
                comOffset = new Vector3(0, -0.41f, 0);

                radarHitpoints = 100;

                boostVelVase = 38f + (8f * upgradePercent_boost); // 38 > 46
                boostDeplete = 1f - (0.25f * upgradePercent_boost); // 1 > 0.75 (less is better)

                // Base scale of motor torque in accelerate and decellerate. A rover with engine at
                // 1.0 gets forward 37 and reverse 33.
                forward_power = 25f + (upgradePercent_engine * 12f);
                reverse_power = 25f + (upgradePercent_engine * 8f);

                breakTorqueBase = 220f;

                // accelerate fades drive torque to zero as |rpm| nears this value. Rover with
                // engine at 0: 350, so at 175 rpm only half the torque is added.
                accelTargetRPM = 350 + (upgradePercent_engine * 90);
                decelTargetRPM = 350 + (upgradePercent_engine * 90);

                accelMultiplyer_r = 0.20f;
                accelMultiplyer_f = 1;

                breakTorqueMultiplyer_r = 1f;
                breakTorqueMultiplyer_f = 1f;

                // Better shocks shorten travel from 0.45 to 0.40. initBuggy copies the final value
                // into wheelSuspensionDist_f and wheelSuspensionDist_r at the end.
                f_wheel.suspensionDistance = 0.45f - (upgradePercent_shocks * 0.05f);
                r_wheel.suspensionDistance = 0.45f - (upgradePercent_shocks * 0.05f);

                JointSpring spr_f = new JointSpring();
                // Full shocks give a spring of 4000 → 3500, a damper of 15 → 22 and a target
                // position of 0.30 → 0.25, so upgraded shocks are softer but damped harder.
                spr_f.spring = 4000f - 500f * upgradePercent_shocks;
                spr_f.damper = 15f + 7f * upgradePercent_shocks;
                spr_f.targetPosition = 0.30f - 0.05f * upgradePercent_shocks;

                JointSpring spr_r = new JointSpring();
                spr_r.spring = 4000f - 500f * upgradePercent_shocks;
                spr_r.damper = 15f + 7f * upgradePercent_shocks;
                spr_r.targetPosition = 0.30f - 0.05f * upgradePercent_shocks;

                // suspensionSpring is a struct-valued property, so each whole new spring is
                // assigned back for it to take effect.
                r_wheel.suspensionSpring = spr_r;
                f_wheel.suspensionSpring = spr_f;

                // friction setting (default)
                curve_f = new WheelFrictionCurve();
                // The curves and base stiffness values are kept in fields so that
                // modifyWheelFriction can rescale stiffness per surface every frame.
                curve_f.extremumSlip = 0.4f;
                curve_f.extremumValue = 2000f;
                curve_f.asymptoteSlip = 2f;
                curve_f.asymptoteValue = 1000f;
                stiffness_f = 0.21f + (upgradePercent_tires * 0.10f); // min .21 : max .31
                curve_f.stiffness = stiffness_f;

                curve_r = new WheelFrictionCurve();
                curve_r.extremumSlip = 0.4f;
                curve_r.extremumValue = 2000f;
                curve_r.asymptoteSlip = 2f;
                curve_r.asymptoteValue = 1000f;
                stiffness_r = 0.08f + (upgradePercent_tires * 0.04f); // min .08 // max .12
                curve_r.stiffness = stiffness_r;

                // groundTilt 0 makes the grounded AddTorque calls in accelerate and decellerate
                // add zero torque, so only airborne tilt acts.
                airSteerMultiplyer = 1.65f;
                groundTilt = 0f;

                // Apply adjustments to wheels on the buggy
                f_wheel.forwardFriction = curve_f;
                r_wheel.forwardFriction = curve_r;

                impactBounceModifyer = 0.75f;

                break;

            // VELOCITY
            case ShopVehicleConfig.eType.velocity:
                // The centre of mass drops with engine and tyre upgrades, from -0.35 down to -0.53
                // at full. Only this case sets a nonzero comXShift, which accelerate and
                // decellerate flip to +0.3 or -0.3 along x.
                comOffset = new Vector3(0, -0.35f - (upgradePercent_engine * 0.09f) - (upgradePercent_tires * 0.09f), 0);
                comXShift = 0.3f;

                radarHitpoints = 100;

                boostVelVase = 45f + (10f * upgradePercent_boost); // 45 > 55
                boostDeplete = 0.9f - (0.3f * upgradePercent_boost); // 0.9 > 0.6

                forward_power = 36f + (upgradePercent_engine * 7f);
                reverse_power = 25f + (upgradePercent_engine * 8f);

                breakTorqueBase = 220f;

                accelTargetRPM = 375f + (upgradePercent_engine * 25f); //400
                decelTargetRPM = 375f + (upgradePercent_engine * 25f); //400

                // Rear drive share grows from 0.15 to 0.30 with the engine upgrade.
                accelMultiplyer_r = 0.15f + (upgradePercent_engine * 0.15f);
                accelMultiplyer_f = 1;

                // Besides brake torque, these multipliers also scale the reverse motor torque in
                // decellerate.
                breakTorqueMultiplyer_r = 2f;
                breakTorqueMultiplyer_f = 0.3f;

                f_wheel.suspensionDistance = 0.45f - (upgradePercent_shocks * 0.05f);
                r_wheel.suspensionDistance = 0.45f - (upgradePercent_shocks * 0.05f);

                spr_f = new JointSpring();
                spr_f.spring = 4000f - 500f * upgradePercent_shocks;
                spr_f.damper = 15f + 7f * upgradePercent_shocks;
                spr_f.targetPosition = 0.30f - 0.05f * upgradePercent_shocks;

                spr_r = new JointSpring();
                spr_r.spring = 4000f - 500f * upgradePercent_shocks;
                spr_r.damper = 15f + 7f * upgradePercent_shocks;
                spr_r.targetPosition = 0.30f - 0.05f * upgradePercent_shocks;

                r_wheel.suspensionSpring = spr_r;
                f_wheel.suspensionSpring = spr_f;

                // friction setting (default)
                curve_f = new WheelFrictionCurve();
                curve_f.extremumSlip = 0.4f;
                curve_f.extremumValue = 2000f;
                curve_f.asymptoteSlip = 2f;
                curve_f.asymptoteValue = 1000f;
                stiffness_f = 0.25f + (upgradePercent_tires * 0.15f); // min .25 : max .40
                curve_f.stiffness = stiffness_f;

                curve_r = new WheelFrictionCurve();
                curve_r.extremumSlip = 0.4f;
                curve_r.extremumValue = 2000f;
                curve_r.asymptoteSlip = 2f;
                curve_r.asymptoteValue = 1000f;
                stiffness_r = 0.09f + (upgradePercent_tires * 0.05f); // min .09 // max .14
                curve_r.stiffness = stiffness_r;

                airSteerMultiplyer = 2.2f;
                groundTilt = 0f;

                // Apply adjustments to wheels on the buggy
                f_wheel.forwardFriction = curve_f;
                r_wheel.forwardFriction = curve_r;

                impactBounceModifyer = 1;
                break;

            // ASSAULT
            case ShopVehicleConfig.eType.assault:
                // No assignments here, so the fields keep whatever they already hold, for example
                // the initialisers forward_power 1, accelTargetRPM 300 and groundTilt 1. The wheel
                // colliders keep their own settings.
                break;

            // DELUXE
            case ShopVehicleConfig.eType.deluxe:
                // Deluxe has the lowest centre of mass, 150 radar hitpoints, shorter and stiffer
                // suspension, and torque split more evenly across both axles.
                comOffset = new Vector3(0, -0.55f, 0);

                radarHitpoints = 150;

                boostVelVase = 40f + (7.5f * upgradePercent_boost); // 40 > 47.5
                boostDeplete = 0.8f - (0.4f * upgradePercent_boost); // 0.8 > 0.4

                forward_power = 40f + (upgradePercent_engine * 10f);
                reverse_power = 40f + (upgradePercent_engine * 10f);

                breakTorqueBase = 220f;

                accelTargetRPM = 400 + (upgradePercent_engine * 50); //450
                decelTargetRPM = 400 + (upgradePercent_engine * 50); //450

                accelMultiplyer_r = 0.44f;
                accelMultiplyer_f = 0.75f;

                breakTorqueMultiplyer_r = 1.2f;
                breakTorqueMultiplyer_f = 0.66f;

                f_wheel.suspensionDistance = 0.35f - (upgradePercent_shocks * 0.05f);
                r_wheel.suspensionDistance = 0.35f - (upgradePercent_shocks * 0.05f);

                spr_f = new JointSpring();
                spr_f.spring = 6000f - 800f * upgradePercent_shocks;
                spr_f.damper = 15f + 7f * upgradePercent_shocks;
                spr_f.targetPosition = 0.20f - 0.05f * upgradePercent_shocks;

                spr_r = new JointSpring();
                spr_r.spring = 6000f - 800f * upgradePercent_shocks;
                spr_r.damper = 15f + 7f * upgradePercent_shocks;
                spr_r.targetPosition = 0.20f - 0.05f * upgradePercent_shocks;

                r_wheel.suspensionSpring = spr_r;
                f_wheel.suspensionSpring = spr_f;

                // friction setting (default)
                curve_f = new WheelFrictionCurve();
                curve_f.extremumSlip = 0.4f;
                curve_f.extremumValue = 2000f;
                curve_f.asymptoteSlip = 2f;
                curve_f.asymptoteValue = 1000f;
                stiffness_f = 0.18f + (upgradePercent_tires * 0.08f); // min .18 : max .26
                curve_f.stiffness = stiffness_f;

                curve_r = new WheelFrictionCurve();
                curve_r.extremumSlip = 0.4f;
                curve_r.extremumValue = 2000f;
                curve_r.asymptoteSlip = 2f;
                curve_r.asymptoteValue = 1000f;
                stiffness_r = 0.14f + (upgradePercent_tires * 0.04f); // min .14 // max .18
                curve_r.stiffness = stiffness_r;

                airSteerMultiplyer = 1.65f;
                groundTilt = 0f;

                // Apply adjustments to wheels on the buggy
                f_wheel.forwardFriction = curve_f;
                r_wheel.forwardFriction = curve_r;

                impactBounceModifyer = 0.25f;
                break;

            // ERROR - something went wrong...
            default:
                // An unknown type only logs. The fields and colliders keep their previous values.
                Debug.Log("### ERROR: (MoonBuggy > setting properties on vehicle) vehicle type (ShopVehicleConfig.eType) unrecognized");
                break;
        }

        // Set once here. mainBuggyUpdate overwrites it every frame only while comXShift is
        // nonzero.
        rb.centerOfMass = comOffset;

        // apply/set positions of tires (local)
        go_mod_fl_wheel_localPos = go_mod_fl_wheel.transform.localPosition;
        // Rest positions must be read here, before any frame has offset the meshes, because later
        // frames add the suspension offset to these values.
        go_mod_fr_wheel_localPos = go_mod_fr_wheel.transform.localPosition;
        go_mod_rl_wheel_localPos = go_mod_rl_wheel.transform.localPosition;
        go_mod_rr_wheel_localPos = go_mod_rr_wheel.transform.localPosition;

        // Visual suspension starts fully extended at the tuned distance.
        wheelSuspensionDist_r = r_wheel.suspensionDistance;
        wheelSuspensionDist_f = f_wheel.suspensionDistance;
        //# # # # # # # # # # # # # # #

        resetBuggy();
    }

    /// <summary>
    /// hasExpired blocks accelerate, decellerate, boost, stunt tracking and ghost snapshots, and
    /// resetBuggy clears it. hasExploded stops repeat explosions and collision handling, and
    /// resetBuggy leaves it as it is.
    /// </summary>
    bool hasExpired = false;
    public bool hasExploded = false;

    /// <summary>
    /// Written by accelerate or decellerate during a frame, applied to the colliders in
    /// mainBuggyUpdate and then zeroed.
    /// </summary>
    protected float breakTorqueF = 0;
    protected float breakTorqueR = 0;

    /// <summary> Timer for out of fuel </summary>
    float outOfFuelTimer = 0;

    /// <summary>
    /// Frames without solid contact, and the whole seconds derived from them.
    /// </summary>
    float stunt_airTime;
    public float airTimeSeconds;
    /// <summary>
    /// Running sum of signed heading change while airborne. Every 0.9 of a full turn in one
    /// direction counts one flip and clears the sum.
    /// </summary>
    float flipDetectionRadianLast;
    float flipDetectionRadians;



    /// <summary>
    /// 0-to-1 upgrade factors from the shop, or from the GameEngine overrides.
    /// </summary>
    protected float upgradePercent_boost = 0;
    protected float upgradePercent_engine = 0;
    protected float upgradePercent_shocks = 0;
    protected float upgradePercent_tires = 0;

    /// <summary>
    /// Within this class, only upgradeActive_boostPlus is read, where it shortens the recharge
    /// delay and speeds up refill.
    /// </summary>
    public bool upgradeActive_boostPlus = false;
    public bool upgradeActive_coinDoubler = false;
    public bool upgradeActive_coinMagnet = false;
    public bool upgradeActive_headStart = false;
    public bool upgradeActive_driverReviver = false;

    public bool topDetached = false;


    /// <summary>
    /// Set on the first boost frame and not cleared by resetBuggy.
    /// </summary>
    public bool hasUsedBoost;

    /// <summary>
    /// Per-jump counts are cleared on landing. The totals keep growing across jumps.
    /// </summary>
    public float numFrontFlips;
    public float numBackflips;

    public float numTotalFrontFlips = 0;
    public float numTotalBackflips = 0;

    /// <summary>
    /// In seconds, since each step adds deltaP / 60.
    /// </summary>
    public float timeFrontWheelOffGround;
    public float timeRearWheelOffGround;

    /// <summary>
    /// Grows while the front wheel has been up for more than 0.5 s and the rear has touched within
    /// the last 40 steps. r_wheelieBuffer provides that 40-step grace.
    /// </summary>
    public float timeWheelie;
    float r_wheelieBuffer=0;

    // Damage sparks emitter overtime for visual effect
    float residualDamageSparks = 0;

    // ==================================================================================================
    // Cheats for testing & demo recorders
    bool indestructibleCheatEnabled = false;
    bool warpCheatEnabled = false;
    bool fuelCheatEnabled = false;
    // ==================================================================================================

    // =================================
    // Driving And physics properties...
    protected WheelFrictionCurve curve_f;
    /// <summary>
    /// Base curves per axle. modifyWheelFriction receives copies and only changes their stiffness.
    /// </summary>
    protected WheelFrictionCurve curve_r;

    /// <summary>
    /// Surface codes written by modifyWheelFriction: 0 road or default, 1 platform, 2
    /// superfriction, the same numbers as frictionSetting.
    /// </summary>
    protected int currentFriction_r = 0;
    protected int currentFriction_f = 0;

    /// <summary>
    /// At 1, the first meteor contact outside the 10-step strike buffer explodes the buggy.
    /// </summary>
    protected int meteorHP = 1;
    protected float breakTorqueBase = 20f;

    protected float accelMultiplyer_f = 1f; // amount of acceleration the buggy should apply (dampened)
    protected float accelMultiplyer_r = 1f; // amount of acceleration the buggy should apply (dampened)

    protected float breakTorqueMultiplyer_f = 1f; // amount of deceleration the buggy should apply (dampened)
    protected float breakTorqueMultiplyer_r = 1f; // amount of deceleration the buggy should apply (dampened)

    protected bool connected = true;

    /// <summary>
    /// Public bounce factor set per vehicle type in initBuggy.
    /// </summary>
    public float impactBounceModifyer = 1;


    // ===============================
    // Fuel
    float fuelCurrent = 100f;
    /// <summary>
    /// Fuel drains 0.015 per step while idle, plus 0.035 when accelerating or 0.025 when braking.
    /// </summary>
    float fuelMax = 100f;

    protected float forward_power = 1f;
    protected float reverse_power = 1f;
    protected float boostCurrent = 100f;
    protected float boostMax = 100f;

    /// <summary>
    /// boostVelVase sets the boost force scale, and boostDeplete is the boost drained per step, so
    /// lower is better.
    /// </summary>
    protected float boostVelVase = 12f;
    protected float boostDeplete = 1;

    protected float airSteerMultiplyer = 1;
    /// <summary>
    /// Sign applied to every tilt torque. Nothing in this class changes it from 1.
    /// </summary>
    float airSteerFlip = 1;

    /// <summary>
    /// Collision callbacks run outside Update, so they use the step from the most recent frame.
    /// </summary>
    protected float lastDeltaP = 1f;
    protected Vector3 comOffset = new Vector3(0, 0, 0);

    protected float accelTargetRPM = 300;
    protected float decelTargetRPM = 300;

    protected float groundTilt = 1;

    /// <summary> Point or location in game world where the buggy last respawned (change this with a call to something when the player rewinds the buggy)</summary>
    public Vector3 lastRevivalPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Lowered by radarCollision. The top detaches once it goes strictly below 0.
    /// </summary>
    protected float radarHitpoints = 100f;

    float warpTimer = 100;

    /// <summary>
    /// Base friction stiffness per axle, set by vehicle type and multiplied per surface in
    /// modifyWheelFriction.
    /// </summary>
    protected float stiffness_f = 0.01f;
    protected float stiffness_r = 0.01f;

    /// <summary>
    /// Multiplies the overdrive drive force in accelerate.
    /// </summary>
    protected float overdriveDampenBySurfaceFrictionType = 1;


    /// <summary>
    /// enginePitch chases enginePitchMod: 1 when accelerating, 0.66 when braking.
    /// </summary>
    float enginePitch = 1;
    float enginePitchMod = 1;

    /// <summary>
    /// Sound state flags, so the boost loop is started and stopped only on changes.
    /// </summary>
    bool engineSoundActive = false;
    bool breakSoundActive = false;
    bool boostSoundActive = false;

    float engineVol = 0;

    /// <summary>
    /// Names the friction codes that currentFriction_r and currentFriction_f hold.
    /// </summary>
    protected enum frictionSetting // :: relevant curve of friction for buggy
    {
        defaultTrack = 0,
        platform = 1,
        superfriction = 2
    }
    // =================================

    void Start()
    {
        // Seeds tpos before the first mainBuggyUpdate refreshes it.
        tpos = transform.position;
    }

    /// <summary>
    /// True when either wheel touches the ground. boost and the engine-pitch logic use it.
    /// </summary>
    public bool wheelsAreGrounded()
    {
        return (r_wheel.isGrounded || f_wheel.isGrounded);
    }

    /// <summary>
    /// Stricter than wheelsAreGrounded. It needs recent collision contact to have pushed
    /// solidContactTimer above 2, which drives air time, flips and the ghost-snapshot rate.
    /// </summary>
    public virtual bool hasSolidContact()
    {
        return solidContactTimer > 2;
    }


    /// <summary>
    /// Only x and y are copied, so the stored z keeps its previous value.
    /// </summary>
    public void setRevivalPoint(Vector3 rp)
    {
        lastRevivalPoint.x = rp.x;
        lastRevivalPoint.y = rp.y;
    }

    /// <summary>
    /// Editor-only marker: a red sphere at the position plus the rigidbody's centerOfMass.
    /// </summary>
    void OnDrawGizmos()
    {
        tpos = transform.position;

        Gizmos.color = Color.red;

        if (rb)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(tpos + rb.centerOfMass, 0.2f);
        }
    }


    /// <summary>Distance traveled this "ride"</summary>
    public float getDistAchieved()
    {
        return distAchieved;
    }

    /// <summary>
    /// resets the buggy to "active state" with full fuel and boost, i.e. gives player a chance to run again (can happen after expire) 
    /// </summary>
    public void resetBuggy()
    {
        // Zeroes motion, timers and distance and refills fuel and boost. Position, topDetached and
        // hasExploded are left unchanged.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        resetBuffer = 0;
        resetTimer = 0;

        solidContactBuffer = 0;
        solidContactTimer = 0;

        airSteerP = 0;

        hasExpired = false;
        distAchieved = 0;
        distAchievedAbsolute = 0;

        fuelCurrent = fuelMax;
        boostCurrent = boostMax;
    }


    void OnTriggerEnter(Collider other) // coin wheel collects coins
    {
        // Coins are recognised by object name. The wheel raycasts in mainBuggyUpdate check the
        // same four names and also call collectCoin.
        if (other.gameObject.name == "coin1" || other.gameObject.name == "coin5" || other.gameObject.name == "coin10" || other.gameObject.name == "lsaMedal")
        {
            CollectableCoin collid = other.gameObject.GetComponent<CollectableCoin>();
            GameEngine.instance.collectCoin(collid);
        }
    }

    public void removeDude() // deletes the dude in the cockpit -- used with replace & rewind sequences
    {
        // Only the spaceman already handed over to physics is destroyed. One still attached in
        // spaceman is left alone.
        if (rigidSpaceman != null)
        {
            Destroy(rigidSpaceman); // dude
            rigidSpaceman = null;
        }
    }

    public void destroyTop()
    {
        Destroy(go_detachableTop); // top
    }

    public void detachTop()
    {
        // Runs once per buggy, and never for an indestructible one.
        if (topDetached)
        {
            return;
        }

        if (indestructible)
        {
            return;
        }

        if (spaceman != null)
        {
            // Reparenting to GameEngine lets the spaceman fall on his own, with a capsule
            // collider, mass 50 and interpolation, instead of moving with the buggy.
            spaceman.transform.parent = GameEngine.instance.transform;
            spaceman.AddComponent<CapsuleCollider>();

            Rigidbody spaceman_rb = spaceman.AddComponent<Rigidbody>();
            spaceman_rb.mass = 50;

            spaceman_rb.constraints = RigidbodyConstraints.FreezeRotationZ;
            spaceman_rb.interpolation = RigidbodyInterpolation.Interpolate;

            spaceman.AddComponent<GE_BouncingThing>();

            rigidSpaceman = spaceman;
            spaceman = null;
        }

        GameEngine.instance.playSmallCrashSFX();

        // Two ghost snapshots are taken together here, as in explode.
        GameEngine.instance.snapshotGhostFrame();
        GameEngine.instance.snapshotGhostFrame();
        GameEngine.instance.shakeCamera(1);

        // Both flags are set before expireBuggy is called, so anything that runs from that call
        // already sees a finished buggy.
        topDetached = true;

        hasExpired = true;
        GameEngine.instance.expireBuggy();


        UiManager.game.setMessage(UiGameInterface.eMsgType.radarDestroyed);


        // The radar object is reparented before its Rigidbody is added, so it falls on its own
        // instead of following the buggy.
        go_detachableTop.transform.parent = GameEngine.instance.transform;

        Rigidbody rb_t = go_detachableTop.AddComponent<Rigidbody>();
        rb_t.mass = 30;
        // Forces z back to 0 so the loose radar stays in the play plane.
        go_detachableTop.transform.position = new Vector3(go_detachableTop.transform.position.x, go_detachableTop.transform.position.y, 0f);
        rb_t.constraints = RigidbodyConstraints.FreezeRotationZ;



        go_detachableTop.AddComponent<GE_BouncingThing>();

        // Apply new, bouncy
        foreach (Transform ch in transform)
        {
            // Only direct children of the buggy are visited, and only their BoxCollider and
            // SphereCollider are switched to superFriction.
            var sc = ch.gameObject.GetComponent<BoxCollider>();
            if (sc != null)
            {
                sc.material = GameEngine.instance.superFriction;
            }

            var sc2 = ch.gameObject.GetComponent<SphereCollider>();
            if (sc2 != null)
            {
                sc2.material = GameEngine.instance.superFriction;
            }
        }

        //--
        var sc_r = go_detachableTop.GetComponent<BoxCollider>();
        if (sc_r != null)
        {
            sc_r.material = GameEngine.instance.superFriction;
        }

        var sc2_r = go_detachableTop.GetComponent<SphereCollider>();
        if (sc2_r != null)
        {
            sc2_r.material = GameEngine.instance.superFriction;
        }
    }

    public void explode()
    {
        // tpos is refreshed before the guards, so the explosion spawns where the buggy is now.
        tpos = transform.position;

        if (indestructible)
        {
            return;
        }

        if (hasExploded)
        {
            return;
        }

        // If detachTop already ran, spaceman is null and this hand-over is skipped.
        if (spaceman != null)
        {
            spaceman.transform.parent = GameEngine.instance.transform;
            spaceman.AddComponent<CapsuleCollider>();

            Rigidbody spaceman_rb = spaceman.AddComponent<Rigidbody>();
            spaceman_rb.mass = 50;

            spaceman_rb.constraints = RigidbodyConstraints.FreezeRotationZ;
            spaceman_rb.interpolation = RigidbodyInterpolation.Interpolate;

            spaceman.AddComponent<GE_BouncingThing>();

            rigidSpaceman = spaceman;
            spaceman = null;
        }

        GameEngine.instance.playBigCrashSFX();

        // Explode the root vehicle
        GameEngine.instance.genExplosionAt(tpos.x, tpos.y, tpos.z);

        // Shakes twice as hard as detachTop does.
        GameEngine.instance.shakeCamera(2);

        // Flags are set before explodeBuggy, and they also make the collision callbacks ignore
        // further contacts.
        hasExpired = true;
        hasExploded = true;

        GameEngine.instance.snapshotGhostFrame();
        GameEngine.instance.snapshotGhostFrame();

        UiManager.game.setMessage(UiGameInterface.eMsgType.buggyDestroyed);

        GameEngine.instance.explodeBuggy();
    }

    void radarCollision(Collision collision, ContactPoint cp)
    {
        // Damage is scaled from the x and y parts of collision.impactForceSum, so vertical force
        // counts 100 times more than horizontal. For example, (0.5, 0.3) gives 0.05 + 3 = 3.05.
        if (topDetached || hasExploded)
        {
            return;
        }

        float dmg = 0; // damage effect 

        //
        dmg += Mathf.Abs(collision.impactForceSum.x) * 0.1f;
        dmg += Mathf.Abs(collision.impactForceSum.y) * 10f;

        // Shake the camera enough that the sensation of danger is present, but not too much
        float sc = dmg * 0.1f;
        // The shake is a tenth of the damage, clamped to 0.1–1, so 3.05 gives 0.305.
        if (sc < 0.1f)
        {
            sc = 0.1f;
        }

        if (sc > 1)
        {
            sc = 1;
        }

        GameEngine.instance.shakeCamera(sc);

        // Damage to the radar on top of the buggy
        dmg = dmg * 0.25f;
        // Radar damage is a quarter of that, but never below 2: 3.05 gives 0.76, which is raised
        // to 2.
        if (dmg < 2)
            dmg = 2;

        // A roof contact multiplies after the floor, so it always costs at least 20.
        if (cp.thisCollider.gameObject.name == "collider_roof" || cp.otherCollider.gameObject.name == "collider_roof")
        {
            dmg *= 10;
        }

        // From 100, five minimum roof hits leave exactly 0, which is not below 0, so a sixth hit
        // is needed to detach the top.
        radarHitpoints = radarHitpoints - dmg;

        // Lingering sparks are 25 per damage point, capped at 50, so a 20-damage hit gives 50.
        residualDamageSparks = dmg * 25;
        if (residualDamageSparks > 50)
        {
            residualDamageSparks = 50;
        }

        // This burst, capped at 150, lasts only until the next mainBuggyUpdate, which sets the
        // rate from residualDamageSparks.
        sparkBox.emissionRate = dmg * 25; // adjust sparks threashold
        if (sparkBox.emissionRate > 150)
        {
            sparkBox.emissionRate = 150; // and cap it
        }

        if (radarHitpoints < 0 && !topDetached)
        {
            // detachTop sets topDetached, so this branch fires once, and an extra explosion is
            // spawned at the spark emitter.
            detachTop();
            GameEngine.instance.genExplosionAt(sparkBox.transform.position.x, sparkBox.transform.position.y, sparkBox.transform.position.z);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (topDetached || hasExploded)
        {
            return;
        }

        // Summed absolute force components. Above 3.5, and at least 2 steps after the last
        // snapshot, a hard impact takes a ghost snapshot of its own.
        float impactForceSum = Mathf.Abs(collision.impactForceSum.x) + Mathf.Abs(collision.impactForceSum.y) + Mathf.Abs(collision.impactForceSum.z);

        if (impactForceSum > 3.5f && ghostFrameElapse > 2.0f && !hasExpired)
        {
            ghostFrameElapse = 0;
            GameEngine.instance.snapshotGhostFrame();
        }

        foreach (ContactPoint cp in collision.contacts)
        {
            // Touching a deathbox explodes the buggy immediately and stops scanning contacts.
            if (cp.thisCollider.gameObject.name == "deathbox" || cp.otherCollider.gameObject.name == "deathbox")
            {
                explode();
                break;
            }
            else if (cp.thisCollider.gameObject.name == "meteor_collider" || cp.otherCollider.gameObject.name == "meteor_collider")
            {
                // Meteor strikes are spaced at least 10 steps apart. Each one costs a meteorHP
                // point, and reaching 0 explodes the buggy.
                if (meteorStrikeBuffer <= 0)
                {
                    meteorStrikeBuffer = 10;

                    meteorHP--;
                    if (meteorHP <= 0) // depleted
                    {
                        explode();
                        break;
                    }
                }
            }

            if (cp.thisCollider == bcol_top || cp.otherCollider == bcol_top && !topDetached) // top container
            {
                // Radar contacts are routed to radarCollision. If that detaches the top, the
                // remaining contacts are skipped.
                radarCollision(collision, cp);
                if (topDetached)
                {
                    break;
                }
            }

            if (!topDetached)
            {
                // A rear wheel mesh contact counts as ground for wheelie timing, just like the
                // rear collider being grounded.
                if (cp.thisCollider.gameObject.name == "modwheel_r" || cp.otherCollider.gameObject.name == "modwheel_r") // rear tire
                {
                    timeRearWheelOffGround = 0;
                    r_wheelieBuffer = 40;
                }
            }

            // Every processed contact point feeds the solid-contact timer. See solidContactTimer
            // for the per-contact sum.
            solidContactBuffer = 4;
            solidContactTimer += lastDeltaP;

            if (solidContactTimer > 4)
                solidContactTimer = 4;
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (topDetached || hasExploded)
        {
            return;
        }

        foreach (ContactPoint cp in collision.contacts)
        {
            // Same handling as OnCollisionEnter, except that this callback takes no ghost snapshot
            // and does not check for meteors.
            if (cp.thisCollider != null && cp.otherCollider != null)
            {
                if (cp.thisCollider.gameObject.name == "deathbox" || cp.otherCollider.gameObject.name == "deathbox")
                {
                    explode();
                    return;
                }
            }

            if (cp.thisCollider == bcol_top || cp.otherCollider == bcol_top && !topDetached) // top container
            {
                radarCollision(collision, cp);
                if (topDetached)
                {
                    break;
                }
            }

            if (!topDetached)
            {
                if (cp.thisCollider.gameObject.name == "modwheel_r" || cp.otherCollider.gameObject.name == "modwheel_r") // rear tire
                {
                    timeRearWheelOffGround = 0;
                    r_wheelieBuffer = 40;
                }
            }

            solidContactBuffer = 4;
            solidContactTimer += lastDeltaP;

            if (solidContactTimer > 4)
                solidContactTimer = 4;
        }
    }


    // ACCELARATE
    // =============================

    protected virtual void accelerate(float deltaP, bool alsoTilt)
    {
        // Called per frame for throttle with tilt, and by boost without tilt. It subtracts motor
        // torque from both wheels, adds rear overdrive, burns fuel, brakes when rolling left, and
        // applies tilt torque. It does nothing once the buggy has expired or is out of fuel.
        if (hasExpired)
        {
            return;
        }

        // Throttle moves the velocity vehicle's centre of mass to +comXShift. mainBuggyUpdate
        // applies it on the next frame.
        if (comXShift < 0)
            comXShift = -comXShift;

        if (fuelCurrent <= 0)
        {
            return;
        }

        // rear wheel power calc
        float rearWheelPower = Mathf.Abs(r_wheel.rpm / accelTargetRPM);

        // front wheel power calc
        float frontWheelPower = Mathf.Abs(f_wheel.rpm / accelTargetRPM);


        // Power factor = 1 − clamp(|rpm| / accelTargetRPM). With a target of 350, a rear rpm of
        // -175 gives 0.5, and the factor reaches 0 at the target.
        if (rearWheelPower < 0) rearWheelPower = 0;
        if (rearWheelPower > 1) rearWheelPower = 1;

        if (frontWheelPower < 0) frontWheelPower = 0;
        if (frontWheelPower > 1) frontWheelPower = 1;

        rearWheelPower = 1 - rearWheelPower;
        frontWheelPower = 1 - frontWheelPower;

        // Torque builds up across frames rather than being set, and MathLib.deltaDecay pulls it
        // back at the end of mainBuggyUpdate. Rover, engine 0, factor 0.5, deltaP 1: rear
        // subtracts mass × 25 × 0.2 × 0.5 = 2.5 × mass.
        r_wheel.motorTorque -= r_wheel.mass * forward_power * accelMultiplyer_r * deltaP * rearWheelPower;
        f_wheel.motorTorque -= f_wheel.mass * forward_power * accelMultiplyer_f * deltaP * frontWheelPower;

        // REAR WHEEL ACCELERATE -------------- //
        // --
        bool slipEnaged_r = (r_wheel.rpm > -100);
        // Rear overdrive: while grounded with rpm above -100, the same RPM fall-off is multiplied
        // by antiSlipOverdrive_r. After 20 steps that multiplier is 5, so this push is five times
        // the base rear torque.
        if (slipEnaged_r && r_wheel.isGrounded) // boost traction
        {
            if (antiSlipOverdrive_r < 10)
            {
                antiSlipOverdrive_r_buffer = 25;
                antiSlipOverdrive_r = antiSlipOverdrive_r + (deltaP * 0.25f);
            }

            float rearRPM = Mathf.Abs(r_wheel.rpm) / accelTargetRPM;

            rearRPM = 1 - rearRPM;
            if (rearRPM < 0) rearRPM = 0;
            if (rearRPM > 1) rearRPM = 1;

            // Like nitro boost
            var driveForce = r_wheel.mass * forward_power * accelMultiplyer_r * deltaP * rearRPM * antiSlipOverdrive_r;

            driveForce = driveForce * overdriveDampenBySurfaceFrictionType;

            r_wheel.motorTorque -= driveForce;
        }
        else
        {
            // After the condition fails, the 25-step buffer must run out before the overdrive
            // starts to decay.
            antiSlipOverdrive_r_buffer -= deltaP;
            if (antiSlipOverdrive_r_buffer < 0)
                antiSlipOverdrive_r = MathLib.deltaDecay(antiSlipOverdrive_r, 0.8f, deltaP);
        }

        // FRONT WHEEL ACCELERATE ------------ //
        bool slipEnaged_f = (f_wheel.rpm > -100);
        if (slipEnaged_f && f_wheel.isGrounded) // boost traction
        {
            if (antiSlipOverdrive_f < 10)
            {
                antiSlipOverdrive_f = antiSlipOverdrive_f + (deltaP * 0.1f);
            }

            antiSlipOverdrive_f = 0;
            float frontRPM = Mathf.Abs(f_wheel.rpm) / accelTargetRPM;

            frontRPM = 1 - frontRPM;
            if (frontRPM < 0) frontRPM = 0;
            if (frontRPM > 1) frontRPM = 1;

            // Like nitro boost
            var driveForce = f_wheel.mass * forward_power * accelMultiplyer_f * deltaP * frontRPM * antiSlipOverdrive_f;

            driveForce = driveForce * overdriveDampenBySurfaceFrictionType;

            f_wheel.motorTorque -= driveForce;
        }
        else
        {
            antiSlipOverdrive_f = MathLib.deltaDecay(antiSlipOverdrive_f, 0.9f, deltaP);
        }

        // Throttle costs 0.035 per step on top of the 0.015 idle drain. At 60 fps, 100 fuel lasts
        // 2000 frames, about 33 s, under constant throttle.
        fuelCurrent -= 0.035f * deltaP;


        // Throttle while rolling left faster than 2 units per second also brakes both wheels for
        // this frame.
        if (r_wheel.isGrounded || f_wheel.isGrounded)
        {
            if (rb.velocity.x < -2)
            {
                breakTorqueF = breakTorqueBase * f_wheel.mass * breakTorqueMultiplyer_f * deltaP;
                breakTorqueR = breakTorqueBase * r_wheel.mass * breakTorqueMultiplyer_r * deltaP;
            }

            airSteerP = 0.35f;

            exhaustParticleP += 0.05f * deltaP;
            if (exhaustParticleP > 1)
                exhaustParticleP = 1;


            if (alsoTilt)
            {
                // Grounded tilt is multiplied by groundTilt, which is 0 for every configured
                // vehicle type.
                rb.AddTorque(new Vector3(0, 0, 15000 * airSteerP * airSteerFlip * deltaP * airSteerMultiplyer * groundTilt));
            }
        }
        else
        {
            if (alsoTilt)
            {
                // In the air, the first torque opposes spin in proportion to angular z times total
                // angular speed. The second adds tilt, and the reverse-tilt setting flips only
                // that second sign.
                if (!UiManager.game.GetControlsReverseTilt())
                {
                    rb.AddTorque(new Vector3(0, 0, -rb.angularVelocity.z * rb.angularVelocity.magnitude * rb.mass * 0.75f * deltaP));
                    rb.AddTorque(new Vector3(0, 0, 15000 * airSteerP * airSteerFlip * deltaP * airSteerMultiplyer));
                }
                else
                {
                    rb.AddTorque(new Vector3(0, 0, -rb.angularVelocity.z * rb.angularVelocity.magnitude * rb.mass * 0.75f * deltaP));
                    rb.AddTorque(new Vector3(0, 0, -15000 * airSteerP * airSteerFlip * deltaP * airSteerMultiplyer));
                }
            }
        }
    }


    // DECCELARATE
    // =================================================
    protected virtual void decellerate(float deltaP)
    {
        // Mirror of accelerate for the brake control. It adds reverse motor torque, brakes when
        // moving right, tilts the other way, and spends less fuel per step.
        if (hasExpired)
        {
            return;
        }

        // Braking moves the velocity vehicle's centre of mass to −comXShift.
        if (comXShift > 0)
            comXShift = -comXShift;

        if (fuelCurrent <= 0)
        {
            return;
        }

        // 0.025 per step, less than throttle's 0.035.
        fuelCurrent -= 0.025f * deltaP;

        // rear wheel power calc
        float rearWheelPower = Mathf.Abs(r_wheel.rpm / 200f);

        // front wheel power calc
        float frontWheelPower = Mathf.Abs(f_wheel.rpm / 200f);


        // Here the fall-off uses a fixed 200 rpm instead of accelTargetRPM: rpm 100 gives 1 − 0.5
        // = 0.5.
        if (rearWheelPower < 0) rearWheelPower = 0;
        if (rearWheelPower > 1) rearWheelPower = 1;

        if (frontWheelPower < 0) frontWheelPower = 0;
        if (frontWheelPower > 1) frontWheelPower = 1;

        rearWheelPower = 1 - rearWheelPower;
        frontWheelPower = 1 - frontWheelPower;

        // Reverse torque is scaled by the brake multipliers, so the velocity vehicle reverses
        // mostly through its rear wheel (2 versus 0.3).
        r_wheel.motorTorque += r_wheel.mass * reverse_power * breakTorqueMultiplyer_r * deltaP * rearWheelPower;
        f_wheel.motorTorque += f_wheel.mass * reverse_power * breakTorqueMultiplyer_f * deltaP * frontWheelPower;

        if (r_wheel.isGrounded || f_wheel.isGrounded)
        {
            airSteerP = 0.40f;

            // Moving right faster than 0.5 units per second while braking applies brake torque for
            // this frame.
            if (rb.velocity.x > 0.5)
            {
                breakTorqueF = breakTorqueBase * f_wheel.mass * breakTorqueMultiplyer_f;
                breakTorqueR = breakTorqueBase * r_wheel.mass * breakTorqueMultiplyer_r;
            }

            // Grounded nose tilt runs opposite to accelerate's and uses 13000 instead of 15000,
            // and is scaled by groundTilt.
            rb.AddTorque(new Vector3(0, 0, -13000 * airSteerP * airSteerFlip * deltaP * airSteerMultiplyer * groundTilt));
        }
        else
        {
            // Airborne tilt uses the same damping term as accelerate, with the tilt sign reversed.
            if (!UiManager.game.GetControlsReverseTilt())
            {
                rb.AddTorque(new Vector3(0, 0, -rb.angularVelocity.z * rb.angularVelocity.magnitude * rb.mass * 0.75f * deltaP));
                rb.AddTorque(new Vector3(0, 0, -15000 * airSteerP * airSteerFlip * deltaP * airSteerMultiplyer));
            }
            else
            {
                rb.AddTorque(new Vector3(0, 0, -rb.angularVelocity.z * rb.angularVelocity.magnitude * rb.mass * 0.75f * deltaP));
                rb.AddTorque(new Vector3(0, 0, 15000 * airSteerP * airSteerFlip * deltaP * airSteerMultiplyer));
            }
        }
    }

    // ================== BOOST
    protected virtual void boost(float deltaP)
    {
        // Boost pushes the body along its heading, draining boostCurrent. It does nothing when
        // empty or expired.
        if (boostCurrent > 0 && !hasExpired)
        {
            // Boosting on the ground without throttle also drives the wheels through accelerate,
            // without tilt, so its brake torque applies on the next frame.
            if (wheelsAreGrounded() && !accelerateActive)
            {
                accelerate(deltaP, false);
            }

            // The emitter rate eases 20% of the way toward 50 per call, and mainBuggyUpdate decays
            // it by 10% per frame.
            boostEmitter.emissionRate += (50 - boostEmitter.emissionRate) * 0.2f;

            hasUsedBoost = true;

            trtime += 0.05f * deltaP;

            if (trtime > 1.5f)
                trtime = 1.5f;

            trailRenderer.time += 0.033f * deltaP;

            if (trailRenderer.time > 1)
                trailRenderer.time = 1;

            exhaustParticleP += 0.25f * deltaP;
            if (exhaustParticleP > 2)
                exhaustParticleP = 2;

            // Rover at boost 0: 38 × 0.5 = 19.
            float useVelocity = boostVelVase * 0.5f;

            // dP is the angle between the velocity direction and the heading, as a fraction of
            // 180°. Below 0.5 it is squared, otherwise it is multiplied by 1.5: 45° gives 0.0625
            // and 90° gives 0.75.
            float diffA = MathLib.getShortestAngleDiff(MathLib.getRadians(0, 0, rb.velocity.x, rb.velocity.y), MathLib.degreesToRadians(transform.rotation.eulerAngles.z));
            float dP = Mathf.Abs(diffA) / MathLib.R180;
            if (dP > 1)
                dP = 1;
            if (dP < 0)
                dP = 0;

            if (dP < 0.5f)
            {
                dP *= dP;
            }
            else
            {
                dP *= 1.5f;
            }

            // vP is 1 minus the clamped ratio of MathLib.getDistance_nosquare of the velocity to
            // useVelocity squared, so it is largest when the buggy is slow.
            float vP = MathLib.getDistance_nosquare(0, 0, rb.velocity.x, rb.velocity.y) / (useVelocity * useVelocity);
            if (vP > 1)
                vP = 1;
            if (vP < 0) vP = 0;

            vP = 1 - vP;

            // The push strength is the larger of dP and vP, floored at 0. Fast and aligned gives
            // little push, while slow or off-heading gives more.
            float pClamp = 0;

            if (dP > pClamp)
                pClamp = dP;
            if (vP > pClamp)
                pClamp = vP;

            // Force = useVelocity × pClamp × mass × deltaP along the body's z angle. Rover with
            // pClamp 0.2: 19 × 0.2 = 3.8 × mass per step.
            Vector2 boostVector = MathLib.radiansToVector(MathLib.degreesToRadians(transform.rotation.eulerAngles.z), useVelocity * pClamp * rb.mass * deltaP);
            rb.AddForce(new Vector3(boostVector.x, boostVector.y, 0));

            boostRechargeDelay = 120f;
            if (upgradeActive_boostPlus)
            {
                boostRechargeDelay = 75;
            }

            // Rover at boost 0 drains 1 per step, so a full 100 lasts 100 steps, about 1.7 s. At
            // full upgrade the drain is 0.75, giving 133 steps.
            boostCurrent -= deltaP * boostDeplete;

            if (boostCurrent < 0)
                boostCurrent = 0;
        }
    }

    public void refuel()
    {
        // Also clears the out-of-fuel countdown and the reset timer, so a refuel stops a pending
        // expiry.
        fuelCurrent = fuelMax;
        outOfFuelTimer = 0;

        resetTimer = 0;

        GameEngine.instance.playRefuelSFX();
    }


    // === TREADS
    protected void modifyWheelFriction(WheelCollider wc, Collider otherCollider, WheelFrictionCurve curve, float baseStiffness)
    {
        // The surface is identified by comparing dynamicFriction values with GameEngine's
        // reference materials, so any material sharing a value is treated alike. The checks are
        // separate ifs, so a later match overrides an earlier one. curve is a struct copy, so
        // curve_f and curve_r keep their base stiffness.
        if (otherCollider.material.dynamicFriction == GameEngine.instance.phys_platform.dynamicFriction)
        {
            // Platform stiffness multiplier: 1.5 with tyres at 0, falling to 1.25 at full tyres.
            curve.stiffness = baseStiffness * (1.5f - (upgradePercent_tires * 0.25f));
            wc.forwardFriction = curve;

            if (wc == r_wheel)
                currentFriction_r = 1;
            if (wc == f_wheel)
                currentFriction_f = 1;
        }

        if (otherCollider.material.dynamicFriction == GameEngine.instance.moonRoad.dynamicFriction)
        {
            curve.stiffness = baseStiffness * 1f;
            wc.forwardFriction = curve;

            if (wc == r_wheel)
                currentFriction_r = 0;
            if (wc == f_wheel)
                currentFriction_f = 0;
        }

        if (otherCollider.material.dynamicFriction == GameEngine.instance.superFriction.dynamicFriction)
        {
            // Superfriction stiffness multiplier: 2 with tyres at 0, falling to 1.5 at full, so
            // upgraded tyres gain less from grippy surfaces.
            curve.stiffness = baseStiffness * (2f - (upgradePercent_tires * 0.5f));
            wc.forwardFriction = curve;

            if (wc == r_wheel)
                currentFriction_r = 2;
            if (wc == f_wheel)
                currentFriction_f = 2;
        }

        // Default -- use dirt track
        if (otherCollider.material == null)
        {
            curve.stiffness = baseStiffness * 1f;
            wc.forwardFriction = curve;

            if (wc == r_wheel)
                currentFriction_r = 0;
            if (wc == f_wheel)
                currentFriction_f = 0;
        }
    }



    // #######################################
    //  MAIN UPDATE
    // #######################################
    protected void mainBuggyUpdate(float deltaP)
    {
        // Per-frame core, called from Update with deltaP, where 1 equals one 60 fps frame.
        // Bookkeeping runs first: wheel air time, stunts, distance, fuel, ghost snapshots, boost
        // recharge and timers. If connected, it then does wheel visuals, AI pilot, cheats,
        // controls, brakes, boost, torque decay and effects. Controls must run before brakes are
        // applied, because accelerate and decellerate write this frame's brake torque.
        if (comXShift != 0)
            rb.centerOfMass = comOffset + new Vector3(comXShift, 0, 0);

        tpos = transform.position;

        // Air time per wheel in seconds. Grounding is taken from the WheelCollider state.
        if (f_wheel.isGrounded)
        {
            timeFrontWheelOffGround = 0;
        }
        else
        {
            timeFrontWheelOffGround += deltaP / 60f;
        }
        // Rear grounding also refills the 40-step wheelie grace.
        if (r_wheel.isGrounded)
        {
            timeRearWheelOffGround = 0;
            r_wheelieBuffer = 40;
        }
        else
        {
            timeRearWheelOffGround += deltaP / 60f;
            r_wheelieBuffer -= deltaP;
        }

        // A wheelie needs the front wheel up for more than 0.5 s while the rear touched within 40
        // steps. Otherwise the timer restarts from 0.
        if (timeFrontWheelOffGround > 0.5f && r_wheelieBuffer > 0)
        {
            timeWheelie += deltaP / 60f;
        }
        else
        {
            timeWheelie = 0;
        }



        // ==========================================
        // Stunts and Tricks
        if (!hasSolidContact() && (!hasExpired))
        {
            // 150 airborne frames give floor(2.5) = 2, the first value that shows the air-time
            // readout.
            stunt_airTime += deltaP; // frames
            airTimeSeconds = Mathf.Floor(stunt_airTime / 60f); // frames to seconds

            // Landing does not call stopAirTime. With airTimeActive still set, the first airborne
            // frame of the next jump, still under 2 s, clears the readout.
            if (airTimeSeconds >= 2)
            {
                UiManager.game.setAirTime(airTimeSeconds);
                airTimeActive = true;
            }
            else if (airTimeActive)
            {
                UiManager.game.stopAirTime();
                airTimeActive = false;
            }

            // Accumulates the signed frame-to-frame heading change. Past 0.9 of a full turn, a
            // positive sum counts a backflip and a negative sum a front flip, then the sum
            // restarts, so a 720° spin scores two.
            flipDetectionRadians += MathLib.getShortestAngleDiff(MathLib.degreesToRadians(transform.rotation.eulerAngles.z), flipDetectionRadianLast);

            if (flipDetectionRadians > MathLib.R360 * .9f)
            {
                numBackflips++;
                numTotalBackflips++;
                Debug.Log("BACKFLIP -- numBackflips: " + numBackflips);
                UiManager.game.setBackFlip((int)numBackflips);
                flipDetectionRadians = 0;
            }

            if (flipDetectionRadians < -MathLib.R360 * 0.9f)
            {
                numFrontFlips++;
                numTotalFrontFlips++;

                UiManager.game.setFlip((int)numFrontFlips);
                flipDetectionRadians = 0;
            }

            flipDetectionRadianLast = MathLib.degreesToRadians(transform.rotation.eulerAngles.z);
        }
        else
        {
            // Touching down clears the per-jump counters. The totals persist.
            stunt_airTime = 0f;
            numFrontFlips = 0;
            numBackflips = 0;
            flipDetectionRadians = 0;
        }
        // ==========================================

        // INVINCIBLE CHEAT for TESTING PURPOSES!
        if (indestructible)
        {
            // Indestructible buggies never run dry.
            fuelCurrent = fuelMax;
            boostCurrent = boostMax;
        }

        // distAchieved only rises. It is recomputed with distConvert from x + 4.25 −
        // distanceStartingPoint when that offset is larger than the stored value, and it never
        // goes below 0.
        if (tpos.x - distanceStartingPoint + 4.25f > distAchieved)
        {
            distAchieved = GameEngine.instance.distConvert(tpos.x + 4.25f - distanceStartingPoint);
        }

        if (distAchieved < 0)
        {
            distAchieved = 0;
        }

        UiManager.game.SetDistance(distAchieved);

        // Same high-water logic without the starting-point offset.
        if ((tpos.x + 4.25f) > distAchievedAbsolute)
        {
            distAchievedAbsolute = GameEngine.instance.distConvert(tpos.x + 4.25f);
        }

        if (distAchievedAbsolute < 0)
        {
            distAchievedAbsolute = 0;
        }

        UiManager.game.SetDistanceAbsolute(distAchievedAbsolute);

        UiManager.game.SetFuel(fuelCurrent / fuelMax);
        // Idle drain alone empties 100 fuel in about 6667 steps, roughly 111 s at 60 fps.
        fuelCurrent -= 0.015f * deltaP; // idle loss of fuel

        ghostFrameElapse += deltaP;


        // Snapshot spacing is 2 steps while solidContactTimer is at least 2, and 10 steps
        // otherwise. Expired buggies take none.
        float requiredGhostFrameElapse = 2.0f;
        if (solidContactTimer < 2.0f)
        {
            requiredGhostFrameElapse = 10;
        }
        if (ghostFrameElapse >= requiredGhostFrameElapse && !hasExpired)
        {
            ghostFrameElapse = 0;
            GameEngine.instance.snapshotGhostFrame();
        }

        // Out of fuel, the message appears once when the timer is still 0. Expiry comes after 120
        // steps if both velocity components are under 1, or after 240 steps regardless.
        if (fuelCurrent <= 0)
        {
            fuelCurrent = 0;

            if (outOfFuelTimer == 0)
            {
                UiManager.game.setMessage(UiGameInterface.eMsgType.outOfFuel); // msg for player
            }

            if (Mathf.Abs(rb.velocity.x) < 1 && Mathf.Abs(rb.velocity.y) < 1 && outOfFuelTimer > 120f || outOfFuelTimer > 240f) // holding pattern before expire, car is out of fuel
            {
                GameEngine.instance.expireBuggy();
            }

            outOfFuelTimer += deltaP;
        }
        else
        {
            outOfFuelTimer = 0;
        }

        UiManager.game.SetBoost(boostCurrent / boostMax);

        // reload boost when not firing
        if (boostRechargeDelay < 0)
        {
            // After the delay, boost refills by 0.05 per step, or 0.075 with boostPlus. Empty to
            // full takes 2000 steps (about 33 s), or 1333 steps (about 22 s) with boostPlus.
            boostCurrent += 0.05f * deltaP;
            if (upgradeActive_boostPlus)
            {
                boostCurrent += 0.025f * deltaP;
            }

            if (boostCurrent > boostMax)
                boostCurrent = boostMax;
        }
        // Counts down every frame. boost resets it on each frame it fires.
        boostRechargeDelay -= deltaP;

        // Four steps after the last contact, the solid-contact timer starts falling by 1 per step
        // and stops near -1.
        solidContactBuffer -= deltaP;
        if (solidContactBuffer < 0 && solidContactTimer > -1)
            solidContactTimer -= deltaP;

        resetBuffer -= deltaP;
        if (resetBuffer < 0 && resetTimer > -1)
            resetTimer -= deltaP;
        if (resetBuffer > 0)
        {
            resetTimer += deltaP;
            if (resetTimer > 120 && !indestructible)
                explode();
        }

        // Everything after this touches the wheel objects, which are known to be present only when
        // connected is true.
        if (!connected) // stop update if buggy pieces are not correctly connected
        {
            return;
        }

        // Rear wheel model position is filtered by a raycast in world space
        Vector3 localYPOS_r = Vector3.down;
        Vector3 rayDirection_r;
        rayDirection_r = r_wheel.transform.TransformDirection(Vector3.down);
        RaycastHit hit_r;

        // A ray is cast down the wheel's local down axis, with a length of radius + suspension +
        // 1. Radius 0.5 with a hit at 0.7 gives an offset of 0.2, floored at 0.01 and used only if
        // shorter than full travel.
        if (Physics.Raycast(r_wheel.transform.position + r_wheel.center, rayDirection_r, out hit_r, r_wheel.radius + r_wheel.suspensionDistance + 1f))
        {
            bool filterHit = true;

            // Hits on objects named "wheel" and on coins are not used as ground, and coins hit
            // this way are collected. A filtered hit keeps last frame's offset.
            if (hit_r.collider.gameObject.name == "wheel") // prevent self hits
            {
                filterHit = false;
            }

            if (hit_r.collider.gameObject.name == "coin1" || hit_r.collider.gameObject.name == "coin5" || hit_r.collider.gameObject.name == "coin10" || hit_r.collider.gameObject.name == "lsaMedal")
            {
                CollectableCoin collid = hit_r.collider.gameObject.GetComponent<CollectableCoin>();
                GameEngine.instance.collectCoin(collid);
                filterHit = false;
            }

            if (filterHit == true)
            {
                float dist = hit_r.distance - r_wheel.radius;
                if (dist < 0.01f)
                    dist = 0.01f;

                if (dist < r_wheel.suspensionDistance)
                    wheelSuspensionDist_r = dist;
            }
        }
        else
        {
            // With no hit, the offset eases 10% of the remaining gap per step back to full
            // suspension travel.
            wheelSuspensionDist_r += (r_wheel.suspensionDistance - wheelSuspensionDist_r) * (0.1f * deltaP);
        }

        // Both rear meshes share one offset, applied along the parent's local down from the stored
        // rest positions.
        go_mod_rl_wheel.transform.localPosition = go_mod_rl_wheel_localPos + (localYPOS_r * wheelSuspensionDist_r);
        go_mod_rr_wheel.transform.localPosition = go_mod_rr_wheel_localPos + (localYPOS_r * wheelSuspensionDist_r);

        // Front wheel ~~~
        Vector3 localYPOS_f = Vector3.down;
        Vector3 rayDirection_f;
        rayDirection_f = f_wheel.transform.TransformDirection(Vector3.down);
        RaycastHit hit_f;

        if (Physics.Raycast(f_wheel.transform.position + f_wheel.center, rayDirection_f, out hit_f, f_wheel.radius + f_wheel.suspensionDistance + 1f))
        {
            bool filterHit = true;

            if (hit_f.collider.gameObject.name == "wheel") // prevent self hits
            {
                filterHit = false;
            }

            if (hit_f.collider.gameObject.name == "coin1" || hit_f.collider.gameObject.name == "coin5" || hit_f.collider.gameObject.name == "coin10" || hit_f.collider.gameObject.name == "lsaMedal")
            {
                CollectableCoin collid = hit_f.collider.gameObject.GetComponent<CollectableCoin>();
                GameEngine.instance.collectCoin(collid);
                filterHit = false;
            }

            if (filterHit == true)
            {
                float dist = hit_f.distance - f_wheel.radius;
                if (dist < 0.01f)
                    dist = 0.01f;
                if (dist < f_wheel.suspensionDistance)
                    wheelSuspensionDist_f = dist;
            }
        }
        else
        {
            wheelSuspensionDist_f += (f_wheel.suspensionDistance - wheelSuspensionDist_f) * (0.1f * deltaP);
        }

        go_mod_fl_wheel.transform.localPosition = go_mod_fl_wheel_localPos + (localYPOS_f * wheelSuspensionDist_f);
        go_mod_fr_wheel.transform.localPosition = go_mod_fr_wheel_localPos + (localYPOS_f * wheelSuspensionDist_f);
        //-------------------------------------//


        airSteerP += 0.085f * deltaP;
        if (airSteerP > 0.75f)
            airSteerP = 0.75f;

        // The demo pilot rewrites all three control flags every frame. boostIntermittant % 40 > 20
        // gives alternating 20-frame boost windows while the heading is within 0.8 × R45 of R45 +
        // R22.
        if (aiPilotEnabled) // title/ openscene demo ~
        {
            accelerateActive = false;
            breakActive = false;
            boostActive = false;
            boostIntermittant += 1f;
            float radians = MathLib.degreesToRadians(transform.eulerAngles.z);
            float toStraight = MathLib.getShortestAngleDiff(0, radians);

            if (r_wheel.isGrounded || f_wheel.isGrounded)
            {
                accelerateActive = true;

                float toRamp = MathLib.getShortestAngleDiff(radians, MathLib.R45 + MathLib.R22);
                if (Mathf.Abs(toRamp) < MathLib.R45 * 0.8f && (boostIntermittant % 40 > 20))
                {
                    boostActive = true;
                }
            }

            // When airborne, or sunk more than 0.5 below the terrain height, the pilot steers. If
            // sunk, it aims for 0.9 × R90 and boosts when within R45 of that. If only airborne, it
            // levels toward 0 using break or accelerate as tilt.
            if (!r_wheel.isGrounded && !f_wheel.isGrounded || (tpos.y + 0.5f) < GameEngine.instance.getWorldHeightAtX(tpos.x))
            {
                float goal = 0f;
                if ((tpos.y + 0.5f) < GameEngine.instance.getWorldHeightAtX(tpos.x))
                {
                    accelerateActive = false;
                    goal = MathLib.R90 * 0.9f;
                    float toRot = MathLib.getShortestAngleDiff(radians, goal);
                    if (Mathf.Abs(MathLib.getShortestAngleDiff(radians, goal)) < MathLib.R45)
                    {
                        boostActive = true;
                    }

                    if (toRot > 0)
                    {
                        breakActive = true;
                    }
                    else
                    {
                        accelerateActive = true;
                    }
                }
                else
                {
                    if (toStraight < 0)
                    {
                        breakActive = true;
                    }
                    else
                    {
                        accelerateActive = true;
                    }
                }
            }
        }

        // ## Touch polling only active when a testing cheat is enabled
        // //# //# //# //# //# //# //# //# //#
        if (indestructibleCheatEnabled)
        {
            // Touch counts nest: seven touches also exceed 5 and 4, so they fire every enabled
            // cheat at once. Indestructibility set here is not reverted in this class.
            if (Input.touchCount > 6) // 7 touches
            {
                GameEngine.instance.indestructibleBuggy = true;
                indestructible = true;
            }
        }

        if (warpCheatEnabled)
        {
            if (Input.touchCount > 5) // 6 touches
            {
                // debug_travelToNextZone runs on every frame with six or more touches. warpTimer
                // only cycles and does not gate the warp.
                warpTimer -= 1;
                if (warpTimer < 0)
                {
                    warpTimer = 100;
                }

                GameEngine.instance.debug_travelToNextZone();
            }
        }

        if (fuelCheatEnabled)
        {
            if (Input.touchCount > 4) // 5 touches
            {
                // Adds 1 fuel and 1 boost per frame with five or more touches, clamped to the
                // maximum.
                fuelCurrent += 1;
                if (fuelCurrent > fuelMax)
                    fuelCurrent = fuelMax;

                boostCurrent += 1;
                if (boostCurrent > boostMax)
                    boostCurrent = boostMax;
            }
        }

        // //# //# //# //# //# //# //# //# //#

        if (Input.GetKey(KeyCode.Q)) // DRIVE MODE -- BOT PILOT
        {
            // Q has to be held for more than 100 frames in total.
            aiPilotStep += 1;
            if (aiPilotStep > 100) // THEN
            {
                aiPilotEnabled = true;
            }
        }

        if (Input.GetKey(KeyCode.W)) // DRIVE MODE -- END 
        {
            // Holding W turns the pilot off on that frame.
            aiPilotEnabled = false;
        }

        //-- BEGIN INPUT -- CONTROLS
        engineSoundActive = false;

        // MAIN CONTROLS
        if (accelerateActive)
        {
            // Throttle and brake can both run in the same frame. Brake runs last, so its 0.66
            // pitch wins.
            accelerate(deltaP, true);
            enginePitchMod = 1f;
            engineSoundActive = true;
        }
        else
        {
            // dampen paritcles
            exhaustParticleP = MathLib.deltaDecay(exhaustParticleP, 0.96f, deltaP);
        }
        if (breakActive)
        {
            decellerate(deltaP);
            enginePitchMod = 0.66f;
            engineSoundActive = true;
        }

        // Airborne, the pitch climbs 0.01 per frame, not scaled by deltaP, up to 1.8 × the mod.
        // Grounded, it eases 25% per frame toward the mod.
        if (!wheelsAreGrounded())
        {
            enginePitch += 0.01f;
            if (enginePitch > 1.8f * enginePitchMod) enginePitch = 1.8f * enginePitchMod;
        }
        else
        {
            enginePitch += (enginePitchMod - enginePitch) * 0.25f;
        }
        // Volume ramps 0.1 per frame, so a full fade in or out takes 10 frames.
        if (engineSoundActive)
        {
            engineVol += 0.1f;
            if (engineVol > 1) engineVol = 1;
        }
        else
        {
            engineVol -= 0.1f;
            if (engineVol < 0) engineVol = 0;
        }

        // When the counter reaches 10 it is reset to 0 before the even check, so volume is sent on
        // counts 0, 2, 4, 6 and 8: five of every ten frames.
        pitchToggler += 1;
        if (pitchToggler == 10)
        {
            GameEngine.instance.setEnginePitch(enginePitch);
            pitchToggler = 0;
        }
        if ((pitchToggler % 2) == 0) // set the volume every other frame
        {
            GameEngine.instance.setEngineVol(engineVol);
        }

        // BREAK ENGAGED? [apply]
        f_wheel.brakeTorque = breakTorqueF;
        r_wheel.brakeTorque = breakTorqueR;
        // Zeroed right after being applied, so brake torque lasts exactly one frame. A frame
        // without a brake request writes 0 to both colliders.
        breakTorqueR = 0;
        breakTorqueF = 0; // remove the brake force at the end of the frame

        // BOOST || NITRO ENGAGED?
        if (boostActive)
        {
            // boost runs after the brakes were written, so brake torque set by its internal
            // accelerate call takes effect on the next frame.
            boost(deltaP);
            if (!boostSoundActive)
            {
                // The loop sound starts once per continuous boost press and stops on the first
                // frame without boost.
                GameEngine.instance.startBoostLoop();
                boostSoundActive = true;
            }
            GameEngine.instance.setBoostVolume(deltaP);
        }
        else
        {
            if (boostSoundActive)
            {
                GameEngine.instance.stopBoostLoop();
                boostSoundActive = false;
            }
        }

        // MOTOR POWER & dampeners engaged
        f_wheel.motorTorque = MathLib.deltaDecay(f_wheel.motorTorque, 0.92f, deltaP);
        // Applied every frame, input or not, so released throttle torque bleeds away.
        r_wheel.motorTorque = MathLib.deltaDecay(r_wheel.motorTorque, 0.92f, deltaP);

        trtime = MathLib.deltaDecay(trtime, 0.9f, deltaP);
        // The trail is never narrower than 0.1. Its time shrinks by 0.01 per step but not below
        // 0.2.
        trailRenderer.endWidth = trtime + 0.1f;
        if (trailRenderer.time > 0.2f)
        {
            trailRenderer.time -= 0.01f * deltaP;
        }


        // Repaint wheel 
        f_rotationValue += f_wheel.rpm * 6 * Time.deltaTime;
        // rpm × 6 is degrees per second. This uses Time.deltaTime rather than deltaP, so the spin
        // follows the scaled clock.
        r_rotationValue += r_wheel.rpm * 6 * Time.deltaTime;


        // Apply rotation to the wheel mesh
        go_mod_rl_wheel.transform.rotation = Quaternion.Euler(0, 0, r_rotationValue);
        go_mod_rr_wheel.transform.rotation = Quaternion.Euler(0, 0, r_rotationValue);

        // World rotation is assigned with only a z angle, so the meshes spin on their own angle,
        // ignoring the body's tilt.
        go_mod_fl_wheel.transform.rotation = Quaternion.Euler(0, 0, f_rotationValue);
        go_mod_fr_wheel.transform.rotation = Quaternion.Euler(0, 0, f_rotationValue);


        // Wheel friction and slip particles
        wheelParticles.emissionRate = 0;
        // Emission is cleared and then set only while the rear wheel slips by more than 0.5. Each
        // grounded wheel's friction is re-evaluated from its current ground hit.
        WheelHit hit;

        if (r_wheel.GetGroundHit(out hit))
        {
            modifyWheelFriction(r_wheel, hit.collider, curve_r, stiffness_r);

            if (Mathf.Abs(hit.forwardSlip) > 0.5f)
            {
                float maxEmission = 100;

                // Emission = forwardSlip × 100, clamped to ±100 and used as a magnitude: a slip of
                // 0.8 gives 80.
                float adjustEmission = hit.forwardSlip * maxEmission; // diff 0 ~ 100
                if (adjustEmission > maxEmission)
                    adjustEmission = maxEmission;
                if (adjustEmission < -maxEmission)
                    adjustEmission = -maxEmission;

                wheelParticles.emissionRate = Mathf.Abs(adjustEmission);

                wheelParticles.startSpeed = UnityEngine.Random.Range(0.01f, 0.02f + (adjustEmission * 0.02f));
                wheelParticles.startSize = UnityEngine.Random.Range(0.2f, 1.0f);
            }
        }
        if (f_wheel.GetGroundHit(out hit))
        {
            modifyWheelFriction(f_wheel, hit.collider, curve_f, stiffness_f);
        }

        // //# //# //# //# // //# //# //# //# //# // 
        // effects, emitters
        if (topDetached)
        {
            // A detached top sparks at a constant 100. Otherwise residual sparks fall 0.2 per
            // step, so 50 takes 250 steps to fade.
            sparkBox.emissionRate = 100;
        }
        else
        {
            residualDamageSparks -= 0.2f * deltaP;

            if (residualDamageSparks < 0)
            {
                // effect fading
                residualDamageSparks = 0;
            }

            sparkBox.emissionRate = residualDamageSparks;

            if (sparkBox.emissionRate < 1)
            {
                // stopper
                sparkBox.emissionRate = 0;
            }
        }

        // Boost emitter
        boostEmitter.emissionRate = boostEmitter.emissionRate * 0.9f;
        // Rates below 0.2 snap to 0 so the 10% decay ends.
        if (boostEmitter.emissionRate < 0.2f)
        {
            boostEmitter.emissionRate = 0;
        }

        // Counts down the 10-step gap between meteor strikes.
        if (meteorStrikeBuffer > 0)
            meteorStrikeBuffer -= deltaP;

        // Camera lead target, 0.1 above the buggy.
        camLead.transform.position = new Vector3(tpos.x, tpos.y + 0.1f, tpos.z);
    }


    void Update()
    {
        // While paused nothing advances, including the contact and reset timers.
        if (Time.timeScale == 0) // paused
        {
            return;
        }

        // deltaP = unscaled frame time × 60 × timeScale, so 1 is one 60 fps frame. At 30 fps it is
        // 2, and at 60 fps with timeScale 0.5 it is 0.5.
        float deltaP = Time.unscaledDeltaTime / (1f / 60f);
        deltaP *= Time.timeScale;
        // Saved for collision callbacks, which have no step of their own.
        lastDeltaP = deltaP;

        mainBuggyUpdate(deltaP);

        // Handle buggy going off end of world
        if (tpos.x < -12)
        {
            // Uses tpos from this frame's mainBuggyUpdate. Dropping below x = -12 explodes the
            // buggy unless it is indestructible or already exploded.
            explode();
        }
    }
}
