using UnityEngine;

public interface IVehicleElement
{
}
