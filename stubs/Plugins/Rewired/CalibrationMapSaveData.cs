// Stand-in for the Rewired input system: a controller's calibration to save.
namespace Rewired
{
    public class CalibrationMapSaveData
    {
        public ControllerType controllerType { get; internal set; }

        public string hardwareIdentifier { get; internal set; }
    }
}
