using UnityEngine;

/// <summary>
/// A show's comments: the show name, the comment count, the input of a new comment and one cell
/// per comment with the children "nickname", "content" and "time" (UILabel) and "pict"
/// (WebImage, the commenter's picture).
/// </summary>
public class V3_CommentsListPanel : V3_AbstractPanel
{
    public Transform cellPrefab;
    public UITable table;
    public UILabel showName;
    public UILabel totle;
    public UIInput input;
    public ATVCommentModel model;

    protected override void RefreshUI()
    {
        this.ClearCells(this.table);
        ATVComment[] comments = this.model.ListAll();
        for (int i = 0; i < comments.Length; i++)
        {
            ATVComment comment = comments[i];
            Transform cell = this.AddCell(this.cellPrefab, this.table, i);
            cell.Find("content").GetComponent<UILabel>().text = comment.content;
            cell.Find("time").GetComponent<UILabel>().text = comment.time;

            // A comment without a user object keeps the prefab's nickname and picture.
            ATVUser user = this.model.FindExternal(comment.id).user;
            if (null != user)
            {
                cell.Find("nickname").GetComponent<UILabel>().text = user.nickname;
                cell.Find("pict").GetComponent<WebImage>().Request(user.headURL);
            }
        }
        this.table.Reposition();
    }

    public void UpdateShowName(string _name)
    {
        this.showName.text = _name;
    }

    public void UpdateTotle(int _count)
    {
        this.totle.text = _count.ToString();
    }

    public void CleanInput()
    {
        this.input.value = string.Empty;
    }
}
