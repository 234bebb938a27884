/*
 * Builds a full path for a named file in app-private storage, picking the base directory by
 * runtime platform.
 */
using UnityEngine;

namespace CydeVik.Promotion
{
	public class FileUtil 
	{
		/// <summary>
		/// http://forum.unity3d.com/threads/save-file-to-android-external-storage.169527/
		/// </summary>
		/// <returns>The save file path.</returns>
		public static string GetSaveFilePath(string fileName)
		{
			string basePath;
			if (Application.platform == RuntimePlatform.Android) {
				// On Android the base comes from the current activity's internal files directory
				// via the Java bridge.
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					AndroidJavaObject filesDir = jo.Call<AndroidJavaObject>("getFilesDir");
					basePath = filesDir.Call<string>("getAbsolutePath");
				}
				}
			}
			else {
				basePath = Application.persistentDataPath;
			}
			return basePath+"/"+fileName;
		}

	}
}
