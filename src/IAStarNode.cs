/// <summary>
/// A node of a path found by A* (AI_I_Pathing); the navigation polygons are the nodes.
/// </summary>
public interface IAStarNode
{
}
