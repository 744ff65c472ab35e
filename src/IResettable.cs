public interface IResettable
{
	void Reset();
}
