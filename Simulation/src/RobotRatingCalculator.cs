using System.Collections.Generic;
using Svelto.IoC;

sealed class RobotRatingCalculator
{
    private Dictionary<int, float> ratings = new Dictionary<int, float>();

    [Inject]
    public ICubeCatalog CubeCatalog { private get; set; }

    public void SetRating(int playerId, MachineModel model)
    {
        ratings[playerId] = CalculateRating(model);
    }

    /// <summary>
    /// Throws for a player that has not been rated by SetRating.
    /// </summary>
    public float GetRating(int playerId)
    {
        return ratings[playerId];
    }

    /// <summary>
    /// Sums the robotRating of each cell's cube type, accumulating in a double to limit float
    /// rounding over many cubes.
    /// </summary>
    private float CalculateRating(MachineModel model)
    {
        double rating = 0d;

        foreach (OrientationCodec cell in model.GetCubes().GetCubes())
        {
            uint cubeId = cell.SessionId;
            CubeTypeData cubeTypeData = CubeCatalog.CubeTypeDataOf((CubeTypeID)cubeId);
            rating += cubeTypeData.cubeData.robotRating;
        }

        return (float)rating;
    }
}
