// Plain stand-in for the NGUI UI package's UILabel (a text widget): keeps its text.
public class UILabel : UIWidget
{
	public string text;
}
