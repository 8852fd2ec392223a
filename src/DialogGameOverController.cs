/*
 * Singleton game-over dialog that rewards and announces each showing: enabling it adds 2 coins,
 * plays the clip and moves the normal game-over group to the origin, while disabling parks that
 * group off screen at x -5000. Start sets the volume to zero when the isMuted preference is
 * nonzero.
 */
using UnityEngine;

public class DialogGameOverController : MonoBehaviour {

	private static DialogGameOverController instance = null;
	public AudioClip audioClip;
	private Transform transGameOver;
	public float volume = 1.0f;
	public float pitch = 1.0f;
	private CoinDbo dbo = new CoinDbo();
	
	public static DialogGameOverController Instance {
		get {
			return instance;
		}
	}
	public void PlayGameOverSound()
	{
		NGUITools.PlaySound(audioClip,volume, pitch);
	}

	
	void Awake () {
		if (instance != null && instance != this) {
			
		// Destroy(this) removes only this duplicate component, leaving its GameObject alive.
		Destroy (this);
		return;
		}
		instance = this;
		transGameOver = this.gameObject.transform.FindChild ("DialogBox").transform.FindChild("Group-NormalGameOver");
	}

	void Start () {
		if(PlayerPrefs.GetInt("isMuted") == 0) {
			volume = 1.0f;
		}
		else {
			volume = 0.0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable() {
		if (null != transGameOver) {
			transGameOver.localPosition = new Vector3(-5000, 0, 0);
		}
	}

	void OnEnable() {
		if (null == UserDataController.Instance) return;
		dbo.AddCoin(2);
		PlayGameOverSound();
		transGameOver.localPosition = Vector3.zero;
	}
}
