/*
 * Command that reads a value from a ByteMessage and runs a newly built ApplyItemCommand with it.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class InjectableBuildCommand : IInjectableCommand<object>
{
	int _value;

	[Inject] internal CommandFactory2 BuildFactory { private get; set; }

	public ICommand Inject(object parameters)
	{
		// If the argument is not a ByteMessage, the as-cast gives null and this call throws.
		_value = (parameters as ByteMessage).GetValue();

		return this;
	}

	public void Execute()
	{
		ApplyItemCommand command = BuildFactory.Build<ApplyItemCommand>();
		command.Inject(_value).Execute();
	}
}
