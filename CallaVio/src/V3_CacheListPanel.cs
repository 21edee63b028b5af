using UnityEngine;

/// <summary>
/// Shows kept in the offline cache: one V3_ShowCell per show with its picture, name and counts,
/// and the cell data that the show list gives its buttons ("id", "name", "comments").
/// </summary>
public class V3_CacheListPanel : V3_AbstractPanel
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
            ATVShow show = shows[i];
            V3_ShowCell cell = this.AddCell(this.cellPrefab, this.table, i).GetComponent<V3_ShowCell>();
            cell.webImage.Request(show.pictURL);
            cell.showName.text = show.name;
            cell.like.text = show.likesup.ToString();
            cell.unlike.text = show.likesdown.ToString();
            cell.comments.text = show.comments.ToString();

            V3_UIData data = cell.GetComponent<V3_UIData>();
            data.Set("id", show.id);
            data.Set("name", show.name);
            data.Set("comments", show.comments);
        }
        this.table.Reposition();
    }
}
