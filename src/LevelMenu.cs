/*
 * Flying scene. Start spawns the chosen model, landscape and optional landscape object. Each frame
 * handleModelCrash watches the model's crashFlag, swaps the model for its crash prefab and
 * restarts the play level after about three seconds. OnGUI draws Menu and exit buttons, plus two
 * stick-help panels until one is tapped or, on Windows, axis 3 moves.
 */
using System;
using UnityEngine;

public class LevelMenu : MonoBehaviour
{
    private Context ctx;
    private Quaternion rot;
    private Vector3 pos;

    /// <summary>
    /// While helpFlag is nonzero the help panels are drawn, and 0 hides them. A crashTime of -1
    /// means no crash countdown is running.
    /// </summary>
    private float helpFlag = 1;
    private float crashTime = -1;

    /// <summary>
    ///  Start
    /// </summary>
    private void Start()
    {
        ctx = Context.getContext();

        // place model back
        rot = Quaternion.identity;
        pos = new Vector3(4, -1f, 0);
        // Unlike the menu scenes, the model keeps identity rotation here.
        Instantiate(ctx.getModel(ctx.curModel), pos, rot);

        // landscape
        rot = Quaternion.identity;
        pos = new Vector3(0, 0, 0);
        Instantiate(ctx.getLandscape(ctx.curLandscape), pos, rot);

        // landscape object
        if (ctx.getLandscapeObject(ctx.curLandscape) != null)
            Instantiate(ctx.getLandscapeObject(ctx.curLandscape), pos, rot);
    }

    ///<summary>
    /// update
    /// </summary>
    private void Update()
    {
        ctx = Context.getContext();
        // The Context is fetched before handleModelCrash reads ctx.hctl.
        handleModelCrash();
    }

    /// <summary>
    /// OnGUI
    /// </summary>
    private void OnGUI()
    {
        // exit
        if (GUI.Button(new Rect(getX(.01f), getY(.01f), getX(.1f), getY(.1f)), "Menu"))
        {
            Application.LoadLevel(Context.LEVEL_MENU);
        }
        if (GUI.Button(new Rect(getX(.86f), getY(.01f), getX(.13f), getY(.1f)), "ClearView RC"))
        {
            Application.LoadLevel(Context.LEVEL_EXIT);
        }

        // Nothing in this class sets helpFlag back to nonzero, so once hidden the panels stay
        // hidden until the scene reloads.
        if (helpFlag == 0)
        {
            return;
        }

		string s = string.Empty;
		string s2 = string.Empty;
        // Modes 1 and 2 swap rudder and aileron between the sticks. Any other mode leaves both
        // panel texts empty.
        if (ctx.controlMode == 1)	
		{	
            s = string.Concat("Left Stick Control Area\n\n", "Thumb slide here to move the left stick.\n\n", "Up/Down - Throttle\n", "Sideways - Aileron");
            s2 = string.Concat("Right Stick Control Area\n\n", "Thumb slide here to move the right stick.\n\n", "Up/Down - Elevator\n", "Sideways - Rudder");
		}
        if (ctx.controlMode == 2)	
		{
		    s = string.Concat("Left Stick Control Area\n\n", "Thumb slide here to move the left stick.\n\n", "Up/Down - Throttle\n", "Sideways - Rudder");
            s2 = string.Concat("Right Stick Control Area\n\n", "Thumb slide here to move the right stick.\n\n", "Up/Down - Elevator\n", "Sideways - Aileron");
		}
        // On Windows, any nonzero value on axis 3 of the Controller dismisses the help without a
        // tap.
        if (SystemInfo.operatingSystem.IndexOf("Windows") >= 0 && ctx.ctl.getAxis(3) != 0)
        {
            helpFlag = 0;
        }
        // The two panels cover the left and right lower parts of the screen. Tapping either one
        // hides both.
        if(GUI.Button(new Rect(getX(.01f), getY(.39f), getX(.4f), getY(.6f)), s))
        {
            helpFlag = 0;
        }
        if (GUI.Button(new Rect(getX(.59f), getY(.39f), getX(.4f), getY(.6f)), s2))
        {
            helpFlag = 0;
        }
    }

    private float getX(float f)
    {
        if (f < 0) f = 0;
        if (f > 1) f = 1;
        return Screen.width * f;
    }

    /// <summary>
    /// get y
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    private float getY(float f)
    {
        if (f < 0) f = 0;
        if (f > 1) f = 1;
        return Screen.height * f;
    }

    /// <summary>
    /// Runs every frame. On crashFlag 1 it records the model's pose, replaces the model with the
    /// crash prefab at that pose and starts the countdown.
    /// </summary>
    protected void handleModelCrash()
    {
        if (ctx.hctl != null)
        {
            if (ctx.hctl.crashFlag == 1)
            {
                rot = ctx.hctl.gameObject.transform.rotation;
                pos = ctx.hctl.gameObject.transform.position;

                // shadow
                Shadow s = ctx.hctl.gameObject.GetComponent<Shadow>();
                // The shadow is a separate object created by Shadow.Start. It is not removed with
                // the model, so it is destroyed here.
                Destroy(s.shadow);

                Destroy(ctx.hctl.gameObject);

                GameObject obj = (GameObject)Instantiate(ctx.getModelC(ctx.curModel), pos, rot);
                // The crash copy takes the name "ModelObject".
                obj.name = "ModelObject";
                crashTime = 0;
            }
        }
        // A crashTime of -1 means idle, and any value of 0 or more is counting. At 60 frames per
        // second, the level reloads after about 180 frames.
        if (crashTime >= 0)
        {
            crashTime = crashTime + Time.deltaTime;
            if (crashTime > 3f)
            {
                // The countdown is reset before the play level loads again, which rebuilds the
                // scene.
                crashTime = 0;
                Application.LoadLevel(Context.LEVEL_PLAY);
            }
        }
    }
}
