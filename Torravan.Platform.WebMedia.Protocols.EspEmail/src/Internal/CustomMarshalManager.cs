using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Internal
{
	/// <summary>
	/// Manages specific marshaling/unmarshling methods that can be registered using the 
	/// AddMarshaler, AddUnMarshaler methosd
	/// </summary>
	/// <remarks>is intended to support complex marshalings convertion  in future releases if needed
	/// </remarks>
	internal class CustomMarshalManager
	{
		private MapOfArrays marshalers=new MapOfArrays();
		private MapOfArrays unMarshalers=new MapOfArrays();

		public void AddMarshaler(object key, ICustomMarshaling marshaler)
		{
			// A key may be a single name, an enum type (one entry per enum member name) or an
			// array of names. A non-enum Type is accepted but nothing is registered for it.
			if(key is string)
			{
				//key stands for name of custom avayaType
				marshalers.Add((string)key,marshaler);
				return;
			}
			if(key is Type)
			{
				Type type=(Type)key;
				if(type.IsEnum)
				{
					Array values=Enum.GetValues(type);
					for(int i=0;i<values.Length;i++)
					{
						marshalers.Add(values.GetValue(i).ToString(),marshaler);
					}
					return;
				}
				//key stands for type
			} else if(key is String[])
			{
				//key sands for list of names of custom avayaTypes
				String [] names=(String[])key;
				for(int i=0;i<names.Length;i++)
				{
					marshalers.Add(names[i],marshaler);
				}
				return;
			}
			else
			{
				// Any other kind of key, including null, is rejected here.
				throw new Exception("type of key is not supported");
			}

		}

		public void AddUnMarshaler(object key, ICustomMarshaling marshaler)
		{
			if(key is string)
			{
				//key stands for name of custom avayaType
				unMarshalers.Add((string)key,marshaler);
				return;
			}
			if(key is Type)
			{
				Type type=(Type)key;
				if(type.IsEnum)
				{
					Array values=Enum.GetValues(type);
					for(int i=0;i<values.Length;i++)
					{
						unMarshalers.Add(values.GetValue(i).ToString(),marshaler);
					}
					return;
				}
				
				//key stands for type

			} else if(key is String[])
			{
				//key sands for list of names of custom avayaTypes
				String [] names=(String[])key;
				for(int i=0;i<names.Length;i++)
				{
					unMarshalers.Add(names[i],marshaler);
				}
				return;
			}
			else
			{
				throw new Exception("type of key is not supported");
			}

		}

		/// <summary>
		/// Builds a new collection from internalFormat and does not change the input. For each key
		/// the registered marshalers are tried in order, and the first one that returns anything
		/// other than NotProcessed wins.
		/// </summary>
		public KeyValueCollection Marshal(KeyValueCollection internalFormat)
		{
			KeyValueCollection result=new KeyValueCollection();
			foreach(DictionaryEntry item in internalFormat)
			{
				string key=(string)item.Key;
				object val=item.Value;
				MarshalingResult mResult=MarshalingResult.NotProcessed;
				ArrayList proc=marshalers.Get(key);
				if(proc!=null)
				{
					foreach(ICustomMarshaling m in proc)
					{
						mResult=m.Marshal(result,key,val,internalFormat);
						if(mResult!=MarshalingResult.NotProcessed)
						{
							break;
						}
					}
				}

				// A key with no marshaler, or one that every marshaler declined, is copied through
				// unchanged, so nothing is dropped.
				if(mResult== MarshalingResult.NotProcessed )
				{
					result.Add(key,val);
				}

			}
			return result;
		}

		/// <summary>
		/// Works like Marshal in the other direction. Unclaimed nested KeyValueCollection values
		/// are unmarshaled recursively, so custom unmarshalers also apply at deeper levels.
		/// </summary>
		public KeyValueCollection UnMarshal(KeyValueCollection externalFormat)
		{
			KeyValueCollection result=new KeyValueCollection();
			foreach(DictionaryEntry item in externalFormat)
			{
				string key=(string)item.Key;
				object val=item.Value;
				MarshalingResult mResult=MarshalingResult.NotProcessed;
				ArrayList proc=unMarshalers.Get(key);
				if(proc!=null)
				{
					foreach(ICustomMarshaling m in proc)
					{
						mResult=m.UnMarshal(result,key,val,externalFormat);
						if(mResult!=MarshalingResult.NotProcessed)
						{
							break;
						}
					}
				}

				if(mResult==MarshalingResult.NotProcessed )
				{
					if(val is KeyValueCollection)
					{
						result.Add(key,UnMarshal((KeyValueCollection)val));
					}
					else
					{
						result.Add(key,val);
					}
					
						
				}
			}
			return result;
			
		}

	}
}
