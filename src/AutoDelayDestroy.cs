using UnityEngine;

public class AutoDelayDestroy : MonoBehaviour
{
	float counter;
	void Start()
	{
		counter = Time.time;
	}
	
	void Update()
	{
		if (Time.time - counter > 1f)
			DestroyImmediate(this.gameObject);
	}
}
