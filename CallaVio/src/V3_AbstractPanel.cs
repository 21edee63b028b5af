using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the panels that show a model: Refresh redraws the panel from its model at once. List
/// panels make their cells with AddCell and drop them with ClearCells.
/// </summary>
public abstract class V3_AbstractPanel : MonoBehaviour
{
    public void Refresh()
    {
        this.RefreshUI();
    }

    protected abstract void RefreshUI();

    /// <summary>
    /// Destroys every cell under the table.
    /// </summary>
    protected void ClearCells(UITable _table)
    {
        List<GameObject> cells = new List<GameObject>();
        foreach (Transform child in _table.transform)
        {
            cells.Add(child.gameObject);
        }
        foreach (GameObject cell in cells)
        {
            Destroy(cell);
        }
    }

    /// <summary>
    /// Instantiates the prefab under the table at unit scale, as V3_ShowListPanel does, named by
    /// the six-digit index so that the table keeps the model's order.
    /// </summary>
    protected Transform AddCell(Transform _prefab, UITable _table, int _index)
    {
        Transform cell = Instantiate(_prefab, Vector3.zero, Quaternion.identity) as Transform;
        cell.parent = _table.transform;
        cell.localPosition = Vector3.zero;
        cell.localRotation = Quaternion.identity;
        cell.localScale = Vector3.one;
        cell.name = string.Format("{0:000000}", _index);
        return cell;
    }
}
