/// <summary>
/// Marks the app's states; ATVAbstractFSMState holds their members.
/// </summary>
public interface ATVIFSMState
{
}
