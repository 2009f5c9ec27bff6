/*
 * Tests a root logger built from key-value options, and a message template manager loaded from
 * text. Each logger test points Console.Out at a StringWriter before it creates the logger and
 * restores it after Close, so the captured text is exactly what the logger wrote to stdout.
 * Dispose restores the console again and deletes the temp folder for that instance. The tests
 * cover three paths: one Standard line must reach both the console and a single log file while an
 * Info line is dropped; a message is written by template id; a template file with hash comments is
 * loaded.
 */
using System;
using System.IO;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Logging;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging.Utilities;
using Xunit;

namespace Torravan.Platform.Logging.Tests
{
    /// <summary>
    /// A root logger built from 'log' options: the standard level goes to the console and to a
    /// file in a temp folder, in the full header format; lower levels are dropped.
    /// </summary>
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives each test its own folder, because xUnit creates a new
        /// class instance for every test, so log files from different runs never mix.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "log-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the original writer captured before any test swaps it, so Dispose can put it back
        /// even if a test throws between its SetOut calls.
        /// </summary>
        private readonly TextWriter stdout = Console.Out;

        public LoggerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            // The true argument deletes the folder together with the log files the logger wrote
            // into it.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Sets the threshold to the standard level, sends that level to the comma-separated
        /// outputs given, and picks the full message format that the regexes below expect.
        /// </summary>
        private static LogConfiguration Configure(string outputs)
        {
            var options = new KeyValueCollection();
            options.Add("verbose", "standard");
            options.Add("standard", outputs);
            options.Add("message-format", "full");
            return LogConfigurationFactory.Parse(options, null);
        }

        [Fact]
        public void OptionsConfigureConsoleAndFileWithLevelAndFormat()
        {
            // "stdout" selects the console and the path with base name "app" selects a file; the
            // glob below expects the file name to start with "app" and end in ".log".
            LogConfiguration config = Configure("stdout, " + Path.Combine(folder, "app"));

            var console = new StringWriter();
            // The console is redirected before the logger is created and restored only after
            // Close, so everything the logger writes to the console in between lands in this
            // StringWriter.
            Console.SetOut(console);
            IRootLogger logger = LoggerFactory.CreateRootLogger("App", config);
            logger.Error("disk is full");
            // Info is below the standard threshold, so this line must appear in neither output.
            logger.Info("just tracing");
            logger.Close();
            Console.SetOut(stdout);

            // Exactly one file is expected, so the file output must not be split across several
            // files.
            string[] files = Directory.GetFiles(folder, "app*.log");
            Assert.Single(files);
            string file = File.ReadAllText(files[0]);
            foreach (string output in new[] { console.ToString(), file })
            {
                // The level name comes first, then any header fields, then the logger name "App"
                // followed by the text.
                Assert.Matches(@"Standard .*App disk is full", output);
                Assert.DoesNotContain("just tracing", output);
            }
        }

        [Fact]
        public void TemplateMessageTakesTemplateLevelAndArguments()
        {
            var console = new StringWriter();
            Console.SetOut(console);
            IRootLogger logger = LoggerFactory.CreateRootLogger("App", Configure("stdout"));
            // Passes only a template id and one argument; the expected line shows that the
            // template supplies both the level and the text, with the argument substituted.
            logger.Write(2006, "app.cfg");
            logger.Close();
            Console.SetOut(stdout);

            Assert.Matches(@"Standard .*File 'app.cfg' not found", console.ToString());
        }

        [Fact]
        public void MessageFileWithHashCommentsLoadsItsTemplates()
        {
            var manager = new MessageTemplateManager();
            // The text has two '#' lines, a blank line, one pipe-separated header line and one
            // template line (id | level | name | text), so exactly one header and template 1006
            // must come out.
            manager.LoadFrom(new StringReader(
                "# Messages of the test application\n" +
                "\n" +
                "MsgIdentifier | Test | 1.0 | Test Messages | 1.0\n" +
                "# A template for user creation\n" +
                "1006 | Standard | STR_USERADD | Userid {0} has been created\n"));

            Assert.Single(manager.Headers);
            Assert.NotNull(manager.GetTemplate(1006));
        }
    }
}
