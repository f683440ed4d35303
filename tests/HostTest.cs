using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state (Context, the engine), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program as the host does: a fresh Context, the host's scenes, level 0.</summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Context.ctx = null;
        Engine.Reset();
        Scenes.Install();
        Engine.LoadLevel(Context.LEVEL_MENU);
        Frames(1);
    }

    protected static Context Ctx => Context.getContext();

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>Clicks as the host's click command does: the click's frame, then one more.</summary>
    protected static void Click(string text)
    {
        Assert.True(Engine.Click(text), "no control " + text);
        Frames(2);
    }

    protected static string[] Texts => Engine.Controls.Select(c => c.Text).ToArray();

    protected static GameObject Root(string name) => Engine.Roots.FirstOrDefault(o => o.name == name);

    /// <summary>The world direction that the object's forward axis points to.</summary>
    protected static Vector3 Facing(GameObject obj) => obj.transform.TransformDirection(new Vector3(0, 0, 1));
}
