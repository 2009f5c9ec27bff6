namespace Torravan.Platform.Commons.Collections.Binding {

	/// <summary>
	/// Supplies the starting context for an unmarshal; a null result is passed to the engine as is.
	/// </summary>
	public interface IResolver	{
			
		
		// <summary> Resolve the key and kvlist, return the new
		// <code>UnmarshalContext</code> with this unmarshal context,
		// </summary>
		// <param name="key"> current handle key </param>
		// <param name="kvlist"> the key value list </param>
		// <returns> the conrret UnmarshalContext </returns>
		UnmarshalContext Resolve(string key, KeyValueCollection kvlist);
	}
}
