using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with no saved prefs, and loads the start's scenes.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Host.SceneBuilder = Scenes.Build;
        SettingButtons.VFXEnabled = true;
    }

    /// <summary>The menu scene, one frame in.</summary>
    protected static SurfaceButtons Menu()
    {
        Load(Scenes.Menu);
        return UnityEngine.Object.FindObjectOfType<SurfaceButtons>();
    }

    /// <summary>A dive level, one frame in.</summary>
    protected static LevelCameraScript Dive(string level = "AlphaCentauriDive")
    {
        Load(level);
        return LevelCameraScript.instance;
    }

    protected static void Load(string level)
    {
        Host.LoadLevel(level);
        Host.Frame();
    }

    protected static GameObject Named(string name) { return Host.Named(name); }

    protected static void Click(string name) { Host.Click(Host.Named(name)); }

    protected static float ViewY(Component c) { return Camera.main.WorldToViewportPoint(c.transform.position).y; }
}

/// <summary>Records the player input events while it lives.</summary>
public sealed class Heard : IDisposable
{
    public readonly List<string> All = new List<string>();

    public Heard()
    {
        Player_Control.OnLeft += Left;
        Player_Control.OnRight += Right;
        Player_Control.OnUp += Up;
        Player_Control.OnDown += Down;
        Player_Control.OnCancel += Cancel;
    }

    void Left() { All.Add("Left"); }
    void Right() { All.Add("Right"); }
    void Up() { All.Add("Up"); }
    void Down() { All.Add("Down"); }
    void Cancel() { All.Add("Cancel"); }

    public void Dispose()
    {
        Player_Control.OnLeft -= Left;
        Player_Control.OnRight -= Right;
        Player_Control.OnUp -= Up;
        Player_Control.OnDown -= Down;
        Player_Control.OnCancel -= Cancel;
    }
}

static class TransformExtensions
{
    public static IEnumerable<Transform> Cast(this Transform t)
    {
        foreach (Transform child in t) yield return child;
    }
}
