// Stand-in for the Rewired input system: a controller (device) and its elements. Element values
// are read from the engine stand-in's Input.
using System.Collections.Generic;

namespace Rewired
{
    public abstract class Controller
    {
        private readonly List<ControllerElementIdentifier> _elements = new List<ControllerElementIdentifier>();

        protected Controller(int id, ControllerType type, string name, string mapTypeString)
        {
            this.id = id;
            this.type = type;
            this.name = name;
            this.hardwareIdentifier = name;
            this.mapTypeString = mapTypeString;
        }

        public int id { get; private set; }

        public ControllerType type { get; private set; }

        public string name { get; private set; }

        public string hardwareIdentifier { get; private set; }

        public string mapTypeString { get; private set; }

        public IList<ControllerElementIdentifier> ElementIdentifiers
        {
            get { return _elements.AsReadOnly(); }
        }

        public IList<ControllerElementIdentifier> AxisElementIdentifiers
        {
            get { return _elements.FindAll(delegate (ControllerElementIdentifier e) { return e.elementType == ControllerElementType.Axis; }).AsReadOnly(); }
        }

        protected void AddElement(int elementId, string elementName, ControllerElementType elementType)
        {
            _elements.Add(new ControllerElementIdentifier(elementId, elementName, elementType));
        }

        internal string ElementName(int elementId)
        {
            ControllerElementIdentifier element = _elements.Find(delegate (ControllerElementIdentifier e) { return e.id == elementId; });
            return element != null ? element.name : string.Empty;
        }

        /// <summary>
        /// The raw value of an element: -1 to 1 for an axis, 0 or 1 for a button.
        /// </summary>
        internal abstract float ElementValue(ActionElementMap map);

        /// <summary>
        /// The first button pressed this frame, if any.
        /// </summary>
        internal abstract ControllerPollingInfo PollFirstButton();
    }
}
