/*
 * Connects the zone screen's GUI events to its controller and drives the zone GUI panels. Activate
 * assigns one handler to each of eleven events on the shared V3_GUIEvent instance. Deactivate sets
 * those same eleven events back to null, hides the activity view and passes a null texture to the
 * news picture. Most handlers forward to the controller, but the comment open and close events
 * call this mediator's own page methods.
 */
using UnityEngine;
using CallaVio.UniCAE.Util;

public class ATVZoneMediator : ATVAbstractMediator
{
	/**
	 * 	Construct
	 */
    public ATVZoneMediator()
	{
		
	}

    /// <summary>
    /// Must be set before any Activate handler fires, because every controller-bound handler
    /// dereferences it when it is invoked.
    /// </summary>
    internal ATVZoneController controller
    {
        get;
        set;
    }

	/**
	 * 	Utility
	 */
	public override void Init()
	{
	}

	public override void Activate()
	{
		// GUI Event
		CAEMono<V3_GUIEvent>.Obj.EventZoneBack = new V3_GUIEvent.GUIEventDelegate((object _params) => {
            this.controller.Back();
		});
		CAEMono<V3_GUIEvent>.Obj.EventZonePlay = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            this.controller.Play();
		});
		CAEMono<V3_GUIEvent>.Obj.EventZonePause = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            this.controller.Pause();
		});
		CAEMono<V3_GUIEvent>.Obj.EventLike = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            this.controller.Like();

		});
		CAEMono<V3_GUIEvent>.Obj.EventUnLike = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            this.controller.UnLike();

		});
		CAEMono<V3_GUIEvent>.Obj.EventShare = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            this.controller.Share();

		});
		CAEMono<V3_GUIEvent>.Obj.EventZoneAutoPlay = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
			this.controller.AutoPlay();
		});
		CAEMono<V3_GUIEvent>.Obj.EventZoneOpenComment = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
			this.OpenCommentsPage();
		});
		CAEMono<V3_GUIEvent>.Obj.EventZoneCloseComment = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
			this.CloseCommentsPage();
		});
		CAEMono<V3_GUIEvent>.Obj.EventZoneSubmitComment = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            this.controller.SubmitComment();
		});
		CAEMono<V3_GUIEvent>.Obj.EventZonePlayPromotion = new V3_GUIEvent.GUIEventDelegate((object _params) =>{
            // The event payload is cast to string as the show id to play, so a non-string payload
            // throws InvalidCastException.
            this.controller.PlayWithID((string)_params);
		});
        // Activate and Deactivate both pass a null texture here.
        ShowNewsPicture(null);
	}
	
	public override void Update()
	{
	}
			
	public override void Deactivate()
	{
		// Clearing each event stops GUI actions from reaching the controller while the zone is
		// inactive.
		CAEMono<V3_GUIEvent>.Obj.EventZoneBack = null;
		CAEMono<V3_GUIEvent>.Obj.EventZonePlay = null;
		CAEMono<V3_GUIEvent>.Obj.EventZonePause = null;
		CAEMono<V3_GUIEvent>.Obj.EventLike = null;
		CAEMono<V3_GUIEvent>.Obj.EventUnLike = null;
		CAEMono<V3_GUIEvent>.Obj.EventShare = null;
		CAEMono<V3_GUIEvent>.Obj.EventZoneAutoPlay = null;
		CAEMono<V3_GUIEvent>.Obj.EventZoneOpenComment = null;
		CAEMono<V3_GUIEvent>.Obj.EventZoneCloseComment = null;
		CAEMono<V3_GUIEvent>.Obj.EventZoneSubmitComment = null;
		CAEMono<V3_GUIEvent>.Obj.EventZonePlayPromotion = null;

		HideActivity();
        ShowNewsPicture(null);
	}
	
	public override void Release()
	{
	}
	

	public void ShowActivity()
	{
		CAEMono<V3_GuiAppearance>.Obj.ShowZoneActivity();
	}
	
	public void HideActivity()
	{
		CAEMono<V3_GuiAppearance>.Obj.HideZoneActivity();
	}
	
	public void OpenHUD() 
	{
        CAEMono<V3_GuiAppearance>.Obj.OpenZoneHUDPanel();
	}
	
	public void CloseHUD()
	{
        CAEMono<V3_GuiAppearance>.Obj.CloseZoneHUDPanel();
	}

	public void OpenCommentsPage()
	{
        CAEMono<V3_GuiAppearance>.Obj.OpenZoneCommentPage();
	}
	
	public void CloseCommentsPage()
	{
        CAEMono<V3_GuiAppearance>.Obj.CloseZoneCommentPage();
	}

	public string GetCommendContent()
	{
        // Reads the text currently typed into the zone activity's input field.
        return CAEMono<V3_GuiAppearance>.Obj.activityZone.input.value;
	}

	public void UpdatePromotion(ATVShowModel _model)
	{
        CAEMono<V3_GuiAppearance>.Obj.UpdatePromotion(_model);
    }

    public void ShowNewsPicture(Texture2D _tex)
    {
        CAEMono<V3_GuiAppearance>.Obj.ShowNewsPicture(_tex);
    }
}
