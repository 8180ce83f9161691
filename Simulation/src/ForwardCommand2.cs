/*
 * Forwards a weapon selection to the injected AudioService. Inject keeps the argument as
 * WeaponSelectionData, and Execute passes its index and subcategory to the service.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ForwardCommand2 : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	[global::Svelto.IoC.Inject]
	internal AudioService Target
	{
		private get
		{
			return _target;
		}
		set
		{
			_target = value;
		}
	}

	public ICommand Inject(object o)
	{
		// The as cast stores null for any argument that is not a WeaponSelectionData, so Inject
		// must receive one before Execute runs.
		_selection = o as WeaponSelectionData;
		return ((ICommand)(this));
	}

	public void Execute()
	{
		Target.SelectLocalWeapon(_selection.index, _selection.subCategory);
	}

	private WeaponSelectionData _selection;

	private AudioService _target;
}
