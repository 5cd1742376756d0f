using UnityEngine;

/// <summary>
/// Relays animation events from a child object to the Player on its parent, so animation clips on
/// the child can drive the Player's dash, brake, bounce and invincibility logic.
/// </summary>
public class Player_Animation_Events : MonoBehaviour {

    Player player;	
	
	void Start () 
	{
	    // Needs a parent holding a Player; without one, player stays null and every relay below
	    // throws when its animation event fires.
	    player = transform.parent.GetComponent<Player>();
	}

    void DashForwardStartup()   //  called from Player_Dash_Forward
    {
        player.DashForwardStartup();
    }

    void DashForward()  //  called from Player_Dash_Forward
    {
        player.DashForward(false);
    }

    void DashForwardCleanup()   //  called from Player_Dash_Forward
    {
        player.DashForwardCleanup(false);
    }

    /// <summary>
    /// Same DashForward entry as the plain dash, with the super flag set to true.
    /// </summary>
    void SuperDashForward() //  called from Player_Dash_Forward
    {
        player.DashForward(true);
    }

    void SuperDashForwardCleanup()  //  called from Player_Dash_Forward
    {
        player.DashForwardCleanup(true);
    }

    void DashBrake()    //  called from Player_Dash_Brake
    {
        player.DashBrake();
    }

    void IdleState()    //  called from Player_Idle
    {
        player.IdleState();
    }

    void Bounce()   //  called from Player_Bounce
    {
        player.BounceEffect();
    }

    void InvincibilityStart()   //  called from  Player_Bounce
    {
        player.IsInvincible = true;
    }

    void InvincibilityStop()    //  called from Player_Bounce
    {
        player.IsInvincible = false;
    }

    void CanMoveOverride()  //  called from Player_Bounce
    {
        player.CanMove_Trigger();
    }

    void DisableParticles() //  called from Player_Bounce
    {
        player.DisableParticles();
    }

    void SpeedReset()   // called from Player_Idle and Player_Dash_Brake
    {
        player.SpeedReset();
    }

}
