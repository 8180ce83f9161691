// Stand-in for the Rewired input system: the bindings of one controller in one map category and
// layout. It can be written to XML and read back (see Player.ControllerHelper.MapHelper).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace Rewired
{
    public class ControllerMap
    {
        private static int _lastId;

        private static int _lastElementMapId;

        private readonly List<ActionElementMap> _elementMaps = new List<ActionElementMap>();

        internal Controller controller;

        internal ControllerMap()
        {
            id = ++_lastId;
        }

        public int id { get; private set; }

        public int controllerId { get; internal set; }

        public ControllerType controllerType { get; internal set; }

        public int categoryId { get; internal set; }

        public int layoutId { get; internal set; }

        internal IList<ActionElementMap> AllMaps
        {
            get { return _elementMaps.AsReadOnly(); }
        }

        internal static ControllerMap Create(Controller controller, int categoryId, int layoutId)
        {
            ControllerMap map = controller.type == ControllerType.Keyboard ? new KeyboardMap() : controller.type == ControllerType.Mouse ? (ControllerMap)new MouseMap() : new JoystickMap();
            map.controller = controller;
            map.controllerId = controller.id;
            map.controllerType = controller.type;
            map.categoryId = categoryId;
            map.layoutId = layoutId;
            return map;
        }

        /// <summary>
        /// Binds the element to the action, replacing a binding of the same element and action.
        /// </summary>
        public bool ReplaceOrCreateElementMap(ElementAssignment assignment)
        {
            KeyCode key = controllerType == ControllerType.Keyboard && assignment.keyboardKey == KeyCode.None ? (KeyCode)assignment.elementIdentifierId : assignment.keyboardKey;
            int elementId = controllerType == ControllerType.Keyboard ? (int)key : assignment.elementIdentifierId;
            _elementMaps.RemoveAll(delegate (ActionElementMap m) { return m.actionId == assignment.actionId && m.elementIdentifierId == elementId && m.axisContribution == assignment.axisContribution; });
            _elementMaps.Add(new ActionElementMap
            {
                id = ++_lastElementMapId,
                actionId = assignment.actionId,
                elementType = assignment.elementType,
                elementIdentifierId = elementId,
                elementIdentifierName = controller.ElementName(elementId),
                axisContribution = assignment.axisContribution,
                axisRange = assignment.axisRange,
                invert = assignment.invert,
                modifierKeyFlags = assignment.modifierKeyFlags,
                keyCode = key
            });
            return true;
        }

        public ActionElementMap[] GetElementMapsWithAction(int actionId)
        {
            return _elementMaps.FindAll(delegate (ActionElementMap m) { return m.actionId == actionId; }).ToArray();
        }

        public bool DeleteElementMap(int elementMapId)
        {
            return _elementMaps.RemoveAll(delegate (ActionElementMap m) { return m.id == elementMapId; }) > 0;
        }

        /// <summary>
        /// The map's category, layout and bindings as XML.
        /// </summary>
        public string ToXmlString()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("ControllerMap");
            root.SetAttribute("categoryId", categoryId.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("layoutId", layoutId.ToString(CultureInfo.InvariantCulture));
            document.AppendChild(root);
            foreach (ActionElementMap m in _elementMaps)
            {
                XmlElement element = document.CreateElement("ActionElementMap");
                element.SetAttribute("actionId", m.actionId.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("elementType", m.elementType.ToString());
                element.SetAttribute("elementIdentifierId", m.elementIdentifierId.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("axisContribution", m.axisContribution.ToString());
                element.SetAttribute("axisRange", m.axisRange.ToString());
                element.SetAttribute("invert", m.invert ? "true" : "false");
                element.SetAttribute("modifierKeyFlags", ((int)m.modifierKeyFlags).ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("keyCode", m.keyCode.ToString());
                root.AppendChild(element);
            }
            return document.OuterXml;
        }

        internal static ControllerMap FromXml(Controller controller, string xml)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            XmlElement root = document.DocumentElement;
            ControllerMap map = Create(controller, int.Parse(root.GetAttribute("categoryId"), CultureInfo.InvariantCulture), int.Parse(root.GetAttribute("layoutId"), CultureInfo.InvariantCulture));
            foreach (XmlElement element in root.GetElementsByTagName("ActionElementMap"))
            {
                map.ReplaceOrCreateElementMap(new ElementAssignment
                {
                    actionId = int.Parse(element.GetAttribute("actionId"), CultureInfo.InvariantCulture),
                    elementType = (ControllerElementType)Enum.Parse(typeof(ControllerElementType), element.GetAttribute("elementType")),
                    elementIdentifierId = int.Parse(element.GetAttribute("elementIdentifierId"), CultureInfo.InvariantCulture),
                    axisContribution = (Pole)Enum.Parse(typeof(Pole), element.GetAttribute("axisContribution")),
                    axisRange = (AxisRange)Enum.Parse(typeof(AxisRange), element.GetAttribute("axisRange")),
                    invert = element.GetAttribute("invert") == "true",
                    modifierKeyFlags = (ModifierKeyFlags)int.Parse(element.GetAttribute("modifierKeyFlags"), CultureInfo.InvariantCulture),
                    keyboardKey = (KeyCode)Enum.Parse(typeof(KeyCode), element.GetAttribute("keyCode"))
                });
            }
            return map;
        }

        /// <summary>
        /// The value a binding gives its action: its element's value, limited to the binding's
        /// range and turned the way of its contribution.
        /// </summary>
        internal float Value(ActionElementMap m)
        {
            float value = controller.ElementValue(m);
            if (m.axisRange == AxisRange.Positive)
            {
                value = Mathf.Max(0f, value);
            }
            else if (m.axisRange == AxisRange.Negative)
            {
                value = Mathf.Max(0f, -value);
            }
            if (m.invert)
            {
                value = -value;
            }
            return m.axisContribution == Pole.Negative ? -value : value;
        }
    }
}
