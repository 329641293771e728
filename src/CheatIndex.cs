/// <summary>
/// Cheat IDs from zero; a cheat reports its own through GetID.
/// </summary>
public enum CheatIndex
{
    ADD_100000_CREDITS = 0,
    UNLOCK_ALL_BLOCKS,
	UNLOCK_ALL_LEVELS,
	ALLOW_INVALID_SHIPS,
	GIVE_ALL_ITEMS
}
