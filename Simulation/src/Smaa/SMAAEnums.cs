/*
 * Holds the option enums for the SMAA anti-aliasing effect: debug view, edge detection source, HDR
 * handling and quality preset.
 */
namespace Smaa {
	public enum DebugPass {
		Off, Edges, Weights
	}
	
	public enum EdgeDetectionMethod {
		Luma = 1, Color = 2, Depth = 3
	}
	
	public enum HDRMode {
		Auto, On, Off
	}
	
	public enum QualityPreset {
		Low, Medium, High, Ultra, Custom
	}
}
