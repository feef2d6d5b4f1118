using UnityEngine;

/// <summary>
/// A menu panel: Show and Hide switch its object on and off; is_active says whether it is open.
/// </summary>
public class CustomPanel : MonoBehaviour
{
	[HideInInspector]
	public bool is_active;
	public Animation anim;

	public void Show (bool animated)
	{
		gameObject.SetActive (true);
		if (animated && anim != null) {
			anim.Play ();
		}
		is_active = true;
	}

	public void Hide (bool animated)
	{
		gameObject.SetActive (false);
		is_active = false;
	}
}
