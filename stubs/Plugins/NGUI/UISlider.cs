// Stand-in for the NGUI widget library: a slider, a progress bar the player can drag.
public class UISlider : UIProgressBar
{
}
