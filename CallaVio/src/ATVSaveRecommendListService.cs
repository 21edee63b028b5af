/// <summary>
/// Saves the recommend list as ATVSaveNewShowListService saves the new list, to RcmdShowList.fl.
/// </summary>
public class ATVSaveRecommendListService : ATVSaveNewShowListService
{
    protected override string FileName { get { return ATVConst.RcmdShowListFile; } }
}
