// Stand-in for the NGUI UI package: only what the game's scripts call.
using UnityEngine;

// While enabled, scales its object back and forth between `from` and `to` (both its own scale until set).
public class TweenScale : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f;
	float time;

	void Awake() { from = to = transform.localScale; }

	void Update()
	{
		time += Time.deltaTime;
		transform.localScale = Vector3.Lerp(from, to, Mathf.PingPong(time / duration, 1f));
	}
}
