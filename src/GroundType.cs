/// <summary>
/// Two ground kinds; MainScene makes only ground prefab 4 Balance.
/// </summary>
public enum GroundType
{
	Normal,
	Balance
}
