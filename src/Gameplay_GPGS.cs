using UnityEngine;
using System.Collections.Generic;
using Multiplayer;

/// <summary>
/// The multiplayer session in gameplay: keeps the other players' objects and hands them messages.
/// </summary>
public class Gameplay_GPGS : MonoBehaviour
{
	// Message id of AddPamantGPGS.
	public const int MSG_ADD_PAMANT = 3;

	[HideInInspector]
	public List<GameObject> players = new List<GameObject> ();

	/// <summary>
	/// The children of mp_players are the other players; each object is named by its participant id.
	/// </summary>
	public void SetupPlayers (GameObject mp_players)
	{
		players.Clear ();
		foreach (Transform player in mp_players.transform) {
			players.Add (player.gameObject);
		}
	}

	/// <summary>
	/// The excavator's soil goes to the player closest to pos.
	/// </summary>
	public void AddPamantToClosest (Vector3 pos)
	{
		GameObject closest = null;
		for (int i = 0; i < players.Count; i++) {
			if (closest == null || Vector3.Distance (players [i].transform.position, pos) < Vector3.Distance (closest.transform.position, pos)) {
				closest = players [i];
			}
		}
		if (closest != null) {
			AddPamantGPGS msg = new AddPamantGPGS ();
			msg.msg_id = MSG_ADD_PAMANT;
			RealTimeMultiplayer.SendMessage (true, closest.name, msg.Serialize ());
		}
	}
}
