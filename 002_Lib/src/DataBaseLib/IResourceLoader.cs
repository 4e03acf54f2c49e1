namespace DataBaseLib
{
	/// <summary>
	/// Общий интерфейс для работы с ресурсами приложения
	/// </summary>
	public interface IResourceLoader
	{
        bool Exists(string path);
		string ReadAllText(string path);
	    byte[] ReadAllBytes(string file);
		/// <summary>
		/// Only text can be written, and there is no byte-writing counterpart.
		/// </summary>
		void WriteAllText(string path, string contents);
	}
}
