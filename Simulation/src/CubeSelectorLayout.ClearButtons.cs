using UnityEngine;

public sealed partial class CubeSelectorLayout
{
    /// <summary>
    /// Destroys the buttons of the last layout: every child of the panel but the hidden template.
    /// </summary>
    void ClearCubeButtons()
    {
        foreach (Transform child in panel.transform)
        {
            if (child.gameObject != cubeWidget)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
