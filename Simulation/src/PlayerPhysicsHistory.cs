using System;
using System.Collections.Generic;

using UnityEngine;

// Token: 0x020016B0 RID: 5808
internal sealed class PlayerPhysicsHistory : PlayerHistoryFrame
{
	// Token: 0x06009392 RID: 37778 RVA: 0x0076E239 File Offset: 0x0076C639
	public PlayerPhysicsHistory()
	{
	}

	// Token: 0x06009393 RID: 37779 RVA: 0x0076E244 File Offset: 0x0076C644
	public PlayerPhysicsHistory(int count, BodyState mln)
	{
		// Non-positive counts leave Snapshots null rather than empty, so readers must null-check
		// it.
		if (count > 0)
		{
			// Preallocated blank snapshots are meant to be filled in later; each slot is a
			// distinct instance, so writing one never aliases another.
			this.Snapshots = new List<PlayerPhysicsHistory.BodySnapshot>(count);
			for (int i = 0; i < count; i++)
			{
				this.Snapshots.Add(new PlayerPhysicsHistory.BodySnapshot());
			}
		}
		this.Owner = mln;
	}

	// Token: 0x06009394 RID: 37780 RVA: 0x0076E29C File Offset: 0x0076C69C
	public PlayerPhysicsHistory(List<CharacterView> movers, BodyState mln)
	{
		// One snapshot per mover, in the same order as movers, so index i in Snapshots matches
		// movers[i].
		this.Snapshots = new List<PlayerPhysicsHistory.BodySnapshot>(movers.Count);
		for (int i = 0; i < movers.Count; i++)
		{
			this.Snapshots.Add(new PlayerPhysicsHistory.BodySnapshot(movers[i].rigidBody));
		}
		this.Owner = mln;
	}

	public List<PlayerPhysicsHistory.BodySnapshot> Snapshots;

	public BodyState Owner;

	// Token: 0x02001C71 RID: 7281
	public sealed class BodySnapshot
	{
		// Token: 0x06009AF8 RID: 39672 RVA: 0x00390A0C File Offset: 0x0038EE0C
		public BodySnapshot()
		{
		}

		// Token: 0x06009AF9 RID: 39673 RVA: 0x00390A14 File Offset: 0x0038EE14
		public BodySnapshot(Rigidbody rb)
		{
			// Captures the rigidbody state at this moment; the snapshot holds value copies, so
			// later physics steps do not alter it.
			this.Position = rb.position;
			this.Rotation = rb.rotation;
			this.CenterOfMass = rb.centerOfMass;
			this.WorldCenterOfMass = rb.worldCenterOfMass;
			this.AngularVelocity = rb.angularVelocity;
		}

		// Token: 0x04009FE7 RID: 40935
		public Vector3 Position;

		// Token: 0x04009FE8 RID: 40936
		public Vector3 WorldCenterOfMass;

		// Token: 0x04009FE9 RID: 40937
		public Quaternion Rotation;

		// Token: 0x04009FEA RID: 40938
		public Vector3 CenterOfMass;

		// Token: 0x04009FEB RID: 40939
		public Vector3 AngularVelocity;
	}
}
