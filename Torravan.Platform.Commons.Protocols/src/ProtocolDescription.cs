using System;
using System.Text;
using System.Collections.Concurrent;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Protocols
{
	/// <summary>
	/// The ProtocolDescription class represents the description of a protocol in a uniform way. <br/>
	/// Usually two data entities are used to describe a particular proprietary protocol: the name of the protocol's SDK and the name of the protocol.
    /// </summary>
	[Serializable]
	public sealed class ProtocolDescription : IEquatable<ProtocolDescription>
	{
		private string sdkName;

		private string protocolName;

		private string schemaURI;

        /// <summary>
        /// Set only after hash is written, so a reader that sees true also reads the stored value.
        /// </summary>
        private volatile bool hashComputed;

        private int hash;

		/// <summary>
        /// Initializes a new instance of the <see cref="ProtocolDescription"></see> class
		/// with the specified SDK and protocol names.
        /// </summary>
        /// <param name="sdkName">The SDK name of this protocol description.</param>
        /// <param name="protocolName">The the protocol name of this protocol description.</param>
		public ProtocolDescription(string sdkName, string protocolName)
		{
			this.sdkName = sdkName;
			this.protocolName = protocolName;
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			hashComputed = false;
		}

		/// <summary>
        /// Returns the SDK name that this protocol description object represents.
        /// </summary>
        /// <returns> The SDK name.</returns>
		public string SdkName => sdkName;

		/// <summary>
        /// Returns the name of the protocol that this protocol description object represents.
        /// </summary>
        /// <returns> The name of the protocol.</returns>
		public string ProtocolName => protocolName;

		/// <summary>
		/// Keeps the internal namespace.
		/// </summary>
		/// <returns> The protocol description internal namespace.</returns>
		public string NS
		{
			get
			{
				// With both names null, no namespace is built; NS returns null and retries on
				// every read.
				if (schemaURI == null)
				{
					CreateSchemaURI();
				}
				return schemaURI;
			}
		}

		/// <summary>
		/// Used to create internal namespace.
		/// </summary>
		private void CreateSchemaURI()
		{
			if (sdkName == null && protocolName == null)
            {
				return;
            }

		  	StringBuilder sb = new StringBuilder("http://schemas.vendor.example/Protocols/");
		  	sb.Append(sdkName)
		    	.Append('/')
		    	.Append(protocolName)
		    	.Append("/2005/");

  		  	schemaURI = sb.ToString();
		}

		/// <summary>
        /// Returns a string representation of this protocol description object.
        /// </summary>
		/// <returns> A string representation of this protocol description object.</returns>
		public override String ToString()
		{
		  	// A null name prints as empty, so ("A", null) gives "A.".
		  	return (sdkName == null ? "" : sdkName) + '.' + (protocolName == null ? "" : protocolName);
		}

		/// <summary>
        /// Computes a hash code (a 32-bit integer) for this protocol description object.
        /// </summary>
        /// <returns>A hash code value for this protocol description object.</returns>
		public override int GetHashCode()
		{
		    if (hashComputed)
		    {
		        return hash;
		    }
		    // With both names null the hash is 17.
		    var result = 17;
		    if (sdkName != null)
		    {
		        // The two names use different multipliers, so swapping the SDK and protocol names
		        // generally changes the hash.
		        result += sdkName.GetHashCode() * 19;
		    }
		    if (protocolName != null)
		    {
		        result += protocolName.GetHashCode() * 29;
		    }
		    hash = result;
		    hashComputed = true;
		    return result;
		}

		/// <summary>
        /// Implements an equal method.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>True if the objects are equal, false otherwise.</returns>
		public override bool Equals(Object obj)
		{
		  	if (!(obj is ProtocolDescription))
		  	{
            	return false;
		  	}
  		  	return Equals((ProtocolDescription) obj);
		}

		/// <summary>
        /// Compares the current <see cref="ProtocolDescription"></see> object with another <see cref="ProtocolDescription"></see> object.
        /// The comparison is based on the SDK and protocol names of both objects.
        /// </summary>
        /// <param name="other">The <see cref="ProtocolDescription"/> object to compare with.</param>
		/// <returns> True if the objects are equal, false otherwise.</returns>
        public bool Equals(ProtocolDescription other)
        {
            if(ReferenceEquals(other, null))
            {
                return false;
            }
            return string.Equals(sdkName, other.sdkName) && string.Equals(protocolName, other.protocolName);
        }

		/// <summary>
		/// Compares two protocol description objects. The result is true if and only if the argument is not null and 
		/// protocol description objects are equal to each other.
		/// </summary>
		/// <param name="a">The left side of the comparison.</param>
		/// <param name="b">The right side of the comparison.</param>
		/// <returns> True if the objects are equal, false otherwise.</returns>
		public static bool operator ==(ProtocolDescription a, ProtocolDescription b)
		{
		  	// Two nulls are equal; a null on only one side is unequal.
		  	if (ReferenceEquals(a, b))
            {
				return true;
            }
            if (ReferenceEquals(a, null))
            {
                return false;
            }
            return a.Equals(b);
		}

		/// <summary>
		/// Compares two protocol description objects. The result is true if and only if the argument is not null and 
		/// protocol description objects are not equal to each other.
		/// </summary>
		/// <param name="a">The left side of the comparison.</param>
		/// <param name="b">The right side of the comparison.</param>
		/// <returns> True if the objects are not equal, false otherwise.</returns>
		public static bool operator !=(ProtocolDescription a, ProtocolDescription b)
		{
		    return !(a == b);
		}
	}

	/// <summary>
    /// The ProtocolDescriptionAttribute class provides a uniform way to describe proprietary protocols by name.
	/// There exist two data entities for describing a particular proprietary protocol: the name of the protocol's SDK and the name of the protocol.
    /// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ProtocolDescriptionAttribute : Attribute
    {
        /// <summary>
        /// One per class, inherited by subclasses; it builds its description once, in the
        /// constructor.
        /// </summary>
        private readonly ProtocolDescription protDesc;

        /// <summary>
        /// The ProtocolDescriptionAttribute constructor initializes the class instance with the specified SDK and protocol names.
        /// </summary>
        /// <param name="sdkName">The SDK name of this protocol description.</param>
        /// <param name="protocolName">The the protocol name of this protocol description.</param>
        public ProtocolDescriptionAttribute(string sdkName, string protocolName)
		{
		    protDesc = new ProtocolDescription(sdkName, protocolName);
		}
		/// <summary>
        /// Returns a protocol description object that was created using this protocol description attribute.
        /// </summary>
        /// <returns>The protocol description object that was created using this protocol description attribute.</returns>
        public ProtocolDescription ProtocolDescription=> protDesc;

        /// <summary>
        /// Returns the SDK name attribute from this protocol description object.
        /// </summary>
        /// <returns>The SDK name of the protocol description object.</returns>
        public string SdkName => protDesc.SdkName;

        /// <summary>
        /// Returns the protocol name attribute from this protocol description object.
        /// </summary>
        /// <returns>The name of the protocol description object.</returns>
        public string ProtocolName => protDesc.ProtocolName;
    }
}
