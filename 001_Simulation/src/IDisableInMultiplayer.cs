using UnityEngine;

public interface IDisableInMultiplayer
{
}
