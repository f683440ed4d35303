using System;
using UnityEngine;

/// <summary>
/// Main menu scene. It places the chosen model and field as a backdrop and links to the selection
/// scenes.
/// </summary>
public class MainMenu: MonoBehaviour
{
    public GameObject model1;                  // the first model prefab
    public GameObject model2;                  // the second model prefab
    public GameObject model3;                  // the third model prefab

    public GameObject model1C;                  // the first model crash prefab
    public GameObject model2C;                  // the second model crash prefab
    public GameObject model3C;                  // the third model crash prefab

    public GameObject landscape1;              // the first landscape prefab
    public GameObject landscape2;              // the second landscape prefab
    public GameObject landscape3;              // the third landscape prefab

    public GameObject landscapeObject1;        // the first landscape object prefab
    public GameObject landscapeObject2;        // the second landscape object prefab
    public GameObject landscapeObject3;        // the third landscape object prefab

    private Context ctx;
    private Quaternion rot;
    private Vector3 pos;

    /////////////////////////////////////////////////////////
    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        ctx = Context.getContext();

        // setup control model and landscape
        ctx.model1 = model1;
        ctx.model2 = model2;
        ctx.model3 = model3;
        ctx.model1C = model1C;
        ctx.model2C = model2C;
        ctx.model3C = model3C;
        ctx.landscape1 = landscape1;
        ctx.landscape2 = landscape2;
        ctx.landscape3 = landscape3;
        ctx.landscapeObject1 = landscapeObject1;
        ctx.landscapeObject2 = landscapeObject2;
        ctx.landscapeObject3 = landscapeObject3;

        // place model back
        // The model is placed beside the field origin and turned, like in the other menu scenes.
        rot = Quaternion.EulerAngles(0, 30, 0);
        pos = new Vector3(4, -1f, 0);
        GameObject obj = (GameObject)Instantiate(ctx.getModel(ctx.curModel), pos, rot);
        obj.name = "ModelObject";
        // The preview model is muted because it is only a backdrop.
        obj.gameObject.audio.mute = true;

        // landscape
        rot = Quaternion.identity;
        pos = new Vector3(0, 0, 0);
        Instantiate(ctx.getLandscape(ctx.curLandscape), pos, rot);
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        ctx = Context.getContext();
        if (ctx.hctl == null)
        {
            return;
        }
        pos = ctx.hctl.gameObject.transform.localPosition;
        // The camera looks one unit above the model.
        pos.y += 1;
        transform.LookAt(pos);
    }

    /// <summary>
    /// Gui panel
    /// </summary>
    private void OnGUI()
    {
        ctx = Context.getContext();
        // The text variable is reused for each button's label in turn.
        string text = string.Empty;

        // field
        if (ctx.curLandscape == 1)
        {
            text = "Field: " + ctx.lName1;
        }
        if (ctx.curLandscape == 2)
        {
            text = "Field: " + ctx.lName2;
        }
        if (ctx.curLandscape == 3)
        {
            text = "Field: " + ctx.lName3;
        }
        // Each selection scene stores its choice in Context and loads LEVEL_MENU again, so this
        // label shows the new value.
        if (GUI.Button(new Rect(getX(.15f), getY(.15f), getX(.3f), getY(.1f)), text))
        {
            Application.LoadLevel(Context.LEVEL_LANDSCAPE);
        }

        // play
        if (GUI.Button(new Rect(getX(.55f), getY(.15f), getX(.3f), getY(.1f)), "Fly"))
        {
            Application.LoadLevel(Context.LEVEL_PLAY);
        }

        // level
        if (ctx.curModel == 1)
        {
            text = "Pilot level: " + ctx.mName1;
        }
        if (ctx.curModel == 2)
        {
            text = "Pilot level: " + ctx.mName2;
        }
        if (ctx.curModel == 3)
        {
            text = "Pilot level: " + ctx.mName3;
        }
        if (GUI.Button(new Rect(getX(.15f), getY(.35f), getX(.3f), getY(.1f)), text))
        {
            Application.LoadLevel(Context.LEVEL_MODEL);
        }

        // controll help
        if (GUI.Button(new Rect(getX(.55f), getY(.35f), getX(.3f), getY(.1f)), "Controls Help"))
        {
            Application.LoadLevel(Context.LEVEL_CTLHELP);
        }

        // control mode
        if (ctx.controlMode == 1)
        {
            text = "Controller: Mode1";
        }
        if (ctx.controlMode == 2)
        {
            text = "Controller: Mode2";
        }
        if (GUI.Button(new Rect(getX(.15f), getY(.55f), getX(.3f), getY(.1f)), text))
        {
            Application.LoadLevel(Context.LEVEL_CTLMODE);
        }

        // exit
        if (GUI.Button(new Rect(getX(.55f), getY(.55f), getX(.3f), getY(.1f)), "Exit"))
        {
            Application.OpenURL("http://vendor.example");
            // Quit has no effect in the editor.
            Application.Quit();
        }

        // crash test
        string s;
        // The label reflects the value before this frame's toggle, so a change shows on the next
        // repaint.
        if (ctx.crashTest)
        {
            s = "Blades Crash Test On";
        }
        else
        {
            s = "Blades CrashTest Off";
        }
        // The toggle writes straight into Context, so the setting carries over into the play
        // scene.
        ctx.crashTest = GUI.Toggle(new Rect(getX(.42f), getY(0.9f), getX(.3f), getY(.1f)), ctx.crashTest, s);
    }

    /// <summary>
    /// Clamps the fraction to 0..1 and scales it by screen size.
    /// </summary>
    private float getX(float f)
    {
        if (f < 0) f = 0;
        if (f > 1) f = 1;
        return Screen.width * f;
    }

    private float getY(float f)
    {
        if (f < 0) f = 0;
        if (f > 1) f = 1;
        return Screen.height * f;
    }
}
