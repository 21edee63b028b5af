// Stand-in for NGUI's UIRoot, UIPanel, UITable and UIDraggablePanel: layout and scrolling without drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the UI; its height in virtual pixels.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

/// <summary>
/// A panel that clips its content to clipRange (centre x, y, width, height).
/// </summary>
public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

/// <summary>
/// Lays out its active children in the order of their names.
/// </summary>
public class UITable : MonoBehaviour
{
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++)
        {
            children[i].SetSiblingIndex(i);
        }
    }
}

/// <summary>
/// A panel whose content is dragged; the host's Pull stands for a drag past the top or bottom.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();
    public OnDragFinished onDragFinished;
    /// stand-in: how far the content was last dragged past its top (positive) or its bottom (negative)
    public float overDrag;

    /// <summary>
    /// Moves the content along y by _delta wheel steps of 100 units.
    /// </summary>
    public void Scroll(float _delta)
    {
        transform.localPosition += new Vector3(0f, _delta * 100f, 0f);
    }

    /// <summary>
    /// Moves the content back to its top, where it was built.
    /// </summary>
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Called by the host: a drag past the top (_down) or the bottom, then its release.
    /// </summary>
    public void Pull(bool _down)
    {
        overDrag = _down ? 100f : -100f;
        if (onDragFinished != null) onDragFinished();
        overDrag = 0f;
    }
}
