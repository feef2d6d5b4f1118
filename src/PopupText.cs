/*
 * Holds one queued message's text and colour code for Popup.
 */
using UnityEngine;

public class PopupText : MonoBehaviour
{
	public string text;
	public int color;
	
	public PopupText (string t, int c)
	{
		text = t;
		color = c;
	}
}
