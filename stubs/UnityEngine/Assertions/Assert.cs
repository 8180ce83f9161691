// Stand-in for the Unity engine: UnityEngine.Assertions. The code imports the namespace and calls nothing
// in it, so the class is here only for the namespace to exist.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
