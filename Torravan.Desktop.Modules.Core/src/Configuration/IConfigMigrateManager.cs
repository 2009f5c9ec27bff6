/*
 * Defines the migration calls: StartDataMigration and EndDataMigration bracket the work, sections
 * and files are queued for removal, and callers can set IsMigrationFailed.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Core.Configuration
{
    public interface IConfigMigrateManager
    {
        void StartDataMigration();

        void EndDataMigration();

        void AddSectionForRemoving(string section);

        void AddFileForRemoving(string file);

        bool IsMigrationFailed { get; set; }

        string GetFormerRecordLocation(KeyValueCollection agentUserProperties);
    }
}
