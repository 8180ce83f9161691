/*
 * The widget test's notification that carries a value. As the listener's command it takes the
 * notification's first argument through Inject and logs it on Execute.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

public class TestItNotificationDependency : IInjectableCommand
{
    private object _value;

    public ICommand Inject(object value)
    {
        _value = value;
        return this;
    }

    public void Execute()
    {
        Utility.Console.Log(typeof(TestItNotificationDependency).Name + " " + _value);
    }
}
