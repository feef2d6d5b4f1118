using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The multiplayer lobby's list of players.
/// </summary>
public class MainMenu_GPGS : MonoBehaviour
{
	[HideInInspector]
	public List<string> players = new List<string> ();

	public void ClearPlayersList ()
	{
		players.Clear ();
	}
}
