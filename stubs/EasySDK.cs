// Stand-in for EasySDK, the platform SDK the game shares and exits through, which can't be had
// here; and an empty Umeng, for the using of the analytics SDK of which nothing is called.
using UnityEngine;

public class EasySDK
{
	public static void CallShare(string text)
	{
		Debug.Log("share: " + text);
	}

	public static void CallExit()
	{
		Application.Quit();
	}
}

namespace Umeng { }
