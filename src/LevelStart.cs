using UnityEngine;

// Opens the sub-level select (LevelManager) of the mode in LevelManager.clickedLevel through the Loading scene.
public class LevelStart
{
	public void Start()
	{
		LevelManager.LoadSubLevel(LevelManager.clickedLevel, int.Parse(PlayerPrefs.GetString("lastplay", "0")));
		LoadingController.targetSceneName = "LevelSelect";
		Application.LoadLevel("Loading");
	}
}
