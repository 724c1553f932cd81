/// <summary>
/// Keeps the special characters for CSV handling in one array per instance. Delimiter reads and
/// writes slot 0 and Quote reads and writes slot 1, so changing either also changes what derived
/// classes see in SpecialChars.
/// </summary>
public abstract class CsvFileCommon
{
    private const int DelimiterIndex = 0;
    private const int QuoteIndex = 1;

    protected char[] SpecialChars = new char[] { ',', '"', '\r', '\n' };

    protected CsvFileCommon()
    {
    }

    /// <summary>
    /// 구분자
    /// </summary>
    public char Delimiter
    {
        get
        {
            return SpecialChars[DelimiterIndex];
        }
        set
        {
            SpecialChars[DelimiterIndex] = value;
        }
    }

    /// <summary>
    /// 따옴표
    /// </summary>
    public char Quote
    {
        get
        {
            return SpecialChars[QuoteIndex];
        }
        set
        {
            SpecialChars[QuoteIndex] = value;
        }
    }
}
