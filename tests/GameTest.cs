using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Program;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new process with its own save file; scenes are built by the start's builders
/// plus the objects a test adds, and loaded through SceneManager as the engine would.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    protected readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

    protected GameTest()
    {
        Restart();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    /// <summary>A new process on the same save.</summary>
    protected void Restart()
    {
        Host.Reset(prefs);
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scenes.TryGetValue(scene.name, out Action build))
                build();
        };
    }

    protected void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>The start's living room, with the objects that outlive scenes and the test's own.</summary>
    protected gameController Room(Action extra = null)
    {
        scenes["LeftLivingRoom"] = () =>
        {
            if (GameObject.Find("Music") == null)
                BuildGlobals();
            BuildLivingRoom();
            extra?.Invoke();
        };
        Load("LeftLivingRoom");
        return Find<gameController>();
    }

    protected static GameObject Hud => GameObject.Find("HUD");

    protected static ponyController NewPony(gameController GC)
    {
        return GC.SpawnPony(GC.ponyPrefab, new Vector3(), Quaternion.identity, false, false, true, new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 255), false, 0, false, string.Empty).GetComponent<ponyController>();
    }

    protected static Collider2D DoorCollider(ponyController PC) => PC.armature.body.transform.GetChild(0).GetComponent<Collider2D>();

    protected static Text Text(GameObject go, int child) => go.transform.GetChild(child).GetComponent<Text>();

    protected static SpriteRenderer Renderer(string name, GameObject parent) => Make(name, parent).AddComponent<SpriteRenderer>();
}
