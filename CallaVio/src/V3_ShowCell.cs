using UnityEngine;

/// <summary>
/// The widgets of one show cell, filled by the list panels; the cell's V3_UIData holds the ids its
/// buttons send.
/// </summary>
public class V3_ShowCell : MonoBehaviour
{
    public WebImage webImage;
    public UILabel showName;
    public UILabel uploadTime;
    public UILabel size;
    public UILabel duration;
    public UILabel like;
    public UILabel unlike;
    public UILabel comments;
    public UILabel categoryName;
    public UISprite categotyPict;
    public UISprite cacheDone;
    public UISprite cacheWait;
    public UISlider progress;
}
