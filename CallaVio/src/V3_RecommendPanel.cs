using UnityEngine;

/// <summary>
/// Recommended shows: one V3_PromotionCell per show, in model order, whose button plays the show
/// by its "id".
/// </summary>
public class V3_RecommendPanel : V3_AbstractPanel
{
    public Transform cellPrefab;
    public UITable table;
    public ATVShowModel model;

    protected override void RefreshUI()
    {
        this.ClearCells(this.table);
        ATVShow[] shows = this.model.ListAll();
        for (int i = 0; i < shows.Length; i++)
        {
            V3_PromotionCell cell = this.AddCell(this.cellPrefab, this.table, i).GetComponent<V3_PromotionCell>();
            cell.showName = shows[i].name;
            cell.pictURL = shows[i].pictURL;
            cell.showID = shows[i].id;
            cell.Refresh();
            cell.GetComponent<V3_UIData>().Set("id", shows[i].id);
        }
        this.table.Reposition();
    }
}
