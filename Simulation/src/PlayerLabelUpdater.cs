/*
 * Coroutine that waits one frame per loop until the target object is registered as a player, then
 * maps player index to slot, slot to name key, and key to display name, and writes that name into
 * the label; it keeps waiting for as long as the object stays unregistered.
 */
using System.Collections;

using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerLabelUpdater : IUiLabelAnimator
{
	public PlayerLabelUpdater()
	{
	}

	[Inject]
	internal BoardService PlayerLookup { private get; set; }

	[Inject]
	internal NameIdRegistry ItemNames { private get; set; }

	[Inject]
	internal TargetHierarchyMap SlotResolver { private get; set; }

	public IEnumerator AnimateLabel(GameObject target, UILabel label)
	{
		while (!this.PlayerLookup.HasTarget(TargetType.Player, target))
		{
			yield return null;
		}
		int playerIndex = this.PlayerLookup.GetTargetId(TargetType.Player, target);
		int slotIndex = this.SlotResolver.GetValue(TargetType.Player, playerIndex);
		string itemKey = this.ItemNames.GetName(slotIndex);
		string itemName = MachineRegistry.GetDisplayName(itemKey);
		label.text = itemName;
	}
}
