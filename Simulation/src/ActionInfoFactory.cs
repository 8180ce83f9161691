internal static class ActionInfoFactory
{
	/// <summary>
	/// Builds chunk info from the owner's levels; an empty owner gives level 0, inactive.
	/// </summary>
	internal static ChunkInfo CreateChunkInfo(int id, Byte3 position, int depth, IWorldGrid grid, TargetType targetType)
	{
		PlacementInfo placement = grid.GetChunkData(position);

		ChunkInfo info = new ChunkInfo();
		info.Id = id;
		info.Position = position;

		if (!placement.GetOwner().IsDestroyed())
		{
			// Each depth step lowers the level by one: base 3 plus bonus 1 at depth 2 gives 2.
			// Only depth 0 is active.
			info.Level = placement.GetOwner().EffectLevel + placement.GetOwner().BuffLevel - depth;
			info.IsActive = depth == 0;
		}
		else
		{
			info.Level = 0;
			info.IsActive = false;
		}

		return info;
	}
}
