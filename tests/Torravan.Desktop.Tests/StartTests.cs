using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Outbound.Windows.Campaign;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
using Xunit;

namespace Torravan.Desktop.Tests
{
  public class StartTests
  {
    class TestBootstrapper : Bootstrapper
    {
      public TestBootstrapper() : base(new NullLogger()) { }

      public IUnityContainer TheContainer { get { return Container; } }

      // WPF controls and windows are not there under Mono: no region adapters, and the modules,
      // which build views (the core's enterprise services scan its WPF-typed classes), are listed
      // but not initialized.
      protected override RegionAdapterMappings ConfigureRegionAdapterMappings() { return null; }

      protected override void InitializeModules() { }
    }

    /// <summary>
    /// Runs the start in a domain of its own whose configuration is the start's App.config (the
    /// test host's domain reads the host's configuration), and tells what it found.
    /// </summary>
    public class Start : MarshalByRefObject
    {
      const string Key = @"""(?<k>[A-Z]\w*(?:\.\w+)+)""", Tr = @"LanguageDictionary\.Current\.Translate<string>\(\s*",
        Format = @"Format\(\s*(?:CultureInfo\.InvariantCulture\s*,\s*)?", Helper = @"\((?<=(?<!new )\b(?:Publish\w*|Show\w*Message|\w*Alert\w*)\()";
      // Where the modules read a text that has no default of its own: the alert ids (Id = "..." and the
      // Target its text is read from; handed to a helper; set in a variable an alert, a helper or a
      // format takes, unless the code only probes it), the keys read as a format or an image path
      // (string.Format, TranslateFormat with arguments and no ?? default, new Uri), the exception ids
      // the analyzers compose from the codes, and the action names (the team communicator reads a
      // grouped action's as String), and the labels, headers and tooltips read with Translate<string>(key, property)
      // and no default (images left out: a missing one is a blank placeholder), unless the code never shows them
      // (a local never read again, a private method never called). The forms start at a literal and look behind:
      // the sources are large.
      const string Call = @"LanguageDictionary\.Current\.\s*Translate\s*<[Ss]tring>\s*\(";
      static readonly Regex[] Reads = new[]
      {
        @"\bId\s*=\s*@?""(?<k>[\w.]+)""[\s\S]{0,160}?\bTarget\s*=\s*(?:@?""(?<p>\w+)""|[\w.]+)",
        @"(?<=" + Format + "|new Uri\\()" + Tr + Key + @"\s*,\s*""(?<p>\w+)""\s*\)",
        @"TranslateFormat\(\s*(?:LanguageDictionary\.Current\s*,\s*)?" + Key + @"\s*,\s*""(?<p>\w+)""\s*,(?![^;]*\?\?)",
        Helper + @"(?:[^;""{]|""[^""]*"")*?" + Key,
        @"""(?<=\b(\w+)\s*=\s*@?"")" + Key.Substring(1) + @"\s*;(?![\s\S]{0,2000}?=\s*" + Tr + @"\1\s*,\s*""\w+""\s*\)\s*;)(?=[\s\S]{0,12000}?(?:\bId\s*=\s*\1\b(?:[^}]*?\bTarget\s*=\s*@?""(?<p>\w+)"")?|"
          + Format + Tr + @"\1\s*,\s*""(?<p>\w+)""|" + Helper + @"[^;{]*\b\1\b))",
        @"(?<=\b(\w+)\s*=\s*)" + Tr + Key + @"\s*,\s*""(?<p>\w+)""\s*\)\s*;(?=[\s\S]{0,4000}?Format\([^;]*?\b\1\b)",
        @"(?<c>ChannelException)Type\.(?<k>\w+)\.ToString\(\)",
        @"new (?<c>InteractionWorkspaceException)\(\s*InteractionWorkspaceExceptionErrorCode\.(?<k>\w+)",
        @"\bNameId\s*=\s*""(?<k>[\w.]+)""(?:(?=(?:[^;]*;){1,4}\s*\w+\.Group\s*=)(?<g>)|)",
        Call + @"(?>(?<=(?:\b(?:var|string)\s+(\w+)\s*=|\bprivate\s+string\s+(\w+)\(\)\s*\{\s*return)\s*(?:Tomers\.WPF\.Localization\.)?" + Call + @")|)\s*"
          + Key + @"\s*,\s*""(?<p>(?!(?:Source|ResourceKey|ImageUrl)"")\w+)""\s*\)(?!\s*\?\?)(?(1)(?=[\s\S]*?(?<!\b(?:var|string)\s+)\b\1\b))"
          + @"(?(2)(?:(?=[\s\S]*?\b\2\s*\()|(?<=(?<!\bstring\s+)\b\2\s*\([\s\S]*)))"
      }.Select(r => new Regex(r)).ToArray();
      // And the views' texts: {lang:Loc Key=...,Target=...} in their XAML.
      static readonly Regex Loc = new Regex(@"\{\s*\w+:Loc\s+Key=(?<k>[\w.]+)\s*,\s*Target=(?<p>\w+)\s*\}");

      static string[] KeysWithoutValue(string root)
      {
        return Directory.GetFiles(root, "*.*", SearchOption.AllDirectories)
          .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml")) && !f.Contains("/tests/") && !f.Contains("/stubs/"))
          .SelectMany(f => (f.EndsWith(".xaml") ? new[] { Loc } : Reads).SelectMany(r => r.Matches(File.ReadAllText(f)).Cast<Match>()))
          // A target named by a constant is the Text property.
          .Select(m => (m.Groups["c"].Success ? m.Groups["c"].Value + "." : "") + m.Groups["k"].Value + " "
            + (m.Groups["g"].Success ? "String" : m.Groups["p"].Success ? m.Groups["p"].Value : "Text")).Distinct()
          .Where(read => LanguageDictionary.Current.Translate<string>(read.Split(' ')[0], read.Split(' ')[1]) == null).ToArray();
      }

      public string[] Run(string root)
      {
        var bootstrapper = new TestBootstrapper();
        bootstrapper.Run();
        var container = bootstrapper.TheContainer;
        var moduleManager = container.Resolve<IModuleManager>();
        // The modules the tasks load after the connect, each after the modules it depends on.
        var loaded = container.Resolve<IModuleEnumerator>().GetStartupLoadedModules().Select(m => m.ModuleName).ToList();
        foreach (TaskElement task in moduleManager.GetTasks())
          foreach (string name in task.ModulesToLoad.Split(','))
          {
            if (!moduleManager.GetModule(name).DependsOn.All(loaded.Contains))
              return new[] { "task " + task.Name + " loads " + name + " before what it depends on" };
            loaded.Add(name);
          }
        return new[]
        {
          string.Join(",", container.Resolve<IModuleEnumerator>().GetStartupLoadedModules().Select(m => m.ModuleName)),
          string.Join(",", moduleManager.GetModules().Select(m => m.ModuleName).Except(loaded)),
          container.Resolve<IModuleLoader>().GetType().FullName,
          (container == ContainerAccessPoint.Container).ToString(),
          (container.Resolve<ICommandManager>() == container.Resolve<ICommandManager>()).ToString(),
          // The dictionaries are loaded: the interaction window takes its media icons from them.
          LanguageDictionary.Current.Translate<string>("Common.Images.Media.Chat", "Ico"),
          string.Join(",", KeysWithoutValue(root)),
          // My Campaigns: the modes of a preview campaign (the stand-in's Spring).
          CampaignViewModelItem.CampaignDialingModeToDeliveryModeString(CampaignMode.PREVIEW) + " " + CampaignViewModelItem.CampaignDialingModeToString(CampaignMode.PREVIEW)
        };
      }
    }

    [Fact]
    public void StartLoadsTheCoreAndTheLoginTheTasksTheRestAfterTheirDependenciesAndTheLanguageDictionaries()
    {
      var previous = Environment.CurrentDirectory;
      var directory = Path.GetDirectoryName(typeof(Bootstrapper).Assembly.Location);
      Environment.CurrentDirectory = directory;
      var domain = AppDomain.CreateDomain("start", null, new AppDomainSetup
      {
        ApplicationBase = directory,
        ConfigurationFile = typeof(StartTests).Assembly.Location + ".config"
      });
      try
      {
        var start = (Start)domain.CreateInstanceAndUnwrap(typeof(Start).Assembly.FullName, typeof(Start).FullName);
        Assert.Equal(new[]
        {
          "CoreModule,WindowsModule",
          "",
          "Torravan.Desktop.Infrastructure.ModuleLoader",
          "True", "True",
          "/Torravan.Desktop.WPFCommon;component/Images/Media/chat.ico",
          "",
          "Manual Preview"
        }, start.Run(Path.GetFullPath(Path.Combine(directory, "../../../../.."))));
      }
      finally
      {
        AppDomain.Unload(domain);
        Environment.CurrentDirectory = previous;
      }
    }
  }
}
