/*
 * Models a flybar that lags behind the body's rotation. Each updateV3 call adds the step's
 * rotation to a running total and moves the flybar's own angle toward that total plus swash input
 * at rate dt divided by delay. It then limits the gap to plus or minus tiltAngleMax. getXAngle and
 * getZAngle report the gap scaled to -1..1, and getNormal builds a vector from it.
 */
using UnityEngine;

public class PhysicsFlyBar
{
    float xAngle;
    float zAngle;
    float xSwashAngle;	
    float zSwashAngle;
    float dt;
    /// <summary>
    /// Held in radians; 0.5 is about 28.6 degrees. setMaxTiltAngleDeg converts through oneDeg.
    /// </summary>
    float tiltAngleMax = 0.5f;
    Vector3 rotSpd = new Vector3();
    Vector3 rotDistance = new Vector3();
    Vector3 fbRotSpd = new Vector3();
    Vector3 fbRotDistance = new Vector3();
    /// <summary>
    /// Pi divided by 180, which converts degrees to radians.
    /// </summary>
    float oneDeg = 0.017453292f;
    float delayCoef = 0.3f;
    Vector3 normVect = new Vector3();
    Vector3 v0 = new Vector3(0, 0, 0);

    public PhysicsFlyBar()
    {
        this.init();
    }

    public void init()
    {
        // Scaling by the zero vector multiplies each component by 0, which zeroes the vector in
        // place.
        this.rotSpd.Scale(this.v0);
        this.rotDistance.Scale(this.v0);
        this.fbRotSpd.Scale(this.v0);
        this.fbRotDistance.Scale(this.v0);
        this.xAngle = 0;
        this.zAngle = 0;
    }

    public void setDelay(float x)
    {
        this.delayCoef = x;
    }

    public Vector3 getNormal()
    {
        // X and z come from the lag angles, doubled, with y fixed at 0.5. For example, zAngle 0.1
        // gives x 0.2.
        this.normVect.x = this.zAngle * 2;
        this.normVect.y = 0.5f;
        this.normVect.z = (-this.xAngle) * 2;
        return this.normVect;
    }

    public void updateV3(float dt, Vector3 rotSpdForDeltaTime, float xSwashAngle1, float zSwashAngle1, float delay)
    {
        this.delayCoef = delay;
        this.xSwashAngle = -xSwashAngle1;
        this.zSwashAngle = -zSwashAngle1;
        this.rotSpd = rotSpdForDeltaTime;
        this.dt = dt;

        this.rotDistance += this.rotSpd;
        // First-order lag. With rotDistance.x 1, swash 0, fbRotDistance.x 0, dt 0.1 and delay 0.3,
        // the new value is 0.333.
        this.fbRotDistance.x = this.fbRotDistance.x + (((this.rotDistance.x + xSwashAngle1) - this.fbRotDistance.x) * dt / this.delayCoef);
        this.fbRotDistance.z = this.fbRotDistance.z + (((this.rotDistance.z + zSwashAngle1) - this.fbRotDistance.z) * dt / this.delayCoef);

        // Keeps the flybar within tiltAngleMax of the accumulated body rotation on each axis.
        if (this.fbRotDistance.x > (this.rotDistance.x + this.tiltAngleMax))
        {
            this.fbRotDistance.x = this.rotDistance.x + this.tiltAngleMax;
        }

        if (this.fbRotDistance.x < (this.rotDistance.x - this.tiltAngleMax))
        {
            this.fbRotDistance.x = this.rotDistance.x - this.tiltAngleMax;
        }

        if (this.fbRotDistance.z > (this.rotDistance.z + this.tiltAngleMax))
        {
            this.fbRotDistance.z = this.rotDistance.z + this.tiltAngleMax;
        }

        if (this.fbRotDistance.z < (this.rotDistance.z - this.tiltAngleMax))
        {
            this.fbRotDistance.z = this.rotDistance.z - this.tiltAngleMax;
        }

        this.xAngle = this.rotDistance.x - this.fbRotDistance.x;
        this.zAngle = this.rotDistance.z - this.fbRotDistance.z;

        if (this.xAngle > this.tiltAngleMax)
        {
            this.xAngle = this.tiltAngleMax;
        }

        if (this.xAngle < (-this.tiltAngleMax))
        {
            this.xAngle = -this.tiltAngleMax;
        }

        if (this.zAngle > this.tiltAngleMax)
        {
            this.zAngle = this.tiltAngleMax;
        }

        if (this.zAngle < (-this.tiltAngleMax))
        {
            this.zAngle = -this.tiltAngleMax;
        }
    }

    public void setMaxTiltAngleDeg(float f)
    {
        this.tiltAngleMax = f * this.oneDeg;
    }

    public float getMaxTiltAngleDeg()
    {
        return this.tiltAngleMax / this.oneDeg;
    }

    /// <summary>
    /// Normalized by the limit. An xAngle of 0.25 with a limit of 0.5 returns 0.5.
    /// </summary>
    public float getXAngle()
    {
        return this.xAngle / this.tiltAngleMax;
    }

    public float getZAngle()
    {
        return this.zAngle / this.tiltAngleMax;
    }
}
