/*
 * Introduces a dispatcher and a listener to a PeersLinker and then fires both test notifications,
 * all from the constructor.
 */
using Svelto.PeersLinker;

public class WidgetTestContext
{
    private WidgetTestDispatcher _widgetTestDispatcher = new WidgetTestDispatcher();
    private WidgetTestListener _widgetTestListener = new WidgetTestListener();

    private PeersLinker _projectContextLinker = new PeersLinker();

    public WidgetTestContext()
    {
        _projectContextLinker = new PeersLinker();

        _projectContextLinker.Introduce(_widgetTestDispatcher);
        _projectContextLinker.Introduce(_widgetTestListener);

        // The dispatcher calls its delegate without checking for null, so these calls must come
        // after both peers have been introduced.
        _widgetTestDispatcher.TestNotify();
        _widgetTestDispatcher.TestNotifyDependency();
    }
}
