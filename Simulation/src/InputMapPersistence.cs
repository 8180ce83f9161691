using Rewired;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

internal sealed partial class InputMapPersistence : IInputMapper
{
	private uint _revision;
	private ControllerKeyMapper _controllerKeyMapper;

	private string GetFilePath()
	{
		return ServiceLocator.GetInstance().GetSettingsDirectory() + ResourceStrings.Lookup(-700114233);
	}

	public void ClearBindings()
	{
		string filePath = GetFilePath();
		XmlDocument xmlDocument = BuildXmlDocumentFromGameSettings();

		if (xmlDocument != null)
		{
			xmlDocument.Save(filePath);
		}
	}

	public void LoadDefaults()
	{
		string filePath = GetFilePath();

		if (!File.Exists(filePath))
		{
			return;
		}

		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(filePath);

		UpdateGameSettingsFromXmlDocument(xmlDocument);
	}

	public void SaveBindings()
	{
		string filePath = GetFilePath();

		if (File.Exists(filePath))
		{
			File.Delete(filePath);
		}
	}

	private static void AppendKeyValueNodes(XmlDocument xmlDocument, XmlNode parentNode, string key, string value)
	{
		XmlNode keyNode = xmlDocument.CreateElement(ResourceStrings.Lookup(-700114010));
		keyNode.InnerText = key;
		parentNode.AppendChild(keyNode);

		XmlNode valueNode = xmlDocument.CreateElement(ResourceStrings.Lookup(-700107541));
		valueNode.InnerText = value;
		parentNode.AppendChild(valueNode);
	}

	public void ApplyElementMap(int ID, ControllerType controllerType, ControllerMap controllerMap, ActionElementMap actionElementMap)
	{
		ElementAssignmentConflictCheck elementAssignmentConflictCheck = new ElementAssignmentConflictCheck(0, controllerType, ID, controllerMap.id, actionElementMap.elementType, actionElementMap.elementIdentifierId, actionElementMap.axisRange, actionElementMap.keyCode, actionElementMap.modifierKeyFlags, actionElementMap.actionId, actionElementMap.axisContribution, actionElementMap.invert);

		RemoveConflictiveActionElementMaps(actionElementMap, controllerMap);
		RemoveConflictAssignaments(elementAssignmentConflictCheck);
		controllerMap.ReplaceOrCreateElementMap(elementAssignmentConflictCheck.ToElementAssignment());
	}

	public void ReplaceElementMapWithKey(int ID, ControllerType controllerType, ControllerMap controllerMap, ActionElementMap actionElementMap, KeyCode key)
	{
		ElementAssignmentConflictCheck check = new ElementAssignmentConflictCheck(0, controllerType, ID, controllerMap.id, actionElementMap.elementType, actionElementMap.elementIdentifierId, actionElementMap.axisRange, key, actionElementMap.modifierKeyFlags, actionElementMap.actionId, actionElementMap.axisContribution, actionElementMap.invert);

		RemoveConflictiveActionElementMaps(actionElementMap, controllerMap);
		RemoveConflictAssignaments(check);
		controllerMap.ReplaceOrCreateElementMap(check.ToElementAssignment());
	}

	private void RemoveConflictiveActionElementMaps(ActionElementMap actionElementMap, ControllerMap controllerMap)
	{
		ActionElementMap[] elementMapsWithAction = controllerMap.GetElementMapsWithAction(actionElementMap.actionId);

		if (elementMapsWithAction != null)
		{
			for (int i = 0; i < elementMapsWithAction.Length; i++)
			{
				if (elementMapsWithAction[i].axisContribution == actionElementMap.axisContribution)
				{
					controllerMap.DeleteElementMap(elementMapsWithAction[i].id);
				}
			}
		}
	}

	private void RemoveConflictAssignaments(ElementAssignmentConflictCheck check)
	{
		if (ReInput.controllers.conflictChecking.DoesElementAssignmentConflict(check, true, false))
		{
			ReInput.controllers.conflictChecking.RemoveElementAssignmentConflicts(check, true, false);
		}
	}

	/// <summary>
	/// Select a single xmlNode and filter by its attributes.
	/// </summary>
	/// <param name="xmlNode">The xmlNode</param>
	/// <param name="nodeSelection">The type of node</param>
	/// <param name="nodeAttribute">The node's attributes used for querying</param>
	private static string FetchNodeAttribute(XmlNode xmlNode, string nodeSelection, string nodeAttribute)
	{
		string xmlExpression = ResourceStrings.Lookup(-700113948) + nodeSelection + ResourceStrings.Lookup(-700113965) + nodeAttribute + ResourceStrings.Lookup(-700113921);
		XmlNode node = xmlNode.SelectSingleNode(xmlExpression);
		if (node == null)
		{
			return string.Empty;
		}
		// Return the select value if found
		XmlNode selectedNode = node.SelectSingleNode(ResourceStrings.Lookup(-700107541));
		return selectedNode.InnerText;
	}

	/// <summary>
	///     Generate the InputBehavior's XML path.
	/// </summary>
	private string GenerateInputBehaviorXmlPath(Player player, InputBehavior inputBehavior)
	{
		string xmlPath = GeneratePlayerXmlPath(player);
		xmlPath += ResourceStrings.Lookup(-700113980);
		xmlPath += ResourceStrings.Lookup(-700114138) + inputBehavior.id;

		return xmlPath;
	}

	/// <summary>
	///     Generate the ControllerMap's XML path.
	/// </summary>
	private string GenerateControllerMapXmlPath(Player player, ControllerMapSaveData controllerMapSaveData)
	{
		string xmlPath = GeneratePlayerXmlPath(player);
		xmlPath += ResourceStrings.Lookup(-700114131);
		xmlPath += ResourceStrings.Lookup(-700114161) + controllerMapSaveData.mapTypeString;
		xmlPath += ResourceStrings.Lookup(-700114075) + controllerMapSaveData.map.categoryId;
		xmlPath += ResourceStrings.Lookup(-700114096) + controllerMapSaveData.map.layoutId;
		xmlPath += ResourceStrings.Lookup(-700114111) + controllerMapSaveData.controllerHardwareIdentifier;

		if (controllerMapSaveData.mapType == typeof(JoystickMap))
		{
			xmlPath += ResourceStrings.Lookup(-700115804) + ((JoystickMapSaveData) controllerMapSaveData).joystickHardwareTypeGuid.ToString();
		}

		return xmlPath;
	}

	/// <summary>
	///     Generate the CalibrationMap's XML path.
	/// </summary>
	private string GenerateCalibrationMapXmlPath(JoystickCalibrationMapSaveData joystickCalibrationMapSaveData)
	{
		string xmlPath = "";
		xmlPath += ResourceStrings.Lookup(-700115823);
		xmlPath += ResourceStrings.Lookup(-700115728) + ((CalibrationMapSaveData) joystickCalibrationMapSaveData).controllerType.ToString();
		xmlPath += ResourceStrings.Lookup(-700114111) + ((CalibrationMapSaveData) joystickCalibrationMapSaveData).hardwareIdentifier;
		xmlPath += ResourceStrings.Lookup(-700115804) + joystickCalibrationMapSaveData.joystickHardwareTypeGuid.ToString();

		return xmlPath;
	}

	/// <summary>
	/// Collects the stored ControllerMap values for all defined categories and layouts of a specific Controller
	/// </summary>
	/// <param name="onlyUserAssignable">If true, will only use User-Assignable Categories</param>
	private List<string> GenerateControllerMapXmlPath(Player player, bool onlyUserAssignable, ControllerType controllerType, Controller controller, XmlNode firstNode)
	{
		List<string> controllerMapXmlPaths = new List<string>();

		// For each Category
		IList<InputMapCategory> mapCategories = ReInput.mapping.MapCategories;
		for (int i = 0; i < mapCategories.Count; i++)
		{
			InputMapCategory inputMapCategory = mapCategories[i];

			if (onlyUserAssignable && !inputMapCategory.userAssignable)
			{
				continue;
			}

			// For Each Layout
			IList<InputLayout> mapLayouts = ReInput.mapping.MapLayouts(controllerType);
			for (int j = 0; j < mapLayouts.Count; j++)
			{
				InputLayout inputLayout = mapLayouts[j];

				// Make the XmlPath
				string nodeAttribute = GenerateControllerMapXmlPath(player, controllerType, inputMapCategory.id, inputLayout.id, controller);
				string nodeAttributeResult;
				nodeAttributeResult = FetchNodeAttribute(firstNode, ResourceStrings.Lookup(-700114325), nodeAttribute);
				if (nodeAttributeResult == string.Empty)
				{
					continue;
				}
				controllerMapXmlPaths.Add(nodeAttributeResult);
			}
		}

		return controllerMapXmlPaths;
	}

	/// <summary>
	/// Generate the ControllerMap's XML path
	/// </summary>
	private string GenerateControllerMapXmlPath(Player player, ControllerType controllerType, int categoryID, int layoutID, Controller controller)
	{
		string xmlPath = GeneratePlayerXmlPath(player);
		xmlPath += ResourceStrings.Lookup(-700114131);
		xmlPath += ResourceStrings.Lookup(-700114161) + controller.mapTypeString;
		xmlPath += ResourceStrings.Lookup(-700114075) + categoryID;
		xmlPath += ResourceStrings.Lookup(-700114096) + layoutID;
		xmlPath += ResourceStrings.Lookup(-700114111) + controller.hardwareIdentifier;

		if (controllerType == ControllerType.Joystick)
		{
			Joystick joystick = (Joystick) controller;
			xmlPath += ResourceStrings.Lookup(-700115804) + joystick.hardwareTypeGuid.ToString();
		}

		return xmlPath;
	}

	/// <summary>
	/// Generate the CalibrationMap's XML path for a specific Joystick
	/// </summary>
	private string GenerateCalibrationMapXmlPath(Joystick joystick)
	{
		string xmlPath = "";
		xmlPath += ResourceStrings.Lookup(-700115823);
		xmlPath += ResourceStrings.Lookup(-700115728) + joystick.type.ToString();
		xmlPath += ResourceStrings.Lookup(-700114111) + joystick.hardwareIdentifier;
		xmlPath += ResourceStrings.Lookup(-700115804) + joystick.hardwareTypeGuid.ToString();

		return xmlPath;
	}

	/// <summary>
	///     Generate an XmlNode's Path based on a Player
	/// </summary>
	/// <returns>The xml node path.</returns>
	/// <param name="player">Player.</param>
	private string GeneratePlayerXmlPath(Player player)
	{
		string xmlPath = "";
		xmlPath += ResourceStrings.Lookup(-700115733) + player.name;

		return xmlPath;
	}
}
