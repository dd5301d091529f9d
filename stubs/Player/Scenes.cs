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
        Config.PATCH_IP = server.Authority;
        PlayerPrefs.SetString("IP", server.Authority);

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
            foreach (UIName bar in new[] { UIName.Title, UIName.MenuBar, UIName.InfoBar, UIName.HomeBar })
                Singleton<UIManager>.Instance.Register(bar, View("Panel - " + bar));
        });
        // The battle starts from its module's Start; its screen and helpers are made on first use.
        EngineHost.RegisterScene("6Battle3DScene", () => new GameObject("DnmAIModule", typeof(DnmAI.DnmAIModule)));
    }

    static UIView View(string prefab)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
        go.name = prefab;
        return go.GetComponent<UIView>();
    }
}
