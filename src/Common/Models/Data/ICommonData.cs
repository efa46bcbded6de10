namespace Common.Models.Data
{
	/// <summary>
	/// Read-only static game data, read through "a/b/c" paths; null when the path is missing.
	/// </summary>
	public interface ICommonData
	{
		T Read<T>(string path);
	}
}
