namespace Torravan.Platform.Commons.Collections.Binding {

	/// <summary>
	/// Turns key-value lists into objects, and objects back into key-value lists.
	/// </summary>
	public interface IBindingFactory	{
		
		//<summary>
		//Unmarshal the kvvalue to an corresponding object
		//</summary>
		//<param name="key"> the object alias key in the kvlist </param>
		//<param name="kvvalue"> the key value list for unmarshal </param>
		//<returns>
		//the unmarshal result, null if can't unmarshal the kvlist
		// </returns>
		object Unmarshal(string key, KeyValueCollection kvvalue);
		/// <summary>
		/// Same as the keyed overload with a null key.
		/// </summary>
		object Unmarshal(KeyValueCollection kvvalue);
			
			
		// <summary>
		// Marshal the certain object to the conrrespond KeyValueCollection
		// </summary>
		// <param name="obj">the object which want to marshal
		// </param>
		// <returns> the KeyValueCollection
		// </returns>
		KeyValueCollection Marshal(object obj);
		
	}
}
