/// <summary>
///  t-rex450 params
/// </summary>
public class ParamsTRex450
{
    /// <summary>
    /// Tuning values kept as public fields with defaults. flybarCoef has no initializer, so it
    /// starts at 0.
    /// </summary>
    public float flybarCoef;
    public float cyclicCoef = 1;
    public float cyclicCoefX = 10;
    public float cyclicCoefZ = 10;
    public float tailCoef = 6;
    public float thrustCoef = 2;
    public float pitchCoefAudio = 1;
    public float pitchCoefThrust = 2.1f;
    public float pitchThrustSpd = 10;
    public float cyclicMix = 0.2f;
    public float transLiftCoef = 2.2f;
    public float transLiftSpeed = 5;
    public float flybarTiltAngle = 30;
}
