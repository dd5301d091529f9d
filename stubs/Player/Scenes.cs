// The client's scene table (stands in for the engine's built scenes): each scene builds its root objects from the view
// manifest; the start scene also gets the bootstrap. Also the StreamingAssets content and the server addresses.
using System;
using System.IO;
using Galnevia.Common;
using UnityEngine;

public static class Scenes
{
    public static void Register(string data, Uri server)
    {
        EngineHost.SetViewManifest(Path.Combine(data, "views.txt"));
        Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "pcz"));
        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "pcz", "DEFAULT_TEXT.pcz"), ConstDataBuilder.Build(Path.Combine(data, "TextData")));
        PointAt(server);

        EngineHost.RegisterScene("1AppStartup", () =>
        {
            new GameObject("GameBootstrap", typeof(GameBootstrap));
            View("Preload");
        });
        // Reached as the level after the start scene; its root takes the screen touch (OnClick) through a collider.
        EngineHost.RegisterScene("2Login", () => View("Login").gameObject.AddComponent<BoxCollider>());
        // The lobby page is opened by name after the load; the bars live in the scene.
        EngineHost.RegisterScene("4Main", () =>
        {
            UIName[] bars = { UIName.Title, UIName.MenuBar, UIName.InfoBar, UIName.HomeBar };
            foreach (UIName bar in bars)
                Singleton<UIManager>.Instance.Register(bar, View("Panel - " + bar));
            // Shown once the scene's objects are awake, as the scene shows them.
            new GameObject("Bars").AddComponent<SceneStart>().run = () => { foreach (UIName bar in bars) Singleton<UIManager>.Instance.Open(bar); };
        });
        // The battle starts from its module's Start; its screen and helpers are made on first use.
        EngineHost.RegisterScene("6Battle3DScene", () => new GameObject("DnmAIModule", typeof(DnmAI.DnmAIModule)));
    }

    // The client's addresses: the patch host and the stored login address.
    public static void PointAt(Uri server)
    {
        Config.PATCH_IP = server.Authority;
        PlayerPrefs.SetString("IP", server.Authority);
    }

    static UIView View(string prefab)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
        go.name = prefab;
        return go.GetComponent<UIView>();
    }
}

// Runs a scene's last setup step at its Start, when the scene's objects have had their Awake.
public class SceneStart : MonoBehaviour
{
    public System.Action run;

    void Start()
    {
        run();
    }
}
