using UnityEngine;

/// <summary>
/// Turns a drag of the UIDraggablePanel beside it that ends past the top into OnPullDownRefresh,
/// and past the bottom into OnPullUpRefresh; after one call no other comes until Reset.
/// </summary>
public class UIPullRefresh : MonoBehaviour
{
    public delegate void OnRefreshDelegate();
    public OnRefreshDelegate OnPullDownRefresh;
    public OnRefreshDelegate OnPullUpRefresh;

    private UIDraggablePanel draggablePanel;
    private bool refreshing = false;

    void Start()
    {
        this.draggablePanel = GetComponent<UIDraggablePanel>();
        this.draggablePanel.onDragFinished += this.OnDragFinished;
    }

    /// <summary>
    /// Lets the next pull call again, once the list has taken the new content.
    /// </summary>
    public void Reset()
    {
        this.refreshing = false;
    }

    private void OnDragFinished()
    {
        if (this.refreshing)
        {
            return;
        }
        if (this.draggablePanel.overDrag > 0 && null != this.OnPullDownRefresh)
        {
            this.refreshing = true;
            this.OnPullDownRefresh();
        }
        else if (this.draggablePanel.overDrag < 0 && null != this.OnPullUpRefresh)
        {
            this.refreshing = true;
            this.OnPullUpRefresh();
        }
    }
}
