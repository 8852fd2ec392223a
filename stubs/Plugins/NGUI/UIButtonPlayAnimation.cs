// Stand-in for the NGUI UI package: only what the game's scripts call.
using AnimationOrTween;
using UnityEngine;

// On a click, plays a clip of `target` forward or back; when it has ended, calls `callWhenFinished`
// on `eventReceiver` and hides the target if `disableWhenFinished` names the direction played.
public class UIButtonPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public GameObject eventReceiver;
	public string callWhenFinished;
	Direction last = Direction.Reverse, played;
	AnimationState state;

	void OnClick() { if (enabled) Play(); }

	void Play()
	{
		if (target == null) return;
		if (!target.gameObject.activeSelf) {
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			target.gameObject.SetActive(true);
		}
		AnimationState s = string.IsNullOrEmpty(clipName) ? null : target[clipName];
		if (s == null) foreach (AnimationState a in target) if (a.clip == target.clip) s = a;
		if (s == null) return;
		played = last = playDirection != Direction.Toggle ? playDirection : last == Direction.Forward ? Direction.Reverse : Direction.Forward;
		s.speed = Mathf.Abs(s.speed) * (int)played;
		if (!s.enabled) s.time = played == Direction.Forward ? 0f : s.length;
		target.Play(s.name);
		state = s;
	}

	void Update()
	{
		if (state == null || state.enabled) return;
		state = null;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		if ((int)disableWhenFinished == (int)played && target != null) target.gameObject.SetActive(false);
	}
}
