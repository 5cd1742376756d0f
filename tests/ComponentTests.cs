/*
 * Scene tests for small helper components in the dive level. Each test dives into the level and
 * finds objects by name, then drives the component directly, by SendMessage or by running frames.
 * It then checks the objects, log lines or material values that remain.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void AnimationUtilityActivatesAndDeactivatesItselfOrItsParentAndSelfDestructs()
    {
        Dive();
        GameObject animated = Named("PlayerAnimation");
        AnimationUtility utility = animated.GetComponent<AnimationUtility>();
        utility.DeactivateParentObject();
        Assert.False(Named("Player").activeSelf);
        utility.ActivateParentObject();
        Assert.True(Named("Player").activeSelf);
        utility.DeactivateObject();
        Assert.False(animated.activeSelf);
        utility.ActivateObject();
        Assert.True(animated.activeSelf);
        utility.SelfDestruct();
        // Destruction takes effect at the end of a frame, so the object is gone only after one
        // frame runs.
        Host.Frame();
        Assert.Null(Named("PlayerAnimation"));
    }

    [Fact]
    public void AudioEventPlaysTheClampedClipUnderItsOwnerAndTheLoopSafeFormWaitsUntilItIsGone()
    {
        Dive();
        GameObject owner = Named("PlayerAnimation");
        owner.SendMessage("PlayAudio", 7);
        owner.SendMessage("PlayAudio_LoopSafe", -1);
        owner.SendMessage("PlayAudio_LoopSafe", 0);
        // Three calls leave only two children, so the second loop-safe request is skipped while
        // the object from the first still exists. After 70 frames both sounds have ended, and the
        // same request plays again.
        Assert.Equal(new[] { "Bounce", "Dash" }, new[] { owner.transform.Cast().ElementAt(0).name, owner.transform.Cast().ElementAt(1).name });
        Assert.Equal(2, owner.transform.childCount);
        Assert.Contains("Playing: Bounce on Bounce", Host.Log);
        Host.Frames(70);
        Assert.Equal(0, owner.transform.childCount);
        owner.SendMessage("PlayAudio_LoopSafe", 0);
        Assert.Equal(1, owner.transform.childCount);

        GameObject silent = new GameObject("Silent");
        // The object is kept inactive while its private clip list is set to empty, so the
        // component first runs with that empty list.
        silent.SetActive(false);
        Host.Set(silent.AddComponent<AudioAnimationEvent>(), "clips", new AudioClip[0]);
        silent.SetActive(true);
        silent.SendMessage("PlayAudio_Single", 0);
        Assert.Contains("Error: No Audio Clips loaded!", Host.Log);
    }

    [Fact]
    public void FrameCounterDrawsTheSmoothedFrameTimeAndFps()
    {
        Dive();
        Host.Frames(120);
        // At a steady 60 frames a second, 1000 / 60 ≈ 16.7 ms per frame once the smoothing has had
        // 120 frames to settle.
        Assert.Equal("GUI: 16.7 ms (60 fps)", Host.Log.FindLast(l => l.StartsWith("GUI: ")));
    }

    [Fact]
    public void MaterialAlphaOverrideSetsItsChildrensAlpha()
    {
        Dive();
        Assert.Equal(0.5f, Named("FogNear").GetComponent<Renderer>().material.color.a);
        Assert.Equal(0.5f, Named("FogFar").GetComponent<Renderer>().material.color.a);
    }

    [Fact]
    public void ParticleLayerSetsTheSortingLayer()
    {
        Dive();
        Assert.Equal("FarBG", Named("BigDust").GetComponent<Renderer>().sortingLayerName);
        Assert.Equal("CloseBG", Named("SmallDust").GetComponent<Renderer>().sortingLayerName);
    }

    [Fact]
    public void PlatformSpecificDestroyerRemovesOnlyTheMobileObject()
    {
        Dive();
        Assert.Null(Named("TouchControls"));
        Assert.NotNull(Named("KeyboardHints"));
    }

    [Fact]
    public void StretchSpriteRendererAppliesTheTileScaleScrollsItsMaterialsAndResets()
    {
        Dive();
        Material material = Named("Background").GetComponent<MeshRenderer>().material;
        Assert.Equal(new Vector2(2f, 4f), material.GetTextureScale("_MainTex"));
        Host.Frames(60);
        // The scroll reaches about 0.3 of a tile after 60 frames. After 300 frames the offset is
        // still within 0 to 1, so it wraps rather than growing.
        Assert.InRange(material.mainTextureOffset.x, 0.29f, 0.31f);
        Host.Frames(240);
        Assert.InRange(material.mainTextureOffset.x, 0f, 1f);

        StretchSpriteRenderer stretch = Named("Background").GetComponent<StretchSpriteRenderer>();
        stretch.Reset(3, 5);
        Assert.Equal(new Vector2(3f, 5f), material.GetTextureScale("_MainTex"));
        // A zero width leaves the previous 3 by 5 scale in place.
        stretch.Reset(0, 7);
        Assert.Equal(new Vector2(3f, 5f), material.GetTextureScale("_MainTex"));
        stretch.Reset(new Vector2(6f, 1f));
        Assert.Equal(new Vector2(6f, 1f), stretch.tileScale);
    }
}
