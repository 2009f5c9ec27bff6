/*
 * Keeps a registry of named command recipes, each an ordered list of CommandActivator entries, and
 * turns a recipe into a cached IChainOfCommand on first request. Add and Insert calls edit the
 * recipe lists. CreateChainOfCommandByName and GetChainOfCommandByName resolve a chain from the
 * Unity container, make one element per activator and cache the chain by name. The cache is
 * checked first, so recipe edits made after a chain is built only take effect once
 * RemoveChainOfCommandByName drops it. DumpToLog reads the recipes, not the cache, and writes them
 * to the log, an HTML list file and a MediaWiki table file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.Commands
{
    internal class CommandManager : ICommandManager
    {
        public CommandManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("CommandManager");
            this.log.Debug("CommandManager()");
            CommandsByName = new Dictionary<string, IList<CommandActivator>>();
            ChainOfCommandByName = new Dictionary<string, IChainOfCommand>();
        }

        readonly ILogger            log;
        readonly IUnityContainer    container;

        /// <summary>
        /// Recipe lists keyed by command name; the lists are edited in place by the Add and Insert
        /// methods and read when a chain is built or dumped.
        /// </summary>
        public IDictionary<string, IList<CommandActivator>>    CommandsByName { get; private set; }

        /// <summary>
        /// Key is the commandName
        /// </summary>
        IDictionary<string, IChainOfCommand> ChainOfCommandByName { get; set; }

        /// <summary>
        /// Appends to the end of the named recipe, creating it on first use; nothing is
        /// deduplicated, so registering the same activators twice adds them twice.
        /// </summary>
        public void AddCommandToChainOfCommand(string commandName, IList<CommandActivator> elementsOfCommandType)
        {
            log.DebugFormat("AddCommandToChainOfCommand({0}, [{1}])", commandName, elementsOfCommandType.Count);
            IList<CommandActivator> elements = null;
            if (!CommandsByName.TryGetValue(commandName, out elements))
            {
                elements = CommandsByName[commandName] = new List<CommandActivator>();
            }
            elements.AddRange(elementsOfCommandType);
}

        /// <summary>
        /// Inserts the new activators right after the first entry whose Name equals
        /// afterElementOfCommandName, keeping their given order; if the recipe is new or no entry
        /// matches, they are appended at the end. Example: [A, B, C] after A with [X, Y] finds
        /// index 0, puts X at 1 and Y at 2, giving [A, X, Y, B, C].
        /// </summary>
        public void InsertCommandToChainOfCommandAfter(string commandName, string afterElementOfCommandName, IList<CommandActivator> elementsOfCommandType)
        {
            log.DebugFormat("InsertCommandToChainOfCommandAfter({0}, {1}, [{2}])", commandName, afterElementOfCommandName, elementsOfCommandType.Count);
            IList<CommandActivator> elements = null;
            if (!CommandsByName.TryGetValue(commandName, out elements))
            {
                elements = CommandsByName[commandName] = new List<CommandActivator>();
            }
            else
            {
                var foundElement = elements.FirstOrDefault(commandeActivator => commandeActivator.Name == afterElementOfCommandName);
                if (foundElement != null)
                {
                    int index = elements.IndexOf(foundElement);
                    if (index != -1)
                    {
                        foreach (var element in elementsOfCommandType)
                        {
                            // Pre-increment places each new item one slot past the item inserted
                            // before it.
                            elements.Insert(++index, element);
                        }
                        return;
                    }
                }

            }
            elements.AddRange(elementsOfCommandType);
        }

        /// <summary>
        /// Same as the after variant, but the new activators go in front of the first entry named
        /// beforeElementOfCommandName. Example: [A, B, C] before B with [X, Y] finds index 1, puts
        /// X at 1 and Y at 2, giving [A, X, Y, B, C].
        /// </summary>
        public void InsertCommandToChainOfCommandBefore(string commandName, string beforeElementOfCommandName, IList<CommandActivator> elementsOfCommandType)
        {
            log.DebugFormat("InsertCommandToChainOfCommandBefore({0}, {1}, [{2}])", commandName, beforeElementOfCommandName, elementsOfCommandType.Count);
            IList<CommandActivator> elements = null;
            if (!CommandsByName.TryGetValue(commandName, out elements))
            {
                elements = CommandsByName[commandName] = new List<CommandActivator>();
            }
            else
            {
                var foundElement = elements.FirstOrDefault(commandeActivator => commandeActivator.Name == beforeElementOfCommandName);
                if (foundElement != null)
                {
                    int index = elements.IndexOf(foundElement);
                    if (index != -1)
                    {
                        foreach (var element in elementsOfCommandType)
                        {
                            // Post-increment: the first item takes the matched entry's slot and
                            // pushes it right, and each next item follows the one just inserted.
                            elements.Insert(index++, element);
                        }
                        return;
                    }
                }

            }
            elements.AddRange(elementsOfCommandType);
        }


        /// <summary>
        /// Returns the cached chain if one exists, otherwise builds one. When no recipe is
        /// registered under commandName it returns null and caches nothing, so a later registration
        /// can still produce a chain.
        /// </summary>
        public IChainOfCommand CreateChainOfCommandByName(string commandName)
        {
            log.DebugFormat("CreateChainOfCommandByName({0})", commandName);
            IChainOfCommand chainOfCommand = null;
            // The cache lock is taken before the recipe lock. GetChainOfCommandByName calls this
            // method while it already holds the cache lock, and Monitor locks are re-entrant, so
            // that nested acquisition does not block.
            lock (((System.Collections.ICollection)ChainOfCommandByName).SyncRoot)
            {
            if (ChainOfCommandByName.TryGetValue(commandName, out chainOfCommand))
            {
                log.WarnFormat("The chain of command {0} already exist. I return the previously created chain of command!", commandName);
                return chainOfCommand;
            }

            lock (((System.Collections.ICollection)CommandsByName).SyncRoot)
            {
                IList<CommandActivator> elementsOfCommand = null;
                if (CommandsByName.TryGetValue(commandName, out elementsOfCommand))
                {
                    // Each chain is a new container resolve; its Name is set and it is cached
                    // before its elements are added, all while both locks are held.
                    chainOfCommand = container.Resolve<IChainOfCommand>();
                    chainOfCommand.Name = commandName;
                    ChainOfCommandByName.Add(commandName, chainOfCommand);
                    foreach (CommandActivator element in elementsOfCommand)
                    {
                        {
                            bool isValid = true;

                            if (isValid)
                            {
                                IElementOfCommand elementOfCommand = null;
                                // The container is tried first, so a registered type is used ahead
                                // of the Callback. The Callback is used when CommandType is null,
                                // when resolution throws, or when the result is not an
                                // IElementOfCommand.
                                if (element.CommandType != null)
                                {
                                    try
                                    {
                                        elementOfCommand = container.Resolve(element.CommandType) as IElementOfCommand;
                                    }
                                    catch (Exception ex)
                                    {
                                        log.ErrorFormat("Cannot instanciate the command '{0}'. {1}", element.CommandType != null ? element.CommandType.ToString() : "NoName", ex.ToString());
                                    }
                                }
                                if (elementOfCommand == null)
                                {
                                    elementOfCommand = element.GetElementOfCommand();
                                }

                                if (elementOfCommand != null)
                                {
                                    // The activator's Name replaces whatever name the element
                                    // already had, even when the activator's Name is null.
                                    elementOfCommand.Name = element.Name;
                                    chainOfCommand.Chain.Add(elementOfCommand);
                                }
                                else
                                {
                                    // An activator that yields no element is logged and skipped;
                                    // the chain is still returned with the remaining elements.
                                    log.ErrorFormat("Cannot instanciate the command '{0}'.", element.CommandType != null ? element.CommandType.ToString() : "NoName");
                                }
                            }
                        }
                    }
                }
            }

            }

            return chainOfCommand;
        }

        /// <summary>
        /// Holds the cache lock across both the lookup and the build, so concurrent callers asking
        /// for the same missing name receive the same chain instance.
        /// </summary>
        public IChainOfCommand GetChainOfCommandByName(string commandName)
        {
            log.DebugFormat("GetChainOfCommandByName({0})", commandName);
            lock (((System.Collections.ICollection)ChainOfCommandByName).SyncRoot)
            {
                IChainOfCommand chainOfCommand = null;
                if (ChainOfCommandByName.TryGetValue(commandName, out chainOfCommand))
                {
                    return chainOfCommand;
                }

                return CreateChainOfCommandByName(commandName);
            }
        }

        /// <summary>
        /// Only removes the chain from the cache and returns it, or returns null with an error log
        /// when it is absent. The recipe stays, so the next Get builds a new chain from the current
        /// recipe.
        /// </summary>
        public IChainOfCommand RemoveChainOfCommandByName(string commandName)
        {
            log.DebugFormat("RemoveChainOfCommandByName({0})", commandName);
            IChainOfCommand chainOfCommand = null;
            lock (((System.Collections.ICollection)ChainOfCommandByName).SyncRoot)
            {
                if (ChainOfCommandByName.TryGetValue(commandName, out chainOfCommand))
                {
                    ChainOfCommandByName.Remove(commandName);
                }
                else
                {
                    log.ErrorFormat("The chain of command {0} doesn't exist.", commandName);
                }
            }

            return chainOfCommand;
        }

        /// <summary>
        /// Writes two files into the current working directory, named with DateTime.Now as a
        /// Windows file time, and mirrors chain and element names to the info log.
        /// </summary>
        public void DumpToLog()
        {

            // HTML
            using (var writer = new System.IO.StreamWriter(string.Format("DumpChainOfCommandsInHTML-{0}.htm", DateTime.Now.ToFileTime())))
            {
                List<String> keys = new List<String>(CommandsByName.Keys);
                // Sorted with the default string comparer so the output order does not depend on
                // dictionary order.
                keys.Sort();
                writer.WriteLine("<ul>");
                foreach (var key in keys)
                {
                    log.Info(String.Format("* {0}", key));
                    writer.WriteLine("\t<li><strong>{0}</strong></li>", key);

                    IList<CommandActivator> elements = CommandsByName.TryGetValue(key);
                    if (elements != null)
                    {
                        if (elements.Count > 0)
                        {
                            writer.WriteLine("\t\t<ul>");
                        }

                        foreach (var element in elements)
                        {

                            string elementName = element.Name;

                            Type elementType = null;
                            IElementOfCommand elementOfCommand = null;
                            // Elements are instantiated here the same way as in
                            // CreateChainOfCommandByName, only to learn each element's runtime
                            // type; they are neither cached nor added to any chain.
                            if (element.CommandType != null)
                            {
                                try
                                {
                                    elementOfCommand = container.Resolve(element.CommandType) as IElementOfCommand;
                                }
                                catch (Exception ex)
                                {
                                    log.ErrorFormat("Cannot instanciate the command '{0}'. {1}", element.CommandType != null ? element.CommandType.ToString() : "NoName", ex.ToString());
                                }
                            }

                            if (elementOfCommand == null)
                            {
                                elementOfCommand = element.GetElementOfCommand();
                            }

                            if (elementOfCommand != null)
                            {
                                elementType = elementOfCommand.GetType();
                                // An activator without a Name is listed under its element's type
                                // name; if no instance can be made, the name is written empty.
                                if (String.IsNullOrEmpty(elementName))
                                {
                                    elementName = elementType.Name;
                                }
                            }


                            log.Info(String.Format("\t* {0}", elementName));
                            writer.WriteLine("\t\t\t<li>{0}</li>", elementName);

                            if (elementType != null)
                            {
                                // Check if the element is decorator by a ElementOfCommandAttribute
                                var elementOfCommandAttributes = (ElementOfCommandAttribute[])elementType.GetCustomAttributes(typeof(ElementOfCommandAttribute), false);
                                if (elementOfCommandAttributes.Length > 0)
                                {
                                    ElementOfCommandAttribute elementOfCommandAttribute = elementOfCommandAttributes[0];

                                    if (!string.IsNullOrEmpty(elementOfCommandAttribute.parameters))
                                    {
                                        writer.WriteLine("\t\t\t<ul>");
                                        // The parameters text is a '|'-separated list; empty
                                        // pieces are dropped and each piece is trimmed before it
                                        // is written.
                                        var parameters = elementOfCommandAttribute.parameters.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (var parameter in parameters)
                                        {
                                            var parameterToDislplay = parameter.Trim();
                                            log.Info(String.Format("\t\t* {0}", parameterToDislplay));
                                            writer.WriteLine("\t\t\t\t<li>{0}</li>", parameterToDislplay);
                                        }
                                        writer.WriteLine("\t\t\t</ul>");
                                    }
                                }

                            }
                        }

                        if (elements.Count > 0)
                        {
                            writer.WriteLine("\t\t</ul>");
                        }
                    }
                }
                writer.WriteLine("</ul>");
            }

            // Wikimarkup Mediawiki
            using (var writer = new System.IO.StreamWriter(string.Format("DumpChainOfCommandsInWikiMarkup-{0}.txt", DateTime.Now.ToFileTime())))
            {
                List<String> keys = new List<String>(CommandsByName.Keys);
                keys.Sort();

                // Maps each short type name to its full text across the whole file, so only the
                // first parameter using a short name writes a MediaWiki ref with the full text,
                // and later ones write a named back-reference.
                Dictionary<String, String> arrayNameRef_plus_Assembly = new Dictionary<String, String>();

                // The {| and |} lines open and close one MediaWiki table holding every chain, and
                // each chain adds a shaded header row spanning both columns.
                writer.WriteLine("{|");
                foreach (var key in keys)
                {
                    log.Info(String.Format("* {0}", key));
                    writer.WriteLine("|-valign=\"top\"\n" + "| bgcolor=\"#e6f4ff\"  colspan=\"2\" |'''Chain''' {0}", key);

                    IList<CommandActivator> elements = CommandsByName.TryGetValue(key);
                    if (elements != null)
                    {
                        foreach (var element in elements)
                        {
                            string elementName = element.Name;

                            Type elementType = null;
                            IElementOfCommand elementOfCommand = null;
                            if (element.CommandType != null)
                            {
                                try
                                {
                                    elementOfCommand = container.Resolve(element.CommandType) as IElementOfCommand;
                                }
                                catch (Exception ex)
                                {
                                    log.ErrorFormat("Cannot instanciate the command '{0}'. {1}", element.CommandType != null ? element.CommandType.ToString() : "NoName", ex.ToString());
                                }
                            }

                            if (elementOfCommand == null)
                            {
                                elementOfCommand = element.GetElementOfCommand();
                            }

                            if (elementOfCommand != null)
                            {
                                elementType = elementOfCommand.GetType();
                                if (String.IsNullOrEmpty(elementName))
                                {
                                    elementName = elementType.Name;
                                }
                            }


                            log.Info(String.Format("\t* {0}", elementName));
                            writer.WriteLine("|-valign=\"top\"\n" + "|\n*{0}", elementName);

                            try
                            {
                                if (elementType != null)
                                {
                                    // Check if the element is decorator by a ElementOfCommandAttribute
                                    var elementOfCommandAttributes = (ElementOfCommandAttribute[])elementType.GetCustomAttributes(typeof(ElementOfCommandAttribute), false);
                                    if (elementOfCommandAttributes.Length > 0)
                                    {
                                        ElementOfCommandAttribute elementOfCommandAttribute = elementOfCommandAttributes[0];

                                        if (!string.IsNullOrEmpty(elementOfCommandAttribute.parameters))
                                        {
                                            // Opens the second cell of the element's row, which
                                            // holds the parameter bullets.
                                            writer.WriteLine("| ");

                                            var parameters = elementOfCommandAttribute.parameters.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                            foreach (var parameter in parameters)
                                            {
                                                var parameterToDislplay = parameter.Trim();
                                                log.Info(String.Format("\t\t* {0}", parameterToDislplay));


                                                // Each parameter is read as name:type, and the part
                                                // after the last '.' of the type becomes the short
                                                // name. Example: count:System.Int32 writes "count:
                                                // Int32" with a ref named Int32 whose body is
                                                // System.Int32 the first time, and only <ref
                                                // name="Int32" /> after that.
                                                String[] parameterValue = parameterToDislplay.Split(':');
                                                String forDisplayString = parameterValue[1].Substring(parameterValue[1].LastIndexOf('.') + 1);
                                                String forDisplayStringLinkedVersion = parameterValue[0];
                                                if(arrayNameRef_plus_Assembly.ContainsKey(forDisplayString)){
                                                    
                                                    forDisplayStringLinkedVersion = parameterValue[0] + ": "+forDisplayString+"" + "<ref name=\""+forDisplayString+"\" />";
                                                }else
                                                {
                                                    arrayNameRef_plus_Assembly.Add(forDisplayString,parameterValue[1]);
                                                    forDisplayStringLinkedVersion = parameterValue[0] + ": "+forDisplayString+"" + "<ref name=\""+forDisplayString+"\" >"+parameterValue[1]+"</ref>";
                                                }
                                                
                                                writer.WriteLine("*{0}", forDisplayStringLinkedVersion);
                                            }
                                        }
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                // A parameter with no ':' makes parameterValue[1] throw; the
                                // message goes to the console, that element's remaining parameters
                                // are skipped, and the dump continues with the next element.
                                Console.WriteLine(ex.Message);
                            }
                        }

                    }
                }
                writer.WriteLine("|}");
            }
        }
    }
}
