/*
 * Destroys its GameObject immediately once more than one second has passed since Start.
 */
using UnityEngine;

public class AutoDelayDestroy : MonoBehaviour
{
	float startTime;
	void Start()
	{
		startTime = Time.time;
	}
	
	void Update()
	{
		if (Time.time - startTime > 1f)
			DestroyImmediate(this.gameObject);
	}
}
