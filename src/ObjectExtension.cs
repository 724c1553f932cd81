public static class ObjectExtension
{
	/// <summary>
    /// object가 null이면 string.Empty를 반환.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string SafeTostring(this object obj)
    {
        if (obj == null)
        {
            return string.Empty;
        }

        // Non-null objects return their own ToString, which may itself be null.
        return obj.ToString();
    }
}
