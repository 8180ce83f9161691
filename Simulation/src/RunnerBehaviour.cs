/*
 * Sets a static flag once the application starts quitting; the shown code never clears it.
 */
using UnityEngine;

public class RunnerBehaviour : MonoBehaviour
{
    public static bool isQuitting;

    private void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
