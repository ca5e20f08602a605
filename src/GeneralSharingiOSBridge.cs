using UnityEngine;
using System.Runtime.InteropServices;

public class GeneralSharingiOSBridge
{

	#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern void _GSiOSShareScreenshotAndMessage(string screenshotName, string message);
	//Called to share a screenshot with a message
	//The screenshot argument is a filename of a screenshot saved in the persistent Application data folder
	public static void GSiOSShareScreenshotAndMessage(string screenshotName, string message)
	{
		_GSiOSShareScreenshotAndMessage(screenshotName, message);
	}
	#endif
	
}
