/*
 * Shows a help image scaled to fit the whole screen, with a small Play button that loads the play
 * scene.
 */
using UnityEngine;
 
public class Help : MonoBehaviour {

  public Texture helpText1;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  void OnGUI() {
    // Drawn before the button so the button appears on top of the image.
    GUI.DrawTexture(new Rect(getX(0), getY(0), getX(1), getY(1)), helpText1,
                    ScaleMode.ScaleToFit, true, 0);

    if(GUI.Button(new Rect(getX(0.45f), getY(0.79f), getX(0.1f), getY(0.1f)),
                  "Play")) {
      Application.LoadLevel(Context.LEVEL_PLAY); 
    }
  }

  /// <summary>
  /// Clamp the fraction to [0, 1] and scale it to screen pixels.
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
