/// <summary>
/// Robot module kinds; Count is three, the number of modules listed before it.
/// </summary>
public enum ModuleType
{
	ShieldModule,
	CloakModule,
	TeleportModule,
	Count
}
