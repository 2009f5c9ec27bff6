namespace Torravan.Platform.Commons.Collections
{
	/// <summary>
	/// Value wrapper that may hold no value.
	/// </summary>
	public interface INullable
	{
		bool IsNull { get; }

		object Value { get; }
	}
}
