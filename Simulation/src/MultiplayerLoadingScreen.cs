/*
 * Loading screen kept across scene loads and moved to the scene root. SetSceneName shows only the
 * panel whose object name matches exactly, and hides all panels when none match.
 */
#region

using UnityEngine;

#endregion

public sealed class MultiplayerLoadingScreen : GenericLoadingScreen
{
	public GameObject[] scenePanels;

	public void SetSceneName(string sceneName)
	{
		for (int i = 0; i < scenePanels.Length; i++)
		{
			scenePanels[i].SetActive(scenePanels[i].name == sceneName);
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		transform.parent = null;
	}
}
