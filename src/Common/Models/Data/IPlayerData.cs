using System;
using Common.Models.Results;

namespace Common.Models.Data
{
	/// <summary>
	/// The player's document, read and changed through "a/b/c" paths.
	/// </summary>
	public interface IPlayerData
	{
		DateTime Now { get; }
		ICommonData StaticData { get; }
		T Read<T>(string path);
		ITransactionResult Transaction<T>(string path, Func<T, T> change);
		ITransactionResult Update<T>(string path, T value);
		bool SetUser(object data);
	}
}
