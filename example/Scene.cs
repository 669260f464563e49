using System;
using System.IO;
using UnityEngine;

// The host's part of the game: builds the scene as Unity's scene file would (objects, components and their
// serialized fields), then the engine stand-in runs it. The example and the tests build it alike.
public partial class Scene
{
    public static string ResourcesPath
    {
        get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
    }

    public static Scene Build(string dataPath, string resourcesPath = null)
    {
        Engine.Reset(resourcesPath ?? ResourcesPath, dataPath);
        var scene = new Scene();
        scene.BuildCore();
        scene.BuildGameLogic();
        scene.BuildAds();
        scene.BuildOffers();
        scene.BuildFacebook();
        scene.BuildPopups();
        scene.BuildConfig();
        return scene;
    }

    partial void BuildCore();
    partial void BuildGameLogic();
    partial void BuildAds();
    partial void BuildOffers();
    partial void BuildFacebook();
    partial void BuildPopups();
    partial void BuildConfig();

    // A new object holding a T whose serialized fields are set before it wakes, as a scene loads it.
    public static T Create<T>(string name, GameObject parent = null, bool active = true, Action<T> fields = null) where T : Component
    {
        var go = new GameObject { name = name };
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        var component = go.AddComponent<T>();
        if (fields != null)
        {
            fields(component);
        }
        go.SetActive(active);
        return component;
    }

    public static void Set(object target, string field, object value)
    {
        Engine.SetField(target, field, value);
    }
}
