/*
 * Keeps a flattened shadow object under the helicopter registered in Context, matching its x and z
 * at ground height and shrinking it as the helicopter climbs.
 */
using UnityEngine;

public class CastShadow : MonoBehaviour {
  GameObject shadow;
  float scale1;
  float scale2;
  Context ctx = null;
  public float height = 10;
  public float scale = 1;

  void Start() {
    shadow = this.gameObject;
    scale1 = 0.15f * scale;
    ctx = Context.getContext();
  }
	
  void Update() {
    if (shadow == null) {
      return;
    }
    // Needs a HeliController already registered in Context.
    transform.position = new Vector3(ctx.hctl.gameObject.transform.position.x,
                                    0, ctx.hctl.gameObject.transform.position.z);
    float f = ctx.hctl.gameObject.transform.position.y;
    if (f > height) {
      f = height;
    }
    if (f < 0) {
      f = 0;
    }
    // Altitude is clamped to [0, height] first; e.g. height 10 and y 5 give 0.5, floored at 0.1,
    // then multiplied by 0.15 * scale.
    scale2 = (height - f) / height;
    if (scale2 < 0.1f) {
      scale2 = 0.1f;
    }
    scale2 = scale1 * scale2;
    shadow.transform.localScale = new Vector3(scale2, 0, scale2);
  }
}
