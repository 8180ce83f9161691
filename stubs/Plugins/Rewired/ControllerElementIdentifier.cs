// Stand-in for the Rewired input system: one element (an axis or a button) of a controller.
namespace Rewired
{
    public class ControllerElementIdentifier
    {
        public ControllerElementIdentifier(int id, string name, ControllerElementType elementType)
        {
            this.id = id;
            this.name = name;
            this.elementType = elementType;
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public ControllerElementType elementType { get; private set; }
    }
}
