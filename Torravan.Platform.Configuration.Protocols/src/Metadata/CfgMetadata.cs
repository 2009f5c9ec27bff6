/*
 * Builds and holds the configuration protocol's metadata model from XML resources embedded in the
 * assembly. The constructor reads the class schema resource and then loads enum descriptions
 * (found by reflection), class descriptions and each class's attributes, in that order, because
 * later steps look up what earlier ones registered by name or enum item. Classes live in a list
 * plus a name table and an id table, which AddClass and RemoveClass keep in step. Update moves
 * attributes newer than a target version into a reserved list, or restores them, and marks the
 * cached XSD schema for regeneration through XSLT. LoadLocales needs LocalesSchema set first and
 * attaches localized names to enums, classes and attributes.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities;
using Torravan.Platform.Configuration.Protocols.Metadata.Internal;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	/// <summary>
	/// The root of the Configuration Protocol metadata.
	/// This class holds comprehensive internal data representation of the CfgProtocol
	/// for given version among others.
	/// </summary>
	public sealed class CfgMetadata
	{
		/// <summary>
		/// Equals the text createXsdSchema builds for version 380: a dot inserted after the first
		/// digit gives 3.80, prefixed with CfgProtocol 5.1.
		/// </summary>
		internal const string ClientProtocolVersion = "CfgProtocol 5.1.3.80";
		/// <summary>
		/// Update accepts versions from MinProtocolVersion to MaxProtocolVersion inclusive; a new
		/// instance starts at the maximum with nothing moved to the reserved list.
		/// </summary>
		public const int MaxProtocolVersion = 380;
		public const int MinProtocolVersion = 360;
		internal const int CfgRoleProtocolVersion = 373;
		public const string ValueAttributeName = "value";
		public const string XmlContentErrorMessage = "Invalid xml content";

		/// <summary>
		/// Reflection BindingFlags for all methods shared with metadata.
		/// </summary>
		internal static readonly BindingFlags BindingFlags =
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// The enum name used in cfgobject.xml.
		/// </summary>
		internal const string CfgObjectType = "CfgObjectType";

		public const string RootLocalName = "ConfData";

		private const string CfgEnumTypeName = "CfgEnumType";
		/// <summary>
		/// These counts only set initial capacities of the collections below; the collections grow
		/// past them.
		/// </summary>
		private const int MaxNumberOfClasses = 150;
		private const int MaxNumberOfObjects = 47; // from cfglibdomain.xml
		private const int MaxNumberOfReservedDescriptions = 70;
		/// <summary>
		/// Resource name read once by LoadPidSchema.
		/// </summary>
		private const string CfgPidSchema =
			"Torravan.Platform.Configuration.Protocols.Internal.Schemas.cfgpid.xml";

		/// <summary>
		/// Returned by Ns while useConfDataNs is set; otherwise Ns yields the empty namespace.
		/// </summary>
		private static string ProtocolNs =
			ConfServerProtocolFactory.protocolDescription.NS;
		private static String EmptyNs = String.Empty;
		/// <summary>
		/// Static and volatile, so the flag is shared by every instance and a change made on
		/// another thread is seen on the next read of Ns; it also becomes the useNs XSLT parameter
		/// when the schema is regenerated.
		/// </summary>
		internal static volatile bool useConfDataNs = true;
		internal static volatile bool useLocalization = false;

        /// <summary>
        /// Single shared instances handed out by GetComparer.
        /// </summary>
        private static CfgKvKeysComparer kvKeysComparer = new CfgKvKeysComparer();
        private static CfgValueComparer valueComparer = new CfgValueComparer();
        private static CfgNameComparer nameComparer = new CfgNameComparer();
        private static CfgBaseComparer baseComparer = new CfgBaseComparer();

		/// <summary>
		/// classDescriptions, classByName and classById are kept in step by AddClass and
		/// RemoveClass; only plain object classes, neither delta nor brief, are also keyed by Index
		/// in classById.
		/// </summary>
		private IList<CfgDescriptionClass> classDescriptions;
		private readonly Hashtable classByName;
		private readonly Hashtable classById;
		private IList<CfgDescription> enumDescriptions;
		/// <summary>
		/// Holds attributes removed by a version downgrade so that a later upgrade can put them
		/// back on their Parent class.
		/// </summary>
		private IList<CfgDescription> reservedDescriptions;
		private XElement objectsSchema;
		private XElement localesSchema;
		private XElement pidsSchema;
		private XmlSchema xsdSchema;
		/// <summary>
		/// Starts at MaxProtocolVersion because the loaded schema is not trimmed until Update asks
		/// for a lower version.
		/// </summary>
		private int protocolVersion = MaxProtocolVersion;
		/// <summary>
		/// When true, the next read of Schema rebuilds xsdSchema; createXsdSchema clears it and
		/// Update sets it.
		/// </summary>
		internal bool doUpdateXsdSchema = true;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal CfgMetadata()
		{
			reservedDescriptions =
				new List<CfgDescription>(MaxNumberOfReservedDescriptions);
			classDescriptions = new List<CfgDescriptionClass>(
				MaxNumberOfClasses);
			classByName = new Hashtable(MaxNumberOfClasses);
			classById = new Hashtable(MaxNumberOfObjects);
			enumDescriptions = new List<CfgDescription>(71);
			var manifestStream =
				GetType().Assembly.GetManifestResourceStream(
					"Torravan.Platform.Configuration.Protocols.Internal.Schemas.cfglibschema.xml"
					);
			// Rewinds the resource stream so XmlReader starts at its first byte.
			manifestStream.Seek(0, SeekOrigin.Begin);

			objectsSchema = XElement.Load(XmlReader.Create(manifestStream));
			// load needs objectsSchema assigned first, since LoadClasses and LoadAttributes read
			// it through ObjectSchema.
			load();
		}

		/// <summary>
		/// Gets the shared comparer instance of the requested type.
		/// </summary>
		/// <typeparam name="C">The comparer type.</typeparam>
		/// <returns>The comparer or null if the type is not known.</returns>
		public static C GetComparer<C>() where C : CfgBaseComparer
		{
			// Only exact type matches are served; any other subclass of CfgBaseComparer gets
			// default(C), which is null. Casting through object lets the concrete instance be
			// converted to the type parameter C.
			if (typeof(C) == typeof(CfgKvKeysComparer))
				return (object)kvKeysComparer as C;
			if (typeof(C) == typeof(CfgValueComparer))
				return (object)valueComparer as C;
			if (typeof(C) == typeof(CfgNameComparer))
				return (object)nameComparer as C;
			if (typeof(C) == typeof(CfgBaseComparer))
				return (object)baseComparer as C;
			return default(C);
		}

		/// <summary>
		/// Gets the protocol version used during metadata creation.
		/// </summary>
		/// <value>
		/// The protocol version.
		/// </value>
		public int ProtocolVersion
		{
			get { return protocolVersion; }
		}

		/// <summary>
		/// Gets enum descriptions set.
		/// </summary>
		/// <value>The enums.</value>
		internal IEnumerable<CfgDescription> Enums
		{
			get { return enumDescriptions; }
		}

		/// <summary>
		/// Gets configuration classes sets.
		/// </summary>
		/// <value>The classes.</value>
		public IEnumerable<CfgDescriptionClass> Classes
		{
			get
			{
				// Filters lazily on every enumeration, so classes flagged Schema are hidden from
				// each caller that goes through Classes, including the lookups and version
				// adjustment below, while classByName still holds them.
				return classDescriptions.Where(classDesc =>
							!classDesc.IsCfgType(CfgTypeMask.Schema));
			}
		}

		/// <summary>
		/// Gets the classes set of given type only.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public IEnumerable<T> GetClasses<T>() where T : CfgDescriptionClass
		{
			// The type test uses the runtime type, so subclasses of T are included as well.
			return Classes
				.Where(type => type is T)
				.Select(type => (T)type);
		}

		/// <summary>
		/// Gets the configuration class description with given name.
		/// </summary>
		/// <param name="name">The class name.</param>
		/// <returns>Configuration class description or null if not found.</returns>
		public T GetClass<T>(String name) where T : CfgDescriptionClass
		{
			// Hashtable returns null for a missing key and the as cast yields null for a class of
			// another type; a null name makes the Hashtable throw ArgumentNullException.
			return classByName[name] as T;
		}

		/// <summary>
		/// Gets the configuration class description for given configuration object.
		/// </summary>
		/// <param name="cfgEnum">Object type or structure type.</param>
		/// <returns>Configuration class description or null if not found.</returns>
		public T GetClass<T, E>(E cfgEnum) where T : CfgDescriptionClass
		{
			// The enum literal is turned into a class name by CfgUtilities and then looked up by
			// name.
			var name = CfgUtilities.EnumLiteralToName(cfgEnum.ToString());
			// For the two delta description types, the class registered under the name supplies
			// its Delta; the direct cast runs before the as, so this branch relies on a class
			// existing under that name.
			if (typeof(T) == typeof(CfgDescriptionObjectDelta) ||
				typeof(T) == typeof(CfgDescriptionStructureDelta))
				return ((CfgDescriptionClass)classByName[name]).Delta as T;

			return GetClass<T>(name);
		}

		/// <summary>
		/// Gets the enum object description with given configuration object kind.
		/// </summary>
		/// <typeparam name="T">Configuration object type is being returned.</typeparam>
		/// <param name="objectType">Configuration object type.</param>
		/// <returns>
		/// The configuration object description with the requested type
		/// or null if not found.
		/// </returns>
		public T GetObject<T>(CfgObjectType objectType)
			where T : CfgDescriptionObject
		{
			// Linear scan over Classes. Whether a delta or a non-delta entry is wanted depends on
			// T being exactly CfgDescriptionObjectDelta; for any other T the non-delta object is
			// picked and then filtered by the as cast.
			return Classes.FirstOrDefault(obj =>
				obj.IsCfgType(CfgTypeMask.Object) &&
				((CfgDescriptionObject)obj).CfgEnum == objectType &&
				(typeof(T) == typeof(CfgDescriptionObjectDelta)
					? obj.IsCfgType(CfgTypeMask.Delta)
					: !obj.IsCfgType(CfgTypeMask.Delta))) as T;
		}

		/// <summary>
		/// Gets the structure description with given configuration structure kind.
		/// </summary>
		/// <typeparam name="T">Structure type is being returned.</typeparam>
		/// <param name="structType">Configuration structure type.</param>
		/// <returns>
		/// The structure description with the requested type
		/// or null if not found.
		/// </returns>
		public T GetStructure<T>(CfgStructureType structType)
			where T : CfgDescriptionStructure
		{
			// Same selection rule as GetObject, keyed on CfgDescriptionStructureDelta and the
			// structure enum.
			return Classes.FirstOrDefault(obj =>
				obj.IsCfgType(CfgTypeMask.Structure) &&
				((CfgDescriptionStructure)obj).CfgEnum == structType &&
				(typeof(T) == typeof(CfgDescriptionStructureDelta)
					? obj.IsCfgType(CfgTypeMask.Delta)
					: !obj.IsCfgType(CfgTypeMask.Delta))) as T;
		}

		/// <summary>
		/// Gets the enum by name of enum.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public CfgDescriptionEnum<E> GetEnum<E>(String name)
		{
			// Returns null either when no enum has that name or when it was built for an element
			// type other than E.
			return Enums.FirstOrDefault(enumDescription => enumDescription.Name == name)
			as CfgDescriptionEnum<E>;
		}

		/// <summary>
		/// Gets the specified CfgDescriptionEnum by CfgEnumType.
		/// </summary>
		/// <typeparam name="E">The type of the enumeration.</typeparam>
		/// <param name="enumType">The enumeration type.</param>
		/// <returns>particular CfgDescriptionEnum</returns>
		public CfgDescriptionEnum<E> GetEnum<E>(CfgEnumType enumType)
		{
			// Compares the enum value's ToString with Name, which LoadEnums sets to the CLR type
			// name of the enum.
			return Enums.FirstOrDefault(
				enumDescription => enumDescription.Name == enumType.ToString())
				as CfgDescriptionEnum<E>;
		}

		/// <summary>
		/// Gets internal enum by name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		internal CfgDescription GetEnum(String name)
		{
			return Enums.FirstOrDefault(enumDescription => enumDescription.Name == name);
		}
		
		/// <summary>
		/// Gets the configuration object description
		/// for given configuration object type.
		/// </summary>
		/// <value>
		/// Configuration object description or null if not found.
		/// </value>
		public CfgDescriptionObject this[int id]
		{
			// Only plain object classes are keyed here, by their Index; a missing id yields null
			// because Hashtable returns null and casting null succeeds.
			get { return (CfgDescriptionObject)classById[id]; }
		}

		/// <summary>
		/// Updates metadata to specified version.
		/// </summary>
		/// <param name="protocolVersion">New protocol version.</param>
		public void Update(int protocolVersion)
		{
			// The same version is a no-op, so no attributes move and the cached schema stays
			// valid.
			if (protocolVersion == this.protocolVersion) return;

			// The range is inclusive: 360 and 380 are accepted, while 359 or 381 throw before any
			// state changes.
			if (protocolVersion > MaxProtocolVersion ||
				protocolVersion < MinProtocolVersion)
				throw new NotSupportedException(
					"ProtocolVersion [" + protocolVersion + "] is not supported");

			// Adjustment runs while this.protocolVersion still holds the old version, which
			// adjustMetadataVersion compares against; assigning first would make it see no change.
			adjustMetadataVersion(protocolVersion);
			this.protocolVersion = protocolVersion;
			// Forces Schema to regenerate the XSD for the new version on its next read.
			doUpdateXsdSchema = true;
		}

		public static string Ns
		{
			get { return useConfDataNs ? ProtocolNs : EmptyNs; }
		}

		internal XmlSchema Schema
		{
			get
			{
				// Built lazily and cached; it is regenerated whenever doUpdateXsdSchema is set,
				// and createXsdSchema then clears that flag.
				return ((xsdSchema == null) || doUpdateXsdSchema)
					? xsdSchema = createXsdSchema()
					: xsdSchema;
			}
		}

		private void load()
		{
			// Order matters: LoadClasses resolves enum items created by LoadEnums, and
			// LoadAttributes fetches by name the classes that LoadClasses registered.
			LoadEnums();
			LoadClasses();
			LoadAttributes();
		}

		internal XElement ObjectSchema
		{
			get { return objectsSchema; }
			set { objectsSchema = value; }
		}
		/// <summary>
		/// Must be set before LoadLocales, otherwise LoadEnumLocales throws a ProtocolException.
		/// </summary>
		internal XElement LocalesSchema { set { localesSchema = value; } }

		internal void LoadLocales()
		{
			// pidsSchema must be loaded before the enum and class passes, which both depend on it.
			LoadPidSchema();
			LoadEnumLocales();
			LoadClassLocales();
		}

		private void AddClass(CfgDescriptionClass @class)
		{
			if (@class == null)
				throw new ArgumentNullException("@class");

			// Hashtable.Add throws ArgumentException for a duplicate name or Index, after the
			// class has already been appended to classDescriptions.
			classDescriptions.Add(@class);
			classByName.Add(@class.Name, @class);
			// Delta and brief info classes are kept out of the id table.
			if (@class.IsCfgType(CfgTypeMask.Object)
				&& !@class.IsCfgType(CfgTypeMask.Delta)
				&& !@class.IsCfgType(CfgTypeMask.BriefInfo))
				classById.Add(@class.Index, @class);
		}

		private void RemoveClass(CfgDescriptionClass @class)
		{
			if (@class == null)
				throw new ArgumentNullException("@class");

			// Mirrors AddClass so the list and both tables stay consistent; removing an absent key
			// from a Hashtable does nothing.
			classDescriptions.Remove(@class);
			classByName.Remove(@class.Name);
			if (@class.IsCfgType(CfgTypeMask.Object)
				&& !@class.IsCfgType(CfgTypeMask.Delta)
				&& !@class.IsCfgType(CfgTypeMask.BriefInfo))
				classById.Remove(@class.Index);
		}

		private void AddEnum(CfgDescription @enum)
		{
			if (@enum == null)
				throw new ArgumentNullException("@enum");

			enumDescriptions.Add(@enum);
		}

		private void RemoveEnum(CfgDescription @enum)
		{
			if (@enum == null)
				throw new ArgumentNullException("@enum");

			enumDescriptions.Remove(@enum);
		}

		// Moves attributes between the classes and the reserved set
		// according to the requested protocol version
		private void adjustMetadataVersion(int protocolVersion)
		{
			// Downgrade: every attribute newer than the target version leaves its class and is
			// kept in reservedDescriptions unless already there. Example: going from 380 to 370
			// removes attributes tagged 371 to 380.
			if (protocolVersion < this.protocolVersion)
			{
				foreach (var classDesc in Classes)
				{
					// ToArray takes a snapshot, so RemoveAttribute does not run while Attributes
					// is being enumerated.
					var newerAttributes = classDesc.Attributes
						.Where(description => description.ProtocolVersion > protocolVersion)
						.ToArray();
					foreach (var attrDesc in newerAttributes)
					{
						if (!reservedDescriptions.Contains(attrDesc))
							reservedDescriptions.Add(attrDesc);
						classDesc.RemoveAttribute(attrDesc);
					}
				}
			}
			else if (protocolVersion > this.protocolVersion)
			{
				var restoredAttributes = reservedDescriptions
					.Where(attrDesc =>
						attrDesc.IsCfgType(CfgTypeMask.Attribute)
						&& attrDesc.ProtocolVersion <= protocolVersion
						&& attrDesc.ProtocolVersion > this.protocolVersion)
					.OrderBy(attrDesc => ((CfgDescriptionAttribute)attrDesc).Index)
					.Select(attrDesc => attrDesc as CfgDescriptionAttribute);
				foreach (var attrDesc in restoredAttributes)
				{
					// Each attribute returns to the Parent it records, not to a class found by
					// name.
					attrDesc.Parent.AddAttribute(attrDesc);
				}
			}
		}

		#region Load metadata

		// Load class descriptions
		private void LoadClasses()
		{
			foreach (var classElement in ObjectSchema.Elements())
			{
				// enumValue keeps -99 only in branches that never assign it; branches that look up
				// an id fall back to -1 when the element has none.
				CfgDescriptionClass classDescription = null;
				int enumValue = -99;
				var type = classElement.Attribute("class") != null
					? classElement.Attribute("class").Value
					: null;
				var id = classElement.Attribute("id") != null
					? classElement.Attribute("id").Value
					: null;
				var reference = classElement.Attribute("ref") != null
					? classElement.Attribute("ref").Value
					: null;

				// The element's class attribute selects the description type; a missing attribute
				// means a plain structure built with the metadata itself.
				switch (type)
				{
					case null:
					{
						classDescription = new CfgDescriptionStructure(classElement, this);
						break;
					}
					case "structure":
					{
						// Structure and object ids are resolved to the enum item's
						// DefaultEnumValue, with GetItem called on the id text from the element.
						enumValue = id != null
							? (int)GetEnum<CfgStructureType>(
								CfgEnumType.CfgStructureType).GetItem(id).DefaultEnumValue
							: -1;
						classDescription = new CfgDescriptionStructure(classElement, enumValue);
						break;
					}
					case "object":
					{
						classDescription = new CfgDescriptionObject(
							classElement,
							id != null
								? (int)GetEnum<CfgObjectType>(CfgObjectType).GetItem(
									id).DefaultEnumValue
								: -1);
						break;
					}
					case "delta":
					{
						// The name lookup only finds classes already added, so the element named
						// in ref must appear earlier in the schema.
						var refClass = GetClass<CfgDescriptionClass>(reference);
						if (refClass.IsCfgType(CfgTypeMask.Structure))
						{
							// The ref name is converted back to an enum literal to find the
							// matching item.
							enumValue = reference != null
								? (int)GetEnum<CfgStructureType>(
									CfgEnumType.CfgStructureType).GetItem(
										CfgUtilities.NameToEnumLiteral(reference))
											.DefaultEnumValue
								: -1;
							classDescription = new CfgDescriptionStructureDelta(
								classElement, refClass, enumValue, MaxProtocolVersion);
							break;
						}

						if (refClass.IsCfgType(CfgTypeMask.Object))
						{
							enumValue = reference != null
								? (int)GetEnum<CfgObjectType>(
									CfgEnumType.CfgObjectType).GetItem(
										CfgUtilities.NameToEnumLiteral(reference))
											.DefaultEnumValue
								: -1;
							classDescription = new CfgDescriptionObjectDelta(
								classElement, refClass, enumValue, MaxProtocolVersion);
							break;
						}
						// A delta may only refer to a structure or an object class.
						throw new NotSupportedException();
					}
					case "schema":
					{
						// Unlike the other branches, schema classes take the item's Index rather
						// than its DefaultEnumValue.
						enumValue = id != null 
							? GetEnum<CfgStructureType>(
								CfgEnumType.CfgStructureType).GetItem(id).Index
							: -1;
						classDescription = new CfgDescriptionSchema(
							classElement, enumValue);
						break;
					}
					case "brief":
					{
						classDescription = new CfgDescriptionObjectBriefInfo(
							classElement,
							id != null
								? (int)GetEnum<CfgObjectType>(CfgObjectType).GetItem(
									id).DefaultEnumValue
								: -1);
						break;
					}
					default:
						// Any class value not listed above stops the whole load with a
						// TypeLoadException.
						throw new TypeLoadException(
							"Type: '" + type + "' is unsupported");
				}

				// Every parsed element is registered, so later elements can refer to it by name.
				AddClass(classDescription);
			}
		}

		// Load class properties
		private void LoadAttributes()
		{
			// Three passes over the same elements: structures first, then brief infos, then every
			// other element, including those without a class attribute. Each element's attributes
			// are parsed by the class registered under its name.
			var structPropClasses = ObjectSchema.Elements().Where(
				elem => elem.Attribute("class") != null 
					&& elem.Attribute("class").Value == "structure");

			foreach (var prop in structPropClasses)
			{
				GetClass<CfgDescriptionStructure>(
					prop.Attribute("name").Value)
						.LoadAttributes(prop, this);
			}

			var briefPropClasses = ObjectSchema.Elements().Where(
				elem => elem.Attribute("class") != null 
					&& elem.Attribute("class").Value == "brief");

			foreach (var prop in briefPropClasses)
			{
				GetClass<CfgDescriptionObjectBriefInfo>(
					prop.Attribute("name").Value)
						.LoadAttributes(prop, this);
			}

			var objectPropClasses = ObjectSchema.Elements().Where(
				elem => elem.Attribute("class") == null 
					|| (elem.Attribute("class").Value != "structure"
						&& elem.Attribute("class").Value != "brief"));

			foreach (var prop in objectPropClasses)
			{
				GetClass<CfgDescriptionClass>(
					prop.Attribute("name").Value)
						.LoadAttributes(prop, this);
			}
		}

		// Load enumerations
		private void LoadEnums()
		{
			// Enum description types are found by scanning this assembly for types in the enum
			// namespace.
			var assembly = Assembly.GetExecutingAssembly();
			// Enum container class
			var enumTypes = assembly
				.GetTypes()
				.Where(type =>
					type.Namespace == CfgDescriptionEnum<CfgEnumType>.CfgEnumNs);
			foreach (var enumType in enumTypes)
			{
				object enumObject = null;
				// The CfgRank type is registered under the CfgAppRank value, while its Name stays
				// CfgRank.
				var enumName = enumType.Name != "CfgRank"
					? enumType.Name
					: "CfgAppRank";
				try
				{
					// Enum.Parse throws ArgumentException for a name that is not a CfgEnumType
					// member; the CfgEnumType type itself then maps to CfgMaxEnumType, and any
					// other unmatched type is skipped.
					enumObject = Enum.Parse(typeof(CfgEnumType), enumName);
				}
				catch (ArgumentException)
				{
					if (enumType.Name == CfgEnumTypeName)
					{
						enumObject = CfgEnumType.CfgMaxEnumType;
					}
					else
					{
						continue;
					}
				}
				var cfgEnum = (CfgEnumType)enumObject;
				// MakeGenericType closes the type held in EnumType over the discovered enum type,
				// and the instance is created through its non-public constructor.
				var genericEnumType =
					CfgDescriptionEnum<CfgEnumType>.EnumType.MakeGenericType(
						new[] { enumType });
				var newEnum = Activator.CreateInstance(
					genericEnumType,
					true); // the TRUE param for private constructor using
				CfgUtilities.InvokePropertySetter(newEnum, "Name", enumType.Name);
				CfgUtilities.InvokePropertySetter(newEnum, "Index", (int)cfgEnum);
				CfgUtilities.InvokePropertySetter(newEnum, "CfgEnum", cfgEnum);

				var thisType = newEnum.GetType();
				// LoadItems is found with the shared BindingFlags, which include non-public
				// instance methods, and runs after Name, Index and CfgEnum are set.
				var methodInfo = thisType.GetMethod("LoadItems", BindingFlags);
				methodInfo.Invoke(newEnum, null);

				AddEnum(newEnum as CfgDescription);
			}
		}

		#endregion // Load metadata
		#region Load locales

		// This loads the 'cfgpid.xml' stream
		private void LoadPidSchema()
		{
			// Loaded once and reused by later LoadLocales calls.
			if (pidsSchema != null)
				return;
			var manifestStream =
				GetType().Assembly.GetManifestResourceStream(CfgPidSchema);

			manifestStream.Seek(0, SeekOrigin.Begin);
			pidsSchema = XElement.Load(XmlReader.Create(manifestStream));
		}

		// Load all enums locales
		private void LoadEnumLocales()
		{
			if (pidsSchema == null || localesSchema == null)
				throw new ProtocolException(
					"CfgMetadata: localesSchema schemas are not set.");

			var enumLocales = localesSchema.Elements()
				.Where(elem =>
				       		elem.Name == "cfglib_enumerator".GetXName());
			foreach (var enumMetadata in Enums)
			{
				// CfgStructureType is matched with the fixed dwID 28; every other enum uses its
				// own Index as text.
				var index = enumMetadata.Name == "CfgStructureType"
					? 28.ToString()
					: enumMetadata.Index.ToString();
				// An enumerator element matches when any dwID child carries that value; enums
				// without a match are skipped.
				var enumLocale = enumLocales.FirstOrDefault(
					enumLocale =>
						enumLocale.Elements().FirstOrDefault(
							elem => elem.Name == "dwID".GetXName()
								&& elem.Attribute(ValueAttributeName).Value == index) != null);
				if (enumLocale != null)
				{
					var thisType = enumMetadata.GetType();
					var methodInfo = thisType.GetMethod("LoadLocales", CfgMetadata.BindingFlags);
					// LoadLocales is invoked by reflection with the matched element as its only
					// argument.
					methodInfo.Invoke(enumMetadata, new[] { enumLocale });
				}
			}
		}

		// Load locales for configuration objects from the locale file and set it to the configuration model.
		private void LoadClassLocales()
		{
			// Relies on LoadLocales having loaded pidsSchema and on LoadEnumLocales having already
			// checked that localesSchema is set.
			var enumLocales = localesSchema.Elements()
				.Where(elem =>
				       	elem.Name == "cfglib_enumerator".GetXName());

			// 34 is hardcoded here as a config object type enum value 
			var objectLocale = enumLocales.First(enumLocale =>
				enumLocale.Elements().FirstOrDefault(
						elem => elem.Name == "dwID".GetXName()
							&& elem.Attribute(ValueAttributeName).Value == "34") != null);

			var pidElements = pidsSchema.Elements()
				.Where(elem => elem.Name == "type_info");

			// Getting class locales first
			var metadataKeyObjects = Classes
				.Where(classDesc2 =>
					!classDesc2.IsCfgType(CfgTypeMask.Delta | CfgTypeMask.Schema));

			foreach (var classDesc in metadataKeyObjects)
			{
				classDesc.LocalizedName = getClassLocale(classDesc);

				// Structures may also match their pid type_info by AliasName.
				var pidElement = pidElements.FirstOrDefault(
					elem =>
						elem.Attribute("name").Value == classDesc.Name ||
						(classDesc.IsCfgType(CfgTypeMask.Structure) &&
						 elem.Attribute("name").Value ==
						 ((CfgDescriptionStructure)classDesc).AliasName));

				if (pidElement == null)
					continue;

				// Structure enum values are reinterpreted as CfgObjectType before the uint
				// conversion, so both kinds yield a plain numeric class id for getLocale.
				var type = (uint)(int)(classDesc.IsCfgType(CfgTypeMask.Structure)
					? (CfgObjectType)((CfgDescriptionStructure)classDesc).CfgEnum
					: ((CfgDescriptionObject)classDesc).CfgEnum);

				// Getting propeties locales
				foreach (var propDesc in classDesc.Attributes)
				{
					var propLocales = pidElement.Elements();
					var propLocale = propLocales.FirstOrDefault(
						elem => elem.Attribute("name").Value == propDesc.SchemaName);

					if (propLocale == null)
					{
						// With no direct entry, list attributes get no localized name, and
						// reference attributes are localized through their target class's
						// attributes under combined names.
						if (propDesc.IsCfgType(CfgTypeMask.List))
						{
							// Cannot do anything here
						}
						else if (propDesc.IsCfgType(CfgTypeMask.Class))
						{
							var classMetadata = ((CfgDescriptionAttributeReference)propDesc).Class;
							foreach (var propDesc2 in classMetadata.Attributes)
							{
								var propLocales2 = pidElement.Elements();
								// Example: an attribute a that references a class with attribute b
								// is looked up as a_b.
								var propLocale2 = propLocales2.FirstOrDefault(
									elem => elem.Attribute("name").Value ==
											propDesc.SchemaName + "_" + propDesc2.SchemaName);
								if (propLocale2 != null)
								{
									propDesc2.LocalizedName = getLocale(propLocale2, objectLocale, type);
								}
							}
						}
						continue;
					}

					propDesc.LocalizedName = getLocale(propLocale, objectLocale, type);
				}
			}
		}

		private string getClassLocale(CfgDescriptionClass classDescription)
		{
			// Structures and plain objects read LocalizedName from the enum item of their CfgEnum;
			// brief info classes get none.
			if (classDescription.IsCfgType(CfgTypeMask.Structure))
			{
				var enumDescription = GetEnum<CfgStructureType>(CfgEnumType.CfgStructureType);
				var enumItem = enumDescription[((CfgDescriptionStructure)classDescription).CfgEnum];
				if (enumItem == null)
					return null;
				return enumItem.LocalizedName;
			}
			else if (classDescription.IsCfgType(CfgTypeMask.BriefInfo))
				return null;
			else
			{
				var enumDescription = GetEnum<CfgObjectType>(CfgEnumType.CfgObjectType);
				var enumItem = enumDescription[((CfgDescriptionObject)classDescription).CfgEnum];
				return enumItem.LocalizedName;
			}
		}

		private static string getLocale(
			XElement pidElement,
			XElement propLocalesElement,
			uint classId)
		{
			var enumPairs = propLocalesElement.Element("pEnumPairs".GetXName()).Elements();
			// The pid attribute must parse as an unsigned integer, or uint.Parse throws.
			var propId = uint.Parse(pidElement.Attribute("pid").Value);
			// Addition binds tighter than shift, and shift tighter than OR: classId 5 and pid 3
			// give (20005 << 16) | 3 = 1311047683.
			var propLocaleId = (classId + 20000) << 16 | propId;
			var propLocale = enumPairs.FirstOrDefault(elem =>
				elem.Elements().FirstOrDefault(elem2 =>
						elem2.Name == "dwID".GetXName()
						&& uint.Parse(elem2.Attribute(ValueAttributeName).Value)
							== propLocaleId) != null);
			// No enum pair with that id leaves the localized name null.
			if (propLocale == null)
				return null;
			return propLocale.Element("name".GetXName()).Attribute(ValueAttributeName).Value;
		}
		#endregion // Load locales

		private XmlSchema createXsdSchema()
		{
			// At first, get a preprocessed scheme which is ready for validation
			var xsdfile =
				GetType().Assembly.GetManifestResourceStream(
					"Torravan.Platform.Configuration.Protocols.Internal.Schemas.confschema.xsl");
			var xsdReader = new XmlTextReader(xsdfile);
			var xsl = new XslCompiledTransform();
			xsl.Load(xsdReader);
			var argl = new XsltArgumentList();
			var version = protocolVersion.ToString().Insert(1, ".");
			argl.AddParam("protocolVersion", "", "CfgProtocol 5.1." + version);
			argl.AddParam("protocolId", "", protocolVersion);
			argl.AddParam("useNs", "", useConfDataNs);

			var ms = new MemoryStream();
			// Second, do transformation and memorize it
			xsl.Transform(ObjectSchema.CreateReader(), argl, ms);
			ms.Seek(0, SeekOrigin.Begin);
			doUpdateXsdSchema = false;

			// With no validation handler, XmlSchema.Read raises XmlSchemaException on schema
			// errors.
			return XmlSchema.Read(ms, null);
		}

        public override string ToString()
		{
            // Produces, for example, CfgMetadata (protocol v380, localized) when useLocalization
            // is set.
            var sb = new StringBuilder("CfgMetadata (protocol v")
				.Append(protocolVersion);
			if (useLocalization)
				sb.Append(", localized");

			return sb.Append(")").ToString();
		}
	}
}
