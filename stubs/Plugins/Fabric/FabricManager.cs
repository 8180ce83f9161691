// Stand-in for the Fabric audio middleware: the manager that keeps the language of voiced sounds.
namespace Fabric
{
    public class FabricManager
    {
        private static readonly FabricManager _instance = new FabricManager();

        public static FabricManager Instance
        {
            get { return _instance; }
        }

        public string Language { get; private set; }

        public bool SetLanguageByName(string language)
        {
            Language = language;
            return true;
        }
    }
}
