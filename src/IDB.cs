/// <summary>
/// A data table row, keyed by its Index.
/// </summary>
public interface IDB
{
    int Index { get; }
}
