using UnityEngine;

/// <summary>
/// A show's picture and name with a play button; the caller sets the fields, then Refresh shows
/// them and gives the cell's V3_UIData the show id that its button sends.
/// </summary>
public class V3_PromotionCell : MonoBehaviour
{
    public UILabel nameLabel;
    public WebImage webImage;

    public string showName;
    public string pictURL;
    public string showID;

    public void Refresh()
    {
        this.nameLabel.text = this.showName;
        this.webImage.Request(this.pictURL);
        this.GetComponent<V3_UIData>().Set("showid", this.showID);
    }
}
