/*
 * Turns stick input into four control channels for the helicopter: 1 aileron, 2 elevator, 3
 * throttle and 4 rudder, following the input axis names. Start registers the component in Context
 * so HeliController can read it, and getAxis passes every channel except throttle through
 * calcExpo. ctrlMode picks the source: 0 or 1 reads one of two sets of input axes, 2 reads the
 * static ch array filled by setAxis, and 3 sums both axis sets with ch.
 */
using UnityEngine;
using System;

public class Controller : MonoBehaviour {
  private Context ctx;
  const int chNum = 10;
  public float ctrlMode = 2;
  public float expo = -0.25f;

  /// <summary>
  /// Indexed 1..chNum, so slot 0 is unused; static so setAxis values are shared by every
  /// Controller, and Start replaces it with a zeroed array.
  /// </summary>
  public static float[] ch = new float[chNum + 1];

  void Start () {
    ctx = Context.getContext();
    ctx.ctl = this;
    ch = new float[chNum + 1];
  }

  void Update () {
  }


  public float getAxis(int ind) {
    float value = getRawAxis(ind);
    // Throttle is passed through unshaped, so its full linear range reaches the thrust formula.
    if (ind == 3) {
      return value;
    }
    value = calcExpo(expo, value);
    return value;
  }

  public float getRawAxis(int ind) {
    if (ind < 1) {
      return 0; 
    }
    if (ind > chNum) {
      return 0;
    }
    if (ctrlMode == 0) {
      if (ind == 1) {
        return UnityEngine.Input.GetAxis("Aileron");
      }
      if (ind == 2) {
        return UnityEngine.Input.GetAxis("Elevator");
      }
      if (ind == 3) {
        return UnityEngine.Input.GetAxis("Throttle");
      }
      if (ind == 4) {
        return UnityEngine.Input.GetAxis("Rudder");
      }
      return 0;
    }
    if (ctrlMode == 1) {
      if (ind == 1) {
        return UnityEngine.Input.GetAxis("Aileron1");
      }
      if (ind == 2) {
        return UnityEngine.Input.GetAxis("Elevator1");
      }
      if (ind == 3) {
        return UnityEngine.Input.GetAxis("Throttle1");
      }
      if (ind == 4) {
        return UnityEngine.Input.GetAxis("Rudder1");
      }
      return 0;
    }
    // Mode 2 takes only the values written by setAxis.
    if (ctrlMode == 2) {
      return ch[ind];
    }
    if (ctrlMode == 3) {
      float temp = ch[ind];
	    // With stick mode 1, channels 1 and 4 trade their ch values, and below the aileron and
	    // rudder axes also trade channels, so the Aileron axes plus ch[1] come out on channel 4.
	    if (ctx.controlMode == 1) {
			if (ind == 4) {
				temp = ch[1];
			}
			if (ind == 1) {
				temp = ch[4];
			}
      }

      if (ctx.controlMode == 1) {
        if (ind == 4) {
          return UnityEngine.Input.GetAxis("Aileron") +
                 UnityEngine.Input.GetAxis("Aileron1") + temp;
        }
        if (ind == 2) {
          return UnityEngine.Input.GetAxis("Elevator") +
                 UnityEngine.Input.GetAxis("Elevator1") + temp;
        }
        if (ind == 3) {
          return UnityEngine.Input.GetAxis("Throttle") +
                 UnityEngine.Input.GetAxis("Throttle1") + temp;
        }
        if (ind == 1) {
          return UnityEngine.Input.GetAxis("Rudder") +
                 UnityEngine.Input.GetAxis("Rudder1") + temp;
        }
      }
      if (ctx.controlMode == 2) {
        if (ind == 1) {
          return UnityEngine.Input.GetAxis("Aileron") +
                 UnityEngine.Input.GetAxis("Aileron1") + temp;
        }
        if (ind == 2) {
          return UnityEngine.Input.GetAxis("Elevator") +
                 UnityEngine.Input.GetAxis("Elevator1") + temp;
        }
        if (ind == 3) {
          return UnityEngine.Input.GetAxis("Throttle") +
                 UnityEngine.Input.GetAxis("Throttle1") + temp;
        }
        if (ind == 4) {
          return UnityEngine.Input.GetAxis("Rudder") +
                 UnityEngine.Input.GetAxis("Rudder1") + temp;
        }
      }
      // A Context stick mode other than 1 or 2, or a channel above 4, yields 0.
      return 0f;
    }
    return 0;
  }

  /// <summary>
  /// Shapes the magnitude with a power curve and restores the sign: a positive expo uses
  /// value^(1-expo), otherwise value^(1/(1+expo)), with expo kept within ±0.95. With the default
  /// -0.25, an input of 0.5 becomes 0.5^(4/3), about 0.397, softening small stick movements while
  /// ±1 stays ±1.
  /// </summary>
  public static float calcExpo(float expo, float value) {
      float sign = 1.0f;
      if (value < 0) {
          sign = -1.0f;
          value = -value;
      }
      float value1 = 0;
      if (expo > 0) {
          if (expo >= 0.95) {
              expo = 0.95f;
          }
          value1 = (float)(Math.Exp((1 - expo) * Math.Log(value)));
          // The self-inequality test is true only for NaN, in which case the unshaped value is
          // returned.
          if (value1 != value1) {
              value1 = value;
          }
          return value1 * sign;
      }
      if (expo < -0.95) {
          expo = -0.95f;
      }
      value1 = (float)(Math.Exp(Math.Log(value) / (1 + expo)));
      if (value1 != value1) {
          value1 = value;
      }
      return value1 * sign;
  }

  public void setAxis(int i, float f) {
    // Clamps to [-1, 1] first, then silently drops indices outside 1..chNum.
    if (f > 1) {
      f = 1;
    }
    if (f < -1) {
      f = -1;
    }
    if (i < 1) {
      return;
    }
    if (i > chNum) {
      return;
    }
    ch[i] = f;
  }


}
