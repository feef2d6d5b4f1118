// Plain stand-in for the NGUI UI package's UISlider (a draggable progress bar): the value and onChange of UIProgressBar.
public class UISlider : UIProgressBar
{
}
