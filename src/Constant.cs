public static class Constant
{
    /// <summary>
    /// Next(min, max) never returns max.
    /// </summary>
    public static System.Random staticRandom = new System.Random();
}
