/*
 * Copies every public readable and writable property from one object onto another of exactly the
 * same runtime type, as an extension method on object.
 */
using System;
using System.Reflection;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    public static class Cloner
    {
        public static void Clone(this object source, object destination)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (destination == null)
                throw new ArgumentNullException("destination");
            // A derived-type destination is rejected even though it has all the source properties.
            // Values are assigned as they are, so reference-type properties end up shared by both
            // objects.
            if (destination.GetType() != source.GetType())
                throw new ArgumentException("Type mismatch");

            foreach (PropertyInfo prop in source.GetType().GetProperties())
            {
                if (prop.CanRead && prop.CanWrite)
                    prop.SetValue(destination, prop.GetValue(source, null), null);
            }
        }
    }
}
