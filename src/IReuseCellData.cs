/// <summary>
/// The data behind one cell of a reusable scroll view.
/// </summary>
public interface IReuseCellData
{
    int Index { get; set; }
}
