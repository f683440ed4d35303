/*
 * Tests of the main menu and the scenes it opens. Each test starts at the menu that HostTest loads
 * and clicks buttons by their text. It then checks the shown texts, the loaded level, the spawned
 * scenery and the values stored in the Context. The exit tests also check that exactly one page
 * was opened and that the program quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Theory]
    [InlineData("Field", 2)]
    [InlineData("Fly", 3)]
    [InlineData("Pilot level", 1)]
    [InlineData("Controls Help", 6)]
    [InlineData("Controller", 5)]
    public void MainMenuShowsItsControlsAndEachButtonOpensItsScene(string button, int level)
    {
        // The text order matters to later tests, which read the field at index 0, the pilot level
        // at 2 and the controller mode at 4.
        Assert.Equal(new[] { "Field: Osage Park", "Fly", "Pilot level: Beginner", "Controls Help", "Controller: Mode2", "Exit", "Blades Crash Test On" }, Texts);
        GameObject backdrop = Root("ModelObject");
        // The backdrop model is muted and lies within 10 degrees of where the camera faces.
        Assert.True(backdrop.audio.mute);
        Vector3 toBackdrop = backdrop.transform.position - Root("Main Camera").transform.position;
        Assert.True(Vector3.Angle(Facing(Root("Main Camera")), toBackdrop) < 10);

        // Each button opens its own level: Field gives 2, Fly 3, Pilot level 1, Controls Help 6
        // and Controller 5.
        Click(button);

        Assert.Equal(level, Engine.Level);
    }

    [Fact]
    public void PickedFieldIsShownAndPlaced()
    {
        Click("Field");
        // Picking a field returns to the menu and swaps the shown landscape from 1 to 2. Flying
        // then spawns the matching landscapeObject2.
        Click("Tangamanga");

        Assert.Equal(Context.LEVEL_MENU, Engine.Level);
        Assert.Equal("Field: Tangamanga", Texts[0]);
        Assert.NotNull(Root("landscape2(Clone)"));
        Assert.Null(Root("landscape1(Clone)"));
        Click("Fly");
        Assert.NotNull(Root("landscapeObject2(Clone)"));
    }

    [Fact]
    public void PickedPilotLevelIsShown()
    {
        Click("Pilot level");
        Click("Advanced");

        Assert.Equal("Pilot level: Advanced", Texts[2]);
        // The Advanced level is stored as model number 3.
        Assert.Equal(3, Ctx.curModel);
    }

    [Fact]
    public void PickedControllerModeIsStoredAndShown()
    {
        Click("Controller");
        Click("Controller: Mode1");

        Assert.Equal("Controller: Mode1", Texts[4]);
        Assert.Equal(1, Ctx.controlMode);
    }

    [Theory]
    [InlineData(1, "Aileron", "Left")]
    [InlineData(2, "Rudder", "Right")]
    [InlineData(2, "Rudder", "Go Back")]
    public void ControlsHelpShowsTheSticksOfTheModeAndReturns(int mode, string leftSideways, string button)
    {
        // The mode is set in the Context before the help scene opens, since the help text is drawn
        // for that mode. Mode 1 puts Aileron on the left stick's sideways axis, and mode 2 puts
        // Rudder there.
        Ctx.controlMode = mode;
        Click("Controls Help");

        Assert.EndsWith("Sideways - " + leftSideways, Texts[0]);
        Click(button);
        Assert.Equal(Context.LEVEL_MENU, Engine.Level);
    }

    [Fact]
    public void HelpDrawsItsTextureAndPlayOpensTheFlight()
    {
        // The help level is loaded directly. Two frames pass so that its controls are drawn; the
        // first control is the helpText1 texture.
        Engine.LoadLevel(Context.LEVEL_HELP);
        Frames(2);
        Assert.Equal("texture", Engine.Controls[0].Kind);
        Assert.Equal("helpText1", Engine.Controls[0].Text);

        Click("Play");

        Assert.Equal(Context.LEVEL_PLAY, Engine.Level);
    }

    [Fact]
    public void MenuExitOpensThePageAndQuits()
    {
        Click("Exit");

        Assert.Single(Engine.Opened);
        Assert.True(Engine.HasQuit);
    }

    [Theory]
    [InlineData("We recommend")]
    [InlineData("Exit")]
    public void ExitSceneFromTheFlightOpensThePageAndQuits(string button)
    {
        Click("Fly");
        // In the flight scene the second control is the one that opens the exit level.
        Click(Engine.Controls[1].Text);
        Assert.Equal(Context.LEVEL_EXIT, Engine.Level);

        Click(button);

        Assert.Single(Engine.Opened);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void CrashTestToggleFlipsAndReachesTheFlight()
    {
        // One click turns the crash-test toggle from On to Off. The off state is what reaches the
        // flight's Context.
        Click("Blades");
        Assert.Equal("toggle", Engine.Controls.Last().Kind);
        Assert.False(Engine.Controls.Last().On);
        Assert.StartsWith("Blades", Texts.Last());
        Assert.EndsWith("Off", Texts.Last());

        Click("Fly");

        Assert.False(Ctx.crashTest);
    }
}
