/*
 * The widget test's plain notification. It is also the command a listener runs for it: Execute
 * logs that the notification arrived.
 */
using Svelto.Command;

public class TestItNotification : ICommand
{
    public void Execute()
    {
        Utility.Console.Log(typeof(TestItNotification).Name);
    }
}
