namespace Utils
{
	public class VersionFloat01 : VersionValue<float>
	{
	}
}
