/*
 * Runs the master menu scene. On load it restores the saved diver and buddy skins, the selected
 * planet and the purchased radio songs, then plays any pending planet-unlock or suit-reward
 * popups. Tab methods such as TriggerMenu_Story set curMenuType first and then call TriggerMenu,
 * which slides out the open menu, instantiates the new prefab under menusWrapper and restarts the
 * ExitInputCheck loop that reads that menu's input. A second loop, Console_InputCheck, runs on
 * console, editor and desktop players and pages between planets and main tabs with the shoulder
 * buttons. State is shared through curMenu, curMenuType, currentPlanet, static shop-choice fields
 * and PlayerPrefs keys for the planet, unlocks and launch flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using Spine;
using UnityEngine.EventSystems;

/// <summary>
/// Needs CC_AnalogTV, CC_PhotoFilter, CC_FastVignette and MissionManager components on the same
/// GameObject, because Awake and the dive loaders fetch them with GetComponent. ExitInputCheck also
/// pans a MasterMenuCamera found on this object or a parent, and only when one exists.
/// </summary>
public class SurfaceButtons : MonoBehaviour
{
    /// <summary>
    /// NULL means no menu is open. Each TriggerMenu_ method flips curMenuType between its own value
    /// and NULL, so pressing the same tab twice closes that tab's menu.
    /// </summary>
    public enum MenuType{
        NULL,
        Story,
        Arcade,
        Stash,
        Shop,
        Prefs,
        BuyMore
    }


    public delegate void PlanetChange(PlanetChoices newPlanet);
    /// <summary>
    /// Raised at the end of SetPlanetaryMode, after the new surface, highlights and tab images are
    /// in place. Listeners therefore see the finished switch.
    /// </summary>
    public static event PlanetChange OnPlanetChange;

    public AudioSource radioAudio;
    /// <summary>
    /// The base playlist. AssignRadioAudio copies it into audioClips and then appends each
    /// purchased song clip after it.
    /// </summary>
    [SerializeField] private AudioClip[] defaultRadioClip;
    [SerializeField] private AudioClip clip_red;
    [SerializeField] private AudioClip clip_twwp;
    [SerializeField] private AudioClip clip_cc;
    [SerializeField] private AudioClip clip_song1;
    [SerializeField] private AudioClip clip_song2;
    [SerializeField] private AudioClip clip_song3;

    public AudioSource ccAudio;
    public AudioSource buttonAudio3;

    public Animator radio;
    /// <summary>
    /// Taken from diverAnim's GameObject in Awake. UpdateDiverSkin writes the diver skin through
    /// it, so it must be set before the first skin update.
    /// </summary>
    private SkeletonAnimation diverSkeleton;
    public Animator diverAnim;
    public ReSkin buddySkin;
    [Header("Menu Objects")]
    public GameObject menusWrapper;
    public GameObject settingsMenu;
    /// <summary>
    /// The single open menu instance, or null when no menu is open. TriggerMenu nulls it as soon as
    /// the slide-out starts, even though the object itself lives on for up to 0.5 seconds.
    /// </summary>
    private GameObject curMenu;
    /// <summary>
    /// Handle to the running ExitInputCheck coroutine, kept so TriggerMenu can stop it before
    /// starting the loop for a newly opened menu.
    /// </summary>
    private IEnumerator exitInputCheck;
    [Header("Misc Objects")]
    public GameObject settingsPC;
    public GameObject settingsPhone;
    public GameObject oreWindowPC;
    public GameObject ExitButtonPC;
    public GameObject oreWindowPhone;
    public GameObject dayNightCircle;
    public Text currentStarStuff;
    public Text currentStarStuff3D;
    public Text currentStarStuff2;
    public Text currentStarStuff3D2;

    /// <summary>
    /// Awake fills the analog TV, photo filter and vignette entries with GetComponent on this
    /// GameObject, and Start turns those three off.
    /// </summary>
    [HideInInspector] public CC_AnalogTV colorful_analogTV;
    [HideInInspector] public CC_BrightnessContrastGamma colorful_brightness;
    [HideInInspector] public CC_Blend colorful_blend;
    [HideInInspector] public CC_PhotoFilter colorful_photofilter;
    [HideInInspector] public CC_FastVignette colorful_vignette;

    public Toggle toggleMenuMid_story;
    public Toggle toggleMenuMid_arcade;
    public Toggle toggleMenuMid_stash;
    public Toggle toggleMenuMid_shop;
    public Toggle toggleMenuMid_prefs;
    public Toggle toggleMenuMid_exit;

    public Animator animatorMenuMid_stash;
    public Animator animatorBuyMore;

    public Toggle toggleCentauri;
    public Toggle toggleCalypso;
    public Toggle toggleLoki;

    public GameObject centauriButtonHighlight;
    public GameObject calypsoButtonHighlight;
    public GameObject lokiButtonHighlight;

    public Animator calypsoLock;
    public Animator lokiLock;
    public GameObject planetLock;
    public Animator planetLockAnim;
    public Text planetLockText;
    public Text planetLockText3D;

    public Image storyTabImage;
    public Image arcadeTabImage;

    private GameObject curSurface;
    public Transform surfaceWrapper;

    public Sprite centauri_planetImage;
    public Sprite calypso_planetImage;
    public Sprite loki_planetImage;

    /// <summary>
    /// A random idle index from 0 to 3, picked once in Start. UpdateDiverSkin passes it back to
    /// SetDiverPosition, so a skin change replays the same idle pose.
    /// </summary>
    private int diverPos;
    /// <summary>
    /// Changed only in SetPlanetaryMode. It decides which story, arcade and comic prefabs are
    /// loaded and which endless dive scene LoadEndlessDive picks.
    /// </summary>
    private PlanetChoices currentPlanet;

    /// <summary>
    /// Inspector switch that makes Start treat Calypso and Loki as unlocked even without a saved
    /// purchase key.
    /// </summary>
    [SerializeField] private bool enablePlanets;

    /// <summary>
    /// All completion and suit popups share one parent window. UnlockPlanet turns on one child,
    /// activates that parent, then waits until something else deactivates it.
    /// </summary>
    public GameObject popUp_planet1Completed;
    public GameObject popUp_planet2Completed;
    public GameObject popUp_gameCompleted;

    public GameObject popUp_planet1Suit;
    public GameObject popUp_planet2Suit;
    public GameObject popUp_planet3Suit;

    /// <summary>
    /// Stays false until Awake has restored the saved planet toggle. Until then SetPlanetaryMode
    /// skips the button sound and the spaceship fly-in panel.
    /// </summary>
    private bool initd = false;

    public MarketplaceScript marketplace;

    /// <summary>
    /// Set by LoadDiveLevel when the first-mission comic starts, so further presses during the
    /// 5-second wait do not queue more comics or loads.
    /// </summary>
    private bool diveAnimPlaying = false;

    private GameObject texture;

    /// <summary>
    /// Playlist rebuilt by AssignRadioAudio. selectedClip is the index into it that ToggleRadio2
    /// steps through, with 0 being the first default clip.
    /// </summary>
    private List<AudioClip> audioClips;
    private int selectedClip;

    /// <summary>
    /// The pending shop choice that ConfirmPurchase acts on: the purchase key, its stash category
    /// and its price. TriggerMenu reuses the key and category to preselect the bought item when the
    /// stash opens.
    /// </summary>
    public static string currentItemChoice = null;
    public static StashSkinType currentItemType= 0;
    public static int currentItemPrice;
    /// <summary>
    /// SetMissionPanel matches this against each story option's prereqMissionName, to pick the
    /// mission that follows the one just finished.
    /// </summary>
    public static MissionName continuedMission;

    public Camera console_camera;

    public GameObject buyMore_imagePrompt;
    public Toggle buyMore_toggle;

    public Selectable[] console_mainMenuButtons;
    public static bool _enableMissions;

    private MenuType curMenuType;
    /// <summary>
    /// When true, the next TriggerMenu leaves the current UI selection alone and resets this to
    /// false. Start sets it before opening the story menu on a continue.
    /// </summary>
    public static bool overrideObjSelection = false;

    /// <summary>
    /// The six main-tab toggles, built in Awake. UpdateMenuToggle uses the list to tell tabs apart
    /// from toggles inside the settings menu.
    /// </summary>
    List<Toggle> menuTabs;

    /// <summary>
    /// Mirrors whether the shop's purchase popup is showing. While it is true, ExitInputCheck skips
    /// shop navigation and Console_InputCheck skips shoulder paging.
    /// </summary>
    private bool shopPopup = false;
    /// <summary>
    /// Set by ConfirmPurchase after a non-map purchase. The next TriggerMenu consumes it once, to
    /// select the bought item in the stash it opens.
    /// </summary>
    private static bool scrollToStashItem = false;

    /// <summary>
    /// Previous-frame values of the analog triggers, used for edge detection. A tab step fires only
    /// on the frame an axis moves from at or below 0 to above 0. For example, readings of 0 then
    /// 0.8 fire once, while 0.8 then 1.0 do not fire again.
    /// </summary>
    float lastLTrigger;
    float lastRTrigger;

    /// <summary>
    /// The main tab that Console_InputCheck steps left or right from. CheckMenuExit returns focus
    /// to it when a menu is cancelled.
    /// </summary>
    Selectable currentMainMenuSelection;
    /// <summary>
    /// The planet toggle that the single shoulder buttons page from. SetPlanetaryMode updates it
    /// whenever a planet is chosen.
    /// </summary>
    Selectable currentPlanetSelection;

    public Button buddyButton;

    /// <summary>
    /// The UI selection captured when a menu opens without override. CheckMenuExit restores it on
    /// cancel when overrideObjSelection is true.
    /// </summary>
    GameObject console_currentReturnSelection;

    /// <summary>
    /// The map a pending shop purchase refers to. ConfirmPurchase starts UnlockPlanet with it and
    /// then resets it to ShopItem_Map.NULL.
    /// </summary>
    public static ShopItem_Map selectedMap = 0;

    /// <summary>
    /// Every subscription here has a matching removal in OnDisable, so the static events stop
    /// calling this instance once it is disabled or destroyed.
    /// </summary>
    void OnEnable(){
        StashToggle.OnSkinUpdate += UpdateDiverSkin;
        UtilityManager.OnStarStuffUpdate += UpdateStarStuff;
        SettingButtons.OnVFXSettingsChanged += SetVFXEffects;
        MarketplaceScript.OnStoreAvailable += EnableBuyMore;
        MarketplaceScript.OnPurchaseValid += HideBuyMore;
        MarketplaceScript.OnUnlockPlanet += UnlockPlanetImmediate;
        MasterMenuShopUtility.OnPreviewingMusic += OnMusicPreview;
    }
    void OnDisable(){
        StashToggle.OnSkinUpdate -= UpdateDiverSkin;
        UtilityManager.OnStarStuffUpdate -= UpdateStarStuff;
        SettingButtons.OnVFXSettingsChanged -= SetVFXEffects;
        MarketplaceScript.OnStoreAvailable -= EnableBuyMore;
        MarketplaceScript.OnPurchaseValid -= HideBuyMore;
        MarketplaceScript.OnUnlockPlanet -= UnlockPlanetImmediate;
        MasterMenuShopUtility.OnPreviewingMusic -= OnMusicPreview;
    }

    /// <summary>
    /// Reads the key "ShopItem.Map." plus the enum name, for example ShopItem.Map.CalypsoMap. A
    /// missing key reads as 0, so an unknown map counts as not owned.
    /// </summary>
    private static bool HasPlanet(ShopItem_Map map){
        if (PlayerPrefs.GetInt("ShopItem.Map."+map, 0)==1){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the map as an int for the next load of this menu. Start reads it back, acts on 2
    /// (Calypso), 3 (Loki) or 4 (Ganymede), and writes 0 after acting.
    /// </summary>
    public static void SetUnlockPlanet(ShopItem_Map map){
        PlayerPrefs.SetInt("OnLoadMasterMenu_UnlockPlanet", (int)map);
    }

    /// <summary>
    /// Unlocks the planet toggle and hides its lock with no popup or animation. Maps other than
    /// Calypso and Loki are ignored.
    /// </summary>
    private void UnlockPlanetImmediate(ShopItem_Map map){
        if (map == ShopItem_Map.CalypsoMap){
            toggleCalypso.interactable=true;
            calypsoLock.gameObject.SetActive(false);
        }
        else if (map == ShopItem_Map.LokiMap){
            toggleLoki.interactable = true;
            lokiLock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Coroutine that plays the unlock sequence for one map and can also award the previous
    /// planet's suit. The planet dialog is skipped when _planetSkip is set or the map is already
    /// owned. Each popup waits until the shared window is closed before continuing. Purchases are
    /// registered so that a later HasPlanet or CheckPurchase call sees them.
    /// </summary>
    private IEnumerator UnlockPlanet(ShopItem_Map map, bool includeSuit = false, bool _planetSkip=false){

        // For example, Start calls this for an owned Calypso map: HasPlanet is true, so only the
        // suit check runs. ConfirmPurchase calls it for a new map: HasPlanet is false, so the full
        // dialog plays.
        bool skipPlanetDialog = _planetSkip || HasPlanet(map);

        // Waits out any scene load and the creation of an EventSystem, because the popups need
        // working UI input to be closed.
        while(Application.isLoadingLevel || EventSystem.current==null){
            yield return null;
        }
        yield return null;

        // Registers the map only when the dialog is about to show, which writes the key HasPlanet
        // checks, so the same map's dialog is skipped on later loads.
        if (skipPlanetDialog==false){
            UtilityManager.RegisterPurchase("ShopItem.Map."+map);
            MarketplaceScript.RegisterShopPurchase(StashSkinType.Map);
        }

        GameObject window = popUp_planet1Completed.transform.parent.gameObject;
        // WaitForSeconds runs on scaled time, so the scale is forced to 1 in case a menu or pause
        // left it at 0; otherwise the 1.2-second waits would never end.
        Time.timeScale=1f;
        if (map == ShopItem_Map.CalypsoMap){
            if (!skipPlanetDialog){
                popUp_planet1Completed.SetActive(true);
                popUp_planet2Completed.SetActive(false);
                popUp_gameCompleted.SetActive(false);

                window.gameObject.SetActive(true);
                // Polls once per frame until the window is deactivated, which happens outside this
                // method when the player dismisses the popup.
                while(window.gameObject.activeInHierarchy){
                    yield return null;
                }

                popUp_planet1Completed.SetActive(false);
                toggleCalypso.interactable=true;
                calypsoLock.SetTrigger("Unlocked");

                // Lets the lock's Unlocked animation play before the banner appears.
                yield return new WaitForSeconds(1.2f);

                // Turning the object off and on again restarts its Animator, so the banner
                // animation plays from the start each time it is triggered.
                planetLock.gameObject.SetActive(false);
                planetLock.gameObject.SetActive(true);
                planetLockAnim.SetTrigger("calypso");
                planetLockText.text = "NEW PLANET UNLOCKED!";
                planetLockText3D.text = "NEW PLANET UNLOCKED!";

                calypsoLock.gameObject.SetActive(false);
            }

            if (includeSuit){
                // Opening Calypso pays out the Centauri suit, but only when
                // goldCompletion_centauri is exactly 25 and the suit is not yet owned. The suit is
                // registered only after the popup closes, so if the sequence is cut short it shows
                // again on the next load.
                if (MarketplaceScript.goldCompletion_centauri==25 && UtilityManager.CheckPurchase("ShopItem.Suit."+Stash_SuitName.Centauri)==false){
                    popUp_planet1Suit.SetActive(true);
                    popUp_planet2Suit.SetActive(false);
                    popUp_planet3Suit.SetActive(false);

                    window.gameObject.SetActive(true);
                    while(window.gameObject.activeInHierarchy){
                    yield return null;
                    }

                    popUp_planet1Suit.SetActive(false);

                    animatorMenuMid_stash.SetTrigger("Glow");
                    UtilityManager.RegisterPurchase("ShopItem.Suit."+Stash_SuitName.Centauri);
                }
            }
        }
        else if (map == ShopItem_Map.LokiMap){
            if (!skipPlanetDialog){
                popUp_planet1Completed.SetActive(false);
                popUp_planet2Completed.SetActive(true);
                popUp_gameCompleted.SetActive(false);

                window.gameObject.SetActive(true);
                while(window.gameObject.activeInHierarchy){
                    yield return null;
                }

                popUp_planet2Completed.SetActive(false);
                toggleLoki.interactable=true;
                lokiLock.SetTrigger("Unlocked");

                yield return new WaitForSeconds(1.2f);

                planetLock.gameObject.SetActive(false);
                planetLock.gameObject.SetActive(true);
                planetLockAnim.SetTrigger("loki");
                planetLockText.text = "NEW PLANET UNLOCKED!";
                planetLockText3D.text = "NEW PLANET UNLOCKED!";

                lokiLock.gameObject.SetActive(false);
            }

            if (includeSuit){
                // The Loki step awards the Calypso suit under the same rule: gold completion
                // exactly 25 and the suit not yet owned.
                if (MarketplaceScript.goldCompletion_calypso==25 && UtilityManager.CheckPurchase("ShopItem.Suit."+Stash_SuitName.Calypso)==false){
                    popUp_planet1Suit.SetActive(false);
                    popUp_planet2Suit.SetActive(true);
                    popUp_planet3Suit.SetActive(false);

                    window.gameObject.SetActive(true);
                    while(window.gameObject.activeInHierarchy){
                        yield return null;
                    }

                    popUp_planet2Suit.SetActive(false);

                    animatorMenuMid_stash.SetTrigger("Glow");
                    UtilityManager.RegisterPurchase("ShopItem.Suit."+Stash_SuitName.Calypso);
                }
            }
        }
        else if (map == ShopItem_Map.GanymedeMap){
            // Ganymede has no planet toggle or lock here; its dialog is only the game-completed
            // popup, followed by the chance of the Loki suit.
            if (skipPlanetDialog==false){

                popUp_planet1Completed.SetActive(false);
                popUp_planet2Completed.SetActive(false);
                popUp_gameCompleted.SetActive(true);

                window.gameObject.SetActive(true);
                while(window.gameObject.activeInHierarchy){
                    yield return null;
                }

                popUp_gameCompleted.SetActive(false);
            }

            if (includeSuit){
                if (MarketplaceScript.goldCompletion_loki==25 && UtilityManager.CheckPurchase("ShopItem.Suit."+Stash_SuitName.Loki)==false){
                    popUp_planet1Suit.SetActive(false);
                    popUp_planet2Suit.SetActive(false);
                    popUp_planet3Suit.SetActive(true);
                    
                    window.gameObject.SetActive(true);
                    while(window.gameObject.activeInHierarchy){
                        yield return null;
                    }

                    popUp_planet3Suit.SetActive(false);

                    animatorMenuMid_stash.SetTrigger("Glow");
                    UtilityManager.RegisterPurchase("ShopItem.Suit."+Stash_SuitName.Loki);
                }
            }
        }
    }


	// Use this for initialization
	void Awake () {
        // Caps the menu scene at 30 frames per second. The Time.deltaTime step of the arcade
        // scroll in CheckDiveMenuInput follows from this.
        Application.targetFrameRate = 30;

        diverSkeleton = diverAnim.GetComponent<SkeletonAnimation>();
        // Applies the saved diver and buddy skins before the first frame. The second lookup, with
        // true, supplies the filename argument that the buddy branch of UpdateDiverSkin uses.
        UpdateDiverSkin(StashSkinType.Diver, StashToggle.RetrievePlayerSkinPref(StashSkinType.Diver),StashToggle.RetrievePlayerSkinPref(StashSkinType.Diver, true));
        UpdateDiverSkin(StashSkinType.Buddy, StashToggle.RetrievePlayerSkinPref(StashSkinType.Buddy), StashToggle.RetrievePlayerSkinPref(StashSkinType.Buddy, true));
        colorful_analogTV = GetComponent<CC_AnalogTV>();
        colorful_photofilter = GetComponent<CC_PhotoFilter>();
        colorful_vignette = GetComponent<CC_FastVignette>();

        // Runs the first SettingButtons' Awake directly, because components on an inactive object
        // get no Awake from Unity. The search includes inactive children for that reason, and the
        // menu is destroyed right after.
        SettingButtons[] settingsButtons = settingsMenu.GetComponentsInChildren<SettingButtons>(true);
        if (settingsButtons!=null && settingsButtons.Length>0){
            settingsButtons[0].Awake();
        }

        Object.Destroy(settingsMenu.gameObject);

        // Restores the saved planet index, where 0, 1 and 2 select Centauri, Calypso and Loki. Any
        // other stored value turns no toggle on.
        if (GetCurrentPlanet()==0){
            toggleCentauri.isOn=true;
        }
        else if (GetCurrentPlanet()==1){
            toggleCalypso.isOn = true;
        }
        else if (GetCurrentPlanet()==2){
            toggleLoki.isOn = true;
        }

        // Set only after the toggle restore above, so that restoring the planet does not play the
        // sound or fly-in panel.
        initd = true;
        // A static field keeps its value across scene reloads, so a scroll request left over from
        // an earlier visit is dropped here.
        scrollToStashItem = false;

        AssignRadioAudio();

        menuTabs = new List<Toggle>(new Toggle[]{toggleMenuMid_story, toggleMenuMid_arcade, toggleMenuMid_stash, toggleMenuMid_shop, toggleMenuMid_prefs, toggleMenuMid_exit});

        // Seeds edge detection with the current Mac trigger axes, so a trigger already held at
        // load is not read as a new press.
        lastLTrigger = Input.GetAxisRaw("LeftShoulder2Mac");
        lastRTrigger = Input.GetAxisRaw("RightShoulder2Mac");
    }

    /// <summary>
    /// One-shot handler: it starts the delayed login and unsubscribes itself, so later title clicks
    /// do nothing here.
    /// </summary>
    private void LoginToSocial(){
        StartCoroutine(LoginToSocialDelayed());
        TitleScreen.OnTitleScreenClicked-=LoginToSocial;
    }

    /// <summary>
    /// Waits one second on the real-time clock, which ignores Time.timeScale, then initializes the
    /// marketplace.
    /// </summary>
    private IEnumerator LoginToSocialDelayed(){
        float duration = Time.realtimeSinceStartup+1f;
        while(duration>Time.realtimeSinceStartup){
            yield return null;
        }
        marketplace.Initialize();
    }
	void Start () {

        // Only while AppStarted is 0 does this spawn the title screen and defer marketplace setup
        // until it is clicked. The flag is written to 1 at once, so later loads skip both.
        if (PlayerPrefs.GetInt("AppStarted", 0)==0){
            TitleScreen.OnTitleScreenClicked+=LoginToSocial;

            GameObject title = (GameObject)Instantiate(Resources.Load("PlanetSurface/1 Title Screen"));
            PlayerPrefs.SetInt("AppStarted", 1);
        }

        // Runs before the Texture Canvas is instantiated below, so only dayNightCircle is affected
        // here; the texture is handled after it is created.
        SetVFXEffects(SettingButtons.VFXEnabled);

        // The integer overload excludes the maximum, so this yields 0 to 3, matching the four idle
        // triggers.
        diverPos = Random.Range (0,4);
        SetDiverPosition(diverPos);

        UpdateDiverSkin(StashSkinType.Diver, StashToggle.RetrievePlayerSkinPref(StashSkinType.Diver),StashToggle.RetrievePlayerSkinPref(StashSkinType.Diver, true));

        // Reapplies the diver skin 0.05 seconds later. Invoke finds the method by its string name,
        // so renaming DelayedDiverSkinSet breaks this call without any compile error.
        Invoke("DelayedDiverSkinSet", 0.05f);

        if (currentStarStuff!=null){
            currentStarStuff.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
        if (currentStarStuff3D!=null){
            currentStarStuff3D.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
        if (currentStarStuff2!=null){
            currentStarStuff2.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
        if (currentStarStuff3D2!=null){
            currentStarStuff3D2.text = UtilityManager.GetCurrentStarStuff().ToString();
        }

        // On a continue, opens the story tab with overrideObjSelection set. SetMissionPanel later
        // clears the Continue key and picks the mission that follows.
        if (PlayerPrefs.GetInt("Continue",0)==1){
            overrideObjSelection = true;
            toggleMenuMid_story.isOn = true;
        }

        // Each planet below gets its own check. If owned or forced, the planet is unlocked at once
        // and only the suit check runs. A pending unlock value of 2, 3 or 4 is cleared and plays
        // the full dialog. Otherwise a gold completion of exactly 25 with the suit not owned plays
        // only the suit popup. With enablePlanets but no saved key, HasPlanet is false inside
        // UnlockPlanet, so the dialog plays and the map is registered.
        int unlockPlanet = PlayerPrefs.GetInt("OnLoadMasterMenu_UnlockPlanet", 0);
        if (HasPlanet(ShopItem_Map.CalypsoMap) || enablePlanets){
            UnlockPlanetImmediate(ShopItem_Map.CalypsoMap);
            StartCoroutine(UnlockPlanet(ShopItem_Map.CalypsoMap, true));
        }
        else if (unlockPlanet==2){
            PlayerPrefs.SetInt("OnLoadMasterMenu_UnlockPlanet", 0);
            StartCoroutine(UnlockPlanet(ShopItem_Map.CalypsoMap, true));
        }
        else if(MarketplaceScript.goldCompletion_centauri==25 && UtilityManager.CheckPurchase("ShopItem.Suit."+Stash_SuitName.Centauri)==false){
            StartCoroutine(UnlockPlanet(ShopItem_Map.CalypsoMap, true, true));
        }

        if (HasPlanet(ShopItem_Map.LokiMap) || enablePlanets){
            UnlockPlanetImmediate(ShopItem_Map.LokiMap);
            StartCoroutine(UnlockPlanet(ShopItem_Map.LokiMap, true));
        }
        else if (unlockPlanet==3){
            PlayerPrefs.SetInt("OnLoadMasterMenu_UnlockPlanet", 0);
            StartCoroutine(UnlockPlanet(ShopItem_Map.LokiMap, true));
        }
        else if(MarketplaceScript.goldCompletion_calypso==25 && UtilityManager.CheckPurchase("ShopItem.Suit."+Stash_SuitName.Calypso)==false){
            StartCoroutine(UnlockPlanet(ShopItem_Map.LokiMap, true, true));
        }

        if (unlockPlanet==4){
            PlayerPrefs.SetInt("OnLoadMasterMenu_UnlockPlanet", 0);
            StartCoroutine(UnlockPlanet(ShopItem_Map.GanymedeMap, true));
        }
        else if(MarketplaceScript.goldCompletion_loki==25 && UtilityManager.CheckPurchase("ShopItem.Suit."+Stash_SuitName.Loki)==false){
            StartCoroutine(UnlockPlanet(ShopItem_Map.GanymedeMap, true, true));
        }

        // Default tab for shoulder paging until a menu is opened or focus is restored.
        currentMainMenuSelection = toggleMenuMid_story;
        
        // The input loop is started only for console, editor and desktop players, which use
        // gamepad or keyboard navigation.
        if (Application.isConsolePlatform || Application.isEditor || Application.platform==RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer){
            StartCoroutine(Console_InputCheck());
        }

        oreWindowPC.SetActive(true);
        oreWindowPhone.SetActive(false);
        ExitButtonPC.SetActive(true);
        dayNightCircle.SetActive(true);

        // The Texture Canvas overlay is created here and hidden at once when VFX are off.
        // SetVFXEffects toggles it afterwards.
        texture = (GameObject)Instantiate(Resources.Load("Master Menus/Texture Canvas"));

        if (SettingButtons.VFXEnabled==false){texture.SetActive(false);}

        if (SettingButtons.VFXEnabled){
            colorful_analogTV.enabled=false;
            colorful_photofilter.enabled = false;
            colorful_vignette.enabled = false;
        }
        else{
            colorful_analogTV.enabled=false;
            colorful_photofilter.enabled = false;
            colorful_vignette.enabled = false;
        }


	}

    /// <summary>
    /// Target of the Invoke in Start; it repeats the diver skin update with the saved preference.
    /// </summary>
    private void DelayedDiverSkinSet(){
        UpdateDiverSkin(StashSkinType.Diver, StashToggle.RetrievePlayerSkinPref(StashSkinType.Diver),StashToggle.RetrievePlayerSkinPref(StashSkinType.Diver, true));
    }

    public void ExitButton(){
        Application.Quit();
    }

    public void CentauriEndlessSTART(){
        Application.LoadLevel("AlphaCentauriDive");
    }

    /// <summary>
    /// Delays the Centauri endless scene load by 4 seconds. Invoke resolves CentauriEndlessSTART by
    /// name.
    /// </summary>
    public void CentauriEndless(){
        Invoke("CentauriEndlessSTART", 4f);
    }

    public void CalypsoEndless(){
        Application.LoadLevel("AlphaCalypsoDive");
    }

    public void LokiEndless(){
        Application.LoadLevel("AlphaLokiDive");
    }

    /// <summary>
    /// Rebuilds the playlist from scratch each call: the default clips first, then each purchased
    /// song in a fixed order. ConfirmPurchase calls it again so a new song joins the radio at once.
    /// </summary>
    private void AssignRadioAudio(){
        audioClips = new List<AudioClip>(defaultRadioClip);
        if (UtilityManager.CheckPurchase("ShopItem.Music."+ShopItem_Song.Red1)){
            audioClips.Add(clip_red);
        }
        if (UtilityManager.CheckPurchase("ShopItem.Music."+ShopItem_Song.TWWP1)){
            audioClips.Add(clip_twwp);
        }
        if (UtilityManager.CheckPurchase("ShopItem.Music."+ShopItem_Song.CC1)){
            audioClips.Add(clip_cc);
        }
        if (UtilityManager.CheckPurchase("ShopItem.Music."+ShopItem_Song.Planet1Song)){
            audioClips.Add(clip_song1);
        }
        if (UtilityManager.CheckPurchase("ShopItem.Music."+ShopItem_Song.Planet2Song)){
            audioClips.Add(clip_song2);
        }
        if (UtilityManager.CheckPurchase("ShopItem.Music."+ShopItem_Song.Planet3Song)){
            audioClips.Add(clip_song3);
        }
    }
    /// <summary>
    /// Each press steps through audioClips, and after the last clip the radio turns off. With three
    /// clips, presses play clip 0, then 1, then 2, and the fourth press stops. isPlaying is also
    /// false after a clip ends by itself, so the next press restarts at clip 0.
    /// </summary>
    public void ToggleRadio2(){
        if (radioAudio.isPlaying){
            if (selectedClip>=audioClips.Count-1){
                selectedClip=0;
                radioAudio.Stop();
                radio.SetTrigger("PowerOffRadioTrigger");
            }
            else{
                selectedClip++;
                radioAudio.clip = audioClips[selectedClip];
                radioAudio.Play();
            }
        }
        else{
            selectedClip=0;
            radioAudio.clip = audioClips[selectedClip];
            radioAudio.Play();
            radio.SetTrigger("PowerOnRadioTrigger");
        }
    }

    /// <summary>
    /// Stops playback, rewinds to the first clip and plays the power-off animation.
    /// </summary>
    public void SilenceRadio(){
        radioAudio.Stop();
        selectedClip=0;
        radio.SetTrigger("PowerOffRadioTrigger");
    }

    /// <summary>
    /// While a shop music preview plays, the radio is silenced and its button disabled. When the
    /// preview ends the button is enabled again, but the radio stays off.
    /// </summary>
    private void OnMusicPreview(bool active){
        Button b = radio.GetComponent<Button>();
        if (active){
            SilenceRadio();
            if (b!=null){
                b.interactable = false;
            }
        }
        else{
            if (b!=null){
                b.interactable = true;
            }
        }
    }

    /// <summary>
    /// Maps 0 to 3 onto the four idle triggers, and pose 1 also plays ccAudio. Any other value
    /// falls back to the first idle.
    /// </summary>
    private void SetDiverPosition(int pos){
        if (pos==0){
            diverAnim.SetTrigger("Idle1Trigger");
        }
        else if (pos==1){
            diverAnim.SetTrigger("Idle2Trigger");
            ccAudio.Play();
        }
        else if (pos==2){
            diverAnim.SetTrigger("Idle3Trigger");
        }
        else if (pos==3){
            diverAnim.SetTrigger("Idle4Trigger");
        }
        else{
            diverAnim.SetTrigger("Idle1Trigger");
        }
    }

    /// <summary>
    /// For the diver, the skin name is set as the initial skin and Reset rebuilds the skeleton with
    /// it; the idle trigger is sent again first. For the buddy, only the filename is used to reload
    /// its sprite sheet. Other skin types are ignored.
    /// </summary>
    private void UpdateDiverSkin(StashSkinType type, string modName, string filename){
        if (type==StashSkinType.Diver){
            diverSkeleton.initialSkinName = modName;
            SetDiverPosition(diverPos);
            diverSkeleton.Reset();
        }
        else if (type==StashSkinType.Buddy){
            buddySkin.spriteSheetName = filename;
            buddySkin.ReloadSheet();
        }
    }

    /// <summary>
    /// Hides or shows a planet panel through alpha, interactable and raycast blocking, without
    /// deactivating its GameObject.
    /// </summary>
    private void SetPlanetCanvasGroup(CanvasGroup planet, bool active){

        planet.interactable = active;
        planet.blocksRaycasts = active;

        if (active){
            planet.alpha = 1;
        }
        else{
            planet.alpha = 0;
        }
    }

    public void SetStoryMode(){
    }

    /// <summary>
    /// Acts only when the toggle turns on, so the planet being turned off in a toggle group does
    /// not trigger a second switch.
    /// </summary>
    public void SetCentauri(bool activate){
        if (activate){
            SetPlanetaryMode(PlanetChoices.AlphaCentauri);
        }
    }

    public void SetCalypso(bool activate){

        if (activate){
            SetPlanetaryMode(PlanetChoices.AlphaCalypso);
        }
    }

    public void SetLoki(bool activate){
        if (activate){
            SetPlanetaryMode(PlanetChoices.AlphaLoki);
        }
    }

    /// <summary>
    /// Any planet other than Calypso or Loki loads the Centauri endless dive.
    /// </summary>
    public void LoadEndlessDive(){
        MissionManager missionManager = GetComponent<MissionManager>();
        if (currentPlanet == PlanetChoices.AlphaCalypso){
            missionManager.LoadMission("AlphaCalypsoDive");
        }
        else if (currentPlanet == PlanetChoices.AlphaLoki){
            missionManager.LoadMission("AlphaLokiDive");
        }
        else{
            missionManager.LoadMission("AlphaCentauriDive");    
        }
        
    }

    /// <summary>
    /// Stored as the enum's int value. GetCurrentPlanet returns 0 when nothing has been saved yet.
    /// </summary>
    private static void SaveCurrentPlanet(PlanetChoices planet){
        PlayerPrefs.SetInt("CurrentlySelectedPlanet", (int)planet);
    }

    public static int GetCurrentPlanet(){
        return PlayerPrefs.GetInt("CurrentlySelectedPlanet", 0);
    }

    /// <summary>
    /// Saves the planet, then swaps the 3D surface prefab under surfaceWrapper. It slides out any
    /// open menu and destroys it after 0.5 seconds, then updates the highlight, the tab images and
    /// the planet selection used by shoulder paging. It ends by raising OnPlanetChange and freeing
    /// unreferenced assets.
    /// </summary>
    private void SetPlanetaryMode(PlanetChoices planet){

        currentPlanet = planet;
        SaveCurrentPlanet(currentPlanet);

        if (initd){
            buttonAudio3.Play();
            Instantiate(Resources.Load("PlanetSurface/Spaceship Flying Panel"));
        }
        // The old surface is destroyed first, so only one planet surface sits under surfaceWrapper
        // at a time.
        if (curSurface!=null){
            Object.Destroy(curSurface);
        }

        if (curMenu!=null){

            curMenu.GetComponentInChildren<Animator>();
            Animator a = curMenu.GetComponentInChildren<Animator>();

            if (a!=null){
                a.SetTrigger("Slider");
                GameObject remove = curMenu;
                Destroy(remove, 0.5f);
            }

        }
        if (planet == PlanetChoices.AlphaCentauri){
            curSurface = (GameObject)GameObject.Instantiate(Resources.Load("PlanetSurface/Centauri"));
            // Parent is set before localPosition, so the zero position centres the surface on the
            // wrapper rather than on the world origin.
            curSurface.transform.parent = surfaceWrapper;
            curSurface.transform.localPosition = Vector3.zero;

            centauriButtonHighlight.SetActive(true);
            calypsoButtonHighlight.SetActive(false);
            lokiButtonHighlight.SetActive(false);

            storyTabImage.sprite = centauri_planetImage;
            arcadeTabImage.sprite = centauri_planetImage;

            currentPlanetSelection = toggleCentauri;
            
        }
        else if (planet == PlanetChoices.AlphaCalypso){
            curSurface = (GameObject)GameObject.Instantiate(Resources.Load("PlanetSurface/Calypso"));
            curSurface.transform.parent = surfaceWrapper;
            curSurface.transform.localPosition = Vector3.zero;

            centauriButtonHighlight.SetActive(false);
            calypsoButtonHighlight.SetActive(true);
            lokiButtonHighlight.SetActive(false);

            storyTabImage.sprite = calypso_planetImage;
            arcadeTabImage.sprite = calypso_planetImage;

            currentPlanetSelection = toggleCalypso;
            
        }
        else if (planet == PlanetChoices.AlphaLoki){
            curSurface = (GameObject)GameObject.Instantiate(Resources.Load("PlanetSurface/Loki"));
            curSurface.transform.parent = surfaceWrapper;
            curSurface.transform.localPosition = Vector3.zero;

            centauriButtonHighlight.SetActive(false);
            calypsoButtonHighlight.SetActive(false);
            lokiButtonHighlight.SetActive(true);

            storyTabImage.sprite = loki_planetImage;
            arcadeTabImage.sprite = loki_planetImage;

            currentPlanetSelection = toggleLoki;
            
        }

        // Raised only after the scene reflects the new planet, and only when someone is
        // subscribed.
        if (OnPlanetChange!=null){
            OnPlanetChange.Invoke(planet);
        }
        // Frees textures and prefabs that nothing references any more, such as the previous
        // planet's surface.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Preselects a story mission in the open menu. On a continue, it takes the option whose
    /// prerequisite is continuedMission and falls back to the planet's first mission; otherwise it
    /// takes the first mission. The option is then clicked, selected and scrolled into view.
    /// Returns at once when no menu is open, as after the story tab is closed.
    /// </summary>
    public void SetMissionPanel(){
        if (curMenu==null){ return; }
        UIStoryOption option = null;

        UIStoryOptionWrapper wrapper = curMenu.GetComponentInChildren<UIStoryOptionWrapper>();

        string defaultName = MissionName.MissionCentauri1.ToString();
        if (currentPlanet==PlanetChoices.AlphaCalypso){
            defaultName = MissionName.MissionCalypso1.ToString();
        } else if (currentPlanet==PlanetChoices.AlphaLoki){
            defaultName = MissionName.MissionLoki1.ToString();
        }

        // The Continue key is cleared here, so the continue choice is used exactly once.
        if (PlayerPrefs.GetInt("Continue",0)==1){
            PlayerPrefs.SetInt("Continue",0);
            option = wrapper.storyOptions.Find(x=>x.prereqMissionName == continuedMission);
            if (option==null){
                option = wrapper.storyOptions.Find(x=>x.missionName.ToString()==defaultName);
            }
        }
        else{
            option = wrapper.storyOptions.Find (x=>x.missionName.ToString()==defaultName);
        }


        Toggle optionToggle = option.GetComponent<Toggle>();
        if (optionToggle!=null){
            PointerEventData data = new PointerEventData(EventSystem.current);
            // Sends a synthetic pointer click, so the toggle runs the same handlers as a real tap.
            optionToggle.OnPointerClick(data);

            EventSystem.current.SetSelectedGameObject(optionToggle.gameObject, data);

            ScrollRect scroller = curMenu.GetComponentInChildren<ScrollRect>();
            RectTransform rT_option = option.GetComponent<RectTransform>();
            if (scroller!=null){
                RectTransform rT_scroll = scroller.GetComponent<RectTransform>();
                // The scroll position is the option's child index divided by the child count. For
                // example, index 3 of 10 children gives 0.3. The coroutine keeps writing that
                // value for one second, so later layout or scroll updates don't move it away.
                float normalizedPosition = (float)option.transform.GetSiblingIndex()/(float)scroller.content.transform.childCount;
                scroller.horizontalNormalizedPosition=normalizedPosition;
                StartCoroutine(DelayedMissionPanelSet(normalizedPosition, scroller));
            }
        }

        option.SetText();
        
    }

    /// <summary>
    /// Selects a purchased item in the stash. It picks the suits, mods or songs list by type and
    /// takes the first StashToggle, in hierarchy order, whose Name appears inside itemName. It then
    /// clicks and selects that toggle, and on mobile scrolls to it using the same index-over-count
    /// rule as SetMissionPanel. Map purchases, an empty list or no match leave the selection
    /// unchanged.
    /// </summary>
    private void SetStashSelection(StashSkinType type, string itemName, BuyMoreStashButton stashScript){
        scrollToStashItem = false;
        if (type != StashSkinType.Map){
            GameObject wrapper = null;
            if (type == StashSkinType.Diver){
                wrapper = stashScript.stashWrapper_suits;
            }
            else if (type == StashSkinType.Buddy){
                wrapper = stashScript.stashWrapper_mods;
            }
            else if (type == StashSkinType.Music){
                wrapper = stashScript.stashWrapper_songs;
            }

            if (wrapper!=null){
                List<StashToggle> toggles = new List<StashToggle>(wrapper.GetComponentsInChildren<StashToggle>());

                if (toggles.Count>0){
                    StashToggle toggle = toggles.Find(x=>itemName.Contains(x.Name));
                    if (toggle==null){ return; }
                    Toggle scriptToggle = toggle.GetComponent<Toggle>(); 
                    if (scriptToggle!=null){
                        PointerEventData data = new PointerEventData(EventSystem.current);
                        scriptToggle.OnPointerClick(data);
                        EventSystem.current.SetSelectedGameObject(scriptToggle.gameObject);
                        if (Application.isMobilePlatform){
                            ScrollRect scroller = curMenu.GetComponentInChildren<ScrollRect>();

                            RectTransform rT_option = scriptToggle.GetComponent<RectTransform>();
                            RectTransform rT_scroll = scroller.GetComponent<RectTransform>();
                            float normalizedPosition = (float)scriptToggle.transform.GetSiblingIndex()/(float)scroller.content.transform.childCount;
                            scroller.horizontalNormalizedPosition=normalizedPosition;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// The first mission of each planet plays its comic panel and loads 5 seconds later. Any other
    /// mission loads at once. The fail counter in CrashMenu2 is reset to 1 on every call.
    /// </summary>
    public void LoadDiveLevel(){
        CrashMenu2.superMode_failNumCur = 1;
        string currentMission = UIStoryOption.GetCurrentMission();
        if (currentMission.Equals(MissionName.MissionCentauri1.ToString()) ||currentMission.Equals(MissionName.MissionCalypso1.ToString()) || currentMission.Equals(MissionName.MissionLoki1.ToString())){

            if (diveAnimPlaying==false){
                diveAnimPlaying = true;
                if (currentPlanet==PlanetChoices.AlphaCentauri){
                    Instantiate(Resources.Load("Comics/Level1 Dive Panel - Centauri"));
                }
                else if (currentPlanet==PlanetChoices.AlphaCalypso){
                    Instantiate(Resources.Load("Comics/Level1 Dive Panel - Calypso"));
                }
                else if (currentPlanet == PlanetChoices.AlphaLoki){
                    Instantiate(Resources.Load("Comics/Level1 Dive Panel - Loki"));
                }

                // Invoke calls LevelLoadDelay by name after the comic.
                Invoke("LevelLoadDelay", 5f);
            }

        }
        else{
            LevelLoadDelay();
        }
    }

    /// <summary>
    /// The first dive ever goes to the tutorial scene and marks TutorialSeen. After that,
    /// MissionManager loads the stored current mission.
    /// </summary>
    private void LevelLoadDelay(){

        MissionManager missionManager = GetComponent<MissionManager>();
        if (PlayerPrefs.GetInt("TutorialSeen",0)==0){
            PlayerPrefs.SetInt("TutorialSeen",1);
            Application.LoadLevel("TutorialScene");
        }
        else{
            missionManager.LoadMission(UIStoryOption.GetCurrentMission());
        }
    }

    /// <summary>
    /// Closes the open menu, then opens newMenu only if curMenuType is not NULL. Callers must set
    /// curMenuType first, so TriggerMenu(null) with NULL just closes. Opening parents the instance
    /// under menusWrapper and picks the canvas camera. It consumes a pending stash scroll, moves
    /// gamepad focus into the new menu unless overridden, and restarts the input loop.
    /// </summary>
    private void TriggerMenu(Object newMenu){
        if (curMenu!=null){

            // Prefers the second Animator when it is named Window. For example, with Animators
            // [root, Window] the Window one slides, and otherwise the first Animator found is
            // used.
            Animator[] animators = curMenu.GetComponentsInChildren<Animator>();
            Animator animToTrigger = null;
            if (animators.Length>=2){
                animToTrigger = animators[1];
            }
            if (animToTrigger==null || animToTrigger.name!="Window"){
                animToTrigger = curMenu.GetComponentInChildren<Animator>();
            }

            if (animToTrigger!=null){
                animToTrigger.SetTrigger("Slider");
                GameObject remove = curMenu;
                // Nulled before the delayed Destroy, so the input loops and a following open see
                // no menu at once.
                curMenu = null;
                if (Application.isConsolePlatform){
                    Destroy(remove, 0.25f);

                }else{
                    Destroy(remove, 0.5f);
                }
            }

                // Main menu buttons are made interactable again whenever a menu existed, even if
                // it had no Animator to slide.
                for (int i=0; i < console_mainMenuButtons.Length; i++){
                    if (console_mainMenuButtons[i]!=null){
                        console_mainMenuButtons[i].interactable=true;
                    }
                }
        }
        if (curMenuType!=MenuType.NULL){

            shopPopup = false;

            curMenu = (GameObject)Instantiate(newMenu);
            curMenu.transform.parent = menusWrapper.transform;
            Canvas canvas = curMenu.GetComponentInChildren<Canvas>();
            if (canvas!=null){
                // Editor, Windows and macOS players render menu canvases with console_camera;
                // other platforms use the main camera.
                if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer){
                    canvas.worldCamera = console_camera;   
                }
                else{
                    canvas.worldCamera = Camera.main;
                }
            }

            if (scrollToStashItem){
                scrollToStashItem = false;
                BuyMoreStashButton stashScript = curMenu.GetComponentInChildren<BuyMoreStashButton>();
                if (stashScript!=null){
                    SetStashSelection(currentItemType, currentItemChoice, stashScript);
                }
            }

            // Without override, the current selection is kept for cancel, the main tab matching
            // the menu is tracked, and focus jumps to the menu's Console_MenuSelectionStart marker
            // if it has one.
            if (overrideObjSelection==false){

                console_currentReturnSelection = EventSystem.current.currentSelectedGameObject;

                if (curMenuType== MenuType.Story){
                    currentMainMenuSelection = toggleMenuMid_story;
                }
                else if (curMenuType == MenuType.Arcade){
                    currentMainMenuSelection = toggleMenuMid_arcade;
                }
                else if (curMenuType == MenuType.Stash){
                    currentMainMenuSelection = toggleMenuMid_stash;
                }
                else if (curMenuType == MenuType.Shop){
                    currentMainMenuSelection = toggleMenuMid_shop;
                }
                else if (curMenuType == MenuType.Prefs){
                    currentMainMenuSelection = toggleMenuMid_prefs;
                }

                Console_MenuSelectionStart cMenuSelectionStart = curMenu.GetComponentInChildren<Console_MenuSelectionStart>();
                if (cMenuSelectionStart!=null){
                    EventSystem.current.SetSelectedGameObject(cMenuSelectionStart.gameObject);
                }

            }
            else{
                overrideObjSelection = false;
            }

            // ExitInputCheck reads curMenu and curMenuType when it starts, so it has to be started
            // after the new menu is assigned.
            if (Application.isConsolePlatform || Application.isEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer){
                // The loop of the menu just replaced is stopped, so only one loop reads the input.
                if (exitInputCheck!=null){
                    StopCoroutine(exitInputCheck);
                }
                exitInputCheck = ExitInputCheck();
                StartCoroutine(exitInputCheck);
            }
        }
    }

    /// <summary>
    /// The menu prefab is chosen by platform and current planet. SetMissionPanel then preselects a
    /// mission, and it returns early when this call has closed the menu.
    /// </summary>
    public void TriggerMenu_Story(){
        if (curMenuType == MenuType.Story){
            curMenuType = MenuType.NULL;
        }
        else{
            curMenuType = MenuType.Story;
        }

        if (Application.isConsolePlatform || UtilityManager.IsStandalone || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer){
            if (currentPlanet==PlanetChoices.AlphaCentauri){
                TriggerMenu(Resources.Load("Master Menus/CONSOLE/Master Story Menu - Centauri CONSOLE"));
            }
            else if (currentPlanet == PlanetChoices.AlphaCalypso){
                TriggerMenu(Resources.Load("Master Menus/CONSOLE/Master Story Menu - Calypso CONSOLE"));
            }
            else if (currentPlanet == PlanetChoices.AlphaLoki){
                TriggerMenu(Resources.Load("Master Menus/CONSOLE/Master Story Menu - Loki CONSOLE"));
            }
        }
        else{
            if (currentPlanet==PlanetChoices.AlphaCentauri){
                TriggerMenu(Resources.Load("Master Menus/Master Story Menu - Centauri"));
            }
            else if (currentPlanet == PlanetChoices.AlphaCalypso){
                TriggerMenu(Resources.Load("Master Menus/Master Story Menu - Calypso"));
            }
            else if(currentPlanet == PlanetChoices.AlphaLoki){
                TriggerMenu(Resources.Load("Master Menus/Master Story Menu - Loki"));
            }
        }
        SetMissionPanel();
    }

    /// <summary>
    /// Always loads from the CONSOLE folder. Linux gets the STEAM LINUX prefab whatever
    /// MySteamManager.Initialized says, and other platforms get the STEAM variant only when it is
    /// initialized.
    /// </summary>
    public void TriggerMenu_Arcade(){
        if (curMenuType == MenuType.Arcade){
            curMenuType = MenuType.NULL;
        }
        else{
            curMenuType = MenuType.Arcade;
        }

        if (currentPlanet==PlanetChoices.AlphaCentauri){
            if (!MySteamManager.Initialized){
                string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Arcade Menu - Centauri CONSOLE STEAM LINUX" :
                                                                                        "Master Menus/CONSOLE/Master Arcade Menu - Centauri CONSOLE";
                TriggerMenu(Resources.Load(modStr));
            }else{
                string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Arcade Menu - Centauri CONSOLE STEAM LINUX" :
                                                                                        "Master Menus/CONSOLE/Master Arcade Menu - Centauri CONSOLE STEAM";
                TriggerMenu(Resources.Load(modStr));
            }
        }
        else if (currentPlanet == PlanetChoices.AlphaCalypso){
            if (!MySteamManager.Initialized){
                string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Arcade Menu - Calypso CONSOLE STEAM LINUX" :
                                                                                        "Master Menus/CONSOLE/Master Arcade Menu - Calypso CONSOLE";
                TriggerMenu(Resources.Load(modStr));
            }else{
                string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Arcade Menu - Calypso CONSOLE STEAM LINUX" :
                                                                                        "Master Menus/CONSOLE/Master Arcade Menu - Calypso CONSOLE STEAM";
                TriggerMenu(Resources.Load(modStr));
            }
        }
        else if (currentPlanet == PlanetChoices.AlphaLoki){
            if (!MySteamManager.Initialized){
                string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Arcade Menu - Loki CONSOLE STEAM LINUX" :
                                                                                        "Master Menus/CONSOLE/Master Arcade Menu - Loki CONSOLE";
                TriggerMenu(Resources.Load(modStr));
            }else{
                string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Arcade Menu - Loki CONSOLE STEAM LINUX" :
                                                                                        "Master Menus/CONSOLE/Master Arcade Menu - Loki CONSOLE STEAM";
                TriggerMenu(Resources.Load(modStr));
            }
        }
    }

    /// <summary>
    /// Console, standalone, Windows and macOS use the CONSOLE stash prefab; other platforms use the
    /// touch prefab.
    /// </summary>
    public void TriggerMenu_Stash(){
        if (curMenuType == MenuType.Stash){
            curMenuType = MenuType.NULL;
        }
        else{
            curMenuType = MenuType.Stash;
        }

        if (Application.isConsolePlatform || UtilityManager.IsStandalone || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer){
            TriggerMenu(Resources.Load("Master Menus/CONSOLE/Master Stash Menu CONSOLE"));
        }
        else{
            TriggerMenu(Resources.Load("Master Menus/Master Stash Menu"));
        }
    }

    /// <summary>
    /// On the console branch, Linux loads its own shop prefab.
    /// </summary>
    public void TriggerMenu_Shop(){
        if (curMenuType == MenuType.Shop){
            curMenuType = MenuType.NULL;
        }
        else{
            curMenuType = MenuType.Shop;
        }

        if (Application.isConsolePlatform || UtilityManager.IsStandalone || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer){
            string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Master Shop Menu CONSOLE LINUX" : "Master Menus/CONSOLE/Master Shop Menu CONSOLE";
            TriggerMenu(Resources.Load(modStr));
        }
        else{
            TriggerMenu(Resources.Load("Master Menus/Master Shop Menu"));
        }
    }

    public void TriggerMenu_BuyMore(bool active){
        if (curMenuType == MenuType.BuyMore){
            curMenuType = MenuType.NULL;
        }
        else{
            curMenuType = MenuType.BuyMore;
        }

        TriggerMenu(Resources.Load("Master Menus/Master Menu BuyMore"));
    }

    /// <summary>
    /// Called when the marketplace reports a valid purchase. It closes the BuyMore menu, and
    /// setting NULL first keeps TriggerMenu from opening anything in its place.
    /// </summary>
    private void HideBuyMore(){
        if (curMenu!=null && curMenuType == MenuType.BuyMore){
            curMenuType = MenuType.NULL;
            TriggerMenu(null);
        }
    }

    /// <summary>
    /// Shows the BuyMore prompt and makes its toggle usable once the store is available. Each
    /// reference is null-checked.
    /// </summary>
    private void EnableBuyMore(){
        if (buyMore_imagePrompt!=null){
            buyMore_imagePrompt.SetActive(true);
        }
        if (buyMore_toggle!=null){
            buyMore_toggle.interactable=true;
        }
    }

    /// <summary>
    /// Writes the scroll value each frame for one second of scaled time, and stops early if the
    /// ScrollRect is destroyed.
    /// </summary>
    private IEnumerator DelayedMissionPanelSet(float scrollVal, ScrollRect scrollRect){
        float dur = 1f+Time.time;

        while(dur>Time.time){
            if (scrollRect!=null){
                scrollRect.horizontalNormalizedPosition = scrollVal;
                yield return null;
            }
            else{
                break;
            }
        }
    }

    public void TriggerMenu_Prefs(){
        if (curMenuType == MenuType.Prefs){
            curMenuType = MenuType.NULL;
        }
        else{
            curMenuType = MenuType.Prefs;
        }

        // Linux loads its own settings prefab; touch platforms use the Master Settings Menu.
        if (UtilityManager.IsStandalone || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.isConsolePlatform){
            string modStr = Application.platform == RuntimePlatform.LinuxPlayer ? "Master Menus/CONSOLE/Settings Menu CONSOLE LINUX" : "Master Menus/CONSOLE/Settings Menu CONSOLE";
            TriggerMenu(Resources.Load(modStr));
        }
        else{
            TriggerMenu(Resources.Load("Master Menus/Master Settings Menu"));
        }

    }

    /// <summary>
    /// Makes selection follow focus: when gamepad or keyboard navigation moves focus onto a toggle,
    /// that toggle is turned on. The ref cache makes it act only when the selection changes. Mouse
    /// clicks are left to the toggle's own click handling, and objects tagged CodeIgnore opt out.
    /// </summary>
    private void UpdateMenuToggle(ref GameObject cachedSelection){
        if (cachedSelection!=EventSystem.current.currentSelectedGameObject){
            cachedSelection = EventSystem.current.currentSelectedGameObject;

            if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1) || Input.GetMouseButtonDown (2)){
                return;
            }

            if (cachedSelection!=null && !cachedSelection.CompareTag("CodeIgnore")){
                Toggle selToggle = cachedSelection.GetComponent<Toggle>();
                if (selToggle!=null){

                    // In the settings menu only the main tabs switch on when focused, so moving
                    // over a settings toggle does not flip it.
                    if (curMenuType==MenuType.Prefs && menuTabs!=null && (!menuTabs.Contains(selToggle))){
                        //dont toggle
                    }
                    else{
                        selToggle.isOn = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// On Submit, triggers the menu's dive button. The condition reads as (option unlocked) OR
    /// (arcade menu), so arcade dives need no selected option, while story dives need a selected
    /// option whose lock image is off.
    /// </summary>
    private void CheckDiveMenuInput(){
        if (Input.GetButtonDown("Submit")){
            UIStoryOption option = EventSystem.current.currentSelectedGameObject!=null ? EventSystem.current.currentSelectedGameObject.GetComponent<UIStoryOption>() : null;
            if (option!=null && option.lockImage.enabled==false || curMenuType==MenuType.Arcade){
                MasterMenuDiveButton diveButton = curMenu.GetComponentInChildren<MasterMenuDiveButton>();
                if (diveButton!=null){
                    diveButton.TriggerMission();
                }
            }
        }
    }

    /// <summary>
    /// Also scrolls the arcade list with the vertical axis at 0.5 normalized units per second at
    /// full tilt. At the 30 fps cap that is about 0.0167 per frame, so a full sweep takes about 2
    /// seconds.
    /// </summary>
    private void CheckDiveMenuInput(ScrollRect scrollRect){

        CheckDiveMenuInput();

        if (curMenuType == MenuType.Arcade && scrollRect!=null){
            if (Input.GetAxis("Vertical")!=0){
                scrollRect.verticalNormalizedPosition+=Input.GetAxis("Vertical")*0.5f*Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Submit on a stash item calls RegisterEffect only when the toggle still shows its default
    /// sprite.
    /// </summary>
    private void CheckStashMenuInput(){
        if (Input.GetButtonDown("Submit")){
            StashToggle t = EventSystem.current.currentSelectedGameObject!=null ? EventSystem.current.currentSelectedGameObject.GetComponent<StashToggle>() : null;
            if (t!=null){
                Image img = t.GetComponent<Image>();
                if (img!=null && img.sprite == t.defaultImage){
                    t.RegisterEffect();
                }
            }
        }
    }

    /// <summary>
    /// Submit on an available shop entry asks the shop utility to start the purchase. Unavailable
    /// entries and a missing utility do nothing.
    /// </summary>
    private void CheckShopMenuInput(MasterMenuShopUtility shopUtil){
        if (Input.GetButtonDown("Submit") && shopUtil!=null){
            ShopStatusCheck s = EventSystem.current.currentSelectedGameObject!=null ? EventSystem.current.currentSelectedGameObject.GetComponent<ShopStatusCheck>() : null;
            if (s!=null){
                if (s.Available){
                    shopUtil.RequestPurchase();
                }
            }
        }
    }

    /// <summary>
    /// Returns true on any cancel input, including the platform-specific cancel buttons, which ends
    /// ExitInputCheck. It returns false without closing when the selection is tagged CodeIgnore. It
    /// turns off the tracked tab's toggle and restores focus: to the saved selection under
    /// override, else to the tracked tab, else to the tab matching curMenuType, with the exit
    /// toggle as fallback.
    /// </summary>
    private bool CheckMenuExit(){
        if (Input.GetButtonDown("Cancel") || Input.GetButtonDown("CancelMenu") || ((Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) && Input.GetButtonDown("CancelMac")) || ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer) && Input.GetButtonDown("CancelPC")) ){

            if (EventSystem.current.currentSelectedGameObject!=null && EventSystem.current.currentSelectedGameObject.CompareTag("CodeIgnore")){
                return false;
            }
 
            if (currentMainMenuSelection!=null){

                Toggle mainMenuToggle = currentMainMenuSelection.GetComponent<Toggle>();
                if (mainMenuToggle!=null){
                    mainMenuToggle.isOn = false;
                }
                if (overrideObjSelection && console_currentReturnSelection!=null){
                    EventSystem.current.SetSelectedGameObject(console_currentReturnSelection.gameObject);
                }
                else{
                    EventSystem.current.SetSelectedGameObject(currentMainMenuSelection.gameObject);
                }
            }
            else{

                if (curMenuType== MenuType.Story){
                    EventSystem.current.SetSelectedGameObject(toggleMenuMid_story.gameObject);
                }
                else if (curMenuType == MenuType.Arcade){
                    EventSystem.current.SetSelectedGameObject(toggleMenuMid_arcade.gameObject);
                }
                else if (curMenuType == MenuType.Stash){
                    EventSystem.current.SetSelectedGameObject(toggleMenuMid_stash.gameObject);
                }
                else if (curMenuType == MenuType.Shop){
                    EventSystem.current.SetSelectedGameObject(toggleMenuMid_shop.gameObject);
                }
                else if (curMenuType == MenuType.Prefs){
                    EventSystem.current.SetSelectedGameObject(toggleMenuMid_prefs.gameObject);
                }
                else{
                    EventSystem.current.SetSelectedGameObject(toggleMenuMid_exit.gameObject);
                }
            }

            return true;
        }
        return false;
    }
    /// <summary>
    /// Per-menu input loop, started by TriggerMenu. It pans the camera to the menu and waits one
    /// frame before looking up the arcade ScrollRect or the shop utility. It then routes input by
    /// curMenuType until the menu goes away or is cancelled, and pans back. When TriggerMenu stops
    /// it to open another menu, the pan back is skipped, because the new loop pans to its own menu.
    /// </summary>
    private IEnumerator ExitInputCheck(){

        bool clicked = false;
        GameObject cachedSelection = null;

        MasterMenuCamera masterCam = transform.GetComponentInParent<MasterMenuCamera>();
        if (masterCam!=null){
            StartCoroutine(masterCam.PanCamera(curMenuType));
        }

        yield return null;

        ScrollRect arcadeRect = null;
        MasterMenuShopUtility shop = null;
        if (curMenuType == MenuType.Arcade){
            arcadeRect = curMenu.GetComponentInChildren<ScrollRect>();
        }

        else if (curMenuType == MenuType.Shop){
            shop = curMenu.GetComponent<MasterMenuShopUtility>();
        }
        while (curMenu!=null && !clicked){

            if (curMenuType == MenuType.Story){
                UpdateMenuToggle(ref cachedSelection);
                CheckDiveMenuInput();
            }
            else if (curMenuType == MenuType.Arcade){
                UpdateMenuToggle(ref cachedSelection);
                CheckDiveMenuInput(arcadeRect);
            }
            else if (curMenuType == MenuType.Stash){
                UpdateMenuToggle(ref cachedSelection);
                CheckStashMenuInput();
            }
            else if (curMenuType == MenuType.Shop){
                if (shop!=null){
                    // While the purchase popup is up, navigation and Submit go to the popup, and
                    // both loops see this flag.
                    shopPopup = shop.purchasePopUp.activeInHierarchy;
                }
                if (!shopPopup){
                    UpdateMenuToggle(ref cachedSelection);
                    CheckShopMenuInput(shop);
                }
            }
            else if (curMenuType == MenuType.Prefs){
                UpdateMenuToggle(ref cachedSelection);
            }

            
            // Checked after the menu-specific input, so a cancel still lets that frame's Submit
            // run.
            clicked = CheckMenuExit();
            yield return null;
        }

        if (masterCam!=null){
            StartCoroutine(masterCam.PanCamera(MenuType.NULL));
        }
    }

    /// <summary>
    /// Runs for the life of the component and pauses while the unlock window or a shop popup is
    /// showing. With nothing open and nothing selected, it puts focus back on the story tab.
    /// Otherwise the single shoulder buttons page planets and the second shoulders, or analog
    /// triggers, page main tabs. Retry steps the radio and BuddyTrigger clicks the buddy button.
    /// </summary>
    private IEnumerator Console_InputCheck(){

        while(true){

            if (!popUp_planet1Completed.transform.parent.gameObject.activeInHierarchy && !shopPopup){

                if (curMenu == null && EventSystem.current.currentSelectedGameObject == null){
                    if (EventSystem.current!=null && EventSystem.current.currentSelectedGameObject==null){
                        EventSystem.current.SetSelectedGameObject(toggleMenuMid_story.gameObject);
                        currentMainMenuSelection = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
                    }
                }

                else{

                    if (Input.GetButtonDown("LeftTrigger1")){
                        if (currentPlanetSelection!=null){
                            // Follows the explicit Selectable navigation links. The planet toggle
                            // is switched on only when no menu is open, so paging planets inside a
                            // menu only moves the highlight.
                            currentPlanetSelection = currentPlanetSelection.navigation.selectOnLeft;
                            currentPlanetSelection.OnPointerDown(new PointerEventData(EventSystem.current));

                            if (curMenu == null){
                                Toggle tog = currentPlanetSelection.GetComponent<Toggle>();
                                if (tog!=null){
                                    tog.isOn=true;
                                }
                            }
                        }
                    }
                    else if (Input.GetButtonDown("LeftTrigger2") || ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && Input.GetAxisRaw("Shoulder2Windows") > 0f && lastLTrigger <= 0f) || ((Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) && Input.GetAxisRaw("LeftShoulder2Mac") > 0f && lastLTrigger <= 0f) || (Application.platform == RuntimePlatform.LinuxPlayer && Input.GetAxisRaw("LeftShoulder2Linux") > 0f && lastLTrigger <= 0f)) {
                        if (currentMainMenuSelection != null){

                            // If the step would land on the exit toggle, the open menu is closed
                            // instead of a new one being opened; the move event below still runs.
                            if (currentMainMenuSelection.navigation.selectOnLeft==toggleMenuMid_exit){
                                Toggle tog = currentMainMenuSelection.GetComponent<Toggle>();
                                if (tog!=null){
                                    tog.isOn=false;
                                }
                                curMenuType = MenuType.NULL;
                                TriggerMenu(null);
                            }

                            Selectable currentButton = currentMainMenuSelection.GetComponent<Selectable>();
                            AxisEventData moveData = new AxisEventData(EventSystem.current);
                            moveData.moveDir = MoveDirection.Left;
                            moveData.moveVector = -Vector2.right;
                            // OnMove lets Unity's navigation select the neighbour, and the tracked
                            // field follows the same link so both stay in step.
                            currentButton.OnMove(moveData);
                            currentMainMenuSelection = currentMainMenuSelection.navigation.selectOnLeft;
                        }
                    }
                    else if (Input.GetButtonDown("RightTrigger1")){
                        if (currentPlanetSelection!=null){
                            currentPlanetSelection = currentPlanetSelection.navigation.selectOnRight;
                            currentPlanetSelection.OnPointerDown(new PointerEventData(EventSystem.current));
                            if (curMenu == null){
                                Toggle tog = currentPlanetSelection.GetComponent<Toggle>();
                                if (tog!=null){
                                    tog.isOn=true;
                                }
                            }
                        }
                    }
                    else if (Input.GetButtonDown("RightTrigger2") || ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && Input.GetAxisRaw("Shoulder2Windows") < 0f && lastLTrigger >= 0f) || ((Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer) && Input.GetAxisRaw("RightShoulder2Mac") > 0f && lastRTrigger <= 0f) ) {
                        if (currentMainMenuSelection!=null){
                            if (currentMainMenuSelection.navigation.selectOnRight==toggleMenuMid_exit){
                                Toggle tog = currentMainMenuSelection.GetComponent<Toggle>();
                                if (tog!=null){
                                    tog.isOn=false;
                                }
                                curMenuType = MenuType.NULL;
                                TriggerMenu(null);
                            }

                            Selectable currentButton = currentMainMenuSelection.GetComponent<Selectable>();

                            AxisEventData moveData = new AxisEventData(EventSystem.current);
                            moveData.moveDir = MoveDirection.Right;
                            moveData.moveVector = Vector2.right;
                            currentButton.OnMove(moveData);
                            currentMainMenuSelection = currentMainMenuSelection.navigation.selectOnRight;
                        }
                    }
                    else if (Input.GetButtonDown("Retry")){
                        ToggleRadio2();
                    }
                    else if (Input.GetButtonDown("BuddyTrigger")){
                        if (buddyButton!=null){
                            buddyButton.OnPointerClick(new PointerEventData(EventSystem.current));
                        }
                    }
                }
            }
            // Records this frame's trigger axes for the next frame's edge test, using each
            // platform's axis names.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
                lastLTrigger = Input.GetAxisRaw("Shoulder2Windows");
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor){
                lastLTrigger = Input.GetAxisRaw("LeftShoulder2Mac");
                lastRTrigger = Input.GetAxisRaw("RightShoulder2Mac");
            }
            else if (Application.platform == RuntimePlatform.LinuxPlayer){
                lastLTrigger = Input.GetAxisRaw("LeftShoulder2Linux");
                lastRTrigger = Input.GetAxisRaw("RightShoulder2Mac");
            }
            yield return null;
        }
    }

    /// <summary>
    /// Does nothing unless the player can afford currentItemPrice. With the item doubler owned and
    /// active, it writes 0 to the doubler key and charges nothing; with it owned but inactive, it
    /// writes 1 and charges. Maps then run the unlock sequence and close the shop. Other items are
    /// registered, the radio list is rebuilt, and the stash tab is turned on with a scroll request
    /// to the new item.
    /// </summary>
    public void ConfirmPurchase(){
        if (UtilityManager.CheckCurrentStarStuff(currentItemPrice)){
            if (MarketplaceScript.HasItemDoubler){
                if (MarketplaceScript.ItemDoublerActive){
                    PlayerPrefs.SetInt("item_doubler_enabled_and_active", 0);
                }else{
                    PlayerPrefs.SetInt("item_doubler_enabled_and_active", 1);
                    // Passes the negated price, so for a price of 100 the call receives -100.
                    UtilityManager.SetCurrentStarStuff(-currentItemPrice);
                }
            }else{
                UtilityManager.SetCurrentStarStuff(-currentItemPrice);
            }
            if (currentItemType==StashSkinType.Map){
                StartCoroutine(UnlockPlanet(SurfaceButtons.selectedMap));
                SurfaceButtons.selectedMap = ShopItem_Map.NULL;
                // The shop is still the current menu type, so this call flips it to NULL and
                // closes the shop.
                TriggerMenu_Shop();
            }
            else{
                UtilityManager.RegisterPurchase(currentItemChoice);
                MarketplaceScript.RegisterShopPurchase(currentItemType);
                AssignRadioAudio();

                animatorMenuMid_stash.SetTrigger("Glow");
                // Picked up by the next TriggerMenu, which selects the new item once the stash
                // menu is instantiated.
                scrollToStashItem = true;
                toggleMenuMid_stash.isOn = true;
            }
        }
    }

    /// <summary>
    /// Refreshes all four counters from UtilityManager when it reports a change. Each label is
    /// optional.
    /// </summary>
    private void UpdateStarStuff(){
        if (currentStarStuff!=null){
            currentStarStuff.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
        if (currentStarStuff3D!=null){
            currentStarStuff3D.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
        if (currentStarStuff2!=null){
            currentStarStuff2.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
        if (currentStarStuff3D2!=null){
            currentStarStuff3D2.text = UtilityManager.GetCurrentStarStuff().ToString();
        }
    }

    /// <summary>
    /// Asks each shop wrapper that has a current preview to reapply it.
    /// </summary>
    private void RenderShopWrappers(GameObject _curMenu){
        ShopStatusWrapper[] shopWrappers = _curMenu.GetComponentsInChildren<ShopStatusWrapper>();
        for (int i=0; i <shopWrappers.Length; i++){
            if (shopWrappers[i].currentModPreview!=null){
                shopWrappers[i].currentModPreview.PreviewSelect();
            }
        }
    }

    /// <summary>
    /// Rebuilds the item list of each stash wrapper in the given menu.
    /// </summary>
    private void RenderStashWrappers(GameObject _curMenu){
        StashToggleWrapper[] stashWrappers = _curMenu.GetComponentsInChildren<StashToggleWrapper>();
        for (int i=0; i <stashWrappers.Length; i++){
            stashWrappers[i].RenderStashList();
        }
    }

    /// <summary>
    /// The texture can still be null when this is called from Start, which runs before the Texture
    /// Canvas is created.
    /// </summary>
    private void SetVFXEffects(bool active){

        dayNightCircle.SetActive(active);
        if (texture!=null){
            texture.SetActive(active);
        }
    }
}
