/*
 * Checks that ListerParser.parseToOutput reads a file of table-cell lines and passes each record
 * to the searcher's AddRecord with type "Lister", skipping a line with too many values while still
 * reading the lines after it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Moq;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Xunit;

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>
    /// The reader of a phone-directory export, one record per line, into the searcher.
    /// </summary>
    public class ListerParserTests
    {
        [Fact]
        public void ALineWithTooManyValuesIsSkippedAndTheLinesAfterItAreStillRead()
        {
            string path = Path.GetTempFileName();
            try
            {
                // Twelve cells, "<td>v1</td>" through "<td>v12</td>", make the line the parser
                // must skip.
                string tooMany = string.Concat(Enumerable.Range(1, 12).Select(i => "<td>v" + i + "</td>"));
                File.WriteAllLines(path, new[] { "<td>1</td><td>Ann</td>", tooMany, "<td>3</td><td>Bob</td>" });
                var names = new List<string>();
                var searcher = new Mock<IMySearcher>();
                // Collects each record's "Name" value in call order.
                searcher.Setup(s => s.AddRecord(It.IsAny<Dictionary<string, string>>(), "Lister"))
                    .Callback<Dictionary<string, string>, string>((record, type) => names.Add(record["Name"]))
                    .Returns(true);

                new ListerParser().parseToOutput(path, searcher.Object);

                // Only Ann and Bob, in file order, prove the middle line added nothing.
                Assert.Equal(new[] { "Ann", "Bob" }, names);
            }
            finally
            {
                // Deleting in finally removes the temp file even when an assertion fails.
                File.Delete(path);
            }
        }
    }
}
