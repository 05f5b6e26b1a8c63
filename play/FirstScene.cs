using System;
using System.Linq;
using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// The first scene's objects that the game's code looks up, with the scripts and inspector values on them.
/// Unity builds them from the scene file; here they are made in code, inactive, then activated together as a
/// loaded scene is (Awake after the inspector values are set).
/// </summary>
public static class FirstScene
{
    public static void Load()
    {
        var camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 6.4f;

        var soundBox = Root("SoundBox");
        soundBox.AddComponent<AudioSource>();
        var box = soundBox.AddComponent<SoundBox>();
        // SoundManager gives the first clips to the BGMs ((int)type <= 4), the rest to the effects, in declaration order
        var types = Enum.GetValues(typeof(SoundType)).Cast<SoundType>().Where(t => t != SoundType.kInvalid).ToArray();
        box.BmgClip = types.Take(5).Select(t => Resources.Load<AudioClip>("Sound/" + t)).ToArray();
        box.FxClip = types.Skip(5).Select(t => Resources.Load<AudioClip>("Sound/" + t)).ToArray();
        box.SoundAudioSource = Resources.Load<GameObject>("Prefabs/Sound/SoundAudioSource");

        var initializer = Root("Initializer");
        initializer.AddComponent<Initializer>();

        var loading = Root("LoadingScene");
        var newSet = Child(loading, "NewSet");
        newSet.SetActive(false);
        newSet.AddComponent<ApplicationMain>();
        newSet.AddComponent<LoadingScene>();
        Child(Child(newSet, "loading_bg"), "loading_bg-1");
        Child(newSet, "TextTip").AddComponent<UILabel>();

        var intro = Root("IntroScene");
        var opening = Child(intro, "opening");
        opening.SetActive(false);
        opening.AddComponent<Opening>();

        var logoScene = Root("LogoScene");
        var uiRoot = Child(logoScene, "UI Root");
        Child(uiRoot, "Camera").AddComponent<Camera>();
        var splash = logoScene.AddComponent<SceneSplash>();
        splash.Logo = new[] { Logo(uiRoot, "DRABERO"), Logo(uiRoot, "DP") };

        foreach (var root in new[] { camera, soundBox, initializer, loading, intro, logoScene }) root.SetActive(true);
    }

    /// <summary> The library's example of a TStateController (play/'s --example): StateControllerExample with the Animator its processors play. </summary>
    public static void LoadExample()
    {
        var example = Root("StateControllerExample");
        example.AddComponent<Animator>();
        example.AddComponent<StateControllerExample>();
        example.SetActive(true);
    }

    static UITexture Logo(GameObject parent, string name)
    {
        var logo = Child(parent, name).AddComponent<UITexture>();
        logo.width = 640; logo.height = 1136;
        logo.enabled = false;
        return logo;
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
