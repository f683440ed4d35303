/*
 * Simulates a radio-controlled helicopter on a Rigidbody. Start registers the component in Context
 * and fixes the body's inertia and centre of mass. Each FixedUpdate reads the four channels from
 * the Controller held in Context and estimates local velocity from the position change. It then
 * tilts a main rotor direction and a tail rotor direction from cyclic and rudder input, turns them
 * into lift along the body's up axis and torques about its axes, and spins the rotor meshes.
 * OnCollisionEnter may set crashFlag when a main rotor collider is hit.
 */
using System;
     
public class HeliController : UnityEngine.MonoBehaviour
{

  private Context ctx;
  private Controller ctl;
  private UnityEngine.GameObject heliObj;
  private UnityEngine.Rigidbody heliBody;
  private UnityEngine.Vector3 heliPos;
     
  private UnityEngine.Vector3 vForce;
  private UnityEngine.Vector3 fForce;
  private UnityEngine.Vector3 hForce;
  private UnityEngine.Vector3 rForce;

  private UnityEngine.Transform transMainRot1;
  private UnityEngine.Transform transMainRot2;
  private UnityEngine.Transform transTailRot1;
  
  /// <summary>
  /// Tuning values read every physics step: the Coef values scale responses, the Spd values cap the
  /// speeds used for lift bonuses, flybarTiltAngle limits main disc tilt in degrees, and a nonzero
  /// fixedPithFlag switches to the fixed-pitch thrust formula.
  /// </summary>
  public float cyclicCoef = 1;
  public float tailCoef = 6;
  public float thrustCoef = 2;
  public float pitchCoefAudio = 1;
  public float pitchCoefThrust = 2.1f;
  public float pitchThrustSpd = 10.0f;
  public float cyclicMix = 0.2f;
  public float transLiftCoef = 2.2f;
  public float transLiftSpeed = 5.0f;
  public float flybarTiltAngle = 30;
  public float fixedPithFlag = 0;
  public float coningCoef = 1;

  /// <summary>
  /// Set to 1 by OnCollisionEnter; nothing in this class resets it.
  /// </summary>
  public int crashFlag = 0;

  private float mix;
  private float speed;
  private float transLift;
  private float thrust;
  private float rot;

  private float pitchThrust = 1.0f;
  private float pTemp2 = 1.0f;

  /// <summary>
  /// Previous position for the velocity estimate; it starts at the origin, so the first step's
  /// estimate is the whole start position divided by the step.
  /// </summary>
  private UnityEngine.Vector3 oldPos = new UnityEngine.Vector3();

  private UnityEngine.Vector3 speedVect = new UnityEngine.Vector3();

  private UnityEngine.Vector3 movedUp = new UnityEngine.Vector3(0, -1, 0);
  private UnityEngine.Vector3 mainDir = new UnityEngine.Vector3(0, 1, 0);
  private UnityEngine.Vector3 tailDir = new UnityEngine.Vector3(1, 0, 0);
  private UnityEngine.Vector3 mainDirParam = new UnityEngine.Vector3(0, 1, 0);
  private UnityEngine.Vector3 tailDirParam = new UnityEngine.Vector3(1, 0, 0);
  private UnityEngine.Vector3 speedVectHor = new UnityEngine.Vector3(0, 0, 0);
     
  void Start() {
    ctx = Context.getContext();
    ctx.hctl = this;
    ctl = ctx.ctl; 
           
    heliObj = gameObject;
    heliBody = heliObj.GetComponent<UnityEngine.Rigidbody>();
    
    transMainRot1 = transform.Find("body/Rotor1A/Rotor1B");
    transMainRot2 = transform.Find("body/Rotor2A/Rotor2B");
    transTailRot1 = transform.Find("body/Rotor3A/Rotor3B");

    heliPos = heliObj.transform.localPosition;
         
    // A fixed small inertia tensor and a centred mass replace the values the physics engine
    // derives from the colliders, so the torques below act alike whatever the model's shape.
    heliBody.inertiaTensor = new UnityEngine.Vector3 (0.05f, 0.05f, 0.05f);
    heliBody.inertiaTensorRotation = UnityEngine.Quaternion.identity;
    heliBody.centerOfMass = new UnityEngine.Vector3 (0, 0, 0);

    // Both rotor directions begin aligned with the body's local up and x axes, stored in world
    // space.
    mainDir = heliObj.transform.TransformDirection(mainDirParam);
    tailDir = heliObj.transform.TransformDirection(tailDirParam);
  }

    
  void FixedUpdate() {
    // ctl is re-read each step, so a Controller that registers after Start is picked up.
    ctl = ctx.ctl;
    if (ctx == null) {
      return;
    }
    if (heliObj == null) {
      return;
    }
    if (ctl == null) {
      return;
    }
    heliPos = heliObj.transform.localPosition;

    // recover speed vector
    float dt = 0.01f;  
    // Finite difference of previous minus current position over a fixed 0.01 step rather than
    // Time.deltaTime; the result is then turned into the body's local frame.
    speedVect.x = (oldPos.x - heliPos.x) / dt;
    speedVect.y = (oldPos.y - heliPos.y) / dt;
    speedVect.z = (oldPos.z - heliPos.z) / dt;
    oldPos.x = heliPos.x;
    oldPos.y = heliPos.y;
    oldPos.z = heliPos.z;
    speedVect = heliObj.transform.InverseTransformDirection(speedVect);
    speed = speedVect.magnitude;
    speedVectHor = speedVect;
    speedVectHor.y = 0;
    // Translational lift: horizontal local speed is capped at transLiftSpeed and mapped onto
    // 0..transLiftCoef; with defaults, a speed of 2.5 gives 2.5 / 5 * 2.2 = 1.1.
    transLift = speedVectHor.magnitude;
    if (transLift > transLiftSpeed) {
      transLift = transLiftSpeed;
    }
    transLift = transLift / transLiftSpeed * transLiftCoef;

    // Local vertical speed is clamped to ±pitchThrustSpd, then scaled to ±pitchCoefThrust; with
    // defaults, 5 gives 0.5 * 2.1 = 1.05.
    pitchThrust = speedVect.y;
    if (pitchThrust > 0 && pitchThrust > pitchThrustSpd) {
      pitchThrust = pitchThrustSpd;
    }
    if (pitchThrust < 0 && pitchThrust < -pitchThrustSpd) {
      pitchThrust = -pitchThrustSpd;
    }
    pitchThrust = pitchThrust / pitchThrustSpd;
    pitchThrust = pitchThrust * pitchCoefThrust;

    // coning
    UnityEngine.Vector3 f0 = heliObj.transform.InverseTransformDirection(
                            UnityEngine.Vector3.up);
    // World up seen from the body: both terms are zero when the body is level and grow with bank
    // and pitch, feeding the torques below.
    float c1 = -f0.x * 1 * coningCoef;
    float c2 = f0.z * 1 * coningCoef;

    // main rotor direction changing
    UnityEngine.Vector3 temp1 = heliObj.transform.InverseTransformDirection(
                                mainDir);
    // Each step pulls the disc's local x and z back toward zero by 10 * deltaTime of their size
    // and pushes them with elevator (x) and aileron (z) input; because mainDir is stored in world
    // space, body rotation also shifts this local tilt.
    temp1.x = temp1.x * 1 - temp1.x * 10.0f * UnityEngine.Time.deltaTime
    + ctl.getAxis(2) * 3 * cyclicCoef * UnityEngine.Time.deltaTime;
    temp1.z = temp1.z * 1 - temp1.z * 10.0f * UnityEngine.Time.deltaTime
    - ctl.getAxis(1) * 3 * cyclicCoef * UnityEngine.Time.deltaTime;
    temp1.Normalize();
    float angle = UnityEngine.Vector3.Angle(temp1, mainDirParam);
    // Beyond flybarTiltAngle the vector is blended back toward local up by (angle - limit) /
    // angle; e.g. 40 degrees with the default limit of 30 blends a quarter of the way.
    if (angle > flybarTiltAngle) {
      temp1 = UnityEngine.Vector3.Lerp(temp1, mainDirParam,
                                       (angle - flybarTiltAngle) / angle);
    }
    // n1 and n2 keep the limited tilt for the head torques below.
    float n1 = temp1.x;
    float n2 = temp1.z;
    mainDir = heliObj.transform.TransformDirection(temp1);

    // tail rotor direction changing
    temp1 = heliObj.transform.InverseTransformDirection(tailDir);
    // Same scheme for the tail rotor, with a 6 * deltaTime pull-back and rudder input on z.
    temp1.z = temp1.z * 1 - temp1.z * 6.0f * UnityEngine.Time.deltaTime
    - ctl.getAxis(4) * 6 * UnityEngine.Time.deltaTime;
    temp1.Normalize();
    // n3 is read before the 20-degree limit, so the yaw torque uses the unlimited tilt.
    float n3 = temp1.z;
    angle = UnityEngine.Vector3.Angle(temp1, tailDirParam);
    if (angle > 20) {
      temp1 = UnityEngine.Vector3.Lerp(temp1, tailDirParam, (angle - 20) / angle);
    }
    tailDir = heliObj.transform.TransformDirection(temp1);

    // main rotot mix vector
    UnityEngine.Vector3 movedUpLw = heliObj.transform.InverseTransformDirection(
                                    movedUp);
    // Cyclic mix: e.g. full aileron and full elevator give (1 + 1) * 0.2 = 0.4, raising the
    // throttle-thrust coefficient by 40%.
    mix = (System.Math.Abs(ctl.getAxis(1)) + System.Math.Abs(ctl.getAxis(2))) * cyclicMix;

    float k = 1;
    // Collective pitch: throttle in -1..1 can give negative thrust, and transLift adds in the
    // thrust's own direction; e.g. throttle 0.5 with no mix, at rest, gives 9.81 * 0.5 * 2 = 9.81.
    if (fixedPithFlag == 0) {
      thrust = 9.81f * ctl.getAxis(3) * (thrustCoef + thrustCoef * mix);
      thrust += 9.81f * pitchThrust;
      thrust += System.Math.Sign(thrust) * 9.81f * transLift;
      heliObj.audio.pitch = 1 + ctl.getAxis(3) * thrustCoef * 0.1f * pitchCoefAudio;
    } else { 
      // Fixed pitch: with flag 1, throttle -1..1 maps onto k in 0..1, k below 0.1 is zeroed, and
      // every thrust term then scales by k.
      k = (ctl.getAxis(3) + 1.0f * fixedPithFlag) / 2.0f;
      if (k < 0.1f) {
        k = 0;
      }
      thrust = 9.81f * k * (thrustCoef + thrustCoef * mix);
      thrust += 9.81f * pitchThrust * k;
      thrust += System.Math.Sign(thrust) * 9.81f * transLift * k;
      heliObj.audio.pitch = 1 + ctl.getAxis(3) * thrustCoef * 0.1f * pitchCoefAudio;
    }

    // apply rotor forces
    vForce = new UnityEngine.Vector3(0, thrust, 0);
    heliBody.AddRelativeForce(vForce);

    // apply head speed forces
    hForce = new UnityEngine.Vector3(n2 * 20 + c2, 0, 0);
    // Disc tilt and coning become torques about local x (tilt weight 20) and local z (tilt weight
    // 10).
    heliBody.AddRelativeTorque(hForce);
    hForce = new UnityEngine.Vector3(0, 0, -n1 * 10.0f + c1);
    heliBody.AddRelativeTorque(hForce);

    // apply tail rotor forces
    rForce = new UnityEngine.Vector3(0, -n3 * tailCoef * 2, 0);
    // Yaw torque opposes the tail tilt, scaled by tailCoef.
    heliBody.AddRelativeTorque(rForce);

    // rotate rotors
    float rVelocity = 23.0776f * UnityEngine.Time.deltaTime;
    // In fixed-pitch mode the spin follows k: k = 0.5 gives 1.1 times the base rate.
    if (fixedPithFlag == 1) {
      rVelocity = rVelocity * (k + 0.1f) + rVelocity * 0.5f;
    }
    // transform.Find returns null when the named child path is missing, so each rotor spins only
    // if it was found; the two main rotors turn opposite ways.
    if (transMainRot1 != null) {
      transMainRot1.RotateAroundLocal(new UnityEngine.Vector3(0, 1, 0), -rVelocity);
    }
    if (transMainRot2 != null) {
      transMainRot2.RotateAroundLocal(new UnityEngine.Vector3(0, 1, 0), rVelocity);
    }
    if (transTailRot1 != null) {
      transTailRot1.RotateAroundLocal(new UnityEngine.Vector3(0, 1, 0), rVelocity);
    }
  }

  void OnCollisionEnter(UnityEngine.Collision collision) {
    // Only the first contact point is checked.
    UnityEngine.ContactPoint contact = collision.contacts[0];
    // A main rotor hit always sets the flag when crashTest is on; otherwise only a hit on the
    // collider named Floor does.
    if (contact.thisCollider.name.Equals("mainrotor") ||
        contact.thisCollider.name.Equals("mainrotor1")) {
      if (ctx.crashTest) {
        crashFlag = 1;
      }
      if (contact.otherCollider.name.Equals("Floor")) {
        crashFlag = 1;
      }
    }
  }

  /// <summary>
  /// Debug helper: logs each child transform depth-first, marking depth by appending an arrow to
  /// the prefix, and logs its MeshFilters.
  /// </summary>
  void printNodes(UnityEngine.Transform t, string s) {
    foreach (UnityEngine.Transform tt in t) {
      UnityEngine.Debug.Log(s + "Transform=" + tt.name + " object=" +
                               tt.gameObject.name);
      printMeshes(tt);
      printNodes(tt.transform, s + "------>");
    }
  }

  void printMeshes(UnityEngine.Transform t) {
    UnityEngine.Component[] cs1 = t.GetComponents(typeof(UnityEngine.MeshFilter));
    UnityEngine.MeshFilter[] cs = new UnityEngine.MeshFilter[cs1.Length];
    int i = 0;
    foreach (UnityEngine.Component c in cs1) {
          cs[i] = (UnityEngine.MeshFilter)c;
      UnityEngine.Debug.Log("transform=" + t.name + " mesh=" + c.name + " " + i);
      i++;
    }
  }

  void printComponents(UnityEngine.GameObject go) {
    // GetComponents on the Rigidbody searches its GameObject, so this logs that object's
    // MeshFilter components.
    UnityEngine.Component[] cs1 = go.rigidbody.GetComponents(typeof(UnityEngine.MeshFilter));
    UnityEngine.MeshFilter[] cs = new UnityEngine.MeshFilter[cs1.Length];
    int i = 0;
    foreach (UnityEngine.Component c in cs1) {
      UnityEngine.Debug.Log("object=" + go.name + " comp=" + c.name + " comp type=" +
                                c.GetType().ToString() + " " + i);
      i++;
    }
  }

}
