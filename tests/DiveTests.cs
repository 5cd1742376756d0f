/*
 * Tests of the dive level's camera, input and player wiring. Each test starts with Dive, which
 * returns the level camera, then acts through animation messages, key and touch input, collisions
 * and direct trigger calls. Frames are run so eased changes settle before the test checks the zoom
 * (orthographic size), the player's height as a fraction of the view, or the player's state.
 */
using UnityEngine;
using Xunit;
using TargetY = LevelCameraScript.TargetY;
using Intensity = Player.PlayerPursuitFactor.PursuitIntensity;

public class DiveTests : GameTest
{
    static Player Diver { get { return UtilityManager.GetPlayer(); } }

    static float Size { get { return Camera.main.orthographicSize; } }

    /// <summary>
    /// Animation events go as messages to the PlayerAnimation object, and from there they reach
    /// both the player and the camera.
    /// </summary>
    static void Event(string message) { Named("PlayerAnimation").SendMessage(message); }

    /// <summary>
    /// Adds one pursuer and clears the zoom and offset overrides, so the camera frames the player
    /// from its pursuers again, then allows 180 frames for the easing. Pursuers are never removed
    /// here, so a later call adds to the earlier ones.
    /// </summary>
    static void Pursued(LevelCameraScript cam, Intensity intensity)
    {
        Diver.Pursuers.Add(new Player.PlayerPursuitFactor { intensity = intensity });
        cam.TriggerZoomReset();
        cam.TriggerYOffsetReset();
        Host.Frames(180);
    }

    [Fact]
    public void CameraStartsOverTheMiddleLaneFollowsThePlayerAndFramesItForItsPursuers()
    {
        LevelCameraScript cam = Dive();
        Assert.InRange(cam.transform.position.x, BaseLevelManager.CalculatedLane(2) - 0.5f, BaseLevelManager.CalculatedLane(2) + 0.5f);
        Host.Frames(60);
        Assert.InRange(ViewY(Diver), 0.77f, 0.83f);

        // The player jumps 5 units right and 40 down, so the camera must follow on both axes while
        // the High pursuer zooms it out.
        Diver.transform.position += new Vector3(5f, -40f, 0f);
        Pursued(cam, Intensity.High);
        Assert.Equal(50f, Size);
        Assert.InRange(ViewY(Diver), 0.27f, 0.33f);
        Assert.InRange(cam.transform.position.x - Diver.transform.position.x, -0.6f, 0.6f);

        Host.Frames(60);
        Diver.Pursuers.Clear();
        cam.CurY = TargetY.Top;
        Host.Frames(300);
        Assert.InRange(ViewY(Diver), 0.77f, 0.83f);
    }

    [Fact]
    public void Framing_LowAndMediumPursuersAndTheSpaceBiomeSetTheirSpotAndZoom()
    {
        LevelCameraScript cam = Dive();
        Host.Frames(60);
        Pursued(cam, Intensity.Low);
        Assert.Equal(40f, Size);
        Assert.InRange(ViewY(Diver), 0.72f, 0.78f);
        // Low is still in the list, yet the framing matches Medium.
        Pursued(cam, Intensity.Medium);
        Assert.Equal(45f, Size);
        Assert.InRange(ViewY(Diver), 0.47f, 0.53f);

        Host.LoadLevel("AlphaLokiDive");
        UtilityManager.GetLevel().CurrentBiome.biomeType = BiomeType.Loki_Space;
        // One frame is enough for the space biome's size of 50, so this zoom is not eased.
        Host.Frame();
        Assert.Equal(50f, Size);
    }

    [Fact]
    public void Wobble_RunsBetweenMinusAndPlusYExtent()
    {
        LevelCameraScript cam = Dive();
        float low = 0f, high = 0f;
        for (int i = 0; i < 900; i++)
        {
            Host.Frame();
            // The camera's height above the player, less its framing offset, leaves only the
            // wobble. Both bounds start at 0, so a wobble that stayed on one side of zero would
            // fail the other bound.
            float wobble = cam.transform.position.y - Diver.transform.position.y - cam.CurYOffset;
            low = System.Math.Min(low, wobble);
            high = System.Math.Max(high, wobble);
        }
        Assert.InRange(low, -1.02f, -0.98f);
        Assert.InRange(high, 0.98f, 1.02f);
    }

    [Fact]
    public void DashZoomsOutAndSpeedsTheDustAndASuperDashSlowsTheDustUntilItsCleanup()
    {
        LevelCameraScript cam = Dive();
        Event("DashForward");
        Host.Frames(30);
        Assert.Equal(30f, Size);
        Assert.Equal(new[] { 100f, 120f, 140f }, new[] { cam.bigDustParticles.startSpeed, cam.mediumDustParticles.startSpeed, cam.smallDustParticles.startSpeed });
        Event("SuperDashForward");
        Host.Frames(30);
        Assert.Equal(32f, Size);
        // Only the medium dust's playback slows, and the cleanup message restores it without a
        // frame being run.
        Assert.Equal(0.6f, cam.mediumDustParticles.playbackSpeed);
        Event("SuperDashForwardCleanup");
        Assert.Equal(1f, cam.mediumDustParticles.playbackSpeed);
        Event("SpeedReset");
        Host.Frames(30);
        Assert.Equal(28f, Size);
    }

    [Fact]
    public void Speed_FlyingDustTakesTheNewSpeedAndAnUnknownSpeedZoomsInWithTheFastestDust()
    {
        LevelCameraScript cam = Dive();
        // A big dust particle already in flight at 80 upward moves at 100 after the change to
        // speed 2, the same big dust speed a dash gives, so live particles take the new speed too.
        cam.bigDustParticles.SetParticles(new[] { new ParticleSystem.Particle { velocity = new Vector3(0f, 80f, 0f) } }, 1);
        Host.Call(cam, "OnSpeedChange", 2);
        ParticleSystem.Particle[] flying = new ParticleSystem.Particle[1];
        cam.bigDustParticles.GetParticles(flying);
        Assert.Equal(100f, flying[0].velocity.magnitude, 3);
        Host.Frames(30);

        // 7 is a speed the camera does not know. It keeps the default size of 28, and the small
        // dust runs at 160, above the 140 of a dash.
        Host.Call(cam, "OnSpeedChange", 7);
        Host.Frames(30);
        Assert.Equal(28f, Size);
        Assert.Equal(160f, cam.smallDustParticles.startSpeed);
    }

    [Fact]
    public void TheShakeSettingIsStoredAndRewiredAtOnceAndAShakeDuringAShakeIsDropped()
    {
        LevelCameraScript cam = Dive();
        LevelCameraScript.SetScreenShake(false);
        Assert.False(LevelCameraScript.GetScreenShake());
        // The shake is an iTween component on the camera, so with shaking off a hazard hit adds
        // none.
        Host.Collide(Diver.gameObject, Named("Hazard"));
        Assert.Null(cam.GetComponent<iTween>());

        LevelCameraScript.SetScreenShake(true);
        Assert.Equal(1, PlayerPrefs.GetInt("CamerSettings_CameraShakeEnabled"));
        cam.TriggerScreenShake();
        // The big shake starts while the first shake still runs and is dropped, leaving a single
        // iTween under the camera.
        cam.TriggerBigScreenShake();
        Assert.Single(cam.GetComponentsInChildren<iTween>());
        Host.Frames(30);
        Assert.Null(cam.GetComponent<iTween>());

        // Turned on again while on, then the level reloads: a hit shakes only the live camera, once.
        LevelCameraScript.SetScreenShake(true);
        Dive();
        Host.Log.Clear();
        Host.Collide(Diver.gameObject, Named("Hazard"));
        Assert.Single(Host.Log.FindAll(line => line == "Warning: SHAKE"));
    }

    [Fact]
    public void FlipEasesTimeOutTurnsTheCameraFlipsTheMappingAndGivesInputBack()
    {
        LevelCameraScript cam = Dive();
        Player_Control control = UtilityManager.GetPlayerController();
        // By frame 10 input is off and time is slowing. By frame 50 time has stopped and the view
        // has not yet turned. By frame 150 the view is turned 180° and time and input are back.
        // The flip goes on while Time.timeScale is 0, so it does not run on scaled time.
        cam.TriggerCameraFlip();
        Host.Frames(10);
        Assert.False(control.enabled);
        Assert.InRange(Time.timeScale, 0.01f, 0.99f);
        Host.Frames(40);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(cam.IsFlipped);
        Host.Frames(100);
        Assert.True(cam.IsFlipped);
        Assert.Equal(180f, cam.transform.rotation.eulerAngles.z);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(control.enabled);
        Assert.Equal(0.15f, cam.CurScreenY(TargetY.Top));
        Assert.Equal(0.8f, cam.CurScreenY(TargetY.Low));
    }

    [Fact]
    public void Flip_TheInstantFlipTurnsAtOnceAndTheLokiFlipTakesTheOffsetToMinus30()
    {
        LevelCameraScript cam = Dive();
        cam.TriggerCameraFlip(true);
        Assert.True(cam.IsFlipped);
        Assert.Equal(180f, cam.transform.rotation.eulerAngles.z);
        // The second argument asks for the Loki flip, which turns the view back upright and, after
        // 150 frames, leaves the framing offset at -30.
        cam.TriggerCameraFlip(false, true);
        Host.Frames(150);
        Assert.False(cam.IsFlipped);
        Assert.Equal(0f, cam.transform.rotation.eulerAngles.z);
        Assert.InRange(cam.CurYOffset, -30.1f, -29.9f);
    }

    [Fact]
    public void ScreenMappingAndScreenEdgesAreTheSameFlippedAndNot()
    {
        LevelCameraScript cam = Dive();
        Vector3 at = cam.transform.position;
        Vector3 world = new Vector3(at.x + 5f, at.y + 3f, 0f);
        Vector3 screen = LevelCameraScript.WorldToScreen(world);
        // At the default size of 28 the view is 56 units high and 56 × aspect wide, so 5 units
        // right of the centre lands at 0.5 + 5 / (56 × aspect) of the width.
        Assert.Equal(0.5f + 5f / (56f * Camera.main.aspect), screen.x, 4);
        Assert.Equal(world.y, LevelCameraScript.ScreenToWorld(screen).y, 3);
        // Edges lie 0.6 of the view from the centre, 0.1 beyond the visible half: 0.6 × 56 = 33.6
        // units above the camera.
        Assert.Equal(at.y + 0.6f * 56f, LevelCameraScript.GetScreenEdgePos(LevelCameraScript.ScreenEdge.Top), 3);
        Assert.Equal(at.x - 0.6f * 56f * Camera.main.aspect, LevelCameraScript.GetScreenEdgePos(LevelCameraScript.ScreenEdge.Left), 3);

        cam.TriggerCameraFlip(true);
        // Once flipped, the raw camera puts a point right of centre on the left half, yet
        // WorldToScreen still gives the unflipped x. Bottom stays below the camera in world terms.
        Assert.True(Camera.main.WorldToViewportPoint(world).x < 0.5f);
        Assert.Equal(screen.x, LevelCameraScript.WorldToScreen(world).x, 4);
        Assert.Equal(at.y - 0.6f * 56f, LevelCameraScript.GetScreenEdgePos(LevelCameraScript.ScreenEdge.Bottom), 3);
        Assert.Equal(180f, cam.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void ACavernEventOverridesZoomAndFramingAndItsEndResetsBoth()
    {
        LevelCameraScript cam = Dive();
        Host.Frames(60);
        GameObject cavern = new GameObject("Cavern");
        // The cavern is set up while inactive, so all its overrides are in place when activation
        // enables it.
        cavern.SetActive(false);
        CavernEvent zone = cavern.AddComponent<CavernEvent>();
        zone.OverrideCameraSize = true;
        zone.OverrideCameraSizeValue = 40f;
        zone.OverrideCameraPosition = true;
        zone.OverrideCameraPositionValue = TargetY.Mid;
        cavern.SetActive(true);
        Host.Frames(120);
        Assert.Equal(40f, Size);
        Assert.Equal(TargetY.Mid, cam.CurY);
        Assert.InRange(ViewY(Diver), 0.47f, 0.53f);

        cavern.SetActive(false);
        Host.Frames(120);
        Assert.Equal(28f, Size);
        Assert.Equal(TargetY.Top, cam.CurY);
        Assert.InRange(ViewY(Diver), 0.77f, 0.83f);
    }

    [Fact]
    public void TheManualFramingCallsMoveTheSpotTheOffsetTheSpeedAndTheZoom()
    {
        LevelCameraScript cam = Dive();
        Host.Frames(60);
        // With a Y speed of 100 the spot reaches Mid within 20 frames. Resetting the speed gives
        // the default shift speed of 12.
        cam.TriggerCameraYSpeedOverride(100f);
        cam.TriggerYOffsetOverride(TargetY.Mid);
        Host.Frames(20);
        Assert.InRange(ViewY(Diver), 0.47f, 0.53f);
        cam.TriggerYOffsetReset();
        Host.Frames(20);
        Assert.InRange(ViewY(Diver), 0.77f, 0.83f);
        cam.TriggerCameraYSpeedReset();
        Assert.Equal(12f, cam.curCameraYShiftSpeed);

        cam.TriggerCameraZoomOverride(40f);
        Host.Frames(70);
        Assert.Equal(40f, Size);
        // The biome-shift override replaces the 40 override and reaches 36 within 30 frames.
        cam.TriggerCameraZoomOverride_BiomeShift(36f, 30f);
        Host.Frames(30);
        Assert.Equal(36f, Size);
        cam.TriggerZoomReset();
        Host.Frames(120);
        Assert.Equal(28f, Size);
        cam.TriggerYOffsetOverride(-5f);
        Host.Frames(120);
        Assert.Equal(-5f, cam.CurYOffset);
    }

    [Fact]
    public void KeysAndTheLinuxStickGiveDirectionsAndCancel()
    {
        Dive();
        using (Heard heard = new Heard())
        {
            // Each Press gives one direction. The keyboard and the Linux stick use the same
            // vertical sign: Vertical -1 is Down, and Gamepad_Linux_Vertical +1 is Up.
            Host.Press("Horizontal", 1f);
            Host.Frame();
            Host.Press("Vertical", -1f);
            Host.Frame();
            Host.Press("Cancel");
            Host.Frame();
            Host.Press("Gamepad_Linux_Horizontal", -1f);
            Host.Frame();
            Host.Press("Gamepad_Linux_Vertical", 1f);
            Host.Frame();
            Assert.Equal(new[] { "Right", "Down", "Cancel", "Left", "Up" }, heard.All);
            // After a frame with no input, the stick held for three frames adds one Left and one
            // Up, not one per frame.
            Host.Frame();
            Host.Hold("Gamepad_Linux_Horizontal", -1f);
            Host.Hold("Gamepad_Linux_Vertical", 1f);
            Host.Frames(3);
            Assert.Equal(new[] { "Right", "Down", "Cancel", "Left", "Up", "Left", "Up" }, heard.All);

            Diver.IsAlive = false;
            Host.Press("Horizontal", -1f);
            Host.Frame();
            Assert.Equal(7, heard.All.Count);
        }
    }

    [Fact]
    public void Input_SwipesFireOncePastTheirThresholdsAndTapsFireOutsideTheDeadZone()
    {
        Dive();
        using (Heard heard = new Heard())
        {
            // A single touch moves right, then up. Right and Up are each reported once, although
            // later moves keep going up.
            foreach (Vector2 p in new[] { new Vector2(100f, 100f), new Vector2(120f, 100f), new Vector2(130f, 110f), new Vector2(160f, 110f), new Vector2(130f, 140f), new Vector2(130f, 145f), new Vector2(130f, 160f) })
            {
                Host.Touch(p.x == 100f ? TouchPhase.Began : TouchPhase.Moved, p.x, p.y);
                Host.Frame();
            }
            Assert.Equal(new[] { "Right", "Up" }, heard.All);

            heard.All.Clear();
            new GameObject("PauseMenu").AddComponent<CrashMenu2>().SetTapControls(true);
            Assert.Equal("Tap", PlayerPrefs.GetString("controlType"));
            // Taps at 1440 and 480 give Right and Left, while 1010 falls in the dead zone and
            // gives nothing.
            foreach (float x in new[] { 1440f, 1010f, 480f })
            {
                Host.Touch(TouchPhase.Began, x, 500f);
                Host.Frame();
                Host.Touch(TouchPhase.Ended, x, 500f);
                Host.Frame();
            }
            Assert.Equal(new[] { "Right", "Left" }, heard.All);
        }
    }

    [Fact]
    public void Input_TheStoredControlTypeIsReadAtStartAndTheStartAnimationsEndCachesTheStick()
    {
        // The setting is stored before the dive, so the level starts with tap controls without
        // SetTapControls being called.
        PlayerPrefs.SetString("controlType", "Tap");
        Dive();
        using (Heard heard = new Heard())
        {
            Host.Touch(TouchPhase.Began, 1440f, 500f);
            Host.Frame();
            Host.Touch(TouchPhase.Ended, 1440f, 500f);
            Host.Frame();
            Assert.Equal(new[] { "Right" }, heard.All);

            // The stick is already held when StartAnimationFinished arrives, and one more Right
            // follows in the next frame.
            Host.Hold("Gamepad_Linux_Horizontal", 1f);
            Host.Frame();
            Named("StartAnimation").SendMessage("StartAnimationFinished");
            Host.Frame();
            Assert.Equal(new[] { "Right", "Right" }, heard.All);
        }
    }

    [Fact]
    public void AnimationEventsReachThePlayer()
    {
        Dive();
        ParticleSystem trail = new GameObject("Trail").AddComponent<ParticleSystem>();
        trail.transform.parent = Diver.transform;
        Event("DashForwardStartup");
        Assert.False(Diver.CanMove);
        Event("DashForwardCleanup");
        Assert.True(Diver.CanMove);
        Event("DashBrake");
        Event("IdleState");
        Assert.True(Diver.CanMove);
        Event("Bounce");
        Assert.False(Diver.CanMove);
        Event("CanMoveOverride");
        Assert.True(Diver.CanMove);
        Event("InvincibilityStart");
        Assert.True(Diver.IsInvincible);
        Event("InvincibilityStop");
        Assert.False(Diver.IsInvincible);
        Event("DisableParticles");
        Assert.False(trail.isPlaying);
    }

    [Fact]
    public void AHazardKillsThePlayerAndShakesTheCameraUnlessInvincible()
    {
        LevelCameraScript cam = Dive();
        // While the player is invincible a hazard does nothing, and touching the level never
        // hurts. Neither adds a shake.
        Diver.IsInvincible = true;
        Host.Collide(Diver.gameObject, Named("Hazard"));
        Diver.IsInvincible = false;
        Host.Collide(Diver.gameObject, Named("Level"));
        Assert.True(Diver.IsAlive);
        Assert.Null(cam.GetComponent<iTween>());

        Host.Collide(Diver.gameObject, Named("Hazard"));
        Assert.False(Diver.IsAlive);
        Assert.NotNull(cam.GetComponent<iTween>());
    }
}
