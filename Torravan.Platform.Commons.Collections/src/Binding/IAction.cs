namespace Torravan.Platform.Commons.Collections.Binding {


	/// <summary>
	/// Actions are tried in registration order for a key, and the first whose CheckConditions is
	/// true wins.
	/// </summary>
	public interface IAction    {
			
		// <summary>
		// Check the conditions in the <code>key</code> and <code>val</code>,
		// if the conditions is true, indicate this action can do the
		// Marshal or Unmarshal from this conditions
		// </summary>
		// <param name="key"> the key name in the KVList </param>
		// <param name="val"> the value of KVList </param>
		// <param name="context"> the context projection to the current node </param>
		// <returns> true if this action can process the key and val </returns>
		bool CheckConditions(string key, object val, UnmarshalContext context);
		
		// <summary>
		// Process the key and val, return the information attach with the marshal
		// result, see the <code>UnmarshalContext</code> for details. user need perform
		// the certain action in this method
		// </summary>
		// <param name="key"> the key in the KVList </param>
		// <param name="val"> the value in the KVList </param>
		// <param name="context"> the context projection to the current node </param>
		UnmarshalContext PerformAction(string key, object val, UnmarshalContext context);
		
	}
}
