// The host's scenes: Unity would load them from the project's scene files; here a builder for each
// level makes its objects. The prefabs are blank placeholders for the missing art.
using UnityEngine;

public static class Scenes
{
    /// <summary>Makes the prefabs once, as assets, and registers a builder for each level.</summary>
    public static void Install()
    {
        // The prefabs are built once, outside the builders, and kept out of the scene, so
        // LoadLevel's clearing leaves them alone and every load of the menu hands the same ones to
        // MainMenu.
        GameObject[] models = { Helicopter("model1"), Helicopter("model2"), Helicopter("model3") };
        GameObject[] crashed = { Asset("model1C"), Asset("model2C"), Asset("model3C") };
        GameObject[] landscapes = { Landscape("landscape1"), Landscape("landscape2"), Landscape("landscape3") };
        GameObject[] landscapeObjects = { Asset("landscapeObject1"), Asset("landscapeObject2"), Asset("landscapeObject3") };
        // Resources.Load("Shadow1") returns this object; any other name gives null.
        Engine.AddResource("Shadow1", Asset("Shadow1"));
        // A Texture is no GameObject, so it never joins the scene; its name is what the texture
        // control prints.
        Texture help = new Texture { name = "helpText1" };

        // Each builder runs inside LoadLevel after the old scene is cleared; the scripts it adds
        // get Start on the next frame, so fields set here are in place before Start runs.
        Engine.Levels[Context.LEVEL_MENU] = () =>
        {
            MainMenu menu = Camera().AddComponent<MainMenu>();
            menu.model1 = models[0];
            menu.model2 = models[1];
            menu.model3 = models[2];
            menu.model1C = crashed[0];
            menu.model2C = crashed[1];
            menu.model3C = crashed[2];
            menu.landscape1 = landscapes[0];
            menu.landscape2 = landscapes[1];
            menu.landscape3 = landscapes[2];
            menu.landscapeObject1 = landscapeObjects[0];
            menu.landscapeObject2 = landscapeObjects[1];
            menu.landscapeObject3 = landscapeObjects[2];
        };
        Engine.Levels[Context.LEVEL_MODEL] = () => Camera().AddComponent<ModelMenu>();
        Engine.Levels[Context.LEVEL_LANDSCAPE] = () => Camera().AddComponent<LandscapeMenu>();
        Engine.Levels[Context.LEVEL_PLAY] = Flight;
        Engine.Levels[Context.LEVEL_HELP] = () => Camera().AddComponent<Help>().helpText1 = help;
        Engine.Levels[Context.LEVEL_CTLMODE] = () => Camera().AddComponent<ControlsMenu>();
        Engine.Levels[Context.LEVEL_CTLHELP] = () => Camera().AddComponent<ControlsHelp>();
        Engine.Levels[Context.LEVEL_EXIT] = () => Camera().AddComponent<ExitMenu>();
    }

    /// <summary>
    /// The flight scene: the camera, the Controller that sums sticks and input axes, and the two
    /// on-screen sticks over the two stick help panels.
    /// </summary>
    private static void Flight()
    {
        GameObject camera = Camera();
        camera.AddComponent<LevelMenu>();
        camera.AddComponent<LookAtCamera>();
        // It is set here, before any frame, so the value holds when Controller's Start runs.
        new GameObject("Controller").AddComponent<Controller>().ctrlMode = 3;
        // The left stick is changed right after creation, so before its Start; only the left one
        // gets these two settings.
        Joystick left = Stick("LeftStick", 0.21f, 4, 3);
        left.centerY = false;
        left.timeY = 0;
        Stick("RightStick", 0.79f, 1, 2);
    }

    private static Joystick Stick(string name, float x, int xChannel, int yChannel)
    {
        GameObject stick = new GameObject(name);
        stick.transform.position = new Vector3(x, 0.31f, 0);
        // An inset of (-32, -32, 64, 64) is a 64-pixel square centred on the point.
        stick.AddComponent<GUITexture>().pixelInset = new Rect(-32, -32, 64, 64);
        Joystick joystick = stick.AddComponent<Joystick>();
        joystick.xChannel = xChannel;
        joystick.yChannel = yChannel;
        // The zone runs from the stick's point 0.4 across and 0.6 up: 0.21 to 0.61 across for the
        // left stick, 0.79 to 1.19 for the right.
        joystick.touchzoneRelPos = new Rect(x, 0.31f, 0.4f, 0.6f);
        return joystick;
    }

    private static GameObject Camera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 1, -10);
        return camera;
    }

    private static GameObject Asset(string name) => Engine.MakeAsset(new GameObject(name));

    /// <summary>A blank helicopter: skids that rest on the floor and two main rotor colliders above the body.</summary>
    private static GameObject Helicopter(string name)
    {
        GameObject heli = new GameObject(name);
        Rigidbody body = heli.AddComponent<Rigidbody>();
        body.drag = 0.5f;
        body.angularDrag = 20;
        heli.AddComponent<AudioSource>();
        heli.AddComponent<HeliController>();
        heli.AddComponent<Shadow>();
        // Each rotor is a pair nested under body, so its inner part is found by a path such as
        // "body/Rotor1A/Rotor1B".
        GameObject frame = Child(heli, "body", Vector3.zero);
        foreach (string rotor in new[] { "Rotor1", "Rotor2", "Rotor3" })
        {
            Child(Child(frame, rotor + "A", Vector3.zero), rotor + "B", Vector3.zero);
        }
        // Colliders sit at local heights -0.7, 0.4 and 0.55: the skids below the origin, the two
        // rotor colliders above it.
        Child(heli, "skids", new Vector3(0, -0.7f, 0)).AddComponent<Collider>();
        Child(heli, "mainrotor", new Vector3(0, 0.4f, 0)).AddComponent<Collider>();
        Child(heli, "mainrotor1", new Vector3(0, 0.55f, 0)).AddComponent<Collider>();
        // MakeAsset recurses, so the body, rotors and colliders all leave the scene with it;
        // Instantiate puts a full copy back.
        return Engine.MakeAsset(heli);
    }

    private static GameObject Landscape(string name)
    {
        GameObject landscape = new GameObject(name);
        // The floor's height is the context's groundLevel as read when Install runs.
        Child(landscape, "Floor", new Vector3(0, Context.getContext().groundLevel, 0)).AddComponent<Collider>();
        return Engine.MakeAsset(landscape);
    }

    private static GameObject Child(GameObject parent, string name, Vector3 at)
    {
        GameObject child = new GameObject(name);
        // The parent is set first, since setting it keeps the world position; the next line then
        // sets the offset from the parent.
        child.transform.parent = parent.transform;
        child.transform.localPosition = at;
        return child;
    }
}
