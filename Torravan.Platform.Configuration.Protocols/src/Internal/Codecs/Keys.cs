namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
	/// <summary>
	/// Wire ids of the attributes the object codecs collect: the object data and its object type.
	/// </summary>
	internal enum Keys
	{
		ConfObject = BaseDocumentCodec.ConfObjAttrId,
		Object = BaseDocumentCodec.ObjTypeAttrId
	}
}
