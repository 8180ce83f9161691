/// <summary>
/// Reads a block's state flags and cell position, and sets solidity, visibility, or solid, visible
/// and damaged together.
/// </summary>
internal interface IBlockFlags
{
	bool IsSolid();
	bool IsVisible();
	bool IsDamaged();
	bool IsCursorLocked();
	bool IsPowered();
	bool IsOccupied();
	Int3 GetCellPosition();
	bool IsBlocked();
	void SetSolid(bool solid);
	bool IsHighlighted();
	void SetVisible(bool visible);
	void SetState(bool solid, bool visible, bool damaged);
}
