// Stand-in for the Fabric audio middleware: the component that posts its audio event on the object
// it sits on when that object is switched on.
using UnityEngine;

namespace Fabric
{
    public class EventTrigger : MonoBehaviour
    {
        public string _eventName;

        void OnEnable()
        {
            EventManager.Instance.PostEvent(_eventName, gameObject);
        }
    }
}
