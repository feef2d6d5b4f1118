// Plain stand-in for the NGUI UI package's UIWidget (the base of its drawn UI elements): keeps a color and its alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}
