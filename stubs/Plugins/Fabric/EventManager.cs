// Stand-in for the Fabric audio middleware: the event manager that posted audio events go to.
// Nothing is heard: it keeps which events play on which object and the parameters set on them.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class EventManager
    {
        private static readonly EventManager _instance = new EventManager();

        private readonly HashSet<KeyValuePair<string, GameObject>> _playing = new HashSet<KeyValuePair<string, GameObject>>();

        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        public static EventManager Instance
        {
            get { return _instance; }
        }

        public bool PostEvent(string eventName)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, null);
        }

        public bool PostEvent(string eventName, GameObject parentGameObject)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, parentGameObject);
        }

        public bool PostEvent(string eventName, EventAction eventAction)
        {
            return PostEvent(eventName, eventAction, null, null);
        }

        public bool PostEvent(string eventName, EventAction eventAction, GameObject parentGameObject)
        {
            return PostEvent(eventName, eventAction, null, parentGameObject);
        }

        /// <summary>
        /// Starts or stops the event on the object (null: on no object); false for an event with no
        /// name.
        /// </summary>
        public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return false;
            }
            KeyValuePair<string, GameObject> key = new KeyValuePair<string, GameObject>(eventName, parentGameObject);
            lock (_playing)
            {
                if (eventAction == EventAction.PlaySound)
                {
                    _playing.Add(key);
                }
                else
                {
                    _playing.Remove(key);
                }
            }
            return true;
        }

        public void SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject)
        {
            lock (_playing)
            {
                _parameters[eventName + "/" + parameterName + "/" + (parentGameObject == null ? 0 : parentGameObject.GetInstanceID())] = value;
            }
        }
    }
}
