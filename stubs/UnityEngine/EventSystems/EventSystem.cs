// Stand-in for the Unity engine: UnityEngine.EventSystems. The code imports the namespace and calls nothing
// in it, so the class is here only for the namespace to exist.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
