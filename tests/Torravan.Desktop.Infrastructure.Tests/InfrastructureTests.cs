/*
 * Tests the desktop infrastructure without the rest of the application. Covered are the
 * configuration manager over a chain of in-memory dictionaries, chains of command built through
 * the command manager, the object container over a Unity container, and the module manager reading
 * themes and tasks from configuration files in the working directory. CreateContainer maps the
 * manager interfaces to types loaded by name from the infrastructure assembly and stores the
 * container in the static ContainerAccessPoint.Container. The chain of command is built without
 * running its constructor, by setting its private fields. Because tests change process-wide state,
 * the collection runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Infrastructure.Tests
{
  /// <summary>Options held in memory, as the application's configuration dictionaries hold them.</summary>
  class MemoryDictionary : ConfigDictionary
  {
    readonly string name;
    readonly Dictionary<string, object> values;

    public MemoryDictionary(string name, Dictionary<string, object> values) { this.name = name; this.values = values; }
    public override string Name { get { return name; } }
    /// <summary>
    /// Lookups go straight to the dictionary, so a key is found only under its exact spelling.
    /// </summary>
    public override bool GetValueImpl(string key, out object value) { return values.TryGetValue(key, out value); }
    /// <summary>
    /// Overwrites any existing value and always reports success. Register and Unregister below do
    /// nothing.
    /// </summary>
    public override bool SetValueImpl(string key, object value) { values[key] = value; return true; }
    public override bool RemoveImpl(string key) { return values.Remove(key); }
    public override void Register() { }
    public override void Unregister() { }
    public override string[] AllKeys { get { return values.Keys.ToArray(); } }
  }

  /// <summary>A step of a chain that fails.</summary>
  class FailingStep : IElementOfCommand
  {
    public string Name { get; set; }
    /// <summary>
    /// Throws instead of returning, so the test sees how the chain handles an exception from a
    /// step.
    /// </summary>
    public bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater) { throw new InvalidOperationException("no place"); }
  }

  /// <summary>A step of a chain that records its name and stops the chain when told to.</summary>
  class RecordingStep : IElementOfCommand
  {
    readonly List<string> run;
    readonly bool stop;

    public RecordingStep(List<string> run, bool stop) { this.run = run; this.stop = stop; }
    public string Name { get; set; }

    public bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
    {
      // Reads the argument from the CommandParameter key, so a chain must pass it under that key.
      // The entry is name:parameter, for example Check:call-1.
      run.Add(Name + ":" + parameters["CommandParameter"]);
      // true stops the chain after this step; false lets it go on.
      return stop;
    }
  }

  public interface IGreeter { }
  public class Greeter : IGreeter { }

  /// <summary>
  /// Tests in this collection run one after another, since one changes Environment.CurrentDirectory
  /// and all of them replace ContainerAccessPoint.Container.
  /// </summary>
  [CollectionDefinition("Working directory", DisableParallelization = true)]
  public class WorkingDirectoryCollection { }

  [Collection("Working directory")]
  public class InfrastructureTests
  {
    /// <summary>
    /// Appended to type names to make them assembly-qualified, so Type.GetType(name, true) loads
    /// the types and throws if one is not found.
    /// </summary>
    const string Assembly = ", Torravan.Desktop.Infrastructure";

    /// <summary>A container with the logger and the infrastructure services the application maps by name.</summary>
    static IUnityContainer CreateContainer()
    {
      var container = new UnityContainerEx();
      container.RegisterInstance<ILogger>(new NullLogger());
      // The container-controlled lifetime makes each manager a single instance per container.
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager" + Assembly, true), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager" + Assembly, true), new ContainerControlledLifetimeManager());
      // A static, so each call replaces the container set by the previous test.
      ContainerAccessPoint.Container = container;
      return container;
    }

    /// <summary>
    /// A ChainOfCommand made without its constructor, which asks the WPF Application (not in Mono)
    /// for its dispatcher; without one the chain reports its progress on the calling thread.
    /// </summary>
    static IChainOfCommand ChainOfCommandWithoutWpf()
    {
      var type = Type.GetType("Torravan.Desktop.Infrastructure.Commands.ChainOfCommand" + Assembly, true);
      // GetUninitializedObject runs no constructor or field initializer. The log and the step list
      // are set below by reflection, and every other field keeps its default.
      var chain = FormatterServices.GetUninitializedObject(type);
      type.GetField("log", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(chain, new NullLogger());
      type.GetField("chainOfcommand", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(chain, new List<IElementOfCommand>());
      return (IChainOfCommand)chain;
    }

    [Fact]
    public void ConfigManagerGivesTypedOptionsFromTheFirstDictionaryHoldingThemOrTheirDefaults()
    {
      var configManager = CreateContainer().Resolve<IConfigManager>();
      configManager.DictionaryChain.Add(new MemoryDictionary("Agent", new Dictionary<string, object> { { "voice.timer", "30" }, { "login.store", "false" } }));
      configManager.DictionaryChain.Add(new MemoryDictionary("Application", new Dictionary<string, object> {
        { "voice.timer", "60" }, { "gui.themes", "Default, HighContrast,," }, { "broadcast.timeout", "soon" }, { "InteractionWorkspace.Voice.canUse", "Grant" } }));

      // voice.timer is in both dictionaries. Agent was added first, so its "30" wins over
      // Application's "60", and the string is converted to an int.
      Assert.Equal(30, configManager.GetValueAsInt("voice.timer", 5));
      Assert.False(configManager.GetValueAsBoolean("login.store", true));
      // "Default, HighContrast,," is split on commas, with entries trimmed and empty entries
      // dropped.
      Assert.Equal(new[] { "Default", "HighContrast" }, configManager.GetValueAsStringArray("gui.themes", null));
      // "soon" is not a number, so the default 10 is returned.
      Assert.Equal(10, configManager.GetValueAsInt("broadcast.timeout", 10));
      // No dictionary holds this key, so its default is returned.
      Assert.Equal("standard", configManager.GetValueAsString("login.place-location-source", "standard"));
      Assert.True(configManager.Task("InteractionWorkspace.Voice.canUse"));
      Extensions.DisableTask("InteractionWorkspace.Voice.canUse");
      // After DisableTask the key reads as false, even though its value is still Grant.
      Assert.False(configManager.Task("InteractionWorkspace.Voice.canUse"));
    }

    [Fact]
    public void ChainOfCommandRunsItsStepsInOrderAndStopsAtTheStepThatSaysSo()
    {
      var container = CreateContainer();
      container.RegisterInstance(ChainOfCommandWithoutWpf());
      var commandManager = container.Resolve<ICommandManager>();
      var run = new List<string>();
      Func<string, bool, CommandActivator> step = (name, stop) => new CommandActivator { Name = name, Callback = () => new RecordingStep(run, stop) };
      commandManager.AddCommandToChainOfCommand("Answer", new List<CommandActivator> { step("Check", false), step("Stop", true), step("Answer", false) });
      // Inserting Log before Stop makes the order Check, Log, Stop, Answer.
      commandManager.InsertCommandToChainOfCommandBefore("Answer", "Stop", new List<CommandActivator> { step("Log", false) });

      // The plain value is passed as an object, and the steps still read it as CommandParameter,
      // as the expected entries show.
      commandManager.GetChainOfCommandByName("Answer").Execute((object)"call-1");

      // Stop returns true, so Answer never runs.
      Assert.Equal(new[] { "Check:call-1", "Log:call-1", "Stop:call-1" }, run);
      // An unknown name gives null instead of throwing.
      Assert.Null(commandManager.GetChainOfCommandByName("Unknown"));
    }

    [Fact]
    public void AFailingStepEndsTheChainWithoutReachingTheCaller()
    {
      var container = CreateContainer();
      container.RegisterInstance(ChainOfCommandWithoutWpf());
      var commandManager = container.Resolve<ICommandManager>();
      var run = new List<string>();
      commandManager.AddCommandToChainOfCommand("Login", new List<CommandActivator> {
        new CommandActivator { Name = "Check", Callback = () => new RecordingStep(run, false) },
        new CommandActivator { Name = "Connect", Callback = () => new FailingStep() },
        new CommandActivator { Name = "Show", Callback = () => new RecordingStep(run, false) } });
      var chain = commandManager.GetChainOfCommandByName("Login");

      // Passed as a dictionary, the parameters reach the steps with their own CommandParameter
      // key.
      chain.Execute(new Dictionary<string, object> { { "CommandParameter", "agent" } });

      // Connect throws, so Show never runs. The exception does not leave Execute, and the progress
      // still ends at 100 percent.
      Assert.Equal(new[] { "Check:agent" }, run);
      Assert.Equal(100.0, ((IProgressUpdater)chain).ProgressPercentage);
    }

    [Fact]
    public void ObjectContainerResolvesWhatTheModuleRegistered()
    {
      var objectContainer = new ObjectContainer(new UnityContainerEx());
      var named = new Greeter();
      // RegisterType with true keeps a single instance per container, as the next assertion shows.
      // The instance registered under "named" sits beside the unnamed registration.
      objectContainer.RegisterType<IGreeter, Greeter>(true).RegisterInstance<IGreeter>("named", named);

      Assert.Same(objectContainer.Resolve<IGreeter>(), objectContainer.Resolve<IGreeter>());
      Assert.Same(named, objectContainer.Resolve<IGreeter>("named"));
      // A second ObjectContainer over its own Unity container builds its own Greeter.
      Assert.NotSame(new ObjectContainer(new UnityContainerEx()).RegisterType<IGreeter, Greeter>().Resolve<IGreeter>(), objectContainer.Resolve<IGreeter>());
    }

    [Fact]
    public void ModuleManagerLoadsThemesAndTasksFromTheSectionsOfTheConfigurationFiles()
    {
      // Called only to set ContainerAccessPoint.Container; the returned container is not kept.
      CreateContainer();
      var directory = Path.Combine(Path.GetTempPath(), "themes-" + Guid.NewGuid());
      Directory.CreateDirectory(directory);
      // Both files declare the themes and tasks sections with their section types, so the
      // configuration system can read them.
      const string header = "<?xml version=\"1.0\"?><configuration><configSections><section name=\"themes\" type=\"Torravan.Desktop.Infrastructure.Theming.ThemesSection" + Assembly + "\" />" +
        "<section name=\"tasks\" type=\"Torravan.Desktop.Infrastructure.Config.TasksSection" + Assembly + "\" /></configSections>";
      // The main file gives two themes and the task. The module file then adds a display name and
      // a dictionary to Default and names the same task again.
      File.WriteAllText(Path.Combine(directory, "Desktop.exe.config"), header +
        "<themes><theme name=\"Default\" mainResourceDictionary=\"/default.xaml\"><xmlDictionaries><xmlDictionary name=\"main\" path=\"Languages\" /></xmlDictionaries></theme>" +
        "<theme name=\"HighContrast\" isHighContrast=\"true\" family=\"v9\" /></themes>" +
        "<tasks><task name=\"InteractionWorkspace.Voice.canUse\" clickOnceGroupsToDownload=\"Voice\" modulesToLoad=\"VoiceModule\" /></tasks></configuration>");
      File.WriteAllText(Path.Combine(directory, "Voice.module-config"), header +
        "<themes><theme name=\"Default\" displayNameKey=\"Theme.Default\"><xmlDictionaries><xmlDictionary name=\"voice\" path=\"Voice\" /></xmlDictionaries></theme></themes>" +
        "<tasks><task name=\"InteractionWorkspace.Voice.canUse\" clickOnceGroupsToDownload=\"Voice Sip\" modulesToLoad=\"SipModule\" /></tasks></configuration>");
      var previous = Environment.CurrentDirectory;
      try
      {
        // The module manager reads the files from the working directory. The directory is changed
        // here and restored in finally before the folder is deleted.
        Environment.CurrentDirectory = directory;
        var moduleManager = new ModuleManager();
        var themes = moduleManager.GetThemes();
        var task = moduleManager.GetTasks().Single();

        Assert.Equal(new[] { "Default", "HighContrast" }, themes.Select(t => t.Name));
        Assert.Equal("Theme.Default", themes[0].DisplayNameKey);
        // Default's dictionaries from both files are combined in file order: Languages from the
        // main file, then Voice from the module's file.
        Assert.Equal(new[] { "Languages", "Voice" }, themes[0].XmlDictionaries.GetXmlDictionariesPaths());
        Assert.True(themes[1].IsHighContrast);
        // Neither file gives Default a family, so it reads v85.
        Assert.Equal("v85", themes[0].Family);
        // A task a module's file names again adds its download groups and modules.
        Assert.Equal("Voice,Sip", task.ClickOnceGroupsToDownload);
        Assert.Equal("VoiceModule,SipModule", task.ModulesToLoad);
      }
      finally
      {
        Environment.CurrentDirectory = previous;
        Directory.Delete(directory, true);
      }
    }
  }
}
