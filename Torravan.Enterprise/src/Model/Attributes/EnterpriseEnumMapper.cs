/*
 * Converts enum values between enums in Torravan.Enterprise assemblies and their counterpart enums
 * in other assemblies, driven by two attributes. On an enterprise enum, the enum-level attribute
 * names the other assembly, and each field-level attribute names the other enum type and member.
 * EsdkToPsdk reads these attributes from the given value and looks the target up by name.
 * PsdkToEsdk starts from the other value and scans enterprise enums for a field whose attributes
 * point back to it. Both return null when no mapping is found, and both look only at assemblies
 * already loaded into the current AppDomain.
 */
using System;
using System.Linq;

namespace Torravan.Enterprise.Model.Attributes
{
    public static class EnterpriseEnumHelper
    {
        /// <summary>
        /// Prefix matched against assembly FullName; any loaded assembly whose full name begins
        /// with it is scanned.
        /// </summary>
        private static string ESDKPrefix = "Torravan.Enterprise";

        /// <summary>
        /// Extension method on any object. The value must be a named member of an enum that carries
        /// both mapping attributes.
        /// </summary>
        public static object EsdkToPsdk(this object enumInitial)
        {
            Type enumType = enumInitial.GetType();

            object[] atributsEAssembly = enumType.GetCustomAttributes(typeof(EnterpriseAssemblyEnumMappingAttribute), true);

            EnterpriseAssemblyEnumMappingAttribute gema;
            // Both attributes set AllowMultiple to false, so a count of zero means no mapping and
            // one is the only other case.
            if (atributsEAssembly.Length == 1)
            {
                if (atributsEAssembly[0] is EnterpriseAssemblyEnumMappingAttribute)
                    gema = (EnterpriseAssemblyEnumMappingAttribute)atributsEAssembly[0];
                else
                    return null; //NOT AN ENTERPRISE MAPPING ASSEMBLY ATTRIBUT
            }
            else
                return null; //NO ENTERPRISE ASSEMBLY ATTRIBUT

            // The field is looked up by the value's ToString() name, so the value must equal a
            // declared member.
            System.Reflection.FieldInfo fieldInfo = enumType.GetField(enumInitial.ToString());
            object[] atributsEEnums = fieldInfo.GetCustomAttributes(typeof(EnterpriseEnumMappingAttribute), true);

            EnterpriseEnumMappingAttribute geea;
            if (atributsEEnums.Length == 1)
            {
                if (atributsEEnums[0] is EnterpriseEnumMappingAttribute)
                    geea = (EnterpriseEnumMappingAttribute)atributsEEnums[0];
                else
                    return null; //NOT AN ENTERPRISE ENUM ATTRIBUT
            }
            else
                return null; //NO ENTERPRISE ENUM ATTRIBUT

            // Attributes made with their parameterless constructors return null here, which ends
            // the lookup.
            if (gema.AssemblyOfCorrespondingEnum() == null || geea.ClassOfCorrespondingEnum() == null)
            {
                return null; //Initial Paramaters are wrong        
            }

            // FullName begins with the simple assembly name, so an attribute value of Other.Lib
            // matches that assembly and also one named Other.Library.
            System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => assembly.FullName.StartsWith(gema.AssemblyOfCorrespondingEnum())).ToArray();

            foreach (System.Reflection.Assembly s in assemblies)
            {
                string typeName = geea.ClassOfCorrespondingEnum();


                // Assembly.GetType returns null when the type is absent and the loop moves on, so
                // the first matching assembly in load order wins.
                Type type = s.GetType(typeName);

                if (type != null)
                {
                    // Parses the member name case-insensitively, so a mapping value of red finds a
                    // member named Red. A name that is not a member of the found type makes
                    // Enum.Parse throw ArgumentException instead of returning null.
                    object value = Enum.Parse(type, geea.ValueOfCorrespondingEnum(), true);
                    return value;

                }
            }

            return null; //Enum not found;
        }

        /// <summary>
        /// Reverse lookup: scans exported enums in loaded Torravan.Enterprise assemblies for a
        /// field mapped to this type and value name.
        /// </summary>
        public static object PsdkToEsdk(object enumInitial)
        {

            Type enumType = enumInitial.GetType();
            // The match keys come from the other value: its type's full name, its assembly's
            // simple name without version or culture, and its member name.
            string Pclass = enumType.FullName;
            string Passembly = enumType.Assembly.GetName().Name;
            string Pname = enumInitial.ToString();


            // Scans only assemblies whose full name begins with the enterprise prefix.
            System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => assembly.FullName.StartsWith(ESDKPrefix)).ToArray();

            foreach (System.Reflection.Assembly s in assemblies)
            {
                // Assemblies whose types fail to load are skipped by the catch blocks below, and
                // the scan continues with the next assembly.
                try
                {
                    // Only public enum types are searched, so a mapped enum that is not public is
                    // never found.
                    Type[] enumTypes = s.GetExportedTypes().Where(m => m.IsEnum).ToArray();

                    foreach (Type t in enumTypes)
                    {
                        object[] atributsEAssembly = t.GetCustomAttributes(typeof(EnterpriseAssemblyEnumMappingAttribute), true);

                        foreach (EnterpriseAssemblyEnumMappingAttribute gema in atributsEAssembly)
                        {
                            // Uses exact string equality on the simple name, unlike the prefix
                            // match in EsdkToPsdk.
                            if (gema.AssemblyOfCorrespondingEnum() == Passembly)
                            {
                                var fields = t.GetFields();
                                foreach (var fieldInfo in fields)
                                {
                                    object[] atributsEEnums = fieldInfo.GetCustomAttributes(typeof(EnterpriseEnumMappingAttribute), true);
                                    foreach (EnterpriseEnumMappingAttribute geea in atributsEEnums)
                                    {
                                        // Both comparisons are ordinal and case-sensitive, so the
                                        // attribute must spell the type's full name and the member
                                        // name exactly as the runtime reports them.
                                        if (geea.ClassOfCorrespondingEnum() == Pclass && geea.ValueOfCorrespondingEnum() == Pname)
                                        {
                                            // Returns the value of the matched field itself.
                                            object value = fieldInfo.GetValue(null);
                                            return value;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                catch (System.IO.FileNotFoundException)
                {
                }
                catch (System.Reflection.ReflectionTypeLoadException )
                {
                }
            }




            return null; //Enum not found;
        }

    }

    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
    public class EnterpriseAssemblyEnumMappingAttribute : Attribute
    {
        private string enumAssembly;

        /// <summary>
        /// Leaves the assembly name null, which makes EsdkToPsdk return null.
        /// </summary>
        public EnterpriseAssemblyEnumMappingAttribute() { }

        public EnterpriseAssemblyEnumMappingAttribute(string enumAssembly)
        {
            this.enumAssembly = enumAssembly;
        }

        public string AssemblyOfCorrespondingEnum()
        {
            return this.enumAssembly;
        }

    }


    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnterpriseEnumMappingAttribute : Attribute
    {
        /// <summary>
        /// Full type name; it is passed to Assembly.GetType in one direction and compared with
        /// Type.FullName in the other.
        /// </summary>
        private string enumClass;
        /// <summary>
        /// Member name; it is parsed case-insensitively in one direction and compared exactly in
        /// the other.
        /// </summary>
        private string enumValue;

        public EnterpriseEnumMappingAttribute() { }

        public EnterpriseEnumMappingAttribute(string enumClass, string enumValue)
        {
            this.enumClass = enumClass;
            this.enumValue = enumValue;
        }

        public string ClassOfCorrespondingEnum()
        {
            return this.enumClass;
        }

        public string ValueOfCorrespondingEnum()
        {
            return this.enumValue;
        }

    }

}
