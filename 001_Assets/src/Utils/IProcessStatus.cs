namespace Utils
{
	public interface IProcessStatus
	{
		bool Ended { get; }
	}
}
