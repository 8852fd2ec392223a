/*
 * Static ad-banner helpers callable without an instance; the install and uninstall calls take no
 * action, and SyvolinMe_IsAdInstalled returns false on every platform.
 */
using UnityEngine;

public class XCodeFunctionCaller : MonoBehaviour {
	public static void SyvolinMe_InstallAdBanner()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {

		}
	}

	public static void SyvolinMe_UninstallAdBanner()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
		}
	}

	public static bool SyvolinMe_IsAdInstalled()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
		}

		return false;
	}
}
