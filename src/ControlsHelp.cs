/*
 * Runs a stick-layout help screen. Start places a muted copy of the selected model and the
 * selected landscape, and Update turns this object to look just above the helicopter once one has
 * registered in Context. OnGUI draws two large labelled buttons for the left and right stick areas
 * plus a back button. The labels follow Context.controlMode, and every button returns to the menu
 * scene.
 */
using UnityEngine;

public class ControlsHelp : MonoBehaviour {
  Context ctx;
  Quaternion rot;
  Vector3 pos;

  // Use this for initialization
  void Start () {
    ctx = Context.getContext();
    rot = Quaternion.EulerAngles(0, 30, 0);
    pos = new Vector3(4, -1, 0);
    // The copy is named ModelObject and its audio is muted so it sits silently in view; the
    // landscape goes at the origin, unrotated.
    GameObject o = (GameObject)Instantiate(ctx.getModel(ctx.curModel),
                                           pos, rot);
    o.name = "ModelObject";
    o.gameObject.audio.mute = true;
    rot = Quaternion.identity;
    pos = new Vector3(0, 0.0f, 0);
    Instantiate(ctx.getLandscape(ctx.curLandscape), pos, rot);
  }

  // Update is called once per frame
  void Update () {
    ctx = Context.getContext();
    if (ctx.hctl == null) {
      return;
    }
    // Aim one unit above the helicopter's local position rather than at its origin.
    pos = ctx.hctl.gameObject.transform.localPosition;
    pos.y = pos.y + 1;
    transform.LookAt(pos);
  }

  void OnGUI() {
    ctx = Context.getContext();
    string s1 = string.Empty;
    string s2 = string.Empty;
    // Any stick mode other than 1 or 2 leaves both labels empty.
    if (ctx.controlMode == 1) {
      s1 = "Left Stick Control Area\n" + "\n" + 
      "Thumb slide here to move the left stick.\n" + "\n" +
      "Up/Down - Throttle\n" + 
      "Sideways - Aileron";
      s2 = "Right Stick Control Area\n" + "\n" + 
      "Thumb slide here to move the right stick.\n" + "\n" +
      "Up/Down - Elevator\n" + 
      "Sideways - Rudder";
    }
    if (ctx.controlMode == 2) {
      s1 = "Left Stick Control Area\n" + "\n" + 
      "Thumb slide here to move the left stick.\n" + "\n" +
      "Up/Down - Throttle\n" + 
      "Sideways - Rudder";
      s2 = "Right Stick Control Area\n" + "\n" + 
      "Thumb slide here to move the right stick.\n" + "\n" + 
      "Up/Down - Elevator\n" + 
      "Sideways - Aileron";
    }

    // Rects are screen fractions: the left area spans 1% to 41% of the width and 39% to 99% of the
    // height.
    if(GUI.Button(new Rect(getX(0.01f), getY(0.39f), getX(0.4f), getY(0.6f)), 
          s1)) {
      Application.LoadLevel(Context.LEVEL_MENU);
    }

    if(GUI.Button(new Rect(getX(0.59f), getY(0.39f), getX(0.4f), getY(0.6f)), 
          s2)) {
      Application.LoadLevel(Context.LEVEL_MENU);
    }

    if(GUI.Button(new Rect(getX(0.42f), getY(0.89f), getX(0.16f), getY(0.1f)), 
          "Go Back")) {
      Application.LoadLevel(Context.LEVEL_MENU);
    }

  }

  /// <summary>
  /// Clamps the fraction to [0, 1] and scales it by screen width; e.g. 0.4 on a 1280-pixel screen
  /// gives 512.
  /// </summary>
  private float getX(float f) {
      if (f < 0f) {
        f = 0;
      }
      if (f > 1f) {
        f = 1;
      }
      return Screen.width * f;
   }

  private float getY(float f) {
    if (f < 0f) {
      f = 0;
    }
    if (f > 1f) {
      f = 1;
    }
    return Screen.height * f;
  }
}
