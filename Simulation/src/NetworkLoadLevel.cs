/*
 * Component whose LoadLevel method loads the scene named in its public levelName field.
 */
using UnityEngine;

[AddComponentMenu("Network/Utilities/NetworkLoadLevel")]
public sealed class NetworkLoadLevel : MonoBehaviour
{
	public void LoadLevel()
	{
		Application.LoadLevel(this.levelName);
	}

	public string levelName = string.Empty;
}
