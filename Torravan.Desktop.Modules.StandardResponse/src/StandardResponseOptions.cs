/*
 * Reads the standard response settings from the config manager held by the base Options class;
 * every key starts with "standard-response." and has a built-in default. CreateInstance builds one
 * shared Default instance. GetContextualInstance builds a fresh instance over an interaction's own
 * config manager, or returns Default when the interaction is null. Grid column layouts are stored
 * as comma-separated "name=size=index" entries, one setting for the list and one for the tree.
 * SetSRLGridColumnSize rewrites these entries and GetSRLGridColumnSize reads them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.StandardResponse
{
	public class StandardResponseOptions : Options
	{
		static private Dictionary<IInteraction, StandardResponseOptions> dictionaryWindowsOptionsByInteraction = new Dictionary <IInteraction, StandardResponseOptions>();

		public const string DefaultSearchTypeAllKeywords = "AllKeywords";
		public const string DefaultSearchTypeAnyKeyword = "AnyKeyword";
		public const string DefaultSearchTypeExactText = "ExactText";

		/// <summary>
		/// Per-instance fallback that DefaultSearchType uses when the setting is absent; it is
		/// AnyKeyword unless changed on the instance.
		/// </summary>
		public string DefaultSearchTypeDefaultValue = DefaultSearchTypeAnyKeyword; 

		/// <summary>
		/// Stays null until CreateInstance runs, and each later call replaces it.
		/// </summary>
		static public StandardResponseOptions Default { get; private set; }

		private StandardResponseOptions(IConfigManager configManager) : base(configManager) {}

		static public void CreateInstance( IConfigManager theConfigManager )
		{
			Default = new StandardResponseOptions(theConfigManager);
		}

		static public StandardResponseOptions CreateNewInstance(IConfigManager configManager)
		{
			return new StandardResponseOptions(configManager);
		}

		static public StandardResponseOptions GetContextualInstance(IInteraction interaction)
		{
			// Nothing is cached: each call with a non-null interaction builds a new instance over
			// that interaction's config manager.
			StandardResponseOptions theINstance = Default;

			if (null != interaction)
			{
				theINstance = CreateNewInstance(interaction.ContextualConfigManager);
			}
			return theINstance;
		}

		[Obsolete("Since 8.1.3")]
		static public StandardResponseOptions RemoveContextualInstance(IInteraction interaction)
		{
			// Removes nothing, because contextual instances are never stored; it only returns
			// Default.
			return Default;
		}

		public string DefaultSearchType()
		{
			return configManager.GetValueAsString("standard-response.default-search-type", DefaultSearchTypeDefaultValue);
		}

		public int CheckUpdateInterval
		{
			get { return configManager.GetValueAsInt("standard-response.check-update-interval", 3600); }
		}

		public string VisibilityDetailsPanel {
			// Returns null when the value is missing or is not a string.
			get { return configManager["standard-response.visibility-details-panel"] as string; }
			set { configManager["standard-response.visibility-details-panel"] = value.ToString(); }
		}

		public int MinimumRelevancy
		{
			get { return configManager.GetValueAsInt("standard-response.suggested-responses-min-relevancy", 50); }
		}

		public string[] Languages
		{
			get 
			{ 
				return configManager.GetValueAsStringArray("standard-response.languages", new string[] { "$All$" }); 
			}
		}

		public string[] Categories
		{
			get
			{
				List<string> theConfigTest = new List<string>();
				// A value other than "$All$" is split on commas and semicolons, with empty pieces
				// dropped and the rest trimmed. For example, "Sales; Billing,,Support" gives
				// ["Sales", "Billing", "Support"].
				string _configCategories = configManager.GetValueAsString("standard-response.categories", "$All$");
				if (_configCategories.Equals("$All$"))
				{
					theConfigTest.Add("$All$");
				}
				else
				{
					string[] theConfigArray = _configCategories.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
					for (int i=0; i<theConfigArray.Length; i++)
					{
						theConfigArray[i] = theConfigArray[i].Trim();
					}
					return theConfigArray;
				}

				return theConfigTest.ToArray();
			}
		}

		public bool EnableUsageFeedback
		{
			get { return configManager.GetValueAsBoolean("standard-response.enable-usage-feedback", true); }
		}

		public string SRLColumns
		{
			get{ return configManager.GetValueAsString("standard-response.list.columns", ""); }
			set { configManager["standard-response.list.columns"] = value; }
		}

		public string SRLTreeColumns
		{
			get { return configManager.GetValueAsString("standard-response.tree.columns", ""); }
			set { configManager["standard-response.tree.columns"] = value; }
		}

		/// <summary>
		/// Rewrites one "name=size=index" entry, matching the name case-insensitively and leaving
		/// the other entries in place. With "Name=120=0,Date=80=1", a call with index -1, name
		/// "date" and size 100 yields "Name=120=0,date=100=1". A negative index keeps the stored
		/// order, and the passed name's casing replaces the old one. An unmatched name is appended,
		/// and an empty setting starts a new list.
		/// </summary>
		public void SetSRLGridColumnSize(int index, string name, int size, bool isTree)
		{
			string newvalue = "";
			string value = "";

			string configColumns = isTree ? SRLTreeColumns : SRLColumns;

			if (string.IsNullOrWhiteSpace(configColumns))
			{
				newvalue = string.Format("{0}={1}={2}", name, size, index);
			}
			else
			{
				string[] columns = configColumns.Split(new char[] { ',' });

				bool foundName = false;

				for (int i = 0; i < columns.Length; i++)
				{
					string[] parameters = columns[i].Split(new char[] { '=' });

					if (name.Equals(parameters[0], StringComparison.InvariantCultureIgnoreCase))
					{
						foundName = true;
						int orderIndex = index;
						if (index<0 && parameters.Length>2)
						{
							orderIndex = int.Parse(parameters[2]);
						}
						value = string.Format("{0}={1}={2}", name, size, orderIndex);
					}
					else
					{
						value = columns[i];
					}

					// Commas go only between entries, never before the first one.
					if (string.IsNullOrWhiteSpace(newvalue))
					{
						newvalue += value;
					}
					else
					{
						newvalue = newvalue + "," + value;
					}
				}
				// In case there are new column like refresh after SRL is updated
				if (!foundName)
				{
					value = string.Format("{0}={1}={2}", name, size, index);

					if (string.IsNullOrWhiteSpace(newvalue))
					{
						newvalue += value;
					}
					else
					{
						newvalue = newvalue + "," + value;
					}
				}
			}
			
			if (isTree)
			{
				SRLTreeColumns = newvalue;
            }
			else
			{
				SRLColumns = newvalue;
            }
		}

		/// <summary>
		/// Returns the size (second field) when isResultSize is true, otherwise the order index
		/// (third field), which needs an entry with three parts. With "Name=120=0" it returns 120
		/// or 0. No match, or an empty setting, gives -1.
		/// </summary>
		public int GetSRLGridColumnSize(string name, bool isTree, bool isResultSize)
		{
			string configColumns = isTree ? SRLTreeColumns : SRLColumns;

			if (string.IsNullOrWhiteSpace(configColumns))
			{
				return -1;
			}

			string[] columns = configColumns.Split(new char[] { ',' });

			foreach (string theColumn in columns)
			{
				string[] parameters = theColumn.Split(new char[] { '=' });
				
				if ( (!string.IsNullOrWhiteSpace(parameters[0])) && name.Equals(parameters[0], StringComparison.InvariantCultureIgnoreCase) 
					&& (!string.IsNullOrWhiteSpace(parameters[1])) && ((isResultSize) ? true : (parameters.Length>2) ) 
				)
				{
					if (isResultSize)
					{
					    return int.Parse(parameters[1]);
					}
					else
					{
			            return int.Parse(parameters[2]);
					}
				}
			}

			return -1;
		}
	}
}
