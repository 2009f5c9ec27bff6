/*
 * Binds file extensions to a progId through FileAssociationInfo and ProgramAssociationInfo, and
 * reports which extensions are not yet bound to it. The Associate overloads create missing
 * extension entries and point them at progId.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Infrastructure.FileAssociationInfo
{
    internal class AssociationManager
    {
        public string[] CheckAssociation(string progId, params string[] extensions)
        {
            List<string> m_extensions = new List<string>();
            foreach (string currentExt in extensions) {
                FileAssociationInfo ext = new FileAssociationInfo(currentExt);
                // An extension counts as unassociated when it is absent or bound to another
                // progId; e.g. ("App.Doc", ".abc", ".xyz") with only .abc bound returns [".xyz"].
                if (!ext.Exists || ext.ProgID != progId) {
                    m_extensions.Add(currentExt);
                }
            }
            return m_extensions.ToArray();
        }
        public void Associate(string progId, string executablePath, params string[] extensions)
        {
            foreach (string currentExt in extensions) {
                FileAssociationInfo ext = new FileAssociationInfo(currentExt);
                if (!ext.Exists) {
                    ext.Create(progId);
                }
                // ProgID is set even for existing extensions, which moves them over from any other
                // program.
                ext.ProgID = progId;
            }

            // Create program action
            ProgramAssociationInfo prog = new ProgramAssociationInfo(progId);
            if (!prog.Exists) {
                prog.Create();
            }

            // Only this overload creates the program entry and adds an "open" verb that runs
            // executablePath.
            prog.AddVerb(new ProgramVerb("open", executablePath));
        }

        public void Associate(string progId, params string[] extensions)
        {
            foreach (string currentExt in extensions)
            {
                FileAssociationInfo ext = new FileAssociationInfo(currentExt);
                if (!ext.Exists)
                {
                    ext.Create(progId);
                }
                ext.ProgID = progId;
            }
        }
    }
}
