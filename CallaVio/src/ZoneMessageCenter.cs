/*
 * Private helpers that pass subtitle text to the shared V3_GuiAppearance instance, and hide the
 * subtitle by sending an empty string.
 */
using UnityEngine;
using CallaVio.UniCAE.Util;

public class ZoneMessageCenter : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    private void UpdateSubtitle(string _text)
    {
        CAEMono<V3_GuiAppearance>.Obj.UpdateSubtitle(_text);
    }

    private void HideSubtitle()
    {
        CAEMono<V3_GuiAppearance>.Obj.UpdateSubtitle(string.Empty);
    }
}
