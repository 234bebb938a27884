/*
 * Renders the main camera into a PNG in persistent storage and shares a status message through
 * GeneralShare, with or without that image. Both share entry points first check the Android
 * write-storage permission and request it if needed; the request's callback decides whether the
 * image is attached. Message text is built by substituting the level number or survival time into
 * a template and appending a store URL. The attached path is the one TakeScreenshot writes, so the
 * image is present only if TakeScreenshot has run.
 */
using UnityEngine;
using System.IO;
using System;
using CydeVik.Logging;
using CydeVik.Social;

public class ShareUtil : MonoBehaviour
{
    public static readonly string shareTitle = "Choppa";
    /// <summary>
    /// The {} placeholder is filled with a plain string Replace, not with string.Format.
    /// </summary>
    public static readonly string shareText = "I got to stage {} in @ChoppaGame! #gettothechoppa ";
    public static readonly string shareTextSurvival = "I survived {} seconds in @ChoppaGame SURVIVAL mode! #gettothechoppa ";
    public RenderTexture screenshotRenderTexture;

    public void TakeScreenshot()
    {
        var screenWidth = screenshotRenderTexture.width;
        var screenHeight = screenshotRenderTexture.height;

        // Rendering the camera into the render texture, and making that texture active, lets
        // ReadPixels copy from it instead of from the screen.
        Camera.main.targetTexture = screenshotRenderTexture;
        Texture2D screenshot = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
        Camera.main.Render();

        RenderTexture.active = screenshotRenderTexture;

        screenshot.ReadPixels(new Rect(0, 0, screenWidth, screenHeight), 0, 0);

        // Both targets are cleared so the camera goes back to drawing on screen.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        byte[] bytes = screenshot.EncodeToPNG();
        // Destroys the temporary texture once its PNG bytes have been taken.
        Destroy(screenshot);
        string filename = Application.persistentDataPath + "/screenshot.png";
        // Overwrites any earlier screenshot at the same path.
        System.IO.File.WriteAllBytes(filename, bytes);

        Log.Debug("Took screenshot to: {}", filename);
    }

    public void ShareImageAndStatusSurvival()
    {
        var perm = "android.permission.WRITE_EXTERNAL_STORAGE";
        var granted = PermissionGranterUnity.IsPermissionGranted(perm);
        if (!granted)
        {
            // The callback receives whether the user granted the permission, which decides between
            // sharing with the image or without it.
            PermissionGranterUnity.GrantPermission(perm, DoShareImageAndStatusSurvival);
        }
        else
        {
            DoShareImageAndStatusSurvival(true);
        }
    }
    public void ShareImageAndStatus()
    {
        var perm = "android.permission.WRITE_EXTERNAL_STORAGE";
        var granted = PermissionGranterUnity.IsPermissionGranted(perm);
        if (!granted)
        {
            PermissionGranterUnity.GrantPermission(perm, DoShareImageAndStatus);
        }
        else
        {
            DoShareImageAndStatus(true);
        }
    }


    /// <summary>
    /// Runs either directly or as the permission callback; without permission, it shares the text
    /// only.
    /// </summary>
    public void DoShareImageAndStatusSurvival(bool permissionGranted)
    {
        if (permissionGranted)
        {
            string filename = Application.persistentDataPath + "/screenshot.png";
            Log.Debug("SCREENSHOT PATH IS: {}", filename);
            GeneralShare.Share(shareTitle, ShareTextSurvivalAndroid(), filename);
        }
        else
        {
            Log.Debug("Permission was not granted by the user. Share without image.");
            GeneralShare.Share(shareTitle, ShareTextSurvivalAndroid());
        }
    }
    public void DoShareImageAndStatus(bool permissionGranted)
    {
        if (permissionGranted)
        {
            string filename = Application.persistentDataPath + "/screenshot.png";
            Log.Debug("SCREENSHOT PATH IS: {}", filename);
            GeneralShare.Share(shareTitle, ShareTextAndroid(), filename);
        }
        else
        {
            Log.Debug("Permission was not granted by the user. Share without image.");
			GeneralShare.Share(shareTitle, ShareTextAndroid());
        }
        
    }

    static public String ShareTextIOS()
    {
        return shareText.Replace("{}", LevelConfig.levelNumber.ToString()) + Constants.CHOPPA_IOS_APP_URL;
    }
    static public String ShareTextSurvivalIOS()
    {
        var config = FindObjectOfType<SurvivalLevelConfig>();
        // Reads the elapsed survival time from the scene's SurvivalLevelConfig and formats it with
        // LevelConfig.GetFormatedTime before substitution.
        return shareTextSurvival.Replace("{}", LevelConfig.GetFormatedTime(config.stopwatchTimer)) + Constants.CHOPPA_IOS_APP_URL;
    }
    static public String ShareTextAndroid()
    {
        return shareText.Replace("{}", LevelConfig.levelNumber.ToString()) + Constants.CHOPPA_ANDROID_APP_URL;
    }
    static public String ShareTextSurvivalAndroid()
    {
        var config = FindObjectOfType<SurvivalLevelConfig>();
        return shareTextSurvival.Replace("{}", LevelConfig.GetFormatedTime(config.stopwatchTimer)) + Constants.CHOPPA_ANDROID_APP_URL;
    }
}
