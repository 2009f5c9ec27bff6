/*
 * Turns a "type name, assembly name" string into a new instance of that type, and turns an object
 * back into such a string, for use as a TypeConverter. ConvertFrom splits the string and builds
 * the object through Activator. ConvertTo writes the value's full type name and simple assembly
 * name in the same form. For a type whose full name has no comma, its output can be fed back to
 * ConvertFrom to build another instance. Other source and target types go to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Remoting;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;

namespace Torravan.Enterprise.Services
{
    public class GenericTypeConverter : TypeConverter
    {
        public GenericTypeConverter()
        {
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The expected form is "TypeName,AssemblyName", for example
                // "My.Ns.Foo,MyAssembly". Without a comma, arr[1] throws IndexOutOfRangeException.
                // Text after a second comma is dropped, and nothing is trimmed.
                string[] arr = ((string)value).Split(new char[] { ',' });
                // The type needs a public parameterless constructor.
                ObjectHandle handle = Activator.CreateInstance((string)arr[1], (string)arr[0]);
                // A null handle yields null rather than an exception.
                return handle != null ? handle.Unwrap() : null;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // For example, a My.Ns.Foo from MyAssembly becomes "My.Ns.Foo,MyAssembly", leaving
                // out the assembly version. A null value gives null.
                return value != null ? value.GetType().FullName + "," + value.GetType().Assembly.GetName().Name : null;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return base.IsValid(context, value);
        }
    }
}
