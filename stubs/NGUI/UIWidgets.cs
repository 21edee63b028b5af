// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIInput, UISlider): they hold what they would draw.
using UnityEngine;

/// <summary>
/// Base of the drawn widgets: the tint.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

/// <summary>
/// A text label.
/// </summary>
public class UILabel : UIWidget
{
    public string text;
}

/// <summary>
/// A sprite from an atlas; only its tint is set.
/// </summary>
public class UISprite : UIWidget
{
}

/// <summary>
/// A widget drawing one texture.
/// </summary>
public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>
/// A text input box; value is the typed text.
/// </summary>
public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

/// <summary>
/// A slider or progress bar; value runs from 0 to 1.
/// </summary>
public class UISlider : MonoBehaviour
{
    public float value;
}
