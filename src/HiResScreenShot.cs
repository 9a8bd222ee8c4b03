/*
 * Saves a PNG of this camera's view at resWidth by resHeight when S is pressed or TakeHiResShot
 * asks for one, and pauses audio whenever the time scale is not 1. The capture renders into a
 * temporary render texture and reads it back into a texture. It then writes the file, with a
 * timestamp in its name, to a screenshots folder under the data path, which it makes when missing.
 */
using System;
using System.IO;
using UnityEngine;

public class HiResScreenShot : MonoBehaviour
{   
    private bool takeHiResShot = false;
    public int resWidth = 3840;
    public int resHeight = 2160;

    public static string ScreenShotName(int width, int height)
    {
        // Names have second precision, so two shots in the same second share a name and the later
        // one overwrites the first.
        return string.Format("{0}/screenshots/ULTRA4_{1}x{2}_{3}.png",
                            Application.dataPath,
                            width, height,
                            System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    void LateUpdate()
    {
        if(Time.timeScale != 1)
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }
        if (takeHiResShot || Input.GetKeyDown(KeyCode.S))
        {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            camera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            camera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = ScreenShotName(resWidth, resHeight);
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
        }
    }
}
