namespace Utils
{
	public enum MoveableProcessType
	{
		Process,
		Skip
	}
}
