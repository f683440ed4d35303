/*
 * Lets the player choose stick mode 1 or 2. It sets up the same muted model, landscape and camera
 * tracking as the other menu screens. Each button stores the choice in the shared Context before
 * returning to the menu scene, so the Controller and later screens see it.
 */
using UnityEngine;
 
public class ControlsMenu : MonoBehaviour {

  Context ctx;

  Quaternion rot;
  Vector3 pos;

  // Use this for initialization
  void Start () {
    ctx = Context.getContext();

    rot = Quaternion.EulerAngles(0, 30, 0);
    pos = new Vector3(4, -1, 0);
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
    pos = ctx.hctl.gameObject.transform.localPosition;
    pos.y = pos.y + 1;
    transform.LookAt(pos);
  }

  void OnGUI() {
    ctx = Context.getContext();

    // Buttons are centred, spanning 35% to 65% of the width.
    if(GUI.Button(new Rect(getX(0.35f), getY(0.2f), getX(0.3f), getY(0.1f)),
                  "Controller: Mode1")) {
      ctx.controlMode = 1;
      Application.LoadLevel(Context.LEVEL_MENU);
    }

    if(GUI.Button(new Rect(getX(0.35f), getY(0.4f), getX(0.3f), getY(0.1f)), 
                  "Controller: Mode2")) {
      ctx.controlMode = 2;
      Application.LoadLevel(Context.LEVEL_MENU);
    }
  }

  /// <summary>
  /// Same clamp-and-scale as getY, against screen width.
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
