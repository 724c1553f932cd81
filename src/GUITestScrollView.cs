using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// List controller of a reuse scroll view. It holds the rows' data; the cells are the
/// UIReuseScrollViewCell objects under this object, and the cell at position i shows data item i.
/// A cell past the end of the data is hidden; when the data has more rows than cells, the last cell
/// is copied under the same parent for each extra row, one step further (the step between the last
/// two cells).
/// </summary>
public class GUITestScrollView : MonoBehaviour
{
    private List<IReuseCellData> m_ListData = new List<IReuseCellData>();

    /// <summary>
    /// Keeps the given list itself, not a copy, so the cells show the caller's own objects.
    /// </summary>
    public List<IReuseCellData> ReuseCellData
    {
        set
        {
            m_ListData = value;
            ShowAll();
        }
    }

    /// <summary>
    /// Appends a row; the cell at its position is given the data at once.
    /// </summary>
    public void Add(IReuseCellData data)
    {
        m_ListData.Add(data);
        Show(Cells(), m_ListData.Count - 1);
    }

    /// <summary>
    /// Starts a new, empty list instead of clearing the old one: the old one may be a list the
    /// caller shares (UIQuest hands over PlayerMgr.Quest, then rebuilds from it).
    /// </summary>
    public void RemoveAll()
    {
        m_ListData = new List<IReuseCellData>();
        ShowAll();
    }

    public IEnumerable GetListData()
    {
        return m_ListData;
    }

    /// <summary>
    /// Calls the cell method of that name (private ones too) on every cell that shows a row.
    /// A cell without such a method is skipped.
    /// </summary>
    public void UpdateCellProgress(string methodName)
    {
        CallCells(methodName, new object[0]);
    }

    public void UpdateCellProgress(string methodName, object arg)
    {
        CallCells(methodName, new object[] { arg });
    }

    private void CallCells(string methodName, object[] args)
    {
        UIReuseScrollViewCell[] cells = GetComponentsInChildren<UIReuseScrollViewCell>();
        for (int i = 0; i < cells.Length && i < m_ListData.Count; i++)
        {
            MethodInfo method = cells[i].GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(cells[i], args);
        }
    }

    /// <summary>
    /// Every cell, hidden ones too, with a copy of the last cell made for each row that has none.
    /// </summary>
    private UIReuseScrollViewCell[] Cells()
    {
        List<UIReuseScrollViewCell> cells = new List<UIReuseScrollViewCell>(GetComponentsInChildren<UIReuseScrollViewCell>(true));
        while (cells.Count > 0 && cells.Count < m_ListData.Count)
        {
            Transform last = cells[cells.Count - 1].transform;
            Vector3 step = Vector3.zero;
            if (cells.Count > 1)
                step = last.localPosition - cells[cells.Count - 2].transform.localPosition;

            GameObject copy = Instantiate(last.gameObject) as GameObject;
            copy.transform.parent = last.parent;
            copy.transform.localPosition = last.localPosition + step;
            copy.transform.localScale = last.localScale;
            cells.Add(copy.GetComponent<UIReuseScrollViewCell>());
        }

        return cells.ToArray();
    }

    private void ShowAll()
    {
        UIReuseScrollViewCell[] cells = Cells();
        for (int i = 0; i < cells.Length; i++)
            Show(cells, i);
    }

    /// <summary>
    /// The cell at index shows its row, or is hidden when the data has none for it.
    /// </summary>
    private void Show(UIReuseScrollViewCell[] cells, int index)
    {
        if (index >= cells.Length)
            return;

        cells[index].gameObject.SetActive(index < m_ListData.Count);
        if (index < m_ListData.Count)
            cells[index].UpdateData(m_ListData[index]);
    }
}
