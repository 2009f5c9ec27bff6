using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
     /// <summary>
     /// Server information.
     /// </summary>
    [Serializable]
    public class HostInfo : AbstractPrintable
    {
        #region Private Properties
        /// <summary>
        /// Port values are held as strings, not numbers, so callers must parse them before use.
        /// </summary>
        private string hostName;
        private string iPAddress;
        private string lCAPort;
        #endregion

        #region Public Properties
        /// <summary>
        /// The name of the UCS host. This name is resolved by local network services, for example, through DNS.
        /// </summary>
        [XmlSerializable]
        public String HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        /// <summary>
        /// The IP address of the UCS host.
        /// </summary>
        [XmlSerializable]
        public String IPAddress
        {
            get { return this.iPAddress; }
            set { this.iPAddress = value; }
        }

        /// <summary>
        /// Number of the LCA port used for configuring and controlling the UCSserver. The LCA port value can be adjusted on the UCS host.
        ///  This is the port used by LCA for managing and controlling the Universal Contact Server.
        /// </summary>
        [XmlSerializable]
        public String LCAPort
        {
            get { return this.lCAPort; }
            set { this.lCAPort = value; }
        }
        #endregion 
    
        #region Printable

        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            return ToString(0);
        }
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <param name="ident">identation of the string</param>
        /// <returns>string representation of the object
        /// </returns>
        public override string ToString(int ident)
        {
           	StringBuilder body = new StringBuilder();
            // The leading newline and the null-skipping that follow match the ContactInfo format,
            // so nested printing lines up.
            body.Append("\n");
            StringBuilder inc_ident = ToStringHelper.CreateIndentBuffer(ident);
            if (this.hostName != null) 
                body.AppendFormat("{0}HostName={1}\n", inc_ident, hostName.ToString());
            if (this.iPAddress != null) 
                body.AppendFormat("{0}IPAddress={1}\n", inc_ident, iPAddress.ToString());
            if (this.lCAPort != null) 
                body.AppendFormat("{0}LCAPort={1}\n", inc_ident, lCAPort.ToString());
            return body.ToString();
        }
        #endregion

    }

     /// <summary>
     /// OSS port information.
     /// </summary>
    [Serializable]
    public class PortInfo : AbstractPrintable
    {
        #region Private Properties
        /// <summary>
        /// Id and Port are strings, so the port text is passed on as received and never validated
        /// here.
        /// </summary>
        private string id;
        private string port;
        private string protocol;
        private NullableBool isSecured; 
        #endregion

        #region Public Properties
        /// <summary>
        /// A string containing a unique identifier for the port.
        /// </summary>
        [XmlSerializable]
        public String Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Port number.
        /// </summary>
        [XmlSerializable]
        public String Port
        {
            get { return this.port; }
            set { this.port = value; }
        }

        /// <summary>
        /// Port protocol. The protocols that can be used are: http, https, TLS.
        /// </summary>
        [XmlSerializable]
        public String Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        /// <summary>
        /// Whether the port is secured; null means unknown and is left out when printing.
        /// </summary>
        [XmlSerializable]
        public NullableBool IsSecured
        {
            get { return this.isSecured; }
            set { this.isSecured = value; }
        }
        #endregion 
    
        #region Printable
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            return ToString(0);
        }
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <param name="ident">identation of the string</param> 
        /// <returns>string representation of the object
        /// </returns>
        public override string ToString(int ident)
        {
            StringBuilder body = new StringBuilder();
            body.Append("\n");
            StringBuilder inc_ident = ToStringHelper.CreateIndentBuffer(ident);
            if (this.id != null) 
                body.AppendFormat("{0}Id={1}\n", inc_ident, id.ToString());
            if (this.port != null) 
                body.AppendFormat("{0}Port={1}\n", inc_ident, port.ToString());
            if (this.protocol != null) 
                body.AppendFormat("{0}Protocol={1}\n", inc_ident, protocol.ToString());
            // IsSecured is printed only when set, like the other fields, so a null value does not
            // appear as "False".
            if (this.isSecured != null)
                body.AppendFormat("{0}IsSecured={1}\n", inc_ident, isSecured.ToString());
            return body.ToString();
        }            
        #endregion

    }


    /// <summary>
    /// Describes the properties of one database to which Contact Server is connected;. 
    /// </summary>
    [Serializable]
    public class DatabaseInfo : AbstractPrintable
    {
        #region Private Properties
        /// <summary>
        /// One entry per connected database; DBMSRole separates the master from the replicas.
        /// </summary>
        private string dAPName;
        private string dBMSName;
        private string dBMSType;
        private NullableDataSourceType dBMSRole; 
        #endregion

        #region Public Properties
        /// <summary>
        /// DAP name.(DAP = Database Access Point) 
        /// </summary>
        [XmlSerializable]
        public String DAPName
        {
            get { return this.dAPName; }
            set { this.dAPName = value; }
        }

        /// <summary>
        /// The name of the DBMS to which the UCS server can connect.
        /// </summary>
        [XmlSerializable]
        public String DBMSName
        {
            get { return this.dBMSName; }
            set { this.dBMSName = value; }
        }

        /// <summary>
        /// The type of database to which Contact Server can be connected. 
        /// The databases that can be connected with Contact Server are: Oracle, MS_Sql, PostgreSQL.
        /// </summary>
        [XmlSerializable]
        public String DBMSType
        {
            get { return this.dBMSType; }
            set { this.dBMSType = value; }
        }

        /// <summary>
        /// The role of the UCS server in implementaiton of the Universal Contact Server.
        /// Options 
        /// - master Database is the primary database where all new contacts are stored.
        /// - slave Database is a copy of a master database in a single-master, multi-slave replication model.
        /// </summary>
        [XmlSerializable]
        public NullableDataSourceType DBMSRole
        {
            // The role is a nullable enum wrapper, so an unknown role stays null rather than
            // falling back to a default value.
            get { return this.dBMSRole; }
            set { this.dBMSRole = value; }
        }
        #endregion 
    
        #region Printable
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            return ToString(0);
        }
        
        /// <summary>
        /// Generate a string representation of the object.
        /// Note that fields may be excluded from this representation .
        /// Anything that's set can be included in this representation.
        /// </summary>
        /// <param name="ident">identation of the string</param> 
        /// <returns>string representation of the object
        /// </returns>
        public override string ToString(int ident)
        {
            StringBuilder body = new StringBuilder();
            body.Append("\n");
            StringBuilder inc_ident = ToStringHelper.CreateIndentBuffer(ident);
            if (this.dAPName != null) 
                body.AppendFormat("{0}DAPName={1}\n", inc_ident, dAPName.ToString());
            if (this.dBMSName != null) 
                body.AppendFormat("{0}DBMSName={1}\n", inc_ident, dBMSName.ToString());
            if (this.dBMSType != null) 
                body.AppendFormat("{0}DBMSType={1}\n", inc_ident, dBMSType.ToString());
            // The role is printed through its own ToString, so its text depends on that type.
            if (this.dBMSRole != null)
                body.AppendFormat("{0}DBMSRole={1}\n", inc_ident, dBMSRole.ToString());
            return body.ToString();
        }            
        #endregion
    }
}
