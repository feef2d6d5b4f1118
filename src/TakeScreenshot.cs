/*
 * Pressing F9 saves a screenshot under the next unused numbered PNG name.
 */
using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour
{
    private int screenshotCount;

    void Update ()
    {
		if (Input.GetKeyDown("f9")) {
			string filename;
			// Loops past names already on disk.
			do {
				screenshotCount++;
				filename = "screenshot" + screenshotCount + ".png";
			} while (File.Exists(filename));
			ScreenCapture.CaptureScreenshot(filename);
		}
    }
}
