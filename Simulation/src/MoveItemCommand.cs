using System;

using Svelto.Command;
using Svelto.IoC;

// Token: 0x0200205E RID: 8286
internal sealed class MoveItemCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	// Token: 0x06009F0D RID: 40717 RVA: 0x00420C49 File Offset: 0x0041F049
	public MoveItemCommand()
	{
	}

	// Token: 0x06009F10 RID: 40720 RVA: 0x00420C67 File Offset: 0x0041F067
	public ICommand Inject(object parameters)
	{
		// Anything other than a PositionPacket leaves mRequest null, and Execute would then throw.
		this.mRequest = (parameters as PositionPacket);
		return this;
	}

	// Token: 0x06009F11 RID: 40721 RVA: 0x00420C78 File Offset: 0x0041F078
	public void Execute()
	{
		// Skips empty position lists and groups with no player mapping, so GetValue is only called
		// for a known group.
		if (this.mRequest.positions.Count > 0 && this.TargetResolver.Contains(TargetType.Player, this.mRequest.groupId))
		{
			int targetID = this.TargetResolver.GetValue(TargetType.Player, this.mRequest.groupId);
			this.Inventory.SelectTargets(this.mRequest.positions, targetID, this.mRequest.target);
		}
	}

	// Token: 0x0400A94F RID: 43343
	private PositionPacket mRequest;

	[Inject]
	internal TargetSelector Inventory { private get; set; }

	[Inject]
	internal TargetHierarchyMap TargetResolver { private get; set; }
}
