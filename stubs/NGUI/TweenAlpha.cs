// Plain stand-in for the NGUI UI package's TweenAlpha: tweens the alpha of the widget on its object, in unscaled time.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float delay;
	public float duration = 1f;

	UIWidget mWidget;
	bool mForward = true;
	bool mPlaying;
	float mElapsed;

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mWidget = GetComponent<UIWidget>();
		mForward = forward;
		mElapsed = 0f;
		mPlaying = true;
		enabled = true;
	}

	void Update()
	{
		if (!mPlaying) return;
		mElapsed += Time.unscaledDeltaTime;
		if (mElapsed < delay) return;
		float factor = duration > 0f ? Mathf.Clamp01((mElapsed - delay) / duration) : 1f;
		float start = mForward ? from : to;
		float end = mForward ? to : from;
		if (factor < 1f)
		{
			if (mWidget != null) mWidget.alpha = Mathf.Lerp(start, end, factor);
			return;
		}
		if (mWidget != null) mWidget.alpha = end;
		mPlaying = false;
		enabled = false;
	}
}
