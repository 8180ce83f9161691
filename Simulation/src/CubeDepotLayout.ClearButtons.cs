using UnityEngine;

public sealed partial class CubeDepotLayout
{
    /// <summary>
    /// Destroys the buttons of the last layout: every child of the panel but the hidden template.
    /// </summary>
    private void ClearCubeButtons()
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
