/*
 * Loads a DataBase resource by the name before its first dot and returns its decrypted text.
 */
using UnityEngine;
using System;

public class CsvReader
{
    public static string Read(string file)
    {
        file = file.Remove(file.IndexOf('.'));
        var sr = Resources.Load("DataBase/" + file) as TextAsset;
        return Cryptography.DecryptAES256(sr.text);
    }
}
