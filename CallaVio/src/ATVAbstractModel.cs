
/// <summary>
/// Base model whose Refresh raises OnRefresh with itself, doing nothing without subscribers.
/// </summary>
public abstract class ATVAbstractModel : ATVIModel
{
	public delegate void OnRefreshDelegate(ATVIModel _model);
	public event ATVAbstractModel.OnRefreshDelegate OnRefresh;

	public void Refresh() 
	{
		if(OnRefresh != null) {
			OnRefresh(this);
		}
	}
}
