using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.Commons.Collections;
using System;
using System.Linq;

namespace Torravan.Enterprise.Model.Interaction
{
	public interface IAttributeDataManager<T>
	{
		/// <summary>
		/// Gets all keys.
		/// </summary>
		/// <value>All keys.</value>
		string[] AllKeys { get; }

		/// <summary>
		/// Returns an array of the data contained within the data element.
		/// </summary>
		T[] AllValues();

		/// <summary>
		/// Determines whether the data element contains the specified key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		/// 	<c>true</c> if the data element contains the specified key; otherwise, <c>false</c>.
		/// </returns>
		bool ContainsKey(string key);

		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		/// <param name="key">The key.</param>
		Type GetElementType(string key);

		/// <summary>
		/// Gets the element as <see cref="IDynamicAttribute">IDynamicAttribute </see>by the key <see cref="BagPayload.Data"/>. This requires that the stored field value is of type <see cref="IDynamicAttribute">IDynamicAttribute</see>.
		/// </summary>
		/// <param name="key">The key for the desired value. Keys are case sensitive.</param>
		T GetElementAsDynamicAttribute(string key);

		/// <summary>
		/// Gets the element as dynamic attribute.
		/// </summary>
		/// <param name="key">The key.</param>
		T GetElementAsDynamicAttribute(int key);

		/// <summary>
		/// Gets the <see cref="ElementType"/> element as binary <see cref="byte">byte[]</see> by the specified key <see cref="BagPayload.Data"/>. This requires that the stored field value is either of DataStructures of type:<see cref="IAttributeDataManager{IDynamicAttribute}"/> or <see cref="byte">byte[]</see>.
		/// </summary>
		/// <param name="key">The key for the desired value. Keys are case sensitive.</param>
		byte[] GetElementAsBinary(string key);

		/// <summary>
		/// Gets the element as int <see cref="IDataStructures.Element"/> <see cref="Nullable{int}"/> by the key <see cref="BagPayload.Data"/>. If the stored value is not of type int or cannot be converted to that type, Null.Value will be returned.
		/// </summary>
		/// <param name="key">The key for the desired value. Keys are case sensitive.</param>
		int? GetElementAsInt(string key);

		/// <summary>
		/// Gets the element as IDataStructures interface, of type <see cref="IAttributeDataManager{IDynamicAttribute}" /> by the specified key <see cref="BagPayload. Data"/>. This requires that the stored field value is of type <see cref="IAttributeDataManager{IDynamicAttribute}"/>.
		/// </summary>
		/// <param name="key">The key for the desired value. Keys are case sensitive.</param>
		IAttributeDataManager<T> GetElementAsCollection(string key);

		/// <summary>
		/// Gets the value of the specified key as an object; probably of type <see cref="IAttributeDataManager{IDynamicAttribute}" />.
		/// </summary>
		/// <param name="key">The key for the desired value. Keys are case sensitive.</param>
		object GetElementAsObject(string key);

		/// <summary>
		/// Gets the element from the specified key as a string by <see cref="BagPayload.Data"/>. This requires the stored field value is either of DataStructures of type <see cref="IDataStructures">IDataStructures</see> or a string.
		/// </summary>
		/// <param name="key">The key for the desired value. Keys are case sensitive.</param>
		/// <returns>The value of the specified key if the key exists and the value type is a string.</returns>
		string GetElementAsString(string key);

		/// <summary>
		/// Indicates if the item specified exists and has been syncronized by the Notification process.
		/// </summary>
		bool IsSynchronized(string key);

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		object Owner { get; }

		/// <summary>
		/// Removes the element specified by the key from the data element when this method is called.
		/// </summary>
		/// <param name="key">The key. Keys are case sensitive.</param>
		/// <remarks>This assumes the key exists. Otherwise, this call is a no-operation.</remarks>
		bool RemoveElement(string key);

		/// <summary>
		/// Removes all elements from the specified data element when this method is called.
		/// </summary>
		void RemoveAll();

		/// <summary>
		/// Gets the section name.
		/// </summary>
		/// <value>The section.</value>
		string Section { get; }

		#region SetElementAsDataStructure(int, IDataStructures)
		/// <summary>
		/// Sets the value at the specific index in the designate location. If the element exists in that location (by index), it is updated, otherwise a new item is created.
		/// </summary>
		/// <param name="index">The e location.</param>
		/// <param name="data">The data.</param>
		IAttributeDataManager<T> SetElementAsDynamicAttribute(int index, T data);
		#endregion

		#region SetElementAsDataStructure(int, IDataStructures)
		/// <summary>
		/// Sets the value at the specific index in the designate location. If the element exists in that location (by index), it is updated, otherwise a new item is created.
		/// </summary>
		/// <param name="index">The e location.</param>
		/// <param name="list">The data.</param>
		IAttributeDataManager<T> SetElementAsDynamicAttribute(int index, IAttributeDataManager<T> list);
		#endregion

		#region SetElement(string, object, string, string)
		/// <summary>
		/// Sets the value at the specified key. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		IAttributeDataManager<T> SetElement(string key, object value); 
		#endregion

		///<summary>
		/// Sets the binary data (at the specified key). Note binary data must be represented in base64 notation (of the appropriate type.), leaving this to the callers responsibility. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key for the value.</param>
		/// <param name="value">Binary Data.</param>
		IAttributeDataManager<T> SetElement(string key, byte[] value, string contentType, string contentTypeVersion);

		///<summary>
		/// Sets the binary data (at the specified key). Note binary data must be represented in base64 notation (of the appropriate type.), leaving this to the callers responsibility. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key for the value.</param>
		/// <param name="value">Binary Data.</param>
		IAttributeDataManager<T> SetElement(string key, byte[] value);

		#region SetElement(string, IDataStructures, string, string)
		/// <summary>
		/// Sets the value at the specified key. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		IAttributeDataManager<T> SetElement(string key, string value); 
		#endregion

		#region SetElement(string, object, string, string)
		/// <summary>
		/// Sets the value at the specified key. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <param name="contentType">Type of the content.</param>
		/// <param name="contentTypeVersion">The content type version.</param>
		IAttributeDataManager<T> SetElement(string key, object value, string contentType, string contentTypeVersion); 
		#endregion

		#region SetElement(string, string, string, string)
		/// <summary>
		/// Sets the string value at the specified key. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <param name="contentType">Type of the content.</param>
		/// <param name="contentTypeVersion">The content type version.</param>
		IAttributeDataManager<T> SetElement(string key, string value, string contentType, string contentTypeVersion); 
		#endregion

		#region SetElement(string, IDataStructures, string, string)
		/// <summary>
		/// Sets the IDataStructures data (at the specified key). Data of type IDataStructures is a named list of name value pairs that is used to describe a structure of data, like a 'field' <see cref="IAttributeDataManager{IDynamicAttribute}"/>. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		IAttributeDataManager<T> SetElement(string key, IAttributeDataManager<T> value); 
		#endregion

		#region SetElement(string, int)
		/// <summary>
		/// Sets the int data at the specified key. If the element does not exist, it is created.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		IAttributeDataManager<T> SetElement(string key, int value); 
		#endregion

		/// <summary>
		/// Gets <see cref="IAttributeDataManager{IDynamicAttribute}.IDynamicAttribute"/> the specified indexed item.
		/// </summary>
		T this[string key] { get; }

		/// <summary>
		/// Gets the IDataStructures item at the indexed location.
		/// </summary>
		T this[int index] { get; }


		/// <summary>
		/// Sets the value at the next index in the designate location. If the element exists in that location (by index), it is updated, otherwise a new item is created.
		/// </summary>
		/// <param name="value">The new element.</param>
		IAttributeDataManager<T> SetElement(T value);

		/// <summary>
		/// Adds to the collection.
		/// </summary>
		/// <param name="value">The value.</param>
		IAttributeDataManager<T> AddElement(IDynamicAttribute value);

		/// <summary>
		/// Adds to the collection.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="list">The list.</param>
		IAttributeDataManager<T> AddElement(string key, IAttributeDataManager<T> list);

		/// <summary>
		/// Gets as PSD k collection.
		/// </summary>
		KeyValueCollection GetAsPSDKCollection();

		/// <summary>
		/// Determines whether [is element A collection] [the specified key].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		/// 	<c>true</c> if [is element A collection] [the specified key]; otherwise, <c>false</c>.
		/// </returns>
		bool IsElementACollection(string key);

		/// <summary>
		/// Determines whether [is element A collection] [the specified index].
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>
		/// 	<c>true</c> if [is element A collection] [the specified index]; otherwise, <c>false</c>.
		/// </returns>
		bool IsElementACollection(int index);
	}

}
