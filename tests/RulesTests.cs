/*
 * Rule-level tests for the parts under the flight scene: the Controller's channels and expo curve,
 * how the on-screen Joystick turns touches into channels, the helicopter's crash flag, shadow
 * scaling and the fly bar. Most classes start in the flight scene through HostTest and a Fly
 * click, then read Controller.ch or the Context directly. FlyBarRules alone builds its object
 * without the engine.
 */
using UnityEngine;
using Xunit;

public class ControllerRules : HostTest
{
    private readonly Controller ctl;

    public ControllerRules()
    {
        Click("Fly");
        // The controller is read from the Context only after Fly is clicked, once the flight scene
        // has created it.
        ctl = Ctx.ctl;
    }

    [Fact]
    public void ExpoCurveKeepsTheSignAndFallsBackOnNaN()
    {
        // A NaN first argument returns the second unchanged. The other cases show that a negative
        // value keeps its minus sign: -0.5 comes out as -0.397.
        Assert.Equal(-0.397f, Controller.calcExpo(-0.25f, -0.5f), 3);
        Assert.Equal(0.5f, Controller.calcExpo(0.5f, 0.25f), 3);
        Assert.Equal(System.Math.Pow(0.25, 0.05), Controller.calcExpo(2f, 0.25f), 3);
        Assert.Equal(-0.5f, Controller.calcExpo(float.NaN, -0.5f));
    }

    [Fact]
    public void ThrottleIsLinearAndOtherChannelsGoThroughTheExpo()
    {
        ctl.ctrlMode = 2;
        ctl.setAxis(3, 0.5f);
        ctl.setAxis(2, 0.5f);

        Assert.Equal(0.5f, ctl.getAxis(3));
        // Throttle channel 3 passes 0.5 straight through, while channel 2 turns the same 0.5 into
        // 0.397, the same value the expo test gets.
        Assert.Equal(0.397f, ctl.getAxis(2), 3);
    }

    [Fact]
    public void SetAxisClampsAndIgnoresChannelsOutOfRange()
    {
        ctl.ctrlMode = 2;
        // A value of 3 is clamped to 1. Channels 0 and 11 are out of range, so both writes are
        // dropped and both channels still read 0.
        ctl.setAxis(5, 3);
        ctl.setAxis(0, 0.5f);
        ctl.setAxis(11, 0.5f);

        Assert.Equal(1, ctl.getRawAxis(5));
        Assert.Equal(0, Controller.ch[0]);
        Assert.Equal(0, ctl.getRawAxis(11));
    }

    [Theory]
    [InlineData(2, 1, "Aileron")]
    [InlineData(1, 4, "Aileron")]
    public void ModeThreeSumsAxesAndSticksAndModeOneSwapsAileronAndRudder(int layout, int channel, string axis)
    {
        Ctx.controlMode = layout;
        ctl.setAxis(1, 0.25f);
        // The sum traced here is 0.25 from setAxis, plus 0.5 from the named axis, plus 0.125 from
        // its second axis, giving 0.875. Layout 2 puts Aileron on channel 1, and layout 1 puts it
        // on channel 4.
        Engine.SetAxis(axis, 0.5f);
        Engine.SetAxis(axis + "1", 0.125f);

        Assert.Equal(0.875f, ctl.getRawAxis(channel));
    }
}

public class JoystickRules : HostTest
{
    private static readonly float RightX = 0.79f * Screen.width, StickY = 0.31f * Screen.height;

    public JoystickRules()
    {
        Click("Fly");
    }

    [Fact]
    public void FingerOffsetIsClampedToOneStickTravel()
    {
        // Going by the asserts, 50 pixels down gives -0.5, so a full deflection is 100 pixels. The
        // 150 pixels to the right are held at 1.
        Engine.SetTouch(2, RightX + 150, StickY - 50);
        Frames(1);

        Assert.Equal(1, Controller.ch[1], 3);
        Assert.Equal(-0.5f, Controller.ch[2], 2);
    }

    [Fact]
    public void DeadZoneZeroesSmallOffsetsAndNormalizeRescalesTheRest()
    {
        Joystick stick = GameObject.Find("RightStick").GetComponent<Joystick>();
        stick.deadZone = new Vector2(0.2f, 0.2f);
        stick.normalize = true;

        // With a 0.2 dead zone and normalize on, 60 pixels (0.6) becomes (0.6 - 0.2) / 0.8 = 0.5.
        // The 10 pixels up (0.1) falls inside the zone and gives 0.
        Engine.SetTouch(2, RightX + 60, StickY + 10);
        Frames(1);

        Assert.Equal(0.5f, Controller.ch[1], 2);
        Assert.Equal(0, Controller.ch[2]);
    }

    [Fact]
    public void ReleaseCentresTheRightStickAndLeavesTheThrottle()
    {
        Joystick throttle = GameObject.Find("LeftStick").GetComponent<Joystick>();
        throttle.deadZone = new Vector2(0.2f, 0.2f);
        throttle.normalize = true;

        // The left touch sits 50 pixels above centre, which is 0.5 of travel. After the dead zone
        // that becomes (0.5 - 0.2) / 0.8 = 0.375, and channel 3 keeps this magnitude after
        // release.
        Engine.SetTouch(1, 0.21f * Screen.width, StickY + 50);
        Engine.SetTouch(2, RightX + 100, StickY);
        Frames(2);
        Engine.Release(1);
        Engine.Release(2);
        Frames(3);

        Assert.Equal(0, Controller.ch[1]);
        Assert.Equal(-0.375f, Controller.ch[3], 3);
    }
}

public class HeliAndShadowRules : HostTest
{
    /// <summary>
    /// A one-point collision between two new objects with the given names, so the controller's
    /// crash rule sees only those names.
    /// </summary>
    private static Collision Contact(string mine, string other) => new Collision
    {
        contacts = new[] { new ContactPoint { thisCollider = Collider(mine), otherCollider = Collider(other) } }
    };

    private static Collider Collider(string name) => new GameObject(name).AddComponent<Collider>();

    [Theory]
    [InlineData("mainrotor", "Tree", true, 1)]
    [InlineData("mainrotor", "Tree", false, 0)]
    [InlineData("mainrotor1", "Floor", false, 1)]
    [InlineData("skids", "Floor", true, 0)]
    public void CrashFlagFollowsTheRotorTheFloorAndTheCrashTest(string mine, string other, bool crashTest, int flag)
    {
        Click("Fly");
        Ctx.crashTest = crashTest;
        HeliController heli = Ctx.hctl;

        // OnCollisionEnter is not public, so it is called by reflection with no physics step. A
        // rotor on a Tree crashes only with crashTest on, mainrotor1 on the Floor crashes even
        // with it off, and skids on the Floor do not crash.
        typeof(HeliController).GetMethod("OnCollisionEnter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(heli, new object[] { Contact(mine, other) });

        Assert.Equal(flag, heli.crashFlag);
    }

    [Theory]
    [InlineData(-5, 0.15f)]
    [InlineData(4, 0.09f)]
    [InlineData(30, 0.015f)]
    public void ShadowScaleFallsWithAltitudeBetweenItsBounds(float altitude, float scale)
    {
        GameObject probe = new GameObject("probe");
        probe.AddComponent<Shadow>();
        // The first frame lets the Shadow create its probeShadow root; the second frame scales it
        // for the new altitude. Altitudes -5, 4 and 30 give 0.15, 0.09 and 0.015.
        Frames(1);
        probe.transform.position = new Vector3(0, altitude, 0);
        Frames(1);

        Assert.Equal(scale, Root("probeShadow").transform.localScale.x, 4);
    }
}

public class FlyBarRules
{
    [Fact]
    public void FlyBarLagsTowardTheBodyAngle()
    {
        PhysicsFlyBar flyBar = new PhysicsFlyBar();
        flyBar.updateV3(0.02f, new Vector3(0.1f, 0, 0), 0, 0, 0.3f);

        // Traced: 0.1 - 0.1 * 0.02 / 0.3 = 0.09333, and divided by 0.5 that gives 0.18667.
        Assert.Equal((0.1f - 0.1f * 0.02f / 0.3f) / 0.5f, flyBar.getXAngle(), 4);
        Assert.Equal(0, flyBar.getZAngle());
    }

    [Fact]
    public void FlyBarTiltIsLimited()
    {
        PhysicsFlyBar flyBar = new PhysicsFlyBar();
        // An input of -2 on z is limited to -1, and that same -1 shows up as the x of the normal.
        flyBar.updateV3(0.02f, new Vector3(0, 0, -2), 0, 0, 0.3f);

        Assert.Equal(-1, flyBar.getZAngle(), 4);
        Assert.Equal(-1, flyBar.getNormal().x, 4);
    }
}
