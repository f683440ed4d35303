/*
 * Shows a final screen before leaving: a muted copy of the chosen model and the chosen landscape
 * are placed as in the other menus, and either of the two buttons opens an external web page and
 * then asks the application to quit.
 */
using UnityEngine;
 
public class ExitMenu : MonoBehaviour {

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
    // Re-reads the shared Context and aims this object one unit above the helicopter, doing
    // nothing until a HeliController has registered.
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
    string s = "We recommend our full featured proffesional RC flight simulator:\n" +
        "\nClearView RC Flight Simulator\n" +
        "\nMore than 140 models of RC planes, helicopters and cars." +
        "\n\nBecome better pilot, start flying now!\n" +
        "\nhttp://simvendor.example";

    // Both buttons do the same thing, and the page is opened before Quit is called.
    if(GUI.Button(new Rect(getX(0.2f), getY(0.2f), getX(0.6f), getY(0.6f)), s)) {
      Application.OpenURL("http://simvendor.example");
      Application.Quit();
    }

    if(GUI.Button(new Rect(getX(0.2f), getY(0.85f), getX(0.6f), getY(0.1f)),
                  "Exit")) {
      Application.OpenURL("http://simvendor.example");
      Application.Quit();    
    }
  }

  /// <summary>
  /// Clamp the fraction to [0, 1] and scale it to pixels; getY does the same for height.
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
