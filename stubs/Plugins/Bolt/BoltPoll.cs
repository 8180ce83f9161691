// Stand-in for Bolt: the hidden script whose Update runs Bolt's queued callbacks on the main
// thread.
using UnityEngine;

internal sealed class BoltPoll : MonoBehaviour
{
    private void Update()
    {
        BoltNetwork.Poll();
    }
}
