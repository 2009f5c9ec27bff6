/*
 * Defines the attachment list type and a nested marshaler that reshapes attachment data between
 * two forms. In the flat form each attachment is a collection that carries its own FileName. In
 * the wire form one 'Attachments' collection maps each file name to the remaining fields of that
 * attachment.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// Represents ListOfEmailAttachments .
	/// </summary>
	[ Serializable ]
	[XmlCodecAttribute(typeof(ListXmlCodec))]
	public class EmailAttachmentList : AbstractList<EmailAttachment>
	{

		public EmailAttachmentList() : base()
		{
		}

		internal class CustomMarshaler : ICustomMarshaling
		{

			/// <summary>
			/// Called for each top-level 'Attachments' entry. An entry without FileName is left to
			/// the default copy. Example: {FileName:"a.txt", ContentType:"text/plain"} becomes
			/// outKv["Attachments"]["a.txt"] = {ContentType:"text/plain"}.
			/// </summary>
			public MarshalingResult Marshal(KeyValueCollection outKv,string key,Object val,KeyValueCollection inKv)
			{
				if(key=="Attachments")
				{
					KeyValueCollection kv=(KeyValueCollection)val;
					//check
					if(! kv.Contains("FileName"))
					{
						return MarshalingResult.NotProcessed;
					}
					// Reuses the collection made by an earlier call, so several attachments gather
					// under one 'Attachments' key.
					KeyValueCollection forest=outKv.Get("Attachments") as KeyValueCollection;
					if(forest == null)
					{
						forest=new KeyValueCollection();
						outKv.Add("Attachments",forest);
					}
					KeyValueCollection leaves=new KeyValueCollection();
					forest.Add(kv.GetAsString("FileName"),leaves);
					foreach(System.Collections.DictionaryEntry entry in kv)
					{
						string kvKey=(string)entry.Key;
						if(kvKey!="FileName")
						{
							leaves.Add(kvKey,entry.Value);
						}
					}


					return MarshalingResult.ProcessedCompletelly;
					
				}
				return MarshalingResult.NotProcessed;

			}
		
			/// <summary>
			/// Reverses Marshal: each file-name entry becomes its own 'Attachments' entry with
			/// FileName put back, so {"a.txt":{ContentType:...}} gives {ContentType:...,
			/// FileName:"a.txt"}. Only the first branch is checked for ContentType before every
			/// branch is converted.
			/// </summary>
			public MarshalingResult UnMarshal(KeyValueCollection outKv,string key,Object val,KeyValueCollection inKv)
			{
			
				if(key=="Attachments")
				{
				   
					KeyValueCollection kv=(KeyValueCollection)val;
					string treeKey=kv.AllKeys[0];
					KeyValueCollection branch=kv.GetAsKeyValueCollection(treeKey);
					if(! branch.Contains("ContentType"))
					{
						return MarshalingResult.NotProcessed;
					}
					foreach(System.Collections.DictionaryEntry entry in kv)
					{
						string newTreeKey=(string)entry.Key;
						KeyValueCollection newBranch=new KeyValueCollection(entry.Value as KeyValueCollection);
						newBranch.Add("FileName",newTreeKey);
						outKv.Add("Attachments",newBranch);
					}


					return MarshalingResult.ProcessedCompletelly;
					
				}
				return MarshalingResult.NotProcessed;

			}


		}



	}

}
