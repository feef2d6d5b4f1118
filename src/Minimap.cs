/*
 * Initiate hides the top camera and the destination marker and resets icon size. NewDestination
 * places and shows the marker, and LateUpdate keeps the minimap centred on the player icon.
 */
using UnityEngine;

/// <summary>
/// The top-down map: keeps its view over the player's icon and marks the current destination.
/// </summary>
public class Minimap : MonoBehaviour
{
	[HideInInspector]
	public MainGameplay main;
	public Transform gps_player;
	public Transform gps_destination;
	public Camera top_isometric_camera;
	public float icons_scale = 1.0f;
	public float icons_zoomed_scale = 3.0f;

	private Transform minimap_transform;

	public void SetMinimapTransform (Transform t)
	{
		// Until this is set, LateUpdate moves nothing.
		minimap_transform = t;
	}

	public void Initiate ()
	{
		top_isometric_camera.enabled = false;
		gps_destination.gameObject.SetActive (false);
		ZoomIcons (false);
	}

	public void NewDestination (Vector3 pos)
	{
		// The marker keeps its own height; only x and z come from pos.
		gps_destination.position = new Vector3 (pos.x, gps_destination.position.y, pos.z);
		gps_destination.gameObject.SetActive (true);
	}

	public void ZoomIcons (bool zoom)
	{
		float s = zoom ? icons_zoomed_scale : icons_scale;
		gps_player.localScale = new Vector3 (s, s, s);
		gps_destination.localScale = new Vector3 (s, s, s);
	}

	void LateUpdate ()
	{
		if (minimap_transform != null) {
			// Only x and z follow the player icon; the minimap's height stays as set.
			minimap_transform.position = new Vector3 (gps_player.position.x, minimap_transform.position.y, gps_player.position.z);
		}
	}
}
