/*
 * Holds the name, index, type mask, comparer and protocol version shared by metadata descriptions.
 * The constructor calls the abstract setTypeMask and setComparer, so a subclass's overrides fill
 * TypeMask and Comparer before any subclass constructor body runs. That lets those bodies already
 * call IsCfgType.
 */
using System;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
    /// <summary>
    /// Base class for all descriptions
    /// </summary>
    public abstract class CfgDescription
    {
        private string name;
        private int index;
        private string localizedName;
        private int protocolVersion;
        protected CfgComparer baseComparer;
        private CfgTypeMask typeMask;

        internal protected abstract void setTypeMask();
        internal protected abstract void setComparer();

        internal CfgDescription(string name, int index, int protocolVersion)
        {
            this.name = name;
            this.index = index;
            // Versions below 360 are raised to 360, so the 0 used when minVersion is absent
            // becomes 360.
            this.protocolVersion = (protocolVersion < 360) ? 360 : protocolVersion;

            setTypeMask();
            setComparer();
        }

        /// <summary>
        /// Return description name
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            internal set { name = value; }
        }

        /// <summary>
        /// Get index of description
        /// </summary>
        public int Index
        {
            get { return index; }
            internal set { index = value; }
        }

        /// <summary>
        /// Get localized name
        /// </summary>
        public string LocalizedName 
        {
            get
            {
                return localizedName;
            }
            internal set
            {
                localizedName = value;
            }
        }

        /// <summary>
        /// Get metadata type mask
        /// </summary>
        public CfgTypeMask TypeMask 
        {
            get
            {
                return typeMask;
            }
            internal set
            {
                typeMask = value;
            }
        }

        public int ProtocolVersion 
        {
            get
            {
                return protocolVersion;
            }
            internal set
            {
                protocolVersion = value;
            }
        }

        public XName XName
        {
            get
            {
                // Qualifies Name with the CfgMetadata.Ns namespace; since Name is virtual,
                // subclasses can change the element name.
                return XName.Get(Name, CfgMetadata.Ns);
            }
        }

        static public CfgNameComparer NameComparer
        { 
            get
            {
                return CfgMetadata.GetComparer<CfgNameComparer>();
            }
        }

        public CfgComparer Comparer 
        {
            get 
            {
                return baseComparer;
            }
            protected set 
            {
                baseComparer = value;
            }
        }

        /// <summary>
        /// Check if <code>Description</code> is a cfgType
        /// </summary>
        /// <param name="typeMask">Configuration type</param>
        /// <returns>true if description is instance of cfgType</returns>
        public bool IsCfgType(CfgTypeMask typeMask) 
        {
            // True when any bit of the argument is set in TypeMask, so a combined mask tests
            // membership in any of its types. Example: an integer attribute passes IsCfgType(Enum
            // | Integer | Link).
            return ((int)TypeMask & (int)typeMask) > 0;
        }
    }
}
