/*
 * Makes an orthographic Unity camera follow the player in LateUpdate. On top of the follow it adds
 * a small handheld wobble, optional iTween screen shakes, a vertical framing offset (curYOffset)
 * and an animated orthographic size (curCameraResize). Zoom and framing changes run as coroutines
 * that share the flags shiftingCameraSize, shiftingYOffset, masterZoomOverride and the override
 * flags, which decide whether a new request is dropped, retargets a running one or starts fresh.
 * LateUpdate only reads the values those coroutines write. Player, cavern-event and settings
 * events subscribed in Start and removed in OnDestroy drive shakes, zooms, reframes and dust
 * speeds. Flips rotate the camera 180 degrees while easing Time.timeScale to zero and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelCameraScript : MonoBehaviour {
	/// <summary>
	/// Set in Start from UtilityManager.GetPlayer. LateUpdate and the framing and zoom code read
	/// its position and Pursuers list, so they need Start to have run first.
	/// </summary>
	private Player target;
	private Transform tr;

	/// <summary>
	/// OnSpeedChange sets the start speed of these three systems and rescales their live particles.
	/// SlowParticleTime and ResetParticleTime change their playback speed.
	/// </summary>
	public ParticleSystem bigDustParticles;
	public ParticleSystem mediumDustParticles;
	public ParticleSystem smallDustParticles;

	[SerializeField] private SpriteRenderer biomeShiftObj;

	[SerializeField] private TargetY curY; // The Screen spot the camera will try to bring the player to

	public Transform spaceLeft;
	public Transform spaceRight;

	/// <summary>
	/// Fetched with GetComponent in Awake from this same GameObject. Start enables or disables all
	/// five from SettingButtons.VFXEnabled, and SetScreenFX toggles each one that exists.
	/// </summary>
	[HideInInspector] public CC_AnalogTV colorful_analogTV;
	[HideInInspector] public CC_BrightnessContrastGamma colorful_brightness;
	[HideInInspector] public CC_Blend colorful_blend;
	[HideInInspector] public CC_PhotoFilter colorful_photofilter;
	[HideInInspector] public CC_FastVignette colorful_vignette;

	private bool centerOnTarget;
	/// <summary>
	/// When true, the followed x becomes the latest wall's RowXPos instead of the player's x, so
	/// the camera tracks the lane layout horizontally.
	/// </summary>
	public bool centerOnLanes;
	public bool overrideBehavior;

	/// <summary>
	/// Units per second used when _TriggerYOffsetOverride and _ManualYOverride move curYOffset.
	/// TriggerCameraYSpeedOverride replaces it and TriggerCameraYSpeedReset restores
	/// cameraYShiftSpeed.
	/// </summary>
	public float curCameraYShiftSpeed;

	[HeaderAttribute("Music Shit")]
	public bool loopMusic;
	public float musicLoopStart;
	public float musicLoopStop;

	float curCameraZoomSpeed;

	[SerializeField]private float offsetIncrementor = 0.5f;
	[SerializeField]private float cameraYShiftSpeed = 12;
	[SerializeField]private float cameraYShiftSpeedResize = 0.01f;

	/// <summary>
	/// Orthographic sizes for fall speeds 1, 2 and 3. OnSpeedChange copies one into
	/// cameraTargetOffset.
	/// </summary>
	[SerializeField]private float cameraOffset1_default = 28;
	[SerializeField]private float cameraOffset2_default = 30;
	[SerializeField]private float cameraOffset3_default = 32;

	/// <summary>
	/// Set in Start for the Loki_Space biome. While it is set, _TriggerCameraZoomOverride ignores
	/// its size argument and zooms to cameraResizeValue, which Awake sets to 50.
	/// </summary>
	public bool spaceBiomeSize = false;
	public float cameraResizeValue;

	int fallSpeed = 1;
	int pursuitOffsetMax = 15;

	//Particle System Speeds
	float bigDustSpeed1 = 80;
	/// <summary>
	/// The suffix 1, 2 or 3 on these dust speeds matches the fall speed value that OnSpeedChange
	/// receives.
	/// </summary>
	float bigDustSpeed2 = 100;
	float bigDustSpeed3 = 120;

	float mediumDustSpeed1 = 100;
	float mediumDustSpeed2 = 120;
	float mediumDustSpeed3 = 140;

	float smallDustSpeed1 = 120;
	float smallDustSpeed2 = 140;
	float smallDustSpeed3 = 160;

	Vector3 vel = Vector3.zero;
	float smoothVal = 0.1f;

	/// <summary>
	/// Units per second. The sign of speedX flips each time the x wobble turns around. At 0.25 with
	/// xExtent 0.5, the wobble takes about 2 seconds to drift from centre to one edge.
	/// </summary>
	[SerializeField] private float speedX = 0.25f;
    [SerializeField] private float xExtent = 0.5f;
    [SerializeField] private float speedY = 0.25f;
    [SerializeField] private float yExtent = 1.0f;

    private float xWobbleOffset = 0.0f; //is a value we oscilate that we add to the x position to add a minor wobble for a handheld cam like experience
    private float yWobbleOffset = 0.0f; //is a value we oscilate that we add to the y position to add a minor wobble for a handheld cam like experience

    private bool goingLeft = false; // just here so we know which way we were moving last, for our oscillation
    private bool goingUp = false; // just here so we know which way we were moving last, for our oscillation

	/// <summary>
	/// True while ScreenShake runs. It drops further shake requests and switches LateUpdate to the
	/// branch that adds the shake's frame-to-frame motion.
	/// </summary>
	bool screenShakeActive = false;
    Vector3 cachedPos;

    /// <summary>
    /// Objects that asked for a fixed framing spot through TriggerYOffset. TriggerYOffsetReset
    /// removes them, and the spot lock is lifted only once this list is empty.
    /// </summary>
    List<GameObject> yOverriders = new List<GameObject>();
    /// <summary>
    /// When set, CurY and both reset methods use yPositionOverrideVal instead of the pursuit-based
    /// spot.
    /// </summary>
    bool yPositionOverride = false;
	TargetY yPositionOverrideVal;

	/// <summary>
	/// While true, non-biome-shift zoom coroutines exit at their first check, so speed-change zooms
	/// cannot replace an event or manual size.
	/// </summary>
	bool zoomResizeOverride = false;
	bool shiftingCameraSize = false;
	float curCameraResize;
	float resizeTarget;
	/// <summary>
	/// Set by the transition zoom. It ends the regular zoom loop at its next check, so only the
	/// transition drives the size.
	/// </summary>
	bool masterZoomOverride = false;

	public float yPosOverrideVal = -10;
	/// <summary>
	/// While true, _ManualYOverride moves curYOffset toward yPosOverrideVal, and the TargetY-based
	/// framing coroutines exit.
	/// </summary>
	public bool yPosOverride = false;
	/// <summary>
	/// Blocks TriggerYOffsetReset_Pursuers. It also makes a running framing loop aim at its own
	/// tarY rather than the latest _enumTarYVal.
	/// </summary>
	bool overrideYOffset = false;
	float tarYOffset;
	/// <summary>
	/// World-space amount added to the followed y in LateUpdate. A negative value puts the camera
	/// below the player, which shows the player higher on screen.
	/// </summary>
	public float curYOffset = -10;
	/// <summary>
	/// Units per second that the zoom loops use when they nudge curYOffset themselves.
	/// </summary>
	float _yOffsetAdjustRate = 16;
	/// <summary>
	/// Last spot a framing coroutine aimed at. TriggerYOffsetReset_Pursuers compares against it to
	/// skip a reframe when nothing would change.
	/// </summary>
	TargetY _enumTarYVal;
	/// <summary>
	/// True while a _TriggerYOffsetOverride loop runs. The zoom loops leave curYOffset alone while
	/// it is set.
	/// </summary>
	bool shiftingYOffset = false;

	/// <summary>
	/// Orthographic size for the current fall speed. TriggerZoomReset zooms back to it.
	/// </summary>
	float cameraTargetOffset;

	/// <summary>
	/// Raised with the target size once a zoom coroutine commits to resizing, before the animation
	/// starts.
	/// </summary>
	public delegate void CameraZoomEvent(float newVal);
	public static event CameraZoomEvent OnCameraZoomEvent;

	float bigParticleSpeed;
	float mediumParticleSpeed;
	float smallParticleSpeed;

	/// <summary>
	/// Receives the flipped state the camera is about to have, raised before the flip begins.
	/// </summary>
	public delegate void CameraFlipEvent(bool flipped);
	public static event CameraFlipEvent OnCameraFlipEvent;

	[HeaderAttribute("Flip Variables")]
	[SerializeField] private bool flip;
	[SerializeField] Vector3 flipTarg;
	public bool isFlipping = false;
	/// <summary>
	/// Seconds of unscaled time that the rotation takes.
	/// </summary>
	[SerializeField] private float flipDuration = 0.5f;
	/// <summary>
	/// Time.timeScale units per unscaled second while easing down to 0 and back up to 1. At 2.0
	/// each ramp takes about half a second.
	/// </summary>
	[SerializeField] private float slowDownRate = 2.0f;


	public enum TargetY
	{
		Top,
		MidTop,
		Mid,
		MidLow,
		Low
	}

	public enum ScreenEdge
	{
		Top,
		Bottom,
		Left,
		Right
	}



	/// <summary>
	/// The getter reports the locked spot while yPositionOverride is set. The setter stores curY
	/// and then requests a pursuit reframe, which returns early while overrideYOffset is set.
	/// </summary>
	public TargetY CurY
	{
		get
		{
			if(yPositionOverride)
				return yPositionOverrideVal;
			return curY;
		}
		set
		{
			curY = value;
			TriggerYOffsetReset_Pursuers();
		}
	}

	public bool ShiftingCameraSize
	{
		get
		{
			return shiftingCameraSize;
		}
	}

	public bool IsFlipped
	{
		get
		{
			return flip;
		}
	}

	/// <summary>
	/// Maps a spot to a viewport height from 0 (bottom) to 1 (top). Unflipped: Top 0.8, MidTop
	/// 0.75, Mid 0.5, MidLow 0.3, Low 0.15. Flipped, the rotated camera inverts viewport y, so the
	/// order is mirrored: Top 0.15 up to Low 0.8.
	/// </summary>
	public float CurScreenY(TargetY _target)
	{
		float posVal = 0.8f;

		if(!flip)
		{
			if(_target == TargetY.MidTop)
			{
				posVal = 0.75f;
			}
			else if(_target == TargetY.Mid)
			{
				posVal = 0.5f;
			}
			else if(_target == TargetY.MidLow)
			{
				posVal = 0.3f;
			}
			else if(_target == TargetY.Low)
			{
				posVal = 0.15f;
			}
		}
		else
		{
			posVal = 0.15f;

			if(_target == TargetY.MidTop)
			{
				posVal = 0.3f;
			}
			else if(_target == TargetY.Mid)
			{
				posVal = 0.5f;
			}
			else if(_target == TargetY.MidLow)
			{
				posVal = 0.75f;
			}
			else if(_target == TargetY.Low)
			{
				posVal = 0.8f;
			}
		}

		return posVal;
	}

	/// <summary>
	/// Only y of ViewportToWorldPoint is used. The result depends on the camera's current position
	/// and orthographic size, so it moves while a zoom animates.
	/// </summary>
	public float CurScreenY_Offset(TargetY _target)
	{
		float yPos = CurScreenY(_target);
		yPos = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, yPos, 0.0f)).y;

		return yPos;
	}

	public bool CenterOnTarget
	{
		get
		{
			return centerOnTarget;
		}set
		{
			centerOnTarget = value;
		}
	}

	public SpriteRenderer BiomeShiftObj
	{
		get
		{
			return biomeShiftObj;
		}
	}

	/// <summary>
	/// Awake keeps the first camera that registers. Later instances leave this alone, and
	/// SetScreenShake and the static conversion helpers go through it.
	/// </summary>
	public static LevelCameraScript instance = null;

	void Awake()
	{
		Application.targetFrameRate = 120;

		if(instance == null)
			instance = this;

		screenShakeActive = false;

		fallSpeed = 1;
		// Replaces any inspector value, so the space biome size is 50.
		cameraResizeValue = 50;

		tr = transform;

		// Zoom starts from the speed-1 size, so the first reset has a defined starting value.
		cameraTargetOffset = cameraOffset1_default;
		curCameraResize = cameraTargetOffset;

		bigParticleSpeed = bigDustSpeed1;
		mediumParticleSpeed = mediumDustSpeed1;
		smallParticleSpeed = smallDustSpeed1;

		curCameraYShiftSpeed = cameraYShiftSpeed;
		curCameraZoomSpeed = offsetIncrementor;

		// Sorts transparent sprites along the camera's view direction rather than by distance from
		// the camera position.
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;

		colorful_analogTV = GetComponent<CC_AnalogTV>();
		colorful_brightness = GetComponent<CC_BrightnessContrastGamma>();
		colorful_blend = GetComponent<CC_Blend>();
		colorful_photofilter = GetComponent<CC_PhotoFilter>();
		colorful_vignette = GetComponent<CC_FastVignette>();
	}

	/// <summary>
	/// Stores the preference as 1 or 0, then updates the live camera's subscriptions to match.
	/// </summary>
	public static void SetScreenShake(bool active){
		PlayerPrefs.SetInt("CamerSettings_CameraShakeEnabled", active?1:0);
		PlayerPrefs.Save();
		if(instance != null)
			instance.SetScreenShakeListeners(active);
	}

	/// <summary>
	/// Enabling first removes all four handlers, so repeated enables leave one subscription each
	/// instead of stacking duplicates.
	/// </summary>
	void SetScreenShakeListeners(bool active){
		if(active){
			SetScreenShakeListeners(false);
			Player.OnDamaged += TriggerScreenShake;
			Player.OnAttackHit += TriggerScreenShake;
			Player.OnStatusChange += TriggerScreenShake;
			CavernBossGenerator.OnScreenShakeHit += TriggerBigScreenShake;
		}else{
			Player.OnDamaged -= TriggerScreenShake;
			Player.OnAttackHit -= TriggerScreenShake;
			Player.OnStatusChange -= TriggerScreenShake;
			CavernBossGenerator.OnScreenShakeHit -= TriggerBigScreenShake;
		}
	}

	/// <summary>
	/// Only Windows, macOS and Linux players and the Windows and macOS editors read the stored
	/// preference, which defaults to 1 (on). Every other platform reports false, so Start does not
	/// subscribe the shake handlers there.
	/// </summary>
	public static bool GetScreenShake(){
		if(Application.platform == RuntimePlatform.WindowsPlayer ||
		   Application.platform == RuntimePlatform.OSXPlayer ||
		   Application.platform == RuntimePlatform.LinuxPlayer ||
		   Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.OSXEditor){
			int val = PlayerPrefs.GetInt("CamerSettings_CameraShakeEnabled", 1);
			if(val == 0)
				return false;
			else
				return true;
		}
		return false;
	}

	// Use this for initialization
	void Start () {
		Player.OnAccelerationChange += OnSpeedChange;

		Player.OnTimeSlowdown += SlowParticleTime;
		Player.OnTimeReset += ResetParticleTime;

		if(GetScreenShake()){
			Player.OnDamaged += TriggerScreenShake;
			Player.OnAttackHit += TriggerScreenShake;
			Player.OnStatusChange += TriggerScreenShake;
			CavernBossGenerator.OnScreenShakeHit += TriggerBigScreenShake;
		}

		CavernEvent.OnEventStarted += TriggerZoomResizeStart;
		CavernEvent.OnEventFinished += TriggerZoomResizeEnd;

		SettingButtons.OnVFXSettingsChanged += SetScreenFX;

		target = UtilityManager.GetPlayer();
		// In the space biome the size snaps to cameraResizeValue at once, instead of animating to
		// it.
		if(UtilityManager.GetLevel().CurrentBiome.biomeType == BiomeType.Loki_Space)
		{
			spaceBiomeSize = true;
			curCameraResize = cameraResizeValue;
			camera.orthographicSize = cameraResizeValue;
		}

		// Zooms toward cameraTargetOffset (or the space size) and frames the player at Top, or at
		// the spot the current pursuers call for.
		TriggerZoomReset();
		TriggerYOffsetReset();

		// Places the camera over the middle lane. For example, with totalLanes 4, rows is 5 and
		// 5/2 is 2, clamped to 1..5, giving lane 2. The y starts at the raw curYOffset and z at
		// -10.
		int rows = UtilityManager.GetLevel().totalLanes+1;
		transform.position = new Vector3(BaseLevelManager.CalculatedLane(Mathf.Clamp(rows/2, 1, rows)), CurYOffset, -10);

		if(SettingButtons.VFXEnabled)
		{
			colorful_analogTV.enabled = true;
			colorful_brightness.enabled = true;
			colorful_blend.enabled = true;
			colorful_photofilter.enabled = true;
			colorful_vignette.enabled = true;
		}else
		{
			colorful_analogTV.enabled = false;
			colorful_brightness.enabled = false;
			colorful_blend.enabled = false;
			colorful_photofilter.enabled = false;
			colorful_vignette.enabled = false;
		}
	}

	void OnDestroy()
	{
		// The events are static, so without this they would keep calling into a destroyed camera.
		Player.OnAccelerationChange -= OnSpeedChange;

		Player.OnTimeSlowdown -= SlowParticleTime;
		Player.OnTimeReset -= ResetParticleTime;

		// Unsubscribes whatever the setting reads now, as the setter subscribes on any platform;
		// removing a handler that was never added is harmless for C# events.
		Player.OnDamaged -= TriggerScreenShake;
		Player.OnAttackHit -= TriggerScreenShake;
		Player.OnStatusChange -= TriggerScreenShake;
		CavernBossGenerator.OnScreenShakeHit -= TriggerBigScreenShake;

		CavernEvent.OnEventStarted -= TriggerZoomResizeStart;
		CavernEvent.OnEventFinished -= TriggerZoomResizeEnd;

		SettingButtons.OnVFXSettingsChanged -= SetScreenFX;
	}

	// Update is called once per frame
	void LateUpdate () {
		// Runs after Update, so the camera uses the player's final position for the frame.
		Vector3 t_position;
		// While paused or in a cutscene, the camera snaps to the target using the last wobble
		// values, advancing neither wobble nor shake, and leaves the orthographic size unchanged.
		if (Time.timeScale <= 0.0f || UtilityManager.cutsceneActive) {
			t_position = target.transform.position;
			if(centerOnLanes)
				t_position.x = UtilityManager.GetLevel().layoutManager.LatestWall.RowXPos;
			tr.position = new Vector3 (t_position.x + xWobbleOffset, t_position.y + yWobbleOffset + CurYOffset, tr.localPosition.z);
			return;
		}

		//our target's position
		t_position = target.transform.position;
		if(centerOnLanes)
			t_position.x = UtilityManager.GetLevel().layoutManager.LatestWall.RowXPos;


		if (!goingLeft) { // If we don't think we're going left
			//check if we exceeded our x position plus our expected extents, and if so, switch the direction we're going
			if (tr.position.x > t_position.x + xExtent) {
				goingLeft = !goingLeft; //we don't think we're going left, so use the !
				speedX *= -1;
			}
		} else { // if we do think we're going left
			// check if we exceeded our x position minus our expected extents, and if so, switch the direction we're going
			if (tr.position.x < (t_position.x - xExtent)) {
				goingLeft = !goingLeft; //we do  think we're going left, so use the !
				speedX *= -1;
			}
		}
		// Turnaround is decided by the camera's actual x, which already includes the wobble,
		// measured against the target x plus or minus xExtent.
		xWobbleOffset += (speedX * Time.smoothDeltaTime); //finally, adjust our position

		// Unlike x, the y wobble compares the offset itself against plus or minus yExtent.
		if (goingUp) {
			if (yWobbleOffset > yExtent) {
				goingUp = false; // we passed our cap, so we're going down
			} else {
				yWobbleOffset += (speedY * Time.smoothDeltaTime); //otherwise we move on in that direction
			}
		} else {
			if(yWobbleOffset < -yExtent) {
				goingUp = true; // we passed our cap, so we're going up
			} else {
				yWobbleOffset -= (speedY * Time.smoothDeltaTime); //otherwise we move on in that direction
			}
		}

		if(!screenShakeActive)
		{
			//set our camera position to include our actual position, the y offset, and our wobble
			tr.position = new Vector3(t_position.x + xWobbleOffset, t_position.y + yWobbleOffset + CurYOffset, tr.localPosition.z);
		}
		else
		{
			// cachedPos holds the position from the previous shake frame (ScreenShake seeds it).
			// The difference includes iTween's shake movement, and that difference is added on top
			// of the follow position.
			Vector3 lastScreenShakePos = cachedPos;
            cachedPos = transform.position;

            Vector3 screenDiff = cachedPos - lastScreenShakePos;

            tr.position = new Vector3(t_position.x + screenDiff.x + xWobbleOffset,
											t_position.y + screenDiff.y + yWobbleOffset + CurYOffset,
											tr.localPosition.z);
		}

		// The side objects follow the camera's y, keep their own x, and sit at z 0.
		if(spaceLeft != null)
			spaceLeft.position = new Vector3(spaceLeft.position.x, transform.position.y, 0);

		if(spaceRight != null)
			spaceRight.position = new Vector3(spaceRight.position.x, transform.position.y, 0);

		// The zoom coroutines only write curCameraResize, and this line applies it. Their loops
		// then read the applied size on the next step.
		camera.orthographicSize = curCameraResize;
	}

	/// <summary>
	/// The event overloads ignore their arguments. Each one requests the default shake: 0.4 units
	/// for 0.25 seconds.
	/// </summary>
	public void TriggerScreenShake(Collision2D hit, DamagingTrait.DamageDirection dir = DamagingTrait.DamageDirection.Right)
	{
		StartCoroutine(ScreenShake());
	}

	public void TriggerScreenShake(Transform tr)
	{
		StartCoroutine(ScreenShake());
	}

	public void TriggerScreenShake(StunType type)
	{
		StartCoroutine(ScreenShake());
	}

	public void TriggerScreenShake()
	{
		StartCoroutine(ScreenShake());
	}

	public void TriggerBigScreenShake()
	{
		// A stronger shake, 0.8 units, lasting 0.5 seconds.
		StartCoroutine(ScreenShake(0.8f, 0.5f));
	}

	void SetScreenFX(bool active)
	{
		// A component that is missing from the GameObject is skipped.
		if(colorful_analogTV)
			colorful_analogTV.enabled = active;

		if(colorful_brightness)
			colorful_brightness.enabled = active;

		if(colorful_blend)
			colorful_blend.enabled = active;

		if(colorful_photofilter)
			colorful_photofilter.enabled = active;

		if(colorful_vignette)
			colorful_vignette.enabled = active;
	}

	/// <summary>
	/// Only one shake runs at a time, and a request that arrives during a shake is dropped, not
	/// queued. The timer uses scaled Time.time, so while timeScale is 0 the shake flag stays set.
	/// </summary>
	IEnumerator ScreenShake (float _shakeVal = 0.4f, float _duration = 0.25f) {
        Debug.LogWarning("SHAKE");
		if (screenShakeActive)
            yield break;

		screenShakeActive = true;

        // Seeds the first delta that LateUpdate measures.
        cachedPos = transform.position; // store our "original" position

		iTween.ShakePosition(this.gameObject, new Vector3(_shakeVal, _shakeVal, 0.0f), _duration);

		float timer = Time.time + _duration;
        while (timer > Time.time)
        {
            yield return null;
        }

        screenShakeActive = false;
    }


	public void TriggerZoomResizeStart(CavernEvent _event)
	{
		// Zooms to the event's size at 15 units per second, then locks out other zoom requests.
		if(_event.OverrideCameraSize)
		{
			TriggerCameraZoomOverride(_event.OverrideCameraSizeValue, 15);
			zoomResizeOverride = true;
		}

		if(_event.OverrideCameraPosition)
		{
			// Locks framing on the event's spot and sets overrideYOffset, which blocks pursuit
			// reframes until the event ends.
			TriggerYOffsetOverride(_event.OverrideCameraPositionValue);
			yPositionOverride = true;
			yPositionOverrideVal = _event.OverrideCameraPositionValue;

			overrideYOffset = true;
		}
	}

	public void TriggerZoomResizeEnd(CavernEvent _event)
	{
		// The locks are cleared before the resets run, because otherwise zoomResizeOverride would
		// make the zoom reset exit at once.
		zoomResizeOverride = false;
		yPositionOverride = false;

		overrideYOffset = false;
		TriggerYOffsetReset();
		TriggerZoomReset();
	}

	public void TriggerCameraZoomOverride(float size, float _speed = 15)
	{
		// StartCoroutine runs the coroutine's early checks right away. Setting the lock afterwards
		// lets this zoom pass while blocking later ones.
		StartCoroutine(_TriggerCameraZoomOverride(size, _speed, true));
		zoomResizeOverride = true;
	}

	public void TriggerCameraZoomOverride_BiomeShift(float size, float _speed = 15)
	{
		// The transition variant skips every blocking check and takes over from any running zoom.
		StartCoroutine(_TriggerCameraZoomOverride_Transition(size, _speed, true, true));
		zoomResizeOverride = true;
	}

	public void TriggerZoomReset()
	{
		// The lock is cleared first so the reset's own check passes.
		zoomResizeOverride = false;
		StartCoroutine(_TriggerCameraZoomOverride(cameraTargetOffset, 12, true));
		yPositionOverride = false;
	}

	/// <summary>
	/// A non-biome request stops here if a resize is already running and overridePrevious is false,
	/// or if zoom is locked.
	/// </summary>
	IEnumerator _TriggerCameraZoomOverride(float size, float _speed = 12, bool overridePrevious = false, bool biomeShiftVersion = false)
	{
		if(!biomeShiftVersion)
		{
			if(shiftingCameraSize && !overridePrevious)
				yield break;

			if(zoomResizeOverride)
				yield break;
		}

		resizeTarget = size;
		if(spaceBiomeSize)
		{
			resizeTarget = cameraResizeValue;
		}else
		{
			// Pursuers decide the size: any High pursuer gives 50, otherwise any Medium gives 45,
			// and any other pursuers give 40.
			if(target.Pursuers.Count > 0)
			{
				float pursuerResizeOverrideVal = camera.orthographicSize;

				if(target.Pursuers.Exists(_ => _.intensity == Player.PlayerPursuitFactor.PursuitIntensity.High))
					pursuerResizeOverrideVal = 50;
				else if(target.Pursuers.Exists(_ => _.intensity == Player.PlayerPursuitFactor.PursuitIntensity.Medium))
					pursuerResizeOverrideVal = 45;
				else
					pursuerResizeOverrideVal = 40;

				resizeTarget = pursuerResizeOverrideVal;
			}else
				resizeTarget = size;
		}

		// With overridePrevious set and a resize already running, resizeTarget has just been
		// rewritten and the running loop reads it each frame. So this coroutine exits and the
		// running zoom heads to the new size instead.
		if(!biomeShiftVersion)
		{
			if(shiftingCameraSize && overridePrevious)
				yield break;
		}

		if(OnCameraZoomEvent != null)
			OnCameraZoomEvent(resizeTarget);

		Player plyr = UtilityManager.GetPlayer();

		shiftingCameraSize = true;

		// MoveTowards lands exactly on the target, so the loop ends once the applied size equals
		// resizeTarget, or when a transition zoom sets masterZoomOverride.
		while(camera.orthographicSize != resizeTarget && !masterZoomOverride)
		{
			// Moves _speed units per second. For example, at 12 a change from 28 to 40 takes about
			// one second.
			curCameraResize = Mathf.MoveTowards(camera.orthographicSize, resizeTarget, _speed*Time.deltaTime);

			// Keeps the player on screen during the zoom. If the player's wrapper is above 95% of
			// the viewport height, a Top reframe starts (it may exit if one is running). Otherwise
			// curYOffset eases toward tarYOffset.
			if(!shiftingYOffset)
			{
				if(Camera.main.WorldToViewportPoint(plyr.Wrapper.position).y > 0.95f)
				{
					StartCoroutine(_TriggerYOffsetOverride(true, TargetY.Top, false, -30, null));
				}else
				{
					curYOffset = Mathf.MoveTowards(curYOffset, tarYOffset, _yOffsetAdjustRate*Time.deltaTime);
				}
			}

			// Resumes after rendering, so the next step reads the size that LateUpdate applied.
			yield return new WaitForEndOfFrame();
		}

		shiftingCameraSize = false;
	}

	/// <summary>
	/// Has no gating. It commits to the given size even in the space biome or with pursuers
	/// present.
	/// </summary>
	IEnumerator _TriggerCameraZoomOverride_Transition(float size, float _speed = 12, bool overridePrevious = false, bool biomeShiftVersion = false)
	{
		resizeTarget = size;

		if(OnCameraZoomEvent != null)
			OnCameraZoomEvent(resizeTarget);

		masterZoomOverride = true;

		Player plyr = UtilityManager.GetPlayer();

		shiftingCameraSize = true;

		while(camera.orthographicSize != resizeTarget)
		{
			curCameraResize = Mathf.MoveTowards(camera.orthographicSize, resizeTarget, _speed*Time.deltaTime);

			if(!shiftingYOffset)
			{
				if(Camera.main.WorldToViewportPoint(plyr.Wrapper.position).y > 0.95f)
				{
					StartCoroutine(_TriggerYOffsetOverride(true, TargetY.Top, false, -30, null));
				}else
				{
					curYOffset = Mathf.MoveTowards(curYOffset, tarYOffset, _yOffsetAdjustRate*Time.deltaTime);
				}
			}

			yield return new WaitForEndOfFrame();
		}

		masterZoomOverride = false;
		shiftingCameraSize = false;
	}

	public float CurYOffset
	{
		get
		{
			return curYOffset;
		}
	}

	/// <summary>
	/// Sets a manual world-space offset. yPosOverride makes the TargetY framing coroutines exit at
	/// their next check. Each call starts another _ManualYOverride loop, all moving toward the same
	/// yPosOverrideVal.
	/// </summary>
	public void TriggerYOffsetOverride(float tarY)
	{
		StopCoroutine(_TriggerYOffsetOverride());
		yPosOverride = true;
		yPosOverrideVal = tarY;

		overrideYOffset = true;
		StartCoroutine(_ManualYOverride());
	}

	IEnumerator _ManualYOverride()
	{
		while(yPosOverride)
		{
			curYOffset = Mathf.MoveTowards(curYOffset, yPosOverrideVal, curCameraYShiftSpeed*Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Locks framing to tarY and registers the overrider. overridePrevious is true, so if a shift
	/// is running, that shift is retargeted instead of a second one starting.
	/// </summary>
	public void TriggerYOffset(TargetY tarY, GameObject overrider = null)
	{
		yPositionOverride = true;
		yPositionOverrideVal = tarY;

		var nullableOverrider = overrider;
		StartCoroutine(_TriggerYOffsetOverride(true, tarY, false, -30, nullableOverrider, true));
	}

	public void TriggerYOffsetOverride(TargetY tarY, GameObject overrider = null)
	{
		TriggerYOffset(tarY, overrider);
		// Set after the coroutine starts, so pursuit reframes stay blocked until
		// TriggerYOffsetReset.
		overrideYOffset = true;
	}

	/// <summary>
	/// The spot is the locked one while any overrider remains. Otherwise pursuers decide: High
	/// gives MidLow, then Medium gives Mid, then any other pursuer gives MidTop, and no pursuers
	/// gives Top. overridePrevious is false, so this is dropped if a shift is already running.
	/// </summary>
	public void TriggerYOffsetReset(GameObject overrider = null)
	{
		if(overrider != null)
			yOverriders.Remove(overrider);

		if(yOverriders.Count == 0)
		{
			yPositionOverride = false;
		}

		overrideYOffset = false;

		TargetY tarY;

		tarY = curY;
		if(yPositionOverride)
		{
			tarY = yPositionOverrideVal;
		}else
		{
			if(target.Pursuers.Count > 0)
			{
				if (target.Pursuers.Exists (_ => _.intensity == Player.PlayerPursuitFactor.PursuitIntensity.High))
					tarY = TargetY.MidLow;
				else if (target.Pursuers.Exists (_ => _.intensity == Player.PlayerPursuitFactor.PursuitIntensity.Medium))
					tarY = TargetY.Mid;
				else
					tarY = TargetY.MidTop;
			}else
			{
				tarY = TargetY.Top;
			}
		}

		StartCoroutine(_TriggerYOffsetOverride(true, tarY, false, -30, null));
	}

	/// <summary>
	/// Picks the spot the same way as TriggerYOffsetReset, but does nothing while overrideYOffset
	/// is set and never removes overriders.
	/// </summary>
	public void TriggerYOffsetReset_Pursuers()
	{
		if(overrideYOffset)
			return;

		if(yOverriders.Count == 0)
		{
			yPositionOverride = false;
		}

		TargetY tarY;

		tarY = curY;
		if(yPositionOverride)
		{
			tarY = yPositionOverrideVal;
		}else
		{
			if(target.Pursuers.Count > 0)
			{
				if (target.Pursuers.Exists (_ => _.intensity == Player.PlayerPursuitFactor.PursuitIntensity.High))
					tarY = TargetY.MidLow;
				else if (target.Pursuers.Exists (_ => _.intensity == Player.PlayerPursuitFactor.PursuitIntensity.Medium))
					tarY = TargetY.Mid;
				else
					tarY = TargetY.MidTop;
			}else
			{
				tarY = TargetY.Top;
			}
		}

		// Compares against the current framing, so only a change of spot starts a reframe.
		if(tarY == _enumTarYVal)
			return;

		StartCoroutine(_TriggerYOffsetOverride(true, tarY, false, -30, null));
	}

	public bool ShiftingYOffset
	{
		get
		{
			return shiftingYOffset;
		}
	}

	IEnumerator _TriggerYOffsetOverride(bool enumVariant = false, TargetY tarY = TargetY.Top,
											bool floatVariant = false, float tarYF = -30,
											GameObject overrider = null, bool overridePrevious = false)
	{
		// A manual float offset takes priority over any spot-based framing.
		if(yPosOverride)
			yield break;

		if(shiftingYOffset && !overridePrevious)
			yield break;

		// The overrider is recorded even when the check below then exits.
		if(overrider != null)
			yOverriders.Add(overrider);

		if(enumVariant)
		{
			_enumTarYVal = tarY;
			// For example, unflipped Top is viewport 0.8. With size 28 the view is 56 units tall,
			// so the spot is 0.3 * 56 = 16.8 above centre and tarYOffset becomes -16.8. The player
			// then sits at 0.8.
			tarYOffset = tr.position.y - CurScreenY_Offset(_enumTarYVal);
		}else if(floatVariant)
		{
			tarYOffset = tarYF;
		}

		// A running shift has now received the new _enumTarYVal and tarYOffset, so this copy
		// leaves.
		if(overridePrevious)
		{
			if(shiftingYOffset)
			{
				yield break;
			}
		}

		shiftingYOffset = true;

		Player plyr = UtilityManager.GetPlayer();

		// Continues while a zoom animates, even once the offset is reached, because the spot's
		// world height changes with the size.
		while(curYOffset != tarYOffset || shiftingCameraSize)
		{
			if(yPosOverride)
			{
				yield break;
			}

			// The spot-based variant recomputes every frame. The float variant recomputes only
			// when the player nears the top.
			if(enumVariant || Camera.main.WorldToViewportPoint(plyr.Wrapper.position).y > 0.95f)
			{
				if(overrideYOffset)
				{
					tarYOffset = tr.position.y - CurScreenY_Offset(tarY);
				}else
				{
					tarYOffset = tr.position.y - CurScreenY_Offset(_enumTarYVal);
				}
			}

			// Moves at curCameraYShiftSpeed, 12 units per second by default.
			curYOffset = Mathf.MoveTowards(curYOffset, tarYOffset, curCameraYShiftSpeed*Time.deltaTime);

			yield return new WaitForEndOfFrame();
		}

		shiftingYOffset = false;
	}

	public void TriggerCameraYSpeedOverride(float spd)
	{
		curCameraYShiftSpeed = spd;
	}

	public void TriggerCameraYSpeedReset()
	{
		curCameraYShiftSpeed = cameraYShiftSpeed;
	}

	void OnSpeedChange(int val)
	{
		// Fall speeds 1 to 3 select their own size and dust speeds. Any other value uses the
		// speed-1 size with speed-3 dust.
		fallSpeed = val;

		switch(val)
		{
			case 1:
				cameraTargetOffset = cameraOffset1_default;
				bigDustParticles.startSpeed = bigDustSpeed1;
				mediumDustParticles.startSpeed = mediumDustSpeed1;
				smallDustParticles.startSpeed = smallDustSpeed1;
				break;

			case 2:
				cameraTargetOffset = cameraOffset2_default;
				bigDustParticles.startSpeed = bigDustSpeed2;
				mediumDustParticles.startSpeed = mediumDustSpeed2;
				smallDustParticles.startSpeed = smallDustSpeed2;
				break;

			case 3:
				cameraTargetOffset = cameraOffset3_default;
				bigDustParticles.startSpeed = bigDustSpeed3;
				mediumDustParticles.startSpeed = mediumDustSpeed3;
				smallDustParticles.startSpeed = smallDustSpeed3;
				break;
			default:
				cameraTargetOffset = cameraOffset1_default;
				bigDustParticles.startSpeed = bigDustSpeed3;
				mediumDustParticles.startSpeed = mediumDustSpeed3;
				smallDustParticles.startSpeed = smallDustSpeed3;
			break;
		}

		// Has no overridePrevious, so this zoom is dropped while another resize runs or while zoom
		// is locked.
		StartCoroutine(_TriggerCameraZoomOverride(cameraTargetOffset, 12));
		TriggerYOffsetReset_Pursuers();

		bigParticleSpeed = bigDustParticles.startSpeed;
		mediumParticleSpeed = mediumDustParticles.startSpeed;
		smallParticleSpeed = smallDustParticles.startSpeed;

		//Particle change
		int count = bigDustParticles.particleCount;
		ParticleSystem.Particle[] buffer = new ParticleSystem.Particle[count];
		bigDustParticles.GetParticles(buffer);

		for(int i = 0; i < buffer.Length; i++)
		{
			ParticleSystem.Particle part = buffer[i];
			part.velocity = (part.velocity.normalized * bigParticleSpeed);
			buffer[i] = part;
		}
		bigDustParticles.SetParticles(buffer, count);

		count = mediumDustParticles.particleCount;
		buffer = new ParticleSystem.Particle[count];
		mediumDustParticles.GetParticles(buffer);

		for(int i = 0; i < buffer.Length; i++)
		{
			ParticleSystem.Particle part = buffer[i];
			part.velocity = (part.velocity.normalized * mediumParticleSpeed);
			buffer[i] = part;
		}
		mediumDustParticles.SetParticles(buffer, count);


		count = smallDustParticles.particleCount;
		buffer = new ParticleSystem.Particle[count];
		smallDustParticles.GetParticles(buffer);

		for(int i = 0; i < buffer.Length; i++)
		{
			ParticleSystem.Particle part = buffer[i];
			part.velocity = (part.velocity.normalized * smallParticleSpeed);
			buffer[i] = part;
		}
		smallDustParticles.SetParticles(buffer, count);
	}

	/// <summary>
	/// Dust plays at 60% speed during slowdown.
	/// </summary>
	void SlowParticleTime()
	{
		bigDustParticles.playbackSpeed = 0.6f;
		mediumDustParticles.playbackSpeed = 0.6f;
		smallDustParticles.playbackSpeed = 0.6f;
	}

	void ResetParticleTime()
	{
		bigDustParticles.playbackSpeed = 1.0f;
		mediumDustParticles.playbackSpeed = 1.0f;
		smallDustParticles.playbackSpeed = 1.0f;
	}

	/// <summary>
	/// Ignored while a flip runs. Otherwise it raises the event, then flips instantly, with the y
	/// reset, or with the normal eased flip.
	/// </summary>
	public void TriggerCameraFlip(bool instant = false, bool yCamReset = false) {
		if (!isFlipping) {

			if(OnCameraFlipEvent != null)
				OnCameraFlipEvent(!IsFlipped);

			if (instant)
				Flip ();
			else
			if(yCamReset)
				StartCoroutine(CameraFlipLokiSpecial());
			else
				StartCoroutine(CameraFlip());
		}
	}

	/// <summary>
	/// Disables the player controller, eases timeScale to 0, rotates with iTween on unscaled time,
	/// waits flipDuration, toggles flip, eases timeScale back to 1 and re-enables the controller.
	/// </summary>
	IEnumerator CameraFlip () {
		isFlipping = true;

		UtilityManager.GetPlayerController().enabled = false;

		while(Time.timeScale > 0)
		{
			float tScale = slowDownRate*Time.unscaledDeltaTime;
			// Clamps so timeScale lands exactly on 0 instead of going negative.
			if(tScale >= Time.timeScale)
				Time.timeScale = 0;
			else
				Time.timeScale -= tScale;
			yield return null;
		}

		if(Time.timeScale < 0)
			Time.timeScale = 0;

		var startTime = Time.unscaledTime;
		var timer = startTime + flipDuration;

		if (!flip)
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 180), "time", flipDuration, "ignoretimescale", true));
		else
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", flipDuration, "ignoretimescale", true));

		while(timer > Time.unscaledTime)
		{
			yield return null;
		}

		// Toggled only after the rotation, so CurScreenY and the conversion helpers keep the old
		// mapping during the turn.
		flip = !flip;

		while(Time.timeScale < 1)
		{
			float tScale = slowDownRate*Time.unscaledDeltaTime;
			if(tScale >= Time.timeScale)
				Time.timeScale = 1;
			else
				Time.timeScale += tScale;
			yield return null;
		}

		if(Time.timeScale > 1)
			Time.timeScale = 1;

		UtilityManager.GetPlayerController().enabled = true;
		isFlipping = false;
	}

	/// <summary>
	/// Same sequence as CameraFlip, but during the rotation it also pulls curYOffset toward -30
	/// through the manual override.
	/// </summary>
	IEnumerator CameraFlipLokiSpecial () {
		isFlipping = true;

		UtilityManager.GetPlayerController().enabled = false;

		while(Time.timeScale > 0)
		{
			float tScale = slowDownRate*Time.unscaledDeltaTime;
			if(tScale >= Time.timeScale)
				Time.timeScale = 0;
			else
				Time.timeScale -= tScale;
			yield return null;
		}

		if(Time.timeScale < 0)
			Time.timeScale = 0;

		var startTime = Time.unscaledTime;
		var timer = startTime + flipDuration;

		if (!flip)
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 180), "time", flipDuration, "ignoretimescale", true));
		else
			iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", flipDuration, "ignoretimescale", true));

		while(timer > Time.unscaledTime)
		{
			var timeSinceStart = Time.unscaledTime - startTime;
			// perc grows from 0 to 1 over flipDuration. Lerping from the current value each frame
			// closes the gap faster than a straight line would.
			var perc = timeSinceStart/flipDuration;

			if(flip)
			{
				curYOffset = Mathf.Lerp(curYOffset, -30, perc);
			}else
			{
				curYOffset = Mathf.Lerp(curYOffset, -30, perc);
			}

			// Sets yPosOverride, which stops spot-based framing, and starts another manual loop
			// each frame.
			TriggerYOffsetOverride(curYOffset);

			yield return null;
		}

		flip = !flip;

		while(Time.timeScale < 1)
		{
			float tScale = slowDownRate*Time.unscaledDeltaTime;
			if(tScale >= Time.timeScale)
				Time.timeScale = 1;
			else
				Time.timeScale += tScale;
			yield return null;
		}

		if(Time.timeScale > 1)
			Time.timeScale = 1;

		UtilityManager.GetPlayerController().enabled = true;
		isFlipping = false;
	}

	/// <summary>
	/// Snaps the rotation without touching timeScale or the player controller.
	/// </summary>
	void Flip () {
		if (!flip)
			transform.rotation = Quaternion.Euler (0, 0, 180);
		else
			transform.rotation = Quaternion.identity;

		flip = !flip;
	}

	/// <summary>
	/// When flipped, it zeroes the rotation for the conversion and then restores it, so results
	/// read as if unflipped.
	/// </summary>
	public static Vector3 WorldToScreen(Vector3 worldPos)
	{
		Vector3 screenPoint = Vector3.zero;
		Transform mTransform = instance.transform;
		if(instance.flip)
		{
			var prevRot = mTransform.rotation.eulerAngles;
			mTransform.rotation = Quaternion.Euler(Vector3.zero);
			screenPoint = Camera.main.WorldToViewportPoint(worldPos);
			mTransform.rotation = Quaternion.Euler(prevRot);
		}else
		{
			screenPoint = Camera.main.WorldToViewportPoint(worldPos);
		}
		return screenPoint;
	}

	public static Vector3 ScreenToWorld(Vector3 screenPos)
	{
		Vector3 screenPoint = Vector3.zero;
		Transform mTransform = instance.transform;
		if(instance.flip)
		{
			var prevRot = mTransform.rotation.eulerAngles;
			mTransform.rotation = Quaternion.Euler(Vector3.zero);
			screenPoint = Camera.main.ViewportToWorldPoint(screenPos);
			mTransform.rotation = Quaternion.Euler(prevRot);
		}else
		{
			screenPoint = Camera.main.ViewportToWorldPoint(screenPos);
		}

		return screenPoint;
	}

	/// <summary>
	/// Returns world positions 10% beyond each viewport edge; for example, Top uses viewport y 1.1.
	/// An edge outside the four cases returns 0.
	/// </summary>
	public static float GetScreenEdgePos(ScreenEdge edge)
	{
		float returnVal = 0;
		switch(edge)
		{
			case ScreenEdge.Top:
				returnVal = ScreenToWorld(new Vector2(0, 1.1f)).y;
				break;
			case ScreenEdge.Bottom:
				returnVal = ScreenToWorld(new Vector2(0, -0.1f)).y;
				break;
			case ScreenEdge.Left:
				returnVal = ScreenToWorld(new Vector2(-0.1f, 0)).x;
				break;
			case ScreenEdge.Right:
				returnVal = ScreenToWorld(new Vector2(1.1f, 0)).x;
				break;
		}
		return returnVal;
	}
}
