/*
 * Holds game-wide selections and object references in one lazily created shared instance that the
 * menu scripts, the input Controller and the HeliController all reach through getContext. Because
 * the instance lives in a static field rather than in a scene, the chosen model, landscape and
 * stick mode outlive Application.LoadLevel scene switches. The getters map a 1-based selector onto
 * three matching fields.
 */
using UnityEngine;

public class Context {
  
  /* models */
  public GameObject model1 = null;
  public GameObject model2 = null;
  public GameObject model3 = null;

  public GameObject model1C = null;
  public GameObject model2C = null;
  public GameObject model3C = null;

  /* landscapes */
  public GameObject landscape1 = null;
  public GameObject landscape2 = null;
  public GameObject landscape3 = null;
  public GameObject landscapeObject1 = null;
  public GameObject landscapeObject2 = null;
  public GameObject landscapeObject3 = null;

  /// <summary>
  /// 1-based selector passed to getModel; values outside 1..3 fall back to the first entry.
  /// </summary>
  public int curModel = 1;

  public int curLandscape = 1;

  public Controller ctl = null;

  public HeliController hctl = null;

  /// <summary>
  /// Stick layout, 1 or 2: decides which physical axis feeds which channel in Controller mode 3 and
  /// which labels the help screen shows.
  /// </summary>
  public int controlMode = 2;

  /// <summary>
  /// When true, any main rotor contact counts as a crash in HeliController; when false, only
  /// contact with the floor does.
  /// </summary>
  public bool crashTest = true;

  public float level = 0;

  /// <summary>
  /// Scene indices passed to Application.LoadLevel.
  /// </summary>
  public static int LEVEL_MENU = 0;
  public static int LEVEL_MODEL = 1;
  public static int LEVEL_LANDSCAPE = 2;
  public static int LEVEL_PLAY = 3;
  public static int LEVEL_HELP = 4;
  public static int LEVEL_CTLMODE = 5;
  public static int LEVEL_CTLHELP = 6;
  public static int LEVEL_EXIT = 7;

  protected bool paused = false;

  public string lName1 = "Osage Park";
  public string lName2 = "Tangamanga";
  public string lName3 = "Island Flyers";

  public string mName1 = "Beginner";
  public string mName2 = "Intermediate";
  public string mName3 = "Advanced";

  public float groundLevel = -1.7f;

  private Rect windowRect = new Rect(20, 120, 320, 250);

  public Texture splashTexture;

  void Start () {
  }

  void Update () {
  }

  public static Context ctx = null;

  /// <summary>
  /// Creates the shared instance on the first call and returns that same instance afterwards.
  /// </summary>
  public static Context getContext() {
    if (ctx == null) {
      ctx = new Context();
    }
    return ctx;
  }

  /// <summary>
  /// Reports whether the shared instance exists without creating it.
  /// </summary>
  public static bool isCreated() {
    if (ctx == null) {
      return false;
    }
    return true;
  }

  public GameObject getModel(int i) {
    if (i == 1) {
      return model1;
    }
    if (i == 2) {
      return model2;
    }
    if (i == 3) {
      return model3;
    }
    return model1;
  }

  public GameObject getModelC(int i) {
    if (i == 1) {
      return model1C;
    }
    if (i == 2) {
      return model2C;
    }
    if (i == 3) {
      return model3C;
    }
    return model1C;
  }

  public GameObject getLandscape(int i) {
    if (i == 1) {
      return landscape1;
    }
    if (i == 2) {
      return landscape2;
    }
    if (i == 3) {
      return landscape3;
    }
    return landscape1;
  }

  /// <summary>
  /// Unlike the other getters, an out-of-range index here yields null instead of the first entry.
  /// </summary>
  public GameObject getLandscapeObject(int i) {
    if (i == 1) {
      return landscapeObject1;
    }
    if (i == 2) {
      return landscapeObject2;
    }
    if (i == 3) {
      return landscapeObject3;
    }
    return null;
  }

  void OnPauseGame() {
    paused = true;
  }

  void OnResumeGame() {
    paused = false;
  }

  void DoMyWindow(int windowID) {
  }
}
