/*
 * Static platform checks: desktop means the Windows or macOS player or editor, and controller
 * platforms are those desktops plus tvOS.
 */
using UnityEngine;

public class PlatformUtil
{
    public static bool IsDesktopPlatform()
    {
        return (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor);
    }

    public static bool IsControllerPlatform()
    {
        return (IsDesktopPlatform() ||
                Application.platform == RuntimePlatform.tvOS);
    }
}
