/*
 * Spawns a HUD text label that follows this object and registers with the chat manager if one
 * exists; without a HUD root the component removes itself instead.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Chat Participant")]
public class ChatParticipant : MonoBehaviour
{
	public GameObject prefab;
	public Transform lookAt;

	HUDText mText;

	public HUDText hudText { get { return mText; } }

	void Start ()
	{
		if (HUDRoot.go == null)
		{
			Destroy(this);
			return;
		}

		var go = NGUITools.AddChild(HUDRoot.go, prefab);
		mText = go.GetComponentInChildren<HUDText>();

		go.AddComponent<UIFollowTarget>().target = transform;

		if (ChatManager.instance != null)
			ChatManager.instance.AddParticipant(this);
	}
}
