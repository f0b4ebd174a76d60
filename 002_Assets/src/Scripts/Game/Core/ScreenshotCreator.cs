/*
 * Renders a list of cameras into one offscreen texture and saves the image as a PNG under the
 * persistent data path, either on F12 or when TakeScreenshot is called. A flag refuses a new
 * capture until the running coroutine has saved its file.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;


public class ScreenshotCreator : MonoBehaviour
{
    public Camera[] camerasInOrder;
    public int resWidth = 2550;
    public int resHeight = 3300;

    private bool isTakingScreenshot;

	public static string ScreenShotName(int width, int height)
    {
        // The timestamp goes to the second, so two captures of the same size within one second
        // write to the same file.
        return string.Format("{0}/Screenshots/Screenshot {1} {2}x{3}.png",
                             Application.persistentDataPath,
                             System.DateTime.Now.ToString("yyyyMMddHHmmss"),
                             width, height);
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.F12))
        {
            TakeScreenshot();
        }
    }

    public void TakeScreenshot()
    {
        if (isTakingScreenshot)
        {
            return;
        }
        StartCoroutine(TakeScreenshotCoroutine());
    }

    IEnumerator TakeScreenshotCoroutine()
    {
        // The flag is set here and cleared after saving, so presses during a capture are ignored.
        isTakingScreenshot = true;

        yield return new WaitForEndOfFrame();

        var screenShot = CaptureFromAllCamera();
        SaveImage(screenShot);
        Destroy(screenShot);
        isTakingScreenshot = false;
    }

    Texture2D CaptureFromAllCamera()
    {
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        for(int i = 0; i < camerasInOrder.Length; i++)
        {
            // All cameras render into the same texture in array order, so later cameras draw over
            // earlier ones. Resetting the target sends each camera back to the screen.
            camerasInOrder[i].targetTexture = rt;
            camerasInOrder[i].Render();
            camerasInOrder[i].targetTexture = null;
        }

        // ReadPixels copies from the active render texture, so that texture must be set first. The
        // RGB24 result has no alpha.
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        RenderTexture.active = null;
        rt.DiscardContents();

        Destroy(rt);
        return screenShot;
    }

    void SaveImage(Texture2D screenShot)
    {
        var bytes = screenShot.EncodeToPNG();
        var filename = ScreenShotName(resWidth, resHeight);
        Directory.CreateDirectory(string.Format("{0}/Screenshots/", Application.persistentDataPath));
        File.WriteAllBytes(filename, bytes);
        Logger.Log(string.Format("Took screenshot to: {0}", filename));
    }
}
