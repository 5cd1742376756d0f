/*
 * Holds the diver's state and turns calls from animation events into static events. SetSpeed
 * announces every speed change. A super dash also announces a time slowdown, and its cleanup
 * announces the reset. A collision with a DamagingTrait announces damage once, while the player is
 * alive and not invincible. CanMove is switched off by dash startup, brake and bounce, and back on
 * by dash cleanup, idle and CanMove_Trigger.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The diver: its speed level from 1 to 3, its movement lock, invincibility and life. Animation
/// events reach it through Player_Animation_Events.
/// </summary>
public class Player : MonoBehaviour {

	public delegate void AccelerationChange(int speed);
	public static event AccelerationChange OnAccelerationChange;
	public delegate void TimeChange();
	public static event TimeChange OnTimeSlowdown;
	public static event TimeChange OnTimeReset;
	public delegate void Damaged(Collision2D hit, DamagingTrait.DamageDirection dir);
	public static event Damaged OnDamaged;
	public delegate void AttackHit(Transform tr);
	public static event AttackHit OnAttackHit;
	public delegate void StatusChange(StunType type);
	public static event StatusChange OnStatusChange;

	public class PlayerPursuitFactor
	{
		public enum PursuitIntensity { Low, Medium, High }

		public PursuitIntensity intensity;
	}

	public List<PlayerPursuitFactor> Pursuers = new List<PlayerPursuitFactor>();

	public bool IsInvincible;
	public bool IsAlive = true;
	public bool CanMove = true;

	/// <summary>
	/// Starts at 1. It is written only through SetSpeed, so listeners hear of every change.
	/// </summary>
	int speed = 1;

	public Transform Wrapper
	{
		get { return transform; }
	}

	void SetSpeed(int val)
	{
		speed = val;
		if(OnAccelerationChange != null)
			OnAccelerationChange(speed);
	}

	public void DashForwardStartup()
	{
		CanMove = false;
	}

	/// <summary>
	/// A dash goes up one speed level; a super dash goes to the top and slows time.
	/// </summary>
	public void DashForward(bool super)
	{
		// A dash at speed 2 gives 3, and a dash at 3 stays at 3. A super dash goes to 3 from any
		// speed.
		SetSpeed(super ? 3 : Mathf.Min(speed + 1, 3));
		if(super && OnTimeSlowdown != null)
			OnTimeSlowdown();
	}

	public void DashForwardCleanup(bool super)
	{
		CanMove = true;
		if(super && OnTimeReset != null)
			OnTimeReset();
	}

	public void DashBrake()
	{
		CanMove = false;
	}

	public void IdleState()
	{
		CanMove = true;
	}

	public void BounceEffect()
	{
		CanMove = false;
	}

	public void CanMove_Trigger()
	{
		CanMove = true;
	}

	public void DisableParticles()
	{
		foreach(ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
			particles.Stop();
	}

	public void SpeedReset()
	{
		SetSpeed(1);
	}

	void OnCollisionEnter2D(Collision2D hit)
	{
		DamagingTrait hazard = hit.gameObject.GetComponent<DamagingTrait>();
		// No hazard, invincibility or an already dead player means the hit is ignored.
		if(hazard == null || IsInvincible || !IsAlive)
			return;

		// IsAlive is cleared before the event is raised, so later hits stop at the guard above and
		// OnDamaged fires once.
		IsAlive = false;
		if(OnDamaged != null)
			OnDamaged(hit, hazard.direction);
	}
}
