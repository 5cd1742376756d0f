// The start's part of the engine: builds the menu scene and the dive scene as the editor would
// have them, every field wired as the inspector sets it.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Builds each scene the way the editor would: it creates the objects, adds their components and
/// wires fields and listeners. Program gives Build to Host.SceneBuilder before it loads the first
/// level.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The one level name that builds the menu scene. Program loads it first.
    /// </summary>
    public const string Menu = "Master Menu";

    public static void Build(string level)
    {
        // Only an exact match with Menu builds the menu. Every other name, including an empty one,
        // builds a dive whose biome is read from the name.
        if (level == Menu) BuildMenu();
        else BuildDive(level);
    }

    /// <summary>
    /// With a null parent the object sits at the scene root. Passing active false creates it
    /// hidden; popups, the buy-more prompt and the unlock banner start this way.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each call makes a new object with that name and one component of type T. It never reuses an
    /// existing object.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Clips are looked up by asset name through Host.Asset.
    /// </summary>
    static AudioClip Clip(string name) { return Host.Asset<AudioClip>(name); }

    static Sprite Art(string name) { return Host.Asset<Sprite>(name); }

    // Toggles in one group, navigation in a loop. Tabs switch off when pressed again; planets stay on.
    static Toggle[] Row(Transform parent, bool allowSwitchOff, params string[] names)
    {
        // The ToggleGroup goes on the parent, so every toggle in the row shares one group and
        // turning one on turns the others off.
        ToggleGroup group = parent.gameObject.AddComponent<ToggleGroup>();
        group.allowSwitchOff = allowSwitchOff;
        Toggle[] row = new Toggle[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            row[i] = Add<Toggle>(names[i], parent);
            row[i].group = group;
        }
        // Navigation is set in a second loop because every neighbour must exist first. Adding
        // row.Length before subtracting keeps the index from going negative. With 7 tabs, tab 0
        // goes left to (0+7-1)%7 = 6, and tab 6 goes right to 7%7 = 0.
        for (int i = 0; i < row.Length; i++)
            row[i].navigation = new Navigation { selectOnLeft = row[(i + row.Length - 1) % row.Length], selectOnRight = row[(i + 1) % row.Length] };
        return row;
    }

    static void BuildMenu()
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // This camera is kept and stored in console_camera once the menu is built.
        Camera camera = cam.AddComponent<Camera>();
        Add<EventSystem>("EventSystem");

        GameObject rig = Obj("MenuRig");
        // MasterMenuCamera moves the rig's own transform. Surface and every menu object under it
        // are children, so they pan along with it.
        rig.AddComponent<MasterMenuCamera>();
        GameObject surface = Obj("Surface", rig.transform);
        surface.AddComponent<MissionManager>();
        surface.AddComponent<CC_AnalogTV>();
        surface.AddComponent<CC_PhotoFilter>();
        surface.AddComponent<CC_FastVignette>();
        SurfaceButtons sb = surface.AddComponent<SurfaceButtons>();
        // Most menu objects below are parented to Surface through this transform.
        Transform ui = surface.transform;
        sb.marketplace = surface.AddComponent<MarketplaceScript>();

        GameObject radio = Obj("Radio", ui);
        sb.radio = radio.AddComponent<Animator>();
        // A click on the radio calls ToggleRadio2. The Animator and AudioSource on the same object
        // are the ones that method gets through sb.
        radio.AddComponent<Button>().onClick.AddListener(sb.ToggleRadio2);
        sb.radioAudio = radio.AddComponent<AudioSource>();
        // Host.Set gets the target, the field name as a string and the value. These clip fields
        // are all filled this way, while the others are assigned directly.
        Host.Set(sb, "defaultRadioClip", new[] { Clip("Surface Theme"), Clip("Surface Ambience") });
        Host.Set(sb, "clip_red", Clip("Red"));
        Host.Set(sb, "clip_twwp", Clip("TWWP"));
        Host.Set(sb, "clip_cc", Clip("CC"));
        Host.Set(sb, "clip_song1", Clip("Centauri Song"));
        Host.Set(sb, "clip_song2", Clip("Calypso Song"));
        Host.Set(sb, "clip_song3", Clip("Loki Song"));
        sb.ccAudio = Add<AudioSource>("CCAudio", ui);
        sb.ccAudio.clip = Clip("CC Hello");
        sb.buttonAudio3 = Add<AudioSource>("ButtonAudio", ui);
        sb.buttonAudio3.clip = Clip("Button Click");

        sb.diverAnim = Add<Animator>("Diver", ui);
        sb.diverAnim.gameObject.AddComponent<Spine.SkeletonAnimation>();
        GameObject buddy = Obj("Buddy", ui);
        sb.buddyButton = buddy.AddComponent<Button>();
        buddy.AddComponent<Text>();
        buddy.AddComponent<Image>();
        BuddyTextGenerator talk = buddy.AddComponent<BuddyTextGenerator>();
        talk.BuddyText = new[] { "Dive safe!", "Mind the walls.", "Star stuff buys songs." };
        // A click on the buddy runs BuddyTextGenerator.Click on the lines set just above.
        sb.buddyButton.onClick.AddListener(talk.Click);
        sb.buddySkin = buddy.AddComponent<ReSkin>();
        // ReSkin.ReloadSheet picks from these sheets the one whose sprite name equals
        // spriteSheetName.
        sb.buddySkin.sheets = new[] { Art("default"), Art("Robo") };

        sb.menusWrapper = Obj("Menus", ui);
        // The settings prefab comes from Resources by path and is cast to GameObject, so the
        // resource must be a GameObject prefab. It is hidden right away.
        sb.settingsMenu = (GameObject)Object.Instantiate(Resources.Load("Master Menus/CONSOLE/Settings Menu CONSOLE LINUX"));
        sb.settingsMenu.SetActive(false);
        sb.settingsPC = Obj("SettingsPC", ui);
        sb.settingsPhone = Obj("SettingsPhone", ui);
        sb.oreWindowPC = Obj("OreWindowPC", ui);
        sb.oreWindowPhone = Obj("OreWindowPhone", ui);
        sb.ExitButtonPC = Obj("ExitButtonPC", ui);
        sb.dayNightCircle = Obj("DayNightCircle", ui);
        // The PC and phone ore windows each get their own pair of star stuff texts.
        sb.currentStarStuff = Add<Text>("StarStuff", sb.oreWindowPC.transform);
        sb.currentStarStuff3D = Add<Text>("StarStuff3D", sb.oreWindowPC.transform);
        sb.currentStarStuff2 = Add<Text>("StarStuffPhone", sb.oreWindowPhone.transform);
        sb.currentStarStuff3D2 = Add<Text>("StarStuffPhone3D", sb.oreWindowPhone.transform);

        // There are seven tabs in one group that can be switched off. Index 6, BuyMore, comes
        // last, so tabs 0 to 5 are the main menu entries.
        Toggle[] tabs = Row(Obj("Tabs", ui).transform, true, "Story", "Arcade", "Stash", "Shop", "Prefs", "Exit", "BuyMore");
        sb.toggleMenuMid_story = tabs[0];
        sb.toggleMenuMid_arcade = tabs[1];
        sb.toggleMenuMid_stash = tabs[2];
        sb.toggleMenuMid_shop = tabs[3];
        sb.toggleMenuMid_prefs = tabs[4];
        sb.toggleMenuMid_exit = tabs[5];
        sb.buyMore_toggle = tabs[6];
        // BuyMore is left out of the gamepad list of main menu buttons.
        sb.console_mainMenuButtons = new Selectable[] { tabs[0], tabs[1], tabs[2], tabs[3], tabs[4], tabs[5] };
        // These listeners ignore the bool, so each trigger method runs both when its tab turns on
        // and when it turns off. Only BuyMore gets the value passed on.
        tabs[0].onValueChanged.AddListener(on => sb.TriggerMenu_Story());
        tabs[1].onValueChanged.AddListener(on => sb.TriggerMenu_Arcade());
        tabs[2].onValueChanged.AddListener(on => sb.TriggerMenu_Stash());
        tabs[3].onValueChanged.AddListener(on => sb.TriggerMenu_Shop());
        tabs[4].onValueChanged.AddListener(on => sb.TriggerMenu_Prefs());
        tabs[5].onValueChanged.AddListener(on => sb.ExitButton());
        tabs[6].onValueChanged.AddListener(sb.TriggerMenu_BuyMore);
        // BuyMore starts as not interactable.
        tabs[6].interactable = false;
        sb.storyTabImage = tabs[0].gameObject.AddComponent<Image>();
        sb.arcadeTabImage = tabs[1].gameObject.AddComponent<Image>();
        sb.animatorMenuMid_stash = tabs[2].gameObject.AddComponent<Animator>();
        sb.animatorBuyMore = tabs[6].gameObject.AddComponent<Animator>();
        sb.buyMore_imagePrompt = Obj("BuyMorePrompt", ui, false);

        // Switch-off is not allowed here, so once a planet is chosen, pressing it again leaves it
        // on.
        Toggle[] planets = Row(Obj("Planets", ui).transform, false, "Centauri", "Calypso", "Loki");
        sb.toggleCentauri = planets[0];
        sb.toggleCalypso = planets[1];
        sb.toggleLoki = planets[2];
        planets[0].onValueChanged.AddListener(sb.SetCentauri);
        planets[1].onValueChanged.AddListener(sb.SetCalypso);
        planets[2].onValueChanged.AddListener(sb.SetLoki);
        // Calypso and Loki start as not interactable. Each has a lock Animator as a child, made
        // below.
        planets[1].interactable = false;
        planets[2].interactable = false;
        sb.centauriButtonHighlight = Obj("CentauriHighlight", planets[0].transform);
        sb.calypsoButtonHighlight = Obj("CalypsoHighlight", planets[1].transform);
        sb.lokiButtonHighlight = Obj("LokiHighlight", planets[2].transform);
        sb.calypsoLock = Add<Animator>("CalypsoLock", planets[1].transform);
        sb.lokiLock = Add<Animator>("LokiLock", planets[2].transform);
        // The unlock banner starts hidden. Its Animator and both texts are on it or under it.
        sb.planetLock = Obj("PlanetUnlocked", ui, false);
        sb.planetLockAnim = sb.planetLock.AddComponent<Animator>();
        sb.planetLockText = Add<Text>("PlanetUnlockedText", sb.planetLock.transform);
        sb.planetLockText3D = Add<Text>("PlanetUnlockedText3D", sb.planetLock.transform);
        sb.centauri_planetImage = Art("Centauri Planet");
        sb.calypso_planetImage = Art("Calypso Planet");
        sb.loki_planetImage = Art("Loki Planet");
        sb.surfaceWrapper = Obj("PlanetSurface", ui).transform;

        // The window starts hidden, and each popup under it is hidden as well.
        Transform window = Obj("PopUpWindow", ui, false).transform;
        sb.popUp_planet1Completed = PopUp("Planet1Completed", window);
        sb.popUp_planet2Completed = PopUp("Planet2Completed", window);
        sb.popUp_gameCompleted = PopUp("GameCompleted", window);
        sb.popUp_planet1Suit = PopUp("Planet1Suit", window);
        sb.popUp_planet2Suit = PopUp("Planet2Suit", window);
        sb.popUp_planet3Suit = PopUp("Planet3Suit", window);

        sb.console_camera = camera;
    }

    // A click on a popup closes the window it shows in.
    static GameObject PopUp(string name, Transform window)
    {
        // The popup is created hidden inside the hidden window. It is clickable only once both are
        // shown.
        GameObject popUp = Obj(name, window, false);
        popUp.AddComponent<Button>().onClick.AddListener(popUp.AddComponent<AnimationUtility>().DeactivateParentObject);
        return popUp;
    }

    static void BuildDive(string level)
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // The dive camera is given an orthographic size of 28.
        cam.AddComponent<Camera>().orthographicSize = 28f;
        LevelCameraScript follow = cam.AddComponent<LevelCameraScript>();
        cam.AddComponent<CC_AnalogTV>();
        cam.AddComponent<CC_BrightnessContrastGamma>();
        cam.AddComponent<CC_Blend>();
        cam.AddComponent<CC_PhotoFilter>();
        cam.AddComponent<CC_FastVignette>();
        cam.AddComponent<FrameCounter2>();
        // Each dust layer gets its own particle object and sorting layer, from far background to
        // close background.
        follow.bigDustParticles = Dust("BigDust", ParticleLayer.SortingLayers.FarBG);
        follow.mediumDustParticles = Dust("MediumDust", ParticleLayer.SortingLayers.MidBG);
        follow.smallDustParticles = Dust("SmallDust", ParticleLayer.SortingLayers.CloseBG);

        BaseLevelManager manager = Add<BaseLevelManager>("Level");
        // Calypso is checked before Loki, and any other name gives Centauri. A name holding both
        // words, such as "Loki Calypso", gives Calypso. Loki_Space is never chosen here.
        manager.CurrentBiome.biomeType = level.Contains("Calypso") ? BiomeType.Calypso : level.Contains("Loki") ? BiomeType.Loki : BiomeType.Centauri;

        GameObject player = Obj("Player");
        // Lane 2 is at x = 2 × laneWidth = 20 with the default width of 10.
        player.transform.position = new Vector3(BaseLevelManager.CalculatedLane(2), 0f, 0f);
        player.AddComponent<Player>();
        player.AddComponent<Player_Control>();
        // The animated child carries the Animator and the components its animation events call.
        GameObject animated = Obj("PlayerAnimation", player.transform);
        animated.AddComponent<Animator>();
        animated.AddComponent<Player_Animation_Events>();
        // The Dash and Bounce clips are handed to AudioAnimationEvent as an array, in that order.
        Host.Set(animated.AddComponent<AudioAnimationEvent>(), "clips", new[] { Clip("Dash"), Clip("Bounce") });
        animated.AddComponent<AnimationUtility>();

        Add<StartAnimation>("StartAnimation");

        GameObject background = Obj("Background");
        background.AddComponent<MeshRenderer>();
        StretchSpriteRenderer stretch = background.AddComponent<StretchSpriteRenderer>();
        stretch.tileScale = new Vector2(2f, 4f);
        stretch.animate = true;
        // The animated texture is the background's own MeshRenderer material.
        stretch.texturesToAnimate = new[] { background.GetComponent<MeshRenderer>().material };

        GameObject fog = Obj("Fog");
        Add<MeshRenderer>("FogNear", fog.transform);
        Add<MeshRenderer>("FogFar", fog.transform);
        // The alpha override of 0.5 sits on the Fog parent; its near and far renderers are
        // children.
        Host.Set(fog.AddComponent<MaterialAlphaOverride>(), "alphaOverride", 0.5f);

        PlatformSpecificDestroyer controls = Add<PlatformSpecificDestroyer>("Controls");
        controls.mobileObject = Obj("TouchControls", controls.transform);
        // Both the touch and the keyboard objects are built. PlatformSpecificDestroyer is given
        // both.
        controls.pcObject = Obj("KeyboardHints", controls.transform);

        // The hazard's DamagingTrait keeps its default direction, Right. A "collide Player Hazard"
        // input reaches Player.OnCollisionEnter2D with it.
        Add<DamagingTrait>("Hazard");
    }

    static ParticleSystem Dust(string name, ParticleLayer.SortingLayers layer)
    {
        // Each dust object gets a ParticleSystem, a Renderer and a ParticleLayer that holds its
        // sorting layer.
        ParticleSystem dust = Add<ParticleSystem>(name);
        dust.gameObject.AddComponent<Renderer>();
        Host.Set(dust.gameObject.AddComponent<ParticleLayer>(), "layerName", layer);
        return dust;
    }
}
