// Stand-in for the NGUIFadeTween helper script (fades an NGUI widget): only what the game's scripts call.
using UnityEngine;

public class NGUIFadeTween : MonoBehaviour
{
	float from, to, delay, duration, time = -1f;

	// Fades this object's widget from its current alpha to `alpha`, starting after `delay` seconds.
	public void FadeToTween(float alpha, float delay, float duration)
	{
		from = GetComponent<UIWidget>().alpha;
		to = alpha;
		this.delay = delay;
		this.duration = duration;
		time = 0f;
	}

	void Update()
	{
		if (time < 0f) return;
		time += Time.deltaTime;
		if (time < delay) return;
		float k = duration > 0f ? Mathf.Clamp01((time - delay) / duration) : 1f;
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, k);
		if (k >= 1f) time = -1f;
	}
}
