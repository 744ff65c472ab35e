/// <summary>
/// Something that keeps the flock's navigators at a distance until it is removed from the flock.
/// </summary>
public interface IFlockMember
{
	bool removeFromFlock { set; }
}
