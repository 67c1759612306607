/// <summary>
/// An obstacle arm that releasenode switches off as it does PathFollowLevel2; it moves the same way.
/// </summary>
public class PathFollowLevel3 : PathFollowLevel2
{
}
