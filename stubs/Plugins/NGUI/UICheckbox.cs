// Stand-in for the NGUI UI package: only what the game's scripts call.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[SerializeField] bool mChecked;

	// A change is told to the receiver, with the new state as argument.
	public bool isChecked {
		get { return mChecked; }
		set {
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value);
		}
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
}
