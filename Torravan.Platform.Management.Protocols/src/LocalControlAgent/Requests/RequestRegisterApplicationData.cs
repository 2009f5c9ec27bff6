/*
 * Keeps the attribute values of one register-application request to the local control agent in an
 * ordered dictionary keyed by attribute name, plus a static table that maps each attribute to a
 * numeric id, a wire name and a type. The typed properties and the string indexer all read and
 * write that one dictionary. A name with no entry reads back as the default that NullValues gives
 * for its type. A lazily created CodecLazyParser can still supply attributes: reading AppParams
 * and reading through the indexer ask it to parse first, Contains consults it, and serialization
 * makes it parse everything. The reference, endpoint, protocol id and description hooks let the
 * protocol layer stamp the message through interfaces without knowing its concrete type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Requests
{
        /// <summary>
	/// Describes the attributes of the RequestRegisterApplicationData message
	/// </summary>
	[Serializable]
	internal sealed class RequestRegisterApplicationData : RequestRegisterApplication, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription, IReferenceable
	{
		
       		/// <summary>
       		/// Shared by every instance and filled once by the static constructor. Each attribute
       		/// is stored twice, under its numeric string id and under its property name, so a
       		/// lookup works with either key.
       		/// </summary>
       		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// Not serialized, so a deserialized instance has no parser until LazyParser is read. The
		/// field is volatile so that the unlocked null check in LazyParser sees a parser published
		/// by another thread.
		/// </summary>
		[NonSerialized]
		private volatile CodecLazyParser lazyParser = null;
		[NonSerialized]
		private ArrayList packagers = null;
		/// <summary>
		/// Holds only attributes that have been assigned or parsed. A missing key is what makes the
		/// typed getters fall back to defaults and makes RetrieveReference return null.
		/// </summary>
		private readonly IDictionary properties = new OrderedHashtable(7);
		
		/// <summary>
		/// Deserializing constructor
		/// </summary>
		protected RequestRegisterApplicationData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	
	
		/// <summary>
		/// Creates the parser on first use with double-checked locking: an unlocked fast path
		/// first, then a locked re-check so that two racing threads do not both create a parser.
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				lock (this)
                                {
                                    // Checked again under the lock because another thread may have
                                    // created the parser between the first check and taking the
                                    // lock.
                                    if (lazyParser != null)
						return lazyParser;
	      				// The parser is built with this message instance, so each message has its
	      				// own parser.
	      				lazyParser = new CodecLazyParser(this);
			        }
				
				return lazyParser;
                        }
        	

		}
		
		/// <summary>
		/// Runs before the formatter writes the fields. Because lazyParser is not serialized,
		/// ParseAll is called first, so that attributes still pending in the parser are parsed
		/// while it exists.
		/// </summary>
		[System.Runtime.Serialization.OnSerializing()]
		private void OnSerializing( System.Runtime.Serialization.StreamingContext context )
		{
			// Read into a local so that the null check and the ParseAll call use the same
			// reference, even if the field changes on another thread.
			CodecLazyParser parser = lazyParser;
			if (parser != null)
			   parser.ParseAll();
		}
		
		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			// Returns false when no parser exists, and reads the field directly so that asking
			// does not create one, unlike the LazyParser property.
			get { return lazyParser != null && lazyParser.HasActions; }
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			// Delegates to the protocol's enum description table; no state of this instance is
			// used.
			return LocalControlAgentEnumDescription.GetDescription(enumType, val);
		}
		
		/// <summary>
	        /// Creates new instance of RequestRegisterApplicationData
		/// </summary>
		public RequestRegisterApplicationData() : base()
		{
		}

		/// <summary>
		/// static initializes info about attributes
		/// </summary>
		static RequestRegisterApplicationData()
		{
					// Each attribute gets two AttributeInfo objects that match except for the
					// ninth argument, which is true for the entry stored under the numeric key and
					// false for the one stored under the name. For example, ReferenceId has wire
					// name "attr_ref_id" and id "0", and ControlObjectId has "attr_dbid" and id
					// "4".
					AttributeInfo ai0 = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = ai0;
			AttributeInfo ai1 = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = ai1;
			AttributeInfo ai2 = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", true, false, false);
			attrsInfo["4"] = ai2;
			AttributeInfo ai3 = new AttributeInfo(typeof(int), "attr_dbid", "4", false, false, true, false, "ControlObjectId", false, false, false);
			attrsInfo["ControlObjectId"] = ai3;
			AttributeInfo ai4 = new AttributeInfo(typeof(string), "attr_app_name", "12", false, false, true, false, "ApplicationName", true, false, false);
			attrsInfo["12"] = ai4;
			AttributeInfo ai5 = new AttributeInfo(typeof(string), "attr_app_name", "12", false, false, true, false, "ApplicationName", false, false, false);
			attrsInfo["ApplicationName"] = ai5;
			// The Password pair sets its fourth and seventh arguments to true, where every other
			// attribute in this table passes false.
			AttributeInfo ai6 = new AttributeInfo(typeof(string), "attr_password", "3", true, false, true, true, "Password", true, false, false);
			attrsInfo["3"] = ai6;
			AttributeInfo ai7 = new AttributeInfo(typeof(string), "attr_password", "3", true, false, true, true, "Password", false, false, false);
			attrsInfo["Password"] = ai7;
			AttributeInfo ai8 = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", true, false, false);
			attrsInfo["6"] = ai8;
			AttributeInfo ai9 = new AttributeInfo(typeof(int), "attr_proc_id", "6", false, false, true, false, "ProcessId", false, false, false);
			attrsInfo["ProcessId"] = ai9;
			// ExecutionMode is described by its enum type, so values stored for it are
			// ApplicationExecutionMode values and not plain ints.
			AttributeInfo ai10 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", true, false, false);
			attrsInfo["8"] = ai10;
			AttributeInfo ai11 = new AttributeInfo(typeof(Torravan.Platform.Management.Protocols.ApplicationExecutionMode), "attr_run_mode", "8", false, false, true, false, "ExecutionMode", false, false, false);
			attrsInfo["ExecutionMode"] = ai11;
			AttributeInfo ai12 = new AttributeInfo(typeof(int), "attr_status", "1", false, false, true, false, "ControlStatus", true, false, false);
			attrsInfo["1"] = ai12;
			AttributeInfo ai13 = new AttributeInfo(typeof(int), "attr_status", "1", false, false, true, false, "ControlStatus", false, false, false);
			attrsInfo["ControlStatus"] = ai13;
			AttributeInfo ai14 = new AttributeInfo(typeof(int), "attr_app_id", "5", false, false, true, false, "ApplicationType", true, false, false);
			attrsInfo["5"] = ai14;
			AttributeInfo ai15 = new AttributeInfo(typeof(int), "attr_app_id", "5", false, false, true, false, "ApplicationType", false, false, false);
			attrsInfo["ApplicationType"] = ai15;
			AttributeInfo ai16 = new AttributeInfo(typeof(bool), "attr_auto_restart", "7", false, false, true, false, "AutoRestart", true, false, false);
			attrsInfo["7"] = ai16;
			AttributeInfo ai17 = new AttributeInfo(typeof(bool), "attr_auto_restart", "7", false, false, true, false, "AutoRestart", false, false, false);
			attrsInfo["AutoRestart"] = ai17;
			AttributeInfo ai18 = new AttributeInfo(typeof(int), "attr_checktime_interval", "9", false, false, true, false, "CheckTimeInterval", true, false, false);
			attrsInfo["9"] = ai18;
			AttributeInfo ai19 = new AttributeInfo(typeof(int), "attr_checktime_interval", "9", false, false, true, false, "CheckTimeInterval", false, false, false);
			attrsInfo["CheckTimeInterval"] = ai19;
			AttributeInfo ai20 = new AttributeInfo(typeof(int), "attr_startup_timeout", "10", false, false, true, false, "StartupTimeout", true, false, false);
			attrsInfo["10"] = ai20;
			AttributeInfo ai21 = new AttributeInfo(typeof(int), "attr_startup_timeout", "10", false, false, true, false, "StartupTimeout", false, false, false);
			attrsInfo["StartupTimeout"] = ai21;
			AttributeInfo ai22 = new AttributeInfo(typeof(int), "attr_shutdown_timeout", "11", false, false, true, false, "ShutdownTimeout", true, false, false);
			attrsInfo["11"] = ai22;
			AttributeInfo ai23 = new AttributeInfo(typeof(int), "attr_shutdown_timeout", "11", false, false, true, false, "ShutdownTimeout", false, false, false);
			attrsInfo["ShutdownTimeout"] = ai23;
			AttributeInfo ai24 = new AttributeInfo(typeof(string), "attr_cmd_line", "13", false, false, true, false, "CmdLine", true, false, false);
			attrsInfo["13"] = ai24;
			AttributeInfo ai25 = new AttributeInfo(typeof(string), "attr_cmd_line", "13", false, false, true, false, "CmdLine", false, false, false);
			attrsInfo["CmdLine"] = ai25;
			AttributeInfo ai26 = new AttributeInfo(typeof(string), "attr_cmd_params", "14", false, false, true, false, "CmdParams", true, false, false);
			attrsInfo["14"] = ai26;
			AttributeInfo ai27 = new AttributeInfo(typeof(string), "attr_cmd_params", "14", false, false, true, false, "CmdParams", false, false, false);
			attrsInfo["CmdParams"] = ai27;
			AttributeInfo ai28 = new AttributeInfo(typeof(string), "attr_version", "15", false, false, true, false, "Version", true, false, false);
			attrsInfo["15"] = ai28;
			AttributeInfo ai29 = new AttributeInfo(typeof(string), "attr_version", "15", false, false, true, false, "Version", false, false, false);
			attrsInfo["Version"] = ai29;
			AttributeInfo ai30 = new AttributeInfo(typeof(string), "attr_workdir", "16", false, false, true, false, "Workdir", true, false, false);
			attrsInfo["16"] = ai30;
			AttributeInfo ai31 = new AttributeInfo(typeof(string), "attr_workdir", "16", false, false, true, false, "Workdir", false, false, false);
			attrsInfo["Workdir"] = ai31;
			
		        // AppParams is the only attribute described by a CodecAttributeInfo bound to
		        // KeyValueCodec, with KeyValueCollection as its type. It is also the only typed
		        // property whose getter triggers lazy parsing.
		        CodecAttributeInfo<KeyValueCodec> ai32 = new CodecAttributeInfo<KeyValueCodec>(
                                typeof(KeyValueCollection), "attr_app_params", "23", false, false, true, false, 
                                "AppParams", true, false, false);
                        // Id "23" breaks the run of ids 0 to 16 used above; the same pair-of-keys
                        // pattern applies.
                        attrsInfo["23"] = ai32;
			CodecAttributeInfo<KeyValueCodec> ai33 = new CodecAttributeInfo<KeyValueCodec>(
                                typeof(KeyValueCollection), "attr_app_params", "23", false, false, true, false, 
                                "AppParams", false, false, false);
                        attrsInfo["AppParams"] = ai33;
                }
		
		/// <summary>
		/// Creates new instance of RequestRegisterApplicationData
		/// </summary>
		/// <param name="controlObjectId">ControlObjectId</param>
		/// <param name="applicationName">ApplicationName</param>
		/// <param name="password">Password</param>
		/// <param name="processId">ProcessId</param>
		/// <param name="executionMode">ExecutionMode</param>
		public RequestRegisterApplicationData(int controlObjectId, string applicationName, string password, int processId, ApplicationExecutionMode executionMode) : this()
		{
					// Stores only the five attributes passed in. Every other attribute stays
					// absent, so Contains reports false for it (unless the parser supplies it) and
					// its getter returns the type default.
					properties["ControlObjectId"] = controlObjectId;
			properties["ApplicationName"] = applicationName;
			properties["Password"] = password;
			properties["ProcessId"] = processId;
			properties["ExecutionMode"] = executionMode;
			}

		/// <summary>
		/// Creates new instance of RequestRegisterApplicationData
		/// </summary>
		/// <param name="controlObjectId">ControlObjectId</param>
		/// <param name="applicationName">ApplicationName</param>
		/// <param name="password">Password</param>
		/// <param name="processId">ProcessId</param>
		/// <param name="executionMode">ExecutionMode</param>
		/// <param name="controlStatus">ControlStatus</param>
		/// <param name="applicationType">ApplicationType</param>
		public RequestRegisterApplicationData(int controlObjectId, string applicationName, string password, int processId, ApplicationExecutionMode executionMode, int controlStatus, int applicationType) : this()
		{
					// Same as the five-argument constructor, plus ControlStatus and
					// ApplicationType. The remaining optional attributes stay absent.
					properties["ControlObjectId"] = controlObjectId;
			properties["ApplicationName"] = applicationName;
			properties["Password"] = password;
			properties["ProcessId"] = processId;
			properties["ExecutionMode"] = executionMode;
			properties["ControlStatus"] = controlStatus;
			properties["ApplicationType"] = applicationType;
			}
		
		
        /// <summary>
		/// [Optional] Reference Id of a message instance.
		/// </summary>
	    public override int ReferenceId
        {
            get 
			{
				// An unset ReferenceId and one set to the NullValues default read the same through
				// this getter; RetrieveReference tells them apart by checking for the key.
				if (properties.Contains("ReferenceId"))
					return (int)properties["ReferenceId"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["ReferenceId"] = value;
                }
        }
	
        /// <summary>
		/// [Required] The database ID of the application being registered for control by LCA.
		/// </summary>
	    public override int ControlObjectId
        {
            get 
			{
				// Presence is checked before the cast, so a missing required value does not fail
				// here; it silently reads as the int default.
				if (properties.Contains("ControlObjectId"))
					return (int)properties["ControlObjectId"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["ControlObjectId"] = value;
                }
        }
	
        /// <summary>
		/// [Required] The name of the application being registered to LCA, chosen by that application when it started and registered with LCA. In environments using configuration Server, ApplicationName is the application's configuration name.
		/// </summary>
	    public override string ApplicationName
        {
            get 
			{
				if (properties.Contains("ApplicationName"))
					return (string)properties["ApplicationName"];
				return (string)NullValues.GetDefault(typeof(string)); 
			}
            set {
                    properties["ApplicationName"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Password of the application being registered to LCA, chosen by that application when it started and registered with Solution Control Server. In environments using configuration Server, Password is the password that the application being registered uses to register with that Server. When ProcessType is ASM and Master Configuration Server (MCS) is used, if you do not want the password encrypted, then prefix password with '-' (0x2d). When ProcessType is ASM and in environments without MCS the password must always be encrypted using the encryption tool available from MCS.
		/// </summary>
	    public override string Password
        {
            get 
			{
				if (properties.Contains("Password"))
					return (string)properties["Password"];
				return (string)NullValues.GetDefault(typeof(string)); 
			}
            set {
                    properties["Password"] = value;
                }
        }
	
        /// <summary>
		/// [Required] The process ID of the application being registered for control by LCA.
		/// </summary>
	    public override int ProcessId
        {
            get 
			{
				if (properties.Contains("ProcessId"))
					return (int)properties["ProcessId"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["ProcessId"] = value;
                }
        }
	
        /// <summary>
		/// [Required] The run mode of the application being registered for control by LCA. A value of 0 indicates that the application's startup mode is independent. A value of 1 indicates its startup is dependent, by design.
		/// </summary>
	    public override ApplicationExecutionMode ExecutionMode
        {
            get 
			{
				if (properties.Contains("ExecutionMode"))
					return (ApplicationExecutionMode)properties["ExecutionMode"];
				// The default is also passed through the enum cast, so an unset ExecutionMode
				// reads as whatever enum value that default converts to.
				return (ApplicationExecutionMode)NullValues.GetDefault(typeof(ApplicationExecutionMode)); 
			}
            set {
                    properties["ExecutionMode"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] The control status of the application being registered. Current value of CStatus passed as an argument in registerApplication. Must be 1 if status is CFGControlled, otherwise 2.
		/// </summary>
	    public override int ControlStatus
        {
            get 
			{
				if (properties.Contains("ControlStatus"))
					return (int)properties["ControlStatus"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["ControlStatus"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] The type of application registering. This field corresponds to the application type set in the Configuration Database.
		/// </summary>
	    public override int ApplicationType
        {
            get 
			{
				if (properties.Contains("ApplicationType"))
					return (int)properties["ApplicationType"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["ApplicationType"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Whether to automatically restart the application when it terminates.
		/// </summary>
	    public override bool AutoRestart
        {
            get 
			{
				if (properties.Contains("AutoRestart"))
					return (bool)properties["AutoRestart"];
				return (bool)NullValues.GetDefault(typeof(bool)); 
			}
            set {
                    properties["AutoRestart"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Period between health checks, in seconds.
		/// </summary>
	    public override int CheckTimeInterval
        {
            get 
			{
				if (properties.Contains("CheckTimeInterval"))
					return (int)properties["CheckTimeInterval"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["CheckTimeInterval"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Number of seconds allotted to start an application.
		/// </summary>
	    public override int StartupTimeout
        {
            get 
			{
				if (properties.Contains("StartupTimeout"))
					return (int)properties["StartupTimeout"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["StartupTimeout"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Number of seconds allotted to shut down an application.
		/// </summary>
	    public override int ShutdownTimeout
        {
            get 
			{
				if (properties.Contains("ShutdownTimeout"))
					return (int)properties["ShutdownTimeout"];
				return (int)NullValues.GetDefault(typeof(int)); 
			}
            set {
                    properties["ShutdownTimeout"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Application command line.
		/// </summary>
	    public override string CmdLine
        {
            get 
			{
				if (properties.Contains("CmdLine"))
					return (string)properties["CmdLine"];
				return (string)NullValues.GetDefault(typeof(string)); 
			}
            set {
                    properties["CmdLine"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Command line parameters passed to application process in particular OS.
		/// </summary>
	    public override string CmdParams
        {
            get 
			{
				if (properties.Contains("CmdParams"))
					return (string)properties["CmdParams"];
				return (string)NullValues.GetDefault(typeof(string)); 
			}
            set {
                    properties["CmdParams"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Version of the executable application.
		/// </summary>
	    public override string Version
        {
            get 
			{
				if (properties.Contains("Version"))
					return (string)properties["Version"];
				return (string)NullValues.GetDefault(typeof(string)); 
			}
            set {
                    properties["Version"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] Working directory of the application.
		/// </summary>
	    public override string Workdir
        {
            get 
			{
				if (properties.Contains("Workdir"))
					return (string)properties["Workdir"];
				return (string)NullValues.GetDefault(typeof(string)); 
			}
            set {
                    properties["Workdir"] = value;
                }
        }
	
        /// <summary>
		/// [Optional] The list of application options loaded from Configuration Server and represented as key-value pairs.
		/// </summary>
	    public override KeyValueCollection AppParams
        {
            get { 
            	
     		    // Parsing is requested before the presence check, so the check below sees anything
     		    // the parser produces for AppParams. The other typed getters skip this step and
     		    // see only what is already in properties.
     		    if (lazyParser != null)
        	        lazyParser.Parse("AppParams");
        	    if (properties.Contains("AppParams"))
		        return (KeyValueCollection)properties["AppParams"];
			// When neither an assigned nor a parsed value exists, callers get the NullValues
			// default for KeyValueCollection rather than an exception.
			return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
		}
            set {
                // Assigning here writes the dictionary directly and does not consult the parser.
                properties["AppParams"] = value;
                }
        }

	/// <summary>
        /// Gets Properties
        /// </summary>
        public IDictionary Properties
        {
            // Exposes the live dictionary, not a copy. Writes made through it skip the type casts
            // that the indexer setter applies.
            get { return properties;}
	}
	
	/// <summary>
        /// Gets attribute info
        /// </summary>
        public IDictionary AttrsInfo {
            // Returns the shared static table, so every instance hands out the same object.
            get { return attrsInfo; }
	}
	
	#region Implementation of IEndpointSupport
	Endpoint IEndpointSupport.Endpoint
	{
            // Reads through the inherited Endpoint property but writes the inherited end_point
            // field directly.
            get { return Endpoint;}
            set { end_point = value;}
	}
	#endregion

	#region IProtocolDescriptionSupport Members

	public void SetProtocolDescription(ProtocolDescription pd)
	{
            // Stores the description in the inherited field without checking it; null is accepted.
            this.protocolDescr = pd;
	}

	#endregion

        #region IUpdatableProtocolId Members
        public void SetProtocolId(int prot_id)
	{
            // Overwrites the inherited protocol id field with the given value as is.
            this.protId = prot_id;
	}
        #endregion

        public IList CustomPackagers
        {
            get { return packagers; }
        }
	
	/// <summary>
	/// Returns null when ReferenceId has never been stored, otherwise the boxed int; for example,
	/// it returns 0 if ReferenceId was explicitly set to 0.
	/// </summary>
	public object RetrieveReference()
	{
	    if (!properties.Contains("ReferenceId"))
	        return null;
	
	    return ReferenceId;
	}
	
	public void UpdateReference(object reference)
	{
            // A null reference leaves the current ReferenceId unchanged instead of clearing it.
            if (reference == null)
                return;
	
	    // The unboxing cast throws InvalidCastException if the reference is not a boxed int.
	    ReferenceId = (int)reference; 
	}
	
	/// <summary>
	/// Gets or sets attribute value by its name
	/// </summary>
	public override object this[string name]
	{
	    get 
	    { 
		    // Lets the parser process the named attribute first, so values it still holds become
		    // visible to the read below.
		    if (lazyParser != null)
		        lazyParser.Parse(name);

		    // Unlike the typed getters, this read does not substitute a NullValues default for a
		    // missing name.
		    return properties[name]; 
	    }
	    set 
	    {
        		
	    
                // Names are matched case-sensitively, one branch per attribute, and each branch
                // casts the value to that attribute's type. A value of the wrong type throws
                // InvalidCastException. A null value for an int, bool or enum attribute throws
                // from the unboxing cast. A name that matches no branch is ignored without error,
                // and setting never involves the parser.
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "ControlObjectId") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "ApplicationName") == 0)
                {
                    // String attributes use a reference cast, so null is accepted and stored as
                    // the value.
                    properties[name] = (string)value; 
                    return;
                }
                if (string.Compare(name, "Password") == 0)
                {
                    properties[name] = (string)value; 
                    return;
                }
                if (string.Compare(name, "ProcessId") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "ExecutionMode") == 0)
                {
                    // The value is stored as ApplicationExecutionMode, keeping it consistent with
                    // the cast in the ExecutionMode getter.
                    properties[name] = (Torravan.Platform.Management.Protocols.ApplicationExecutionMode)value; 
                    return;
                }
                if (string.Compare(name, "ControlStatus") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "ApplicationType") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "AutoRestart") == 0)
                {
                    properties[name] = (bool)value; 
                    return;
                }
                if (string.Compare(name, "CheckTimeInterval") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "StartupTimeout") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "ShutdownTimeout") == 0)
                {
                    properties[name] = (int)value; 
                    return;
                }
                if (string.Compare(name, "CmdLine") == 0)
                {
                    properties[name] = (string)value; 
                    return;
                }
                if (string.Compare(name, "CmdParams") == 0)
                {
                    properties[name] = (string)value; 
                    return;
                }
                if (string.Compare(name, "Version") == 0)
                {
                    properties[name] = (string)value; 
                    return;
                }
                if (string.Compare(name, "Workdir") == 0)
                {
                    properties[name] = (string)value; 
                    return;
                }
                if (string.Compare(name, "AppParams") == 0)
                {
                    // AppParams accepts null through its reference cast, and the value replaces
                    // any collection stored earlier.
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; 
                    return;
                }
	        }
	    }
	
	    /// <summary>
	    /// Checks attribute by its name 
	    /// </summary>
	    public override bool Contains(string name)
	    {
		    // True when the value is stored, or when the parser reports that it can supply it.
		    // This check does not trigger parsing, so Contains can be true while Properties still
		    // lacks the key.
		    return (properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name)));
	    }
	

	#region System.Object override
	
	public override string ToString(bool hide, bool truncate)
	{
		// Formatting is delegated to the shared helper, with the hide and truncate flags passed
		// through unchanged.
		return ToStringHelper.ToString(this, hide, truncate);	
	}
	
	#endregion
   }
}
