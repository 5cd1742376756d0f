/// <summary>
/// Status change kinds sent through Player.OnStatusChange; Stun is the only one.
/// </summary>
public enum StunType
{
	Stun
}
