/*
 * Holds an application name, a location and an optional description for an IContext.
 */
namespace Torravan.Enterprise.Model.ComponentModel
{
    public class Context : IContext
    {
        private string _location;
        private string _application;
        private string _description;

        /// <summary>
        /// Description is left null.
        /// </summary>
        public Context(string application, string location)
            : this(application, location, null)
        {
        }

        /// <summary>
        /// Values are stored as given, with no null checks.
        /// </summary>
        public Context(string application, string location, string description)
        {
            Application = application;
            Location = location;
            Description = description;
        }

        /// <summary>
        /// Location is the only property writable after construction, since Application and
        /// Description are fixed by the constructor.
        /// </summary>
        public string Location {
            get { return _location; }
            set { _location = value; }
        }

        public string Application
        {
            get { return _application; }
            private set { _application = value; }
        }

        public string Description
        {
            get { return _description; }
            private set { _description = value; }
        }
    }
}
