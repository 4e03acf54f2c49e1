// Stands in for the VK Standalone SDK's BaseErrorModel (declared outside any namespace, as there)
public class BaseErrorModel
{
	public int error_code;
	public string error_msg;
}
