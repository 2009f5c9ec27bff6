/*
 * Copies a protocol message by creating an empty message with the same Id and Name from the
 * factory and copying its properties into it, recreating nested complex values at every depth.
 */
using System;
using System.Collections;
using System.Reflection;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.HA
{
    /// <summary>
    /// @exclude
    /// </summary>
    public class MessageCloner
    {
        public static IMessage Clone(IMessageFactory factory, IMessage message)
        {
            IMessage cloneMessage = factory.CreateMessage(message.Id, message.Name);

            IDataSupport data = message as IDataSupport;
            Clone(cloneMessage as IDataSupport, data);
            return cloneMessage;
        }

        /// <summary>
        /// Values implementing IComplexClass get a fresh instance from their static parameterless
        /// Create method, which is then filled recursively. All other values are assigned directly,
        /// so reference types are shared between original and clone.
        /// </summary>
        private static void Clone(IDataSupport clone, IDataSupport data)
        {
            foreach (DictionaryEntry entry in data.Properties)
            {
                if (entry.Value is IComplexClass)
                {
                    MethodInfo createMethod = entry.Value.GetType().GetMethod("Create", new Type[0]);
                    IComplexClass cloneClassProperty = createMethod.Invoke(null, null) as IComplexClass;
                    Clone(cloneClassProperty as IDataSupport, entry.Value as IDataSupport);
                    clone.Properties[(string) entry.Key] = cloneClassProperty;
                }
                else
                {
                    clone.Properties[(string) entry.Key] = entry.Value;
                }
            }
        }
    }
}
