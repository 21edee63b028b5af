// Stand-in for NGUI's NGUITools and UIButtonMessage.
using UnityEngine;

/// <summary>
/// NGUI helpers.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// The T on _go or on its nearest parent that has one; null when none has.
    /// </summary>
    public static T FindInParents<T>(GameObject _go) where T : Component
    {
        for (Transform t = _go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}

/// <summary>
/// On a click, sends functionName to target with the clicked GameObject.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        target.SendMessage(functionName, gameObject);
    }
}
