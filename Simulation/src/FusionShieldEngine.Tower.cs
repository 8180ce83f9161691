/*
 * The other half of FusionShieldEngine: the tower the shield's sounds are played on is the object
 * of the healer component (the allies' fusion shield).
 */
using UnityEngine;

sealed partial class FusionShieldEngine
{
    GameObject GetTowerGameObject()
    {
        return ((Component)fusionShieldTower).gameObject;
    }
}
