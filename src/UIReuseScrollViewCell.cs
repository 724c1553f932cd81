using UnityEngine;

/// <summary>
/// Base of the rows of a reuse scroll view. GUITestScrollView hands each row its data through
/// UpdateData; each subclass keeps the data it is given and redraws itself from it.
/// </summary>
public abstract class UIReuseScrollViewCell : MonoBehaviour
{
    public abstract void UpdateData(IReuseCellData CellData);
}
