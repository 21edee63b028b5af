/*
 * Routes front-ad screen requests to the V3_GuiAppearance object from
 * CAEMono<V3_GuiAppearance>.Obj. The lifecycle overrides do nothing, so these two public methods
 * are the class's only work.
 */
using CallaVio.UniCAE.Util;


public class ATVFrontAdsUIMediator:ATVAbstractMediator
{
    public ATVFrontAdsUIMediator()
    {

    }
#region LifeCycle
    public override void Init()
    {
        
    }

    public override void Activate()
    {
        
    }

    public override void Update()
    {
        
    }

    public override void Deactivate()
    {
        
    }

    public override void Release()
    {
        
    }
#endregion

#region Public Method
    public void ShowScreen()
    {
        CAEMono<V3_GuiAppearance>.Obj.ShowScreenL();
        // This runs after ShowScreenL, so the ad activity starts only once the screen call has
        // returned.
        CAEMono<V3_GuiAppearance>.Obj.ShowFrontAdsActivity();
    }

    public void UpdateImage(ATVImageAdsModel _model)
    {
        // The image ad model is passed on as it is, with nothing read or changed here.
        CAEMono<V3_GuiAppearance>.Obj.UpdateFrontAds(_model);
    }

#endregion

}
