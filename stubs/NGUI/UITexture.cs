// Plain stand-in for the NGUI UI package's UITexture (a widget that draws a texture): keeps its texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
