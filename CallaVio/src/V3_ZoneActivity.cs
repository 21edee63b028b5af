/*
 * Holds a comment page, hidden on Awake, and an array of promotion cells. UpdatePromotion fills
 * those cells from an ATVShowModel, storing each show's id, name and picture URL on the cell and
 * on its V3_UIData, then refreshes the cell.
 */
using UnityEngine;
using CallaVio.UniCAE.Logger;

public class V3_ZoneActivity : MonoBehaviour
{
    public GameObject commentPage;
    public UIInput input;
    public V3_PromotionCell[] promotionCell;

    public void Awake()
    {
        this.commentPage.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Fills the cells in list order; shows past the last cell are not shown.
    /// </summary>
    public void UpdatePromotion(ATVShowModel _model)
    {
        CAELog.LogTrace(this, "UpdatePromotion");
        int i = 0;
        foreach (ATVShow show in _model.ListAll())
        {
            if (i >= this.promotionCell.Length)
            {
                break;
            }
            V3_PromotionCell cell = this.promotionCell[i++];
            // A null slot still uses up its index, so the show meant for it is skipped rather than
            // moved to the next cell.
            if (null == cell)
            {
                continue;
            }
            V3_UIData data = cell.GetComponent<V3_UIData>();
            data.Set("showid", show.id);
            cell.showName = show.name;
            cell.pictURL = show.pictURL;
            cell.showID = show.id;
            cell.Refresh();
        }
    }
}
