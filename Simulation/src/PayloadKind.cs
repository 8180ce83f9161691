/// <summary>
/// Int-backed codes numbered from zero in declaration order, so STR_ERR_HAX_SPEED is 0 and
/// STR_ERR_INCORRECT_GAME_GUID is 12; inserting or reordering members shifts every later value.
/// </summary>
internal enum PayloadKind : int
{
    STR_ERR_HAX_SPEED,
    STR_ERR_HAX_EXCEPTION,
    STR_ERR_HAX_TELEPORT,
    STR_ERR_HAX_EAC_BANNED,
    STR_ERR_HAX_EAC_AUTHENTICATIONFAILED,
    STR_ERR_HAX_EAC_NOTCONNECTED,
    STR_ERR_HAX_EAC_VIOLATION,
    STR_ERR_HAX_AFK,
    STR_ERR_HAX_FIRERANGE,
    STR_ERR_HAX_FIREDAMAGE,
    STR_ERR_HAX_FIRERATE,
    STR_ERR_HAX_FIREPOSITION,
    STR_ERR_INCORRECT_GAME_GUID
}
