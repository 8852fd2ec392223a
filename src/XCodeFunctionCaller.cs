using UnityEngine;

public class XCodeFunctionCaller : MonoBehaviour {
	public static void ElleLia_InstallAdBanner()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {

		}
	}

	public static void ElleLia_UninstallAdBanner()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
		}
	}

	public static bool ElleLia_IsAdInstalled()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
		}

		return false;
	}
}
