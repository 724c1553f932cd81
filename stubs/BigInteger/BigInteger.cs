// Stand-in for the BigInteger class the game uses (global namespace, a reference type): an integer of
// any size with the constructors and operators the code calls, kept in a System.Numerics.BigInteger.
// Division truncates; == and != compare values.
public class BigInteger
{
    private System.Numerics.BigInteger value;

    public BigInteger(long value)
    {
        this.value = value;
    }

    // Text in the given radix (2 to 36), with an optional leading '-'.
    public BigInteger(string value, int radix)
    {
        const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        int start = value.StartsWith("-") ? 1 : 0;
        System.Numerics.BigInteger result = 0;
        for (int i = start; i < value.Length; i++)
        {
            int digit = digits.IndexOf(char.ToUpperInvariant(value[i]));
            if (digit < 0 || digit >= radix)
                throw new System.FormatException("Invalid string: " + value);
            result = result * radix + digit;
        }
        this.value = start == 1 ? -result : result;
    }

    public BigInteger(BigInteger copy)
    {
        value = copy.value;
    }

    private BigInteger(System.Numerics.BigInteger value)
    {
        this.value = value;
    }

    // The lowest 32 bits.
    public int IntValue()
    {
        return (int)(uint)(value & uint.MaxValue);
    }

    // Decimal digits, with a leading '-' when negative.
    public override string ToString()
    {
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public override bool Equals(object obj)
    {
        BigInteger other = obj as BigInteger;
        return (object)other != null && value == other.value;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    // Declared from long rather than int: int values convert through it all the same, and
    // new BigInteger(0) then picks the long constructor instead of being ambiguous with the copy.
    public static implicit operator BigInteger(long value)
    {
        return new BigInteger(value);
    }

    public static BigInteger operator +(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.value + b.value);
    }

    public static BigInteger operator -(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.value - b.value);
    }

    public static BigInteger operator *(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.value * b.value);
    }

    public static BigInteger operator /(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.value / b.value);
    }

    public static bool operator ==(BigInteger a, BigInteger b)
    {
        return a.value == b.value;
    }

    public static bool operator !=(BigInteger a, BigInteger b)
    {
        return a.value != b.value;
    }

    public static bool operator >(BigInteger a, BigInteger b)
    {
        return a.value > b.value;
    }

    public static bool operator <(BigInteger a, BigInteger b)
    {
        return a.value < b.value;
    }

    public static bool operator <=(BigInteger a, BigInteger b)
    {
        return a.value <= b.value;
    }

    // Declared only because C# requires it beside <=.
    public static bool operator >=(BigInteger a, BigInteger b)
    {
        return a.value >= b.value;
    }
}
