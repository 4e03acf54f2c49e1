// Stands in for the VK Standalone SDK's AuthenticationModel
namespace VK.SDK
{
	public class AuthenticationModel
	{
		public string access_token = string.Empty;
		public int user_id;
	}
}
