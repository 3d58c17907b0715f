// Stand-in for NGUI's UISlider: a progress bar the player can drag; keeps its value like the bar.
public class UISlider : UIProgressBar
{
}
