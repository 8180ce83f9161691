using System.Xml;
using Rewired;

internal sealed partial class InputMapPersistence
{
	/// <summary>
	/// Back to the default bindings: the player's user-assignable maps are cleared.
	/// </summary>
	public void Initialize()
	{
		ReInput.players.GetPlayer(0).controllers.maps.ClearAllMaps(true);
	}

	/// <summary>
	/// One entry per user-assignable controller map of player 0, under the document's root: the
	/// map's XML path as key and the map's XML as value. Null when there is no player.
	/// </summary>
	private XmlDocument BuildXmlDocumentFromGameSettings()
	{
		Player player = ReInput.players.GetPlayer(0);
		if (player == null)
		{
			return null;
		}
		XmlDocument xmlDocument = new XmlDocument();
		XmlNode root = xmlDocument.CreateElement(nameof(InputMapPersistence));
		xmlDocument.AppendChild(root);
		foreach (ControllerMapSaveData controllerMapSaveData in player.GetSaveData(true).GetAllControllerMapSaveData())
		{
			XmlNode entry = xmlDocument.CreateElement(ResourceStrings.Lookup(-700114325));
			root.AppendChild(entry);
			AppendKeyValueNodes(xmlDocument, entry, GenerateControllerMapXmlPath(player, controllerMapSaveData), controllerMapSaveData.map.ToXmlString());
		}
		return xmlDocument;
	}

	/// <summary>
	/// Reads back, for each of player 0's controllers, the maps saved for it.
	/// </summary>
	private void UpdateGameSettingsFromXmlDocument(XmlDocument xmlDocument)
	{
		Player player = ReInput.players.GetPlayer(0);
		XmlNode firstNode = xmlDocument.DocumentElement;
		if (player == null || firstNode == null)
		{
			return;
		}
		LoadControllerMaps(player, ControllerType.Keyboard, player.controllers.Keyboard, firstNode);
		LoadControllerMaps(player, ControllerType.Mouse, player.controllers.Mouse, firstNode);
		for (int i = 0; i < player.controllers.Joysticks.Count; i++)
		{
			LoadControllerMaps(player, ControllerType.Joystick, player.controllers.Joysticks[i], firstNode);
		}
	}

	private void LoadControllerMaps(Player player, ControllerType controllerType, Controller controller, XmlNode firstNode)
	{
		foreach (string xml in GenerateControllerMapXmlPath(player, true, controllerType, controller, firstNode))
		{
			player.controllers.maps.AddMapFromXml(controllerType, controller.id, xml);
		}
	}
}
