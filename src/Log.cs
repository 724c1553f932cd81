/*
 * Appends timestamped messages to Debug.txt or Error.txt next to the app's data folder, opening
 * and closing the file on every call. Debug also echoes the message to the Unity console, and Info
 * does nothing. I/O errors are not caught and reach the caller.
 */
using System;
using System.Linq;
using UnityEngine;
using System.IO;

internal class Log
{
    private const string InfoHead = "<color=#160FE6>";
    private const string InfoEnd = "</color>";

    public static void Info(string message)
    {
    }

    public static void Debug(string message)
    {
        string debug = pathForDocumentsFile("Debug.txt");

        FileStream fileStream = new FileStream(debug, FileMode.Append, FileAccess.Write);
        StreamWriter streamWriter = new StreamWriter(fileStream);
        streamWriter.WriteLine(DateTime.Now + " : " + message);
        UnityEngine.Debug.Log(message);
        streamWriter.Close();
        fileStream.Close();
    }

    public static void Error(string message)
    {
        string error = pathForDocumentsFile("Error.txt");

        FileStream fileStream = new FileStream(error, FileMode.Append, FileAccess.Write);
        StreamWriter streamWriter = new StreamWriter(fileStream);
        streamWriter.WriteLine(DateTime.Now + " : " + message);

        streamWriter.Close();
        fileStream.Close();
    }

    public static string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of dataPath and then its last path segment, and joins
            // Documents; /a/b/App.app/Data becomes /a/b/Documents.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            // Uses the parent folder of persistentDataPath.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            // In the editor dataPath is the Assets folder, so the files land in the project
            // folder.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
}
