using UnityEngine;
using CydeVik.Logging;

namespace CydeVik.Social
{
    public class GeneralShare
    {
        internal static void Share(string title, string text)
        {
            DoShare(null, title, text, null);
        }

        internal static void Share(string title, string text, string imagePath)
        {
            DoShare(null, title, text, imagePath);
        }

        internal static void Share(string subject, string title, string text, string imagePath)
        {
            DoShare(subject, title, text, imagePath);
        }

        /// <summary>
        /// Title and text are required, while a missing subject falls back to the title, so a call
        /// with only a title and text still fills all three extras.
        /// </summary>
        internal static void DoShare(string subject, string title, string text, string imagePath)
        {
            if(subject == null)
            {
                Log.Debug("GeneralShare: Subject attribute is null. Assigned possible title as subject.");
                subject = title;
            }

            // This check runs after the subject fallback, so with a null title the subject stays
            // null, but the method returns here before any intent is built.
            if(title == null)
            {
                Log.Debug("GeneralShare: Title attribute is null. Please provide title.");
                return;
            }

            if(text == null)
            {
                Log.Debug("GeneralShare: Text attribute is null. Please provide text.");
                return;
            }

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            // An empty path counts as no image, so the share stays text/plain with no stream
            // attached.
            if(!string.IsNullOrEmpty(imagePath))
            {
                intentObject.Call<AndroidJavaObject>("setType", "image/*");
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imagePath);
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
                bool fileExists = fileObject.Call<bool>("exists");
                if (fileExists)
                {
                    Log.Debug("GeneralShare: File FOUND from path: {}", imagePath);
                    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                }
                else
                {
                    Log.Debug("GeneralShare: File NOT FOUND from path: {}", imagePath);
                }
            }

            AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            // The intent is started from Unity's current activity, passing request code 199.
            currentActivity.Call("startActivityForResult", intentObject, 199);

        }
    }
}
