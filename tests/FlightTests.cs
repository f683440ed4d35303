/*
 * Tests of the flight scene. Each test starts at the main menu that HostTest builds, then clicks
 * Fly. It drives the helicopter with touches on the on-screen sticks or with named input axes and
 * runs frames. It then checks the helicopter's transform and engine pitch, its shadow, the camera,
 * and which level is loaded. The touch positions depend on the stick centres in LeftX and StickY,
 * so they only hit the sticks while the scene places them there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : HostTest
{
    // Stick centres in pixels, origin at the bottom left, as the host's flight scene places them.
    private static readonly float LeftX = 0.21f * Screen.width, StickY = 0.31f * Screen.height;

    public FlightTests()
    {
        // This runs after the HostTest constructor has loaded the menu, so every test begins in
        // the freshly built flight scene.
        Click("Fly");
    }

    private static GameObject Heli => Ctx.hctl.gameObject;

    /// <summary>Two drags up on the left stick: the throttle stays where each leaves it, so -1 goes to 0, then to 1.</summary>
    private static void FullThrottle()
    {
        for (int i = 0; i < 2; i++)
        {
            Engine.SetTouch(1, LeftX, StickY + 100);
            Frames(2);
            Engine.Release(1);
            Frames(1);
        }
    }

    [Fact]
    public void SticksLiftTiltAndTurnTheHelicopter()
    {
        Click("Left");
        Assert.Equal(2, Engine.Controls.Count);

        FullThrottle();
        Frames(50);
        // The helicopter rests at y -1 (see the last test), so y above 0 means it climbed more
        // than one unit.
        Assert.True(Heli.transform.position.y > 0);
        Assert.True(Heli.audio.pitch > 1.1f);
        // A non-zero y in the rotor's local rotation shows that the rotor has turned.
        Assert.NotEqual(0, Heli.transform.Find("body/Rotor1A/Rotor1B").localRotation.y);

        Vector3 start = Heli.transform.position;
        Engine.SetAxis("Aileron", 1);
        Engine.SetAxis("Elevator", 1);
        Frames(20);
        // Full aileron and elevator tilt the body's up axis more than 10 degrees off world up
        // within 20 frames. Over 30 more frames, that tilt must carry the helicopter more than 0.5
        // units horizontally, with height left out of the measure.
        Assert.True(Vector3.Angle(Heli.transform.TransformDirection(Vector3.up), Vector3.up) > 10);
        Frames(30);
        Vector3 moved = Heli.transform.position - start;
        Assert.True(new Vector3(moved.x, 0, moved.z).magnitude > 0.5f);

        // Aileron and elevator are zeroed before the facing is sampled, so the rudder test starts
        // without the tilt input.
        Engine.SetAxis("Aileron", 0);
        Engine.SetAxis("Elevator", 0);
        Vector3 facing = Facing(Heli);
        Engine.SetAxis("Rudder", 1);
        Frames(20);
        Assert.True(Vector3.Angle(Facing(Heli), facing) > 20);
    }

    [Fact]
    public void ShadowStaysUnderTheHelicopterAndShrinksAsItClimbs()
    {
        GameObject shadow = Root("model1(Clone)Shadow");
        float grounded = shadow.transform.localScale.x;

        FullThrottle();
        Frames(100);

        // These are exact float comparisons: the shadow sits at exactly groundLevel and at exactly
        // the helicopter's x.
        Assert.Equal(Ctx.groundLevel, shadow.transform.position.y);
        Assert.Equal(Heli.transform.position.x, shadow.transform.position.x);
        Assert.True(shadow.transform.localScale.x < grounded);
    }

    [Fact]
    public void CameraFollowsTheHelicopter()
    {
        GameObject camera = Root("Main Camera");
        FullThrottle();
        Frames(100);

        Vector3 toHeli = Heli.transform.position - camera.transform.position;
        Assert.True(Vector3.Angle(Facing(camera), toHeli) < 1);
    }

    [Fact]
    public void RotorOnTheFloorCrashesAndTheFlightReloads()
    {
        // With full elevator and no throttle, the test expects a crash within 100 frames. After
        // it, the controller is gone, ModelObject is shown, and no root whose name ends in Shadow
        // is left.
        Engine.SetAxis("Elevator", 1);
        Frames(100);

        Assert.True(Ctx.hctl == null);
        Assert.NotNull(Root("ModelObject"));
        Assert.DoesNotContain(Engine.Roots, o => o.name.EndsWith("Shadow"));

        Engine.SetAxis("Elevator", 0);
        // After 150 more frames the play level has been loaded again: ModelObject is gone and the
        // new controller's crashFlag is 0.
        Frames(150);
        Assert.Equal(Context.LEVEL_PLAY, Engine.Level);
        Assert.Null(Root("ModelObject"));
        Assert.Equal(0, Ctx.hctl.crashFlag);
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void RotorOnAnotherColliderCrashesOnlyWithTheCrashTestOn(bool crashTest, bool crashes)
    {
        Ctx.crashTest = crashTest;
        GameObject ramp = new GameObject("Ramp");
        // The ramp's collider has no body above it, so the physics step treats it as a plane 0.2
        // above groundLevel. The helicopter meets this plane before the floor.
        ramp.transform.position = new Vector3(0, Ctx.groundLevel + 0.2f, 0);
        ramp.AddComponent<Collider>();
        // The controller and its transform are kept before the frames run, because a crash may
        // leave Ctx.hctl pointing elsewhere. heli == null is then the crash check.
        HeliController heli = Ctx.hctl;
        Transform body = heli.transform;

        Engine.SetAxis("Elevator", 1);
        Frames(100);

        // The helicopter ends upside down in both cases; only the crash depends on crashTest.
        Assert.True(body.TransformDirection(Vector3.up).y < 0);
        Assert.Equal(crashes, heli == null);
    }

    [Fact]
    public void MenuButtonReturnsToTheMainMenu()
    {
        Click("Menu");

        Assert.Equal(Context.LEVEL_MENU, Engine.Level);
    }

    [Fact]
    public void TouchOutsideBothStickZonesMovesNothing()
    {
        // The point (512, 700) lies outside both stick zones. After 50 frames, channel 3 must
        // still read -1, channel 1 must read 0, and the helicopter must still be at y -1 to two
        // decimals.
        Engine.SetTouch(1, 512, 700);
        Frames(50);

        Assert.Equal(-1, Ctx.ctl.getAxis(3));
        Assert.Equal(0, Ctx.ctl.getAxis(1));
        Assert.Equal(-1, Heli.transform.position.y, 2);
    }
}
