using System.Collections.Generic;
using System.IO;

public static class Util
{
    /// <summary>
    /// Next(min, max) never returns max.
    /// </summary>
    public static System.Random staticRandom = new System.Random();

    #region File
    /// <summary>
    /// The same place Log writes to: off Android and iPhone, the parent folder of dataPath.
    /// </summary>
    public static string pathForDocumentsFile(string filename)
    {
        return Log.pathForDocumentsFile(filename);
    }

    public static bool FileExists(string filename)
    {
        return File.Exists(pathForDocumentsFile(filename));
    }

    /// <summary>
    /// Replaces any previous file of that name.
    /// </summary>
    public static void ByteArrayToFile(string filename, byte[] data)
    {
        File.WriteAllBytes(pathForDocumentsFile(filename), data);
    }

    public static byte[] FileToByteArray(string filename)
    {
        return File.ReadAllBytes(pathForDocumentsFile(filename));
    }
    #endregion

    #region Parse
    /// <summary>
    /// Plain decimal digits (10000, not 10,000), which ParseBigInteger reads back; the save keeps
    /// Gold this way.
    /// </summary>
    public static string ParseString(BigInteger value)
    {
        return value.ToString();
    }

    public static BigInteger ParseBigInteger(string text)
    {
        return ParseBigInteger(text, 10);
    }

    /// <summary>
    /// Also takes a fraction or a positive exponent ("1.5", "1.5E+30"); whatever is left after
    /// the point is cut off, so "1.5E+30" gives 15 followed by 29 zeros.
    /// </summary>
    public static BigInteger ParseBigInteger(string text, int radix)
    {
        text = text.Trim();

        int exponent = 0;
        int e = text.IndexOfAny(new char[] { 'E', 'e' });
        if (radix == 10 && e >= 0)
        {
            exponent = int.Parse(text.Substring(e + 1));
            text = text.Remove(e);
        }

        int point = text.IndexOf('.');
        if (point >= 0)
        {
            string fraction = text.Substring(point + 1);
            text = text.Remove(point);
            if (exponent > fraction.Length)
            {
                text += fraction;
                exponent -= fraction.Length;
            }
            else if (exponent > 0)
            {
                text += fraction.Substring(0, exponent);
                exponent = 0;
            }
        }

        if (exponent > 0)
            text += new string('0', exponent);

        return new BigInteger(text, radix);
    }

    /// <summary>
    /// Seconds as hours:minutes:seconds, e.g. 3725 gives "01:02:05"; hours go past 24.
    /// </summary>
    public static string ParseSecond(long seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }
    #endregion

    #region Random
    /// <summary>
    /// The indices 0 to count - 1 in random order.
    /// </summary>
    public static List<int> RandCount(int count)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < count; i++)
        {
            list.Add(i);
        }

        return ShuffleList(list);
    }

    /// <summary>
    /// Shuffles the list in place and returns it.
    /// </summary>
    public static List<T> ShuffleList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = staticRandom.Next(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }

        return list;
    }
    #endregion
}
