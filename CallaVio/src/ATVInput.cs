/*
 * Registers itself as the shared ATVInput instance on Awake, and calls OnEscapeTap, when set, on
 * each frame the Escape key goes down.
 */
using UnityEngine;
using CallaVio.UniCAE.Util;

public class ATVInput : MonoBehaviour
{
    public delegate void OnButtonClickDelegate();
    public OnButtonClickDelegate OnEscapeTap;

    void Awake()
    {
        CAEMono<ATVInput>.Obj = this;
    }

    void Start()
    {
    }
	
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnEscapeTap != null)
        {
            OnEscapeTap();
        }
    }
}
