/*
 * Shows an ATVShowModel as a scrolling list of cells, one per show id. Refresh only sets a flag,
 * and LateUpdate then starts a coroutine that, a frame later, hides all cells, then reuses or
 * creates one per show and fills it. The coroutine repositions the table and flags either a reset
 * to the top or a small scroll, which a later LateUpdate performs. Update repaints cache
 * indicators from ATVShowCacheStatusMgr on each frame, and pull gestures become named messages to
 * V3_GUIEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Util;

public class V3_ShowListPanel : MonoBehaviour
{
    /// <summary>
    /// Holds every cell ever created, keyed by show id; cells are hidden and reused but never
    /// removed.
    /// </summary>
    private Dictionary<string, V3_ShowCell> cells = new Dictionary<string, V3_ShowCell>();
    /// <summary>
    /// Holds the show ids whose cache indicators Update repaints; RefreshUseModel appends each show
    /// it lists.
    /// </summary>
    private List<string> visiableCells = new List<string>();
    public float offset;
    public Transform cellPrefab;
    public UITable table;
    public ATVShowModel model;
    public string pullDownRefreshEvent;
    public string pullUpRefreshEvent;

    private UIPanel panel;
    private UIDraggablePanel draggablePanel;
    private bool needRefresh = false;
    private bool needToTop = false;
    private bool needShake = false;

    private UIPullRefresh pullRefresh;

    void Start()
    {
        panel = GetComponent<UIPanel>();
        draggablePanel = GetComponent<UIDraggablePanel>();

        AdjustPanel();
        pullRefresh = GetComponent<UIPullRefresh>();
        pullRefresh.OnPullDownRefresh = delegate()
        {
            CAEMono<V3_GUIEvent>.Obj.SendMessage(pullDownRefreshEvent, this.gameObject);
        };

        pullRefresh.OnPullUpRefresh = delegate()
        {
            CAEMono<V3_GUIEvent>.Obj.SendMessage(pullUpRefreshEvent, this.gameObject);
        };
    }

    void Update()
    {
        for (int i = 0; i < this.visiableCells.Count; i++)
        {
            string showid = this.visiableCells[i];
            // Each id here was added right after GenerateCell made its cell, so the lookup finds
            // it.
            V3_ShowCell cell = this.cells[showid];
            ATVShowCacheStatusMgr.Status st = CAEMono<ATVShowCacheStatusMgr>.Obj.GetState(showid);
            // WAITDOWNLOAD shows the waiting mark, DOWNLOADING shows the progress bar with the
            // manager's progress, and OFFLINE shows the done mark; any other status hides all
            // three.
            if (st == ATVShowCacheStatusMgr.Status.WAITDOWNLOAD)
            {
                cell.cacheDone.gameObject.SetActive(false);
                cell.cacheWait.gameObject.SetActive(true);
                cell.progress.gameObject.SetActive(false);
            }
            else if (st == ATVShowCacheStatusMgr.Status.DOWNLOADING)
            {
                cell.progress.gameObject.SetActive(true);
                cell.cacheDone.gameObject.SetActive(false);
                cell.cacheWait.gameObject.SetActive(false);
                cell.progress.value = CAEMono<ATVShowCacheStatusMgr>.Obj.GetProgress(showid);
            }
            else if (st == ATVShowCacheStatusMgr.Status.OFFLINE)
            {
                cell.progress.gameObject.SetActive(false);
                cell.cacheDone.gameObject.SetActive(true);
                cell.cacheWait.gameObject.SetActive(false);
            }
            else
            {
                cell.cacheDone.gameObject.SetActive(false);
                cell.cacheWait.gameObject.SetActive(false);
                cell.progress.gameObject.SetActive(false);
            }
        }
    }

    void LateUpdate()
    {
        if (needRefresh)
        {
            StartCoroutine(RefreshUseModel());
            // Several Refresh calls before this LateUpdate start only one rebuild.
            needRefresh = false;
        }
        if (needToTop)
        {
            CAELog.LogTrace(this, "To Top");
            draggablePanel.ResetPosition();
            needToTop = false;
        }
        if (needShake)
        {
            CAELog.LogTrace(this, "Share");
            draggablePanel.Scroll(0.01f);
            needShake = false;
        }
    }

    public void Refresh()
    {
        this.needRefresh = true;
    }

    private void AdjustPanel()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        // For example, manualHeight 960 and offset 160 give height 800, so the clip area is 640
        // wide and 800 high, centred at y -400, and spans from 0 down to -800.
        float height = root.manualHeight - this.offset;
        panel.clipRange = new Vector4(0, -height / 2, 640, height);
    }

    IEnumerator RefreshUseModel()
    {
        CAELog.LogTrace(this, "RefreshUseModel");
        yield return 1;

        // Every cell is hidden first, and GenerateCell reactivates only the cells for shows still
        // in the model, so dropped shows stay hidden.
        foreach (string key in cells.Keys)
        {
            cells[key].gameObject.SetActive(false);
        }

        ATVShow[] shows = model.ListAll();
        for (int i = 0; i < shows.Length; i++)
        {
            ATVShow show = shows[i];
            bool isNew;
            V3_ShowCell cell = GenerateCell(show.id, out isNew);
            // A six-digit zero-padded name, e.g. index 42 becomes "000042"; the table sorts its
            // children by name, so this follows the show index, a reused cell's too.
            cell.transform.name = string.Format("{0:000000}", show.index);
            // Picture, name, time, size and duration are filled only for a new cell; a reused cell
            // keeps them, while the counts and the data are updated on each rebuild.
            if (isNew)
            {
                cell.webImage.Request(show.pictURL);
                cell.showName.text = show.name;
                cell.uploadTime.text = ConvertDate(show.uploadtime);
                cell.size.text = ConvertSize(show.size);
                cell.duration.text = ConvertDuration(show.duration);
            }
            cell.like.text = show.likesup.ToString();
            cell.unlike.text = show.likesdown.ToString();
            cell.comments.text = show.comments.ToString();

            V3_UIData data = cell.GetComponent<V3_UIData>();
            data.Set("id", show.id);
            data.Set("name", show.name);
            data.Set("comments", show.comments);

            // When the show has no category, the cell keeps whatever category text, colour and cid
            // it already had.
            ATVCategory category = model.FindExternal(show.id).category;
            if (null != category)
            {
                cell.categoryName.text = category.name;
                cell.categotyPict.color = ATVTextUtil.StringToColor(category.color);
                data.Set("cid", category.id);
            }

            this.visiableCells.Add(show.id);
        }
        this.table.Reposition();

        // A requestIndex of 0 leads to a reset to the top in a later LateUpdate; any other value
        // leads to a 0.01 scroll instead.
        if (model.requestIndex == 0)
        {
            needToTop = true;
        }
        else
        {
            needShake = true;
        }

        pullRefresh.Reset();
    }

    private V3_ShowCell GenerateCell(string _identify, out bool isNew)
    {
        if (cells.ContainsKey(_identify))
        {
            cells[_identify].gameObject.SetActive(true);
            isNew = false;
            return cells[_identify];
        }

        Transform t = Instantiate(cellPrefab, Vector3.zero, Quaternion.identity) as Transform;
        V3_ShowCell cell = t.GetComponent<V3_ShowCell>();
        // Local position, rotation and scale are reset so the cell sits in the table's space
        // whatever the prefab's transform is.
        cell.transform.parent = this.table.transform;
        cell.transform.localPosition = Vector3.zero;
        cell.transform.localRotation = Quaternion.identity;
        cell.transform.localScale = Vector3.one;

        cells.Add(_identify, cell);
        isNew = true;
        return cell;
    }

    private string ConvertDate(string _time)
    {
        // Prints month and day without leading zeros, so the seventh day of the fifth month
        // becomes "5-7"; text that cannot be parsed throws.
        return System.Convert.ToDateTime(_time).ToString("M-d");
    }

    private string ConvertSize(int _size)
    {
        // Below 1048576 it gives whole kilobytes by integer division, so 5000 gives "4KB". Below
        // 1073741824 it gives megabytes with two decimals, so 1572864 gives "1.50MB". Anything
        // larger gives an empty string.
        if (_size < 1048576)
        {
            return string.Format("{0}KB", _size / 1024);
        }
        else if (_size < 1073741824)
        {
            return string.Format("{0:0.00}MB", _size / (float)1048576);
        }
        else
        {
            return string.Empty;
        }
    }

    private string ConvertDuration(int _duration)
    {
        // For example, 125 gives "02:05"; minutes are not wrapped into hours, so 3725 gives
        // "62:05".
        return string.Format("{0:00}:{1:00}", (_duration) / 60, (_duration) % 60);
    }
}
