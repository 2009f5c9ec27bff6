using System;

namespace Torravan.Desktop.Infrastructure.Commands
{
    /// <summary>
    /// Describes how to build one chain element. CommandType is resolved through the container
    /// first, and Callback is the fallback. Name is copied onto the built element.
    /// </summary>
    public class CommandActivator
    {
        public CommandActivator()
        {
            this.Callback = null;
            this.CommandType = null;
            this.Name = null;
        }

        /// <summary>
        /// Return a new populated IElementOfCommand
        /// </summary>
        public Func<IElementOfCommand> Callback { get; set; }

        /// <summary>
        /// Get the type of the command (implementation of IElementOfCommand).
        ///     This type must respect constructor rule.
        /// </summary>
        public System.Type CommandType { get; set; }

        private string name;
        /// <summary>
        /// Name of the command.
        /// </summary>
        public string Name 
        { 
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                }
            }
        }

        /// <summary>
        /// Returns null without a callback. Each call invokes the callback again.
        /// </summary>
        internal IElementOfCommand GetElementOfCommand()
        {
            if (this.Callback != null)
            {
                return this.Callback();
            }
            return null;
        }
    }
}
