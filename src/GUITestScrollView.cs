using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// List controller of a reuse scroll view. It holds the rows' data; the cells are the
/// UIReuseScrollViewCell objects under this object, and the cell at position i shows data item i.
/// Cells past the end of the data are left as they are.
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

            UIReuseScrollViewCell[] cells = GetComponentsInChildren<UIReuseScrollViewCell>();
            for (int i = 0; i < cells.Length && i < m_ListData.Count; i++)
            {
                cells[i].UpdateData(m_ListData[i]);
            }
        }
    }

    /// <summary>
    /// Appends a row; the cell at its position, if there is one, is given the data at once.
    /// </summary>
    public void Add(IReuseCellData data)
    {
        m_ListData.Add(data);

        UIReuseScrollViewCell[] cells = GetComponentsInChildren<UIReuseScrollViewCell>();
        int index = m_ListData.Count - 1;
        if (index < cells.Length)
            cells[index].UpdateData(data);
    }

    /// <summary>
    /// Starts a new, empty list instead of clearing the old one: the old one may be a list the
    /// caller shares (UIQuest hands over PlayerMgr.Quest, then rebuilds from it).
    /// </summary>
    public void RemoveAll()
    {
        m_ListData = new List<IReuseCellData>();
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
}
