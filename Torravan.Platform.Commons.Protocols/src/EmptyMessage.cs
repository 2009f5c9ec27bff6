/*
 * A message with no content: Name is always "empty", and every other member returns an empty
 * string, null, zero or false. The indexer setter discards values, and the explicit ToString(bool,
 * bool) ignores both flags.
 */
using System;

namespace Torravan.Platform.Commons.Protocols
{
    [Serializable]
    internal class EmptyMessage : IMessage, IProtocolDescriptionSupport
	{
		public String Protocol
		{
			get { return string.Empty; }
		}
	    
        public static readonly string MessageName = "empty";
		public string Name
		{
			get { return MessageName; }
        }
		public int Id
		{
			get { return 0; }
        }
		public object this[string name]
		{
			get { return null; }
			// Writes are dropped, so a value set here is never read back and Contains stays false.
			set {}
		}
		public override string ToString()
		{
			return string.Empty; 
		}
	    string IMessage.ToString(bool hide, bool truncate)
	    {
	        return string.Empty;
	    }
	    public Endpoint Endpoint
		{
			get { return null; }
        }
		public ProtocolDescription ProtocolDescription
		{
			get { return null; }
        }
		public int ProtocolId
        {
            get { return 0; }
        }
		public bool Contains(String name)
		{
			return false;
        }
	}

}
