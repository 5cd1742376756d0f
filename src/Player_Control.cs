using UnityEngine;

/// <summary>
/// Turns keyboard, gamepad and touch input into static direction, tap and cancel events that other
/// player and menu scripts subscribe to.
/// </summary>
public class Player_Control : MonoBehaviour {

	[SerializeField]
    private Player player;
	
	/// <summary>
	/// These events are static, so listeners hear input from every Player_Control instance and must
	/// unsubscribe themselves.
	/// </summary>
	public delegate void Left();								
	public static event Left OnLeft;							
	public delegate void Right();								
	public static event Right OnRight;							
	public delegate void Up();									
	public static event Up OnUp;								
	public delegate void Down();								
	public static event Down OnDown;							
	public delegate void Tap();									
	public static event Tap OnTap;								
	public delegate void Cancel();								
	public static event Cancel OnCancel;						
	
	public enum ControlType 
	{ 
		Swipe,													
		Tap 													
	};															

	private ControlType currentControlType;						
	
	private int currentCachedMoves;								
	private int maxCachedMoves;									
																
	public float minHorizSwipeDist = 25f;						
	public float minVertSwipeDist = 35f;						


	/////////////////////////		Touch Variables		/////////////////////////
																
	public Touch currentTouch;									
	private SwipeDirection swipeDir;							
	private enum SwipeDirection { Idle, Up, Down, Left, Right }	

	private float _swipeDir;									
	private Vector2 previousSwipe;								
	private Vector2 _touchStartPosition;						
	private Vector2 _touchPosition;								
	private float _touchStartTime;								
	
	private float _swipeDirDecay = 5f;							
	private float _centerTapBuffer = 4f;						
	private float _inputBufferTime = .25f;						
	private float _maxTapTime = 1.5f;							
	private float _maxSwipeTime = 3f;							
	private float _swipeTime = .5f;								

	private bool _potentialSwipe;								
	private bool _potentialTap;									

	private bool overPauseButton;								
	private bool leftButtonActive;								
	private bool rightButtonActive;								
	private float leftTimer;									
	private float rightTimer;                                   

    /////////////////////////        Cached Variables

    private float cachedXAxis;                                  //  Used to store the last recorded horizontal axis int
    private float cachedYAxis;                                  //  used to store the last recorded vertical axis int

    private CrashMenu2 menu;
    
    //	Update the player's movement pattern based on the menu
	public void OnControlTypeChange(ControlType _controlType)			
	{															
		currentControlType = _controlType;						
	}															
	
	public void ResetCachedMoves()								
	{															
		currentCachedMoves = maxCachedMoves;					
	}															

														//  The following methods are called from Hover_Controls_Trigger attached to Hover_Controls
	public void OnPauseButtonEnter()					//	Called from Hover_Controls_Trigger
	{													
		overPauseButton = true;							
	}													

	public void OnPauseButtonExit()						//	Called from Hover_Controls_Trigger
	{													
		overPauseButton = false;						
	}													

	public void OnLeftButtonEnter()						//	Called from Hover_Controls_Trigger 
	{													
		leftButtonActive = true;	
	}													

	public void OnLeftButtonExit()						//	Called from Hover_Controls_Trigger
	{													
		leftButtonActive = false;						
	}													

	public void OnRightButtonEnter()					//	Called from Hover_Controls_Trigger
	{													
		rightButtonActive = true;       
	}													

	public void OnRightButtonExit()						//	Called from Hover_Controls_Trigger
	{													
		rightButtonActive = false;      
	}													

    					
//	BEHAVIOR METHODS START HERE
	
	void Awake()								//	Player_Control
	{											
			player = GetComponentInParent<Player>();

			// Any stored value other than exactly "Swipe" selects tap controls.
			if(PlayerPrefs.HasKey("controlType"))
			{
				if(PlayerPrefs.GetString("controlType") == "Swipe")
				{
					currentControlType = ControlType.Swipe;
				}
				else
				{
					currentControlType = ControlType.Tap;
				}
			}
			else
			{
				currentControlType = ControlType.Swipe;       //defaults to swipe when player makes this selection in the future
			}
	}
														
	void OnEnable()                                     //  Player_Control
	{
			// Subscriptions are paired with OnDisable so a disabled or destroyed control stops
			// getting menu and start-animation callbacks.
			CrashMenu2.OnControlTypeChange += this.OnControlTypeChange;
			StartAnimation.OnStartAnimationFinished += this.OnUnpause;
    }

    void OnDisable()
    {
        CrashMenu2.OnControlTypeChange -= this.OnControlTypeChange;
		StartAnimation.OnStartAnimationFinished -= this.OnUnpause;
    }

	/// <summary>
	/// Records the gamepad axes as they stand when play resumes, so a stick still held through the
	/// start animation is not read as a fresh press.
	/// </summary>
	void OnUnpause()												
	{																
		if (Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.WindowsPlayer) 
		{
            cachedXAxis = Input.GetAxisRaw("Gamepad_Windows_Horizontal");
            cachedYAxis = Input.GetAxisRaw("Gamepad_Windows_Vertical");
		} 
        else if(Application.platform == RuntimePlatform.LinuxPlayer)
        {
            cachedXAxis = Input.GetAxisRaw("Gamepad_Linux_Horizontal");
            cachedYAxis = Input.GetAxisRaw("Gamepad_Linux_Vertical");
        }

		// Clears Unity's axis state so input held during the pause does not carry into the next
		// frame.
		Input.ResetInputAxes();					
	}															
															
	void Update()               //  Player_Control
	{

		// A dead player gets no input at all, touch state included, so left/right flags keep
		// whatever they held when the player died.
		if (!player.IsAlive)	// Player is not alive
		{
			return;								//  break out of the method
        }

		
        //  The following block of code relates to the closely associated functions for switching between axis to trigger behavior off and it's button alternative


        #region switching between axis and button usage to trigger behavior

        //      ****    Right
        if ((Input.GetButtonDown("Horizontal") && Input.GetAxisRaw("Horizontal") > 0) ||    //  General Button Down, Axis Right
            (Application.platform == RuntimePlatform.OSXPlayer |
			 Application.platform == RuntimePlatform.OSXEditor)	      &&                  //  Mac
            Input.GetButtonDown("Gamepad_Mac_HorizontalRight") ||                            //  D-Pad Right

            (Application.platform == RuntimePlatform.WindowsEditor   |                      //  Windows
             Application.platform == RuntimePlatform.WindowsPlayer) &&  
            Input.GetAxisRaw("Gamepad_Windows_Horizontal") != cachedXAxis &&                //  Make sure input axis is not reading the Mac D-Pad
			 Input.GetAxisRaw("Gamepad_Windows_Horizontal") > 0 ||                           //  If you move right with left joystick

             Application.platform == RuntimePlatform.LinuxPlayer &&                        //  Linux
            Input.GetAxisRaw("Gamepad_Linux_Horizontal") != cachedXAxis &&                  //  Make sure input axis is not reading the Mac D-Pad
            Input.GetAxisRaw("Gamepad_Linux_Horizontal") > 0)                               //  If you move right with left stick on Linux
            {
                if (OnRight != null)            //  anything listening to OnRight
                {
                    OnRight();                  //  Player_Jump, Player_Dash_Left, Player_Dash_Brake
                }
            }

        //      ****    Left
        else if ((Input.GetButtonDown("Horizontal") && Input.GetAxisRaw("Horizontal") < 0) || //  General Button Down, Axis Left
            (Application.platform == RuntimePlatform.OSXPlayer |
             Application.platform == RuntimePlatform.OSXEditor) &&                            //  Mac
            Input.GetButtonDown("Gamepad_Mac_HorizontalLeft") ||                             //  D-Pad Left

            (Application.platform == RuntimePlatform.WindowsEditor   |                      //  Windows
             Application.platform == RuntimePlatform.WindowsPlayer) && 
            Input.GetAxisRaw("Gamepad_Windows_Horizontal") != cachedXAxis &&                //  Make sure input axis is not reading the Mac D-Pad
             Input.GetAxisRaw("Gamepad_Windows_Horizontal") < 0 ||                           //  Axis left for Windows

            Application.platform == RuntimePlatform.LinuxPlayer && 
            Input.GetAxisRaw("Gamepad_Linux_Horizontal") != cachedXAxis &&                  //  Make sure input axis is not reading the Mac D-Pad
            Input.GetAxisRaw("Gamepad_Linux_Horizontal") < 0)                               //  Axis left for Linux
            {
                if (OnLeft != null)             //  anything listening to OnLeft
                {
                    OnLeft();                   //  Player_Dash_Right, Player_Dash_Brake
                }
            }

        //  Used to store last cached axis for transferring between modes
        cachedXAxis = Application.platform == RuntimePlatform.LinuxPlayer ? Input.GetAxisRaw("Gamepad_Linux_Horizontal") : Input.GetAxisRaw("Gamepad_Windows_Horizontal");      

        //      ****    Down
        if ((Input.GetButtonDown("Vertical") && Input.GetAxisRaw("Vertical") < 0) ||    //  General Button Down, Axis Down
            (Application.platform == RuntimePlatform.OSXPlayer  |
             Application.platform == RuntimePlatform.OSXEditor) &&                      //  Mac
            Input.GetButtonDown("Gamepad_Mac_VerticalDown") ||                           //  D-Pad Down

            (Application.platform == RuntimePlatform.WindowsEditor   |                  //  Windows
             Application.platform == RuntimePlatform.WindowsPlayer) &&
            Input.GetAxisRaw("Gamepad_Windows_Vertical") != cachedYAxis &&              //  Make sure input axis is not reading the Mac D-Pad
            Input.GetAxisRaw("Gamepad_Windows_Vertical") < 0 ||                          //  Axis down for Windows

            Application.platform == RuntimePlatform.LinuxPlayer &&                     //  Linux
            Input.GetAxisRaw("Gamepad_Linux_Vertical") != cachedYAxis &&                //  Make sure input axis is not reading the Mac D-Pad
            Input.GetAxisRaw("Gamepad_Linux_Vertical") < 0)                             //  Axis down for Linux
            {
                if (OnDown != null)         //  anything is listening to OnDown
                {
                    OnDown();               //  Player_Slide
                }
            }

        //      ****    Up
        else if ((Input.GetButtonDown("Vertical") && Input.GetAxisRaw("Vertical") > 0) ||    //  General Button Down, Axis Up
            (Application.platform == RuntimePlatform.OSXPlayer  |
             Application.platform == RuntimePlatform.OSXEditor) && 
            Input.GetButtonDown("Gamepad_Mac_VerticalUp") ||             //  D-Pad Up

            (Application.platform == RuntimePlatform.WindowsEditor   |
             Application.platform == RuntimePlatform.WindowsPlayer) && 
            Input.GetAxisRaw("Gamepad_Windows_Vertical") != cachedYAxis &&  //  Make sure input axis is not reading the Mac D-Pad
            Input.GetAxisRaw("Gamepad_Windows_Vertical") > 0 ||              //  Axis up for Windows
            
            Application.platform == RuntimePlatform.LinuxPlayer && 
            Input.GetAxisRaw("Gamepad_Linux_Vertical") != cachedYAxis &&    //  Make sure input axis is not reading the Mac D-Pad
            Input.GetAxisRaw("Gamepad_Linux_Vertical") > 0)                  //  Axis up for Linux
            {
                if (OnUp != null)           //  anything is listening to OnUp
                {
                    OnUp();                 //  Player_Jump and Player_Slide
                }
            }

        //  Used to store last cached axis for transferring between modes
        cachedYAxis = Application.platform == RuntimePlatform.LinuxPlayer ? Input.GetAxisRaw("Gamepad_Linux_Vertical") : Input.GetAxisRaw("Gamepad_Windows_Vertical");

        //      ****    Cancel / Start
        if (Input.GetButtonDown("Cancel") ||                             //  General Start  
			
			(Application.platform == RuntimePlatform.OSXPlayer  |        //  Mac
			 Application.platform == RuntimePlatform.OSXEditor) &&
			Input.GetButtonDown("CancelMac") || 

			(Application.platform == RuntimePlatform.WindowsEditor   |   //  PC
			 Application.platform == RuntimePlatform.WindowsPlayer  |
             Application.platform == RuntimePlatform.LinuxPlayer) &&
			Input.GetButtonDown("CancelPC") && player.IsAlive)
			{
                if (OnCancel != null)       //  Anything is listening to OnCancel
                {
                    OnCancel();             //  CrashMenu2, NextRoundMenu, PauseManager
                }
			}

        #endregion

        #region touch controls
        if (Input.touchCount > 0)
        {
            // Every touch writes to the same shared fields, so with several fingers down the later
            // touch in the list overwrites the earlier one's start point and tap state.
            for (int i = 0; i < Input.touchCount; i++)
            {
                currentTouch = Input.GetTouch(i);
                
                switch (currentTouch.phase)
                {
                    case TouchPhase.Began:
                        _potentialTap = true;
                        _touchStartPosition = currentTouch.position;
                        _touchPosition = currentTouch.position;
                        _touchStartTime = Time.time;
                        previousSwipe = Vector2.zero;
                        swipeDir = SwipeDirection.Idle;

                        if (currentControlType == ControlType.Tap)
                        {
                            // In tap mode a touch picks a side by its world-space X relative to
                            // this object, with a dead zone of _centerTapBuffer either side.
                            // Example: with the player at x = 0, a touch at x = 3 sets neither
                            // side. Touches over the pause button are ignored.
                            if (Camera.main.ScreenToWorldPoint(currentTouch.position).x >
                                transform.position.x + _centerTapBuffer &&
                                overPauseButton == false)
                            {
                                rightButtonActive = true;                                
                            }

                            else if (Camera.main.ScreenToWorldPoint(currentTouch.position).x <
                                     transform.position.x - _centerTapBuffer &&
                                     overPauseButton == false)
                            {
                                leftButtonActive = true;                                
                            }
                        }
                        break;
                        /////////////////////////////// 

                    case TouchPhase.Moved:
                        
                        // Distance is measured in screen pixels from the last swipe anchor, so
                        // minHorizSwipeDist and minVertSwipeDist are pixel thresholds.
                        float swipeDist = (currentTouch.position - _touchStartPosition).magnitude;
                        Vector2 swipeVector = currentTouch.position - _touchStartPosition;
                        Vector2 newSwipe = Vector2.zero;                                            
                        
                        // Any movement cancels the tap, so a finger that drifts on release fires
                        // no left/right tap.
                        _potentialTap = false;                                                      
                                                
                        // Horizontal wins only when it is the dominant component and passes its
                        // own threshold. Otherwise a move past the vertical threshold counts as up
                        // or down. Example: a move of (30, 10) is 31.6 px long, which passes 25,
                        // so it is a right swipe.
                        if (Mathf.Abs(swipeVector.x) > Mathf.Abs(swipeVector.y) &&                  
                            swipeDist > minHorizSwipeDist)                                          
                        {
                            newSwipe = Vector2.right * Mathf.Sign(swipeVector.x);
                        }
                        else if (swipeDist > minVertSwipeDist)                                      
                        {
                            newSwipe = Vector2.up * Mathf.Sign(swipeVector.y);
                        }
                        		
                        if (currentControlType == ControlType.Swipe)                                    
                        {
                            // Skipping a repeat of the same direction keeps one long swipe from
                            // firing again. Moving the anchor below lets a change of direction
                            // within one touch start a new swipe.
                            if (newSwipe != Vector2.zero && newSwipe != previousSwipe)
                            {
                                previousSwipe = newSwipe;

                                if (newSwipe.x > 0)                                                 //  Right
                                {
                                    if (OnRight != null)                                            // if something is listening to OnRight
                                    {
                                        OnRight();                                                  //  Player_Dash_Left, Player_Dash_Brake, Player_Jump
                                    }
                                }
                                else if (newSwipe.x < 0)                                            //  Left
                                {
                                    if (OnLeft != null)                                             // if something is listening to OnLeft
                                    {
                                        OnLeft();                                                   //  Player_Dash_Right, Player_Dash_Brake
                                    }
                                }
                                else if (newSwipe.y > 0)                                            //  Up
                                {
                                    if (OnUp != null)                                               // if something is listening to OnUp
                                    {
                                        OnUp();                                                     //  Player_Jump and Player_Slide
                                    }
                                }
                                else if (newSwipe.y < 0)                                            //  Down
                                {
                                    if (OnDown != null)                                             // if something is listening to OnDown
                                    {
                                        OnDown();                                                   //  Player_Slide
                                    }
                                }
                                _touchStartPosition = currentTouch.position;
                            }                                                                       //  close of "if newSwipe"
                        }
                        
                        else if (currentControlType == ControlType.Tap)                             //  TAP CONTROLS
                        {
                            // Tap mode still takes vertical swipes for jump and slide, each once per
                            // swipe through the same previousSwipe guard as swipe mode.
                            if (newSwipe.y > 0 && newSwipe != previousSwipe)                        //  Up
                            {
                                if (OnUp != null)
                                {
                                    // if something is listening to OnUp
                                    OnUp();                                                         //  Player_Jump and Player_Slide
                                }
                            }
                            else if (newSwipe.y < 0 && newSwipe != previousSwipe)                   //  Down
                            {
                                if (OnDown != null)
                                {
                                    // if something is listening to OnDown
                                    OnDown();                                                       //  Player_Slide
                                }
                            }
                            if (newSwipe != Vector2.zero)
                            {
                                previousSwipe = newSwipe;
                            }
                        }
                        
                        _touchPosition = currentTouch.position;
						
						break; 
						/////////////////////////////// 	close of "Touch Moved"
						
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						
						if (currentControlType == ControlType.Swipe)       //          SWIPE CONTROLS
						{
							swipeDir = SwipeDirection.Idle;			     //	clean up swipe variables
						}
						
						else if (currentControlType == ControlType.Tap && overPauseButton == false)         //          TAP CONTROLS
						{
				            if (_potentialTap == true)
				            {
								// Both sides active means the touch area is ambiguous, so nothing
								// fires and both flags stay set until every touch lifts.
								if (leftButtonActive == true && rightButtonActive == true)    // If both touches are as active, tap is inaccurate and no action occurs
				                {
				                    //  do nothing
				                }
								else if (leftButtonActive == true)                            //  left is all clear
				                {
				                    if (OnLeft != null)                                 //  something is listening to OnLeft
				                    {
				                        OnLeft();                                       //  Player_Dash_Right, Player_Dash_Brake
				                    }
				                     
				                    // swipeDir is written here but not read anywhere in this
				                    // class.
				                    swipeDir = SwipeDirection.Left;
									leftButtonActive = false;
				                }
								else if (rightButtonActive == true)           //  right is all clear
				                {
									if (OnRight != null)                                //  something is listening to OnRight
				                    {
				                        OnRight();                                      //  Player_Dash_Left, Player_Dash_Brake (and Player_Jump)
				                    }
				                      
				                    swipeDir = SwipeDirection.Right;
									rightButtonActive = false;
								}
							}
						}
						break;

					default:
						break;

				}		//  END OF TOUCH PHASE SWITCH
				
			}			//  END OF for i TOUCH LOOP
			
		}				//  END OF "touchCount">0 CONDITION
		
		else			//  NO MORE TOUCHES, RESET BOOLS
		{
			// Flags set by hover triggers or touches are cleared once no finger is down, so a
			// stale side cannot fire on the next tap.
			leftButtonActive = false;
			rightButtonActive = false;
		}
		
		#endregion
    }               //  END OF UPDATE
}
