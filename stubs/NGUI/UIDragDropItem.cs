// Plain stand-in for the NGUI UI package's UIDragDropItem (an item dragged by touch): follows drag deltas, its collider off while dragged.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	protected Collider mCollider;

	bool mDragging;

	protected virtual void Start()
	{
		mCollider = GetComponent<Collider>();
	}

	protected virtual void OnDragStart()
	{
		mDragging = true;
		if (mCollider != null) mCollider.enabled = false;
	}

	protected void OnDrag(Vector2 delta)
	{
		if (!mDragging) return;
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	protected void StopDragging(GameObject go)
	{
		if (!mDragging) return;
		mDragging = false;
		if (mCollider != null) mCollider.enabled = true;
	}
}
