/*
 * Shows and hides a UI panel, optionally with slide animations on main_obj, and tracks its
 * visibility in active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FlyPanel : MonoBehaviour
{
	[HideInInspector]
	public bool active;
	public bool start_hidden;
	public Animation anim;
	public GameObject main_obj;
	public bool tablet;
    
    public TweenAlpha tween_alpha;

	void Start ()
	{
		anim = main_obj.GetComponent<Animation> ();
		if (start_hidden) {
			main_obj.SetActive (false);
		}
	}

	/// <summary>
	/// An animated show first places the panel at local y 683 and then plays the slide clip.
	/// </summary>
	public void Show (bool animated)
	{
		if (animated) {
			main_obj.SetActive (true);
			main_obj.transform.localPosition = new Vector3 (0, 683, 0);
			// Tablet panels slide in from the bottom.
			if (!tablet) {
				anim.Play ("top_slide_anim");
			} else {
				anim.Play ("bottom_slide_in");
			}
			active = true;
		} else {
			main_obj.SetActive (true);
			active = true;
		}
	}
    
	public void Hide (bool animated)
	{
		if (animated) {
			// While the game is paused, the panel is hidden at once instead of animated.
			if (!MainGameplay.paused) {
				anim.Play ("out_slide_anim");
				StartCoroutine (SlideOutAnimation ());
			} else {
				main_obj.SetActive (false);
				active = false;
			}
		} else {
			main_obj.SetActive (false);
			active = false;
		}
	}

	/// <summary>
	/// Waits at least one frame before polling, then deactivates the panel only after the out clip
	/// stops, so active stays true during the slide.
	/// </summary>
	IEnumerator SlideOutAnimation ()
	{
		// Wait until it is done playing
		do {
			yield return null;
		} while(anim.isPlaying);
		// Animation is done playing
		main_obj.SetActive (false);
		active = false;
		yield break;
	}
}
