/*
 * A component whose Start and Update hooks do no work.
 */
using UnityEngine;

public sealed class UIDisplayPopupDiag : MonoBehaviour
{

    void Start()
    {
    }
	
    void Update()
    {
		
	}
}
