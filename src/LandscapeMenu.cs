/*
 * Landscape-choice scene. On start it places the current model, muted, beside the field and the
 * current landscape at the origin. Each frame it turns this object toward a point just above the
 * tracked model. Its GUI offers three landscapes, and each button stores its index in the shared
 * Context and returns to the main menu.
 */
using UnityEngine;

public class LandscapeMenu : MonoBehaviour
{
    //////////////////////////////////////////////////
    //	Variables

    private Context ctx;
    private Quaternion rot;
    private Vector3 pos;

    /// <summary>
    ///  Start
    /// </summary>
    private void Start()
    {
        ctx = Context.getContext();
        rot = Quaternion.EulerAngles(0, 30, 0);
        pos = new Vector3(4, -1f, 0);
        // Spawns whichever model index is current in Context, so the preview matches the last
        // choice.
        GameObject obj = (GameObject)Instantiate(ctx.getModel(ctx.curModel), pos, rot);
        obj.name = "ModelObject";
        obj.gameObject.audio.mute = true;

        rot = Quaternion.identity;
        pos = new Vector3(0, 0, 0);
        Instantiate(ctx.getLandscape(ctx.curLandscape), pos, rot);
    }

    /// <summary>
    ///  Update
    /// </summary>
    private void Update()
    {
        // The Context is fetched again each frame; the code treats it as one shared object across
        // scenes.
        ctx = Context.getContext();
        // Until ctx.hctl is set there is nothing to aim at, so the frame is skipped.
        if (ctx.hctl == null)
        {
            return;
        }
        pos = ctx.hctl.gameObject.transform.localPosition;
        // Aims one unit above the model's local position, not at its origin.
        pos.y += 1;
        transform.LookAt(pos);
        // The tracked model's audio is muted again every frame while this menu is shown.
        ctx.hctl.gameObject.audio.mute = true;
    }

    /// <summary>
    ///  Gui panel
    /// </summary>
    private void OnGUI()
    {
        ctx = Context.getContext();

        // Layout is given in screen fractions. On a 1000x600 screen this button is Rect(350, 120,
        // 300, 60).
        if (GUI.Button(new Rect(getX(0.35f), getY(0.2f), getX(0.3f), getY(0.1f)), ctx.lName1))
        {
            ctx.curLandscape = 1;
            Application.LoadLevel(Context.LEVEL_MENU);
        }
        if (GUI.Button(new Rect(getX(0.35f), getY(0.4f), getX(0.3f), getY(0.1f)), ctx.lName2))
        {
            ctx.curLandscape = 2;
            Application.LoadLevel(Context.LEVEL_MENU);
        }
        if (GUI.Button(new Rect(getX(0.35f), getY(0.6f), getX(0.3f), getY(0.1f)), ctx.lName3))
        {
            ctx.curLandscape = 3;
            Application.LoadLevel(Context.LEVEL_MENU);
        }
    }

    /// <summary>
    /// Clamps the fraction to 0..1 and then scales it by the screen width. For example, 1.5 becomes
    /// 1 and yields the full width.
    /// </summary>
    private float getX(float f)
    {
        if (f < 0) f = 0;
        if (f > 1) f = 1;
        return Screen.width*f;
    }

    /// <summary>
    ///  get Y
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    private float getY(float f)
    {
        if (f < 0) f = 0;
        if (f > 1) f = 1;
        return Screen.height * f;
    }
}
