/*
 * On each click, asks the injected factory for a new BuildCommand and runs it immediately.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class CentreRobotButton : MonoBehaviour
    {
        [Inject] internal CommandFactory2 commandFactory { private get; set; }

        private void OnClick()
        {
            commandFactory.Build<BuildCommand>().Execute();
        }
    }
}
