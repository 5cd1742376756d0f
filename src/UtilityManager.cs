/*
 * Static helpers shared across scenes. It finds the player, its controller and the level manager
 * by searching the scene. It reads and writes the star stuff balance and the purchase flags in
 * PlayerPrefs, saving after each write. Only changes to the balance raise OnStarStuffUpdate.
 */
using UnityEngine;

/// <summary>
/// Shared lookups for the level's objects, and the player's star stuff and purchases, both kept in
/// PlayerPrefs.
/// </summary>
public static class UtilityManager
{
	public delegate void StarStuffUpdate();
	public static event StarStuffUpdate OnStarStuffUpdate;

	public static bool cutsceneActive = false;

	public static bool IsStandalone
	{
		get
		{
			return Application.platform == RuntimePlatform.WindowsPlayer ||
				   Application.platform == RuntimePlatform.OSXPlayer ||
				   Application.platform == RuntimePlatform.LinuxPlayer;
		}
	}

	public static Player GetPlayer()
	{
		// FindObjectOfType searches the scene on each call and returns null when no Player exists.
		return Object.FindObjectOfType<Player>();
	}

	public static Player_Control GetPlayerController()
	{
		return Object.FindObjectOfType<Player_Control>();
	}

	public static BaseLevelManager GetLevel()
	{
		return Object.FindObjectOfType<BaseLevelManager>();
	}

	public static int GetCurrentStarStuff()
	{
		return PlayerPrefs.GetInt("StarStuff", 0);
	}

	public static bool CheckCurrentStarStuff(int price)
	{
		// The check passes at equality: with 100 held, a price of 100 is affordable.
		return GetCurrentStarStuff() >= price;
	}

	/// <summary>
	/// Adds the change, negative for a spend.
	/// </summary>
	public static void SetCurrentStarStuff(int change)
	{
		// No floor is applied: a balance of 50 with a change of -80 stores -30. A spend therefore
		// relies on CheckCurrentStarStuff being called first.
		PlayerPrefs.SetInt("StarStuff", GetCurrentStarStuff() + change);
		PlayerPrefs.Save();
		if(OnStarStuffUpdate != null)
			OnStarStuffUpdate();
	}

	public static bool CheckPurchase(string item)
	{
		// Only a stored 1 counts as bought; a missing key reads as 0.
		return PlayerPrefs.GetInt(item, 0) == 1;
	}

	public static void RegisterPurchase(string item)
	{
		PlayerPrefs.SetInt(item, 1);
		PlayerPrefs.Save();
	}
}
