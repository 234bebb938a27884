/*
 * Writes messages to the Unity console only in debug builds, so release builds skip both
 * formatting and output. Each overload checks UnityEngine.Debug.isDebugBuild first, then fills
 * placeholders with String.Format where arguments are given and passes the text, with an optional
 * context object, to UnityEngine.Debug.Log.
 */
using System;
using UnityEngine;

namespace CydeVik.Logging {
  public static class Log {
    /// <summary>
    /// Sends a message to the Unity console, wrapped in a
    ///  Debug.isDebugBuild statement.
    /// </summary>
    public static void Debug(string message, object attribute) {
      if (UnityEngine.Debug.isDebugBuild) {
        // Every "{}" becomes "{0}", so "hp {} of {}" with 5 logs "hp 5 of 5".
        message = message.Replace("{}", "{0}");
        UnityEngine.Debug.Log(String.Format(message, attribute));
      }
    }

    public static void Debug(string message, object attr1, object attr2) {
      if (UnityEngine.Debug.isDebugBuild) {
        // No "{}" rewrite happens here, so the message must use indexed placeholders such as {0}
        // and {1}.
        UnityEngine.Debug.Log( String.Format(message, attr1, attr2) );
      }
    }

    public static void Debug(string message, object attr1, object attr2, object attr3) {
      if (UnityEngine.Debug.isDebugBuild) {
        UnityEngine.Debug.Log( String.Format(message, attr1, attr2, attr3) );
      }
    }

    public static void Debug(string message, string[] attrs) {
      if (UnityEngine.Debug.isDebugBuild) {
        // A string[] converts to object[], so each element fills {0}, {1} and so on in order.
        UnityEngine.Debug.Log( String.Format(message, attrs) );
      }
    }

    public static void Debug(string message, string attribute, UnityEngine.Object context) {
      if (UnityEngine.Debug.isDebugBuild) {
        message = message.Replace("{}", "{0}");
        UnityEngine.Debug.Log(String.Format(message, attribute), context);
      }
    }

    public static void Debug(string message, UnityEngine.Object context) {
      if (UnityEngine.Debug.isDebugBuild) {
        // The message is not passed through String.Format, so any braces in it print literally.
        UnityEngine.Debug.Log(message, context);
      }
    }

    public static void Debug(string message) {
      if (UnityEngine.Debug.isDebugBuild) {
        UnityEngine.Debug.Log(message);
      }
    }// Debug
  }
}
