namespace Tests.Garage
{
    // The garage scene as the program holds it (GameScenes).
    static class GarageScene
    {
        public static readonly string Name = GameScenes.Garage;
    }
}
