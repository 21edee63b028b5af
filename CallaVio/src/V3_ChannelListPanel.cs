using UnityEngine;

/// <summary>
/// Categories: one cell per category with the children "name" and "count" (UILabel) and "pict"
/// (WebImage); the cell's "cid" is the category that its button opens.
/// </summary>
public class V3_ChannelListPanel : V3_AbstractPanel
{
    public Transform cellPrefab;
    public UITable table;
    public ATVCategoryModel model;

    protected override void RefreshUI()
    {
        this.ClearCells(this.table);
        ATVCategory[] categories = this.model.ListAll();
        for (int i = 0; i < categories.Length; i++)
        {
            ATVCategory category = categories[i];
            Transform cell = this.AddCell(this.cellPrefab, this.table, i);
            cell.Find("name").GetComponent<UILabel>().text = category.name;
            cell.Find("count").GetComponent<UILabel>().text = category.count.ToString();
            cell.Find("pict").GetComponent<WebImage>().Request(category.pictURL);
            cell.GetComponent<V3_UIData>().Set("cid", category.id);
        }
        this.table.Reposition();
    }
}
