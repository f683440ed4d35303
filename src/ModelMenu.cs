/*
 * Pilot-level choice scene. It places the current model, muted, beside the field and the current
 * landscape at the origin. Each frame it faces the tracked model. Three buttons each store a model
 * index from 1 to 3 in the shared Context and reload the main menu.
 */
using UnityEngine;

public class ModelMenu: MonoBehaviour
{
    private Context ctx;
    private Quaternion rot;
    private Vector3 pos;

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        ctx = Context.getContext();
        rot = Quaternion.EulerAngles(0, 30, 0);
        pos = new Vector3(4, -1f, 0);
        // The model index comes from Context, so the preview matches the current choice.
        GameObject obj = (GameObject)Instantiate(ctx.getModel(ctx.curModel), pos, rot);
        obj.name = "ModelObject";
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
        // Aiming waits until the Context holds a tracked model.
        if (ctx.hctl == null)
        {
            return;
        }
        pos = ctx.hctl.gameObject.transform.localPosition;
        // Looks one unit above the model's position.
        pos.y += 1;
        transform.LookAt(pos);
    }

    /// <summary>
    /// display Gui 
    /// </summary>
    private void OnGUI()
    {
        ctx = Context.getContext();
        // level
        if (GUI.Button(new Rect(getX(.35f), getY(.2f), getX(.3f), getY(.1f)), ctx.mName1))
        {
            ctx.curModel = 1;
            Application.LoadLevel(Context.LEVEL_MENU);
        }
        if (GUI.Button(new Rect(getX(.35f), getY(.4f), getX(.3f), getY(.1f)), ctx.mName2))
        {
            ctx.curModel = 2;
            Application.LoadLevel(Context.LEVEL_MENU);
        }
        if (GUI.Button(new Rect(getX(.35f), getY(.6f), getX(.3f), getY(.1f)), ctx.mName3))
        {
            ctx.curModel = 3;
            Application.LoadLevel(Context.LEVEL_MENU);
        }
    }

    /// <summary>
    /// Clamps the fraction to 0..1 before scaling, so values outside that range pin to the screen
    /// edges.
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
