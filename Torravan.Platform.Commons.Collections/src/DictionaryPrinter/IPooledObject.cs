namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
	/// <summary>
	/// Object kept in an ObjectPool; Release resets it before it is reused.
	/// </summary>
	internal interface IPooledObject
	{
		void Release();
	}
}
