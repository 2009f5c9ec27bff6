using Microsoft.Win32;

namespace Torravan.Desktop.Infrastructure.FileAssociationInfo
{
    /// <summary>
    /// A file extension's entry in the registry's classes, e.g. ".txt", and the program id it
    /// opens with.
    /// </summary>
    public class FileAssociationInfo
    {
        private readonly string extension;

        public FileAssociationInfo(string extension)
        {
            this.extension = extension;
        }

        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension)) return key != null;
            }
        }

        public string ProgID
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension)) return key == null ? null : key.GetValue("") as string;
            }
            set
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension)) key.SetValue("", value);
            }
        }

        public void Create(string progId)
        {
            ProgID = progId;
        }
    }

    /// <summary>
    /// A program id's entry in the registry's classes, with its verbs under "shell".
    /// </summary>
    public class ProgramAssociationInfo
    {
        private readonly string progId;

        public ProgramAssociationInfo(string progId)
        {
            this.progId = progId;
        }

        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId)) return key != null;
            }
        }

        public void Create()
        {
            Registry.ClassesRoot.CreateSubKey(progId).Close();
        }

        public void AddVerb(ProgramVerb verb)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\shell\" + verb.Name + @"\command")) key.SetValue("", verb.Command);
        }
    }

    public class ProgramVerb
    {
        public ProgramVerb(string name, string command)
        {
            Name = name;
            Command = command;
        }

        public string Name { get; private set; }
        public string Command { get; private set; }
    }

    /// <summary>
    /// What the program an extension opens with can do.
    /// </summary>
    public class QueryAssociations
    {
        private readonly string extension;

        public QueryAssociations(string extension)
        {
            this.extension = extension;
        }

        /// <summary>
        /// True when the extension's program has a "print" verb.
        /// </summary>
        public bool IsItPossibleToPrint()
        {
            string progId = new FileAssociationInfo(extension).ProgID;
            if (string.IsNullOrEmpty(progId)) return false;
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\print")) return key != null;
        }
    }
}
