/*
 * Builds contact search filters from configuration options. GetHistoryCustomFilters scans option
 * keys that start with "contact.history.filters-". It keeps only attributes that appear as
 * searchable among the enabled values of a business attribute enumerator read from the
 * configuration server. It turns each attribute's listed values into NOT-equal criteria joined by
 * OR. GetContactCustomFilters scans "contact.directory-permissions." keys and returns an
 * attribute-to-values map for the attributes that the contact attributes service accepts as
 * searchable. The enumerator lookup is lazy: it runs at most once per history call, and only when
 * a qualifying key exists.
 */
using System.Linq;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Contacts.Customer.Helper
{
	using System.Collections.Generic;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.Configuration;
	using Torravan.Platform.Commons.Logging;
	using Torravan.Desktop.Modules.Core.SDK.Configurations;
	using Torravan.Desktop.Modules.Contacts.Attributes;
	using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
	using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
	using Microsoft.Practices.Unity;
	using Torravan.Platform.Contacts.Protocols.ContactServer;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;

	internal class CustomFiltersHelper : ICustomFiltersHelper
	{
		private readonly IConfigManager configManager;
		private readonly ILogger log;
		private readonly IConfigurationService configurationService;
		private readonly IUnityContainer container;
		private readonly IContactAttributes contactAttributes;

		public CustomFiltersHelper(IConfigManager configManager, ILogger log,
			IConfigurationService configurationService, IUnityContainer container,
			IContactAttributes contactAttributes)
		{
			this.configManager = configManager;
			this.log = log.CreateChildLogger("CustomFilersHelper");
			this.configurationService = configurationService;
			this.container = container;
			this.contactAttributes = contactAttributes;
		}

		/// <summary>
		/// Looks up the enumerator named by the InteractionAttributesValueBusinessAttribute option
		/// for the working tenant. It then loads only that enumerator's enabled values and maps
		/// each one to a container-resolved attribute value. The list is empty when the option is
		/// empty or the enumerator is not found. When an exception interrupts the loop, the values
		/// added before it are still returned.
		/// </summary>
		private IList<IContactAttributeValue> GetInteractionAttributeValue()
		{
			IList<IContactAttributeValue> tmplist = new List<IContactAttributeValue>();
			string attributeName = ContactsOptions.Default.InteractionAttributesValueBusinessAttribute;
			// try reading from CfgEnumeratorValue in CS
			if (!string.IsNullOrEmpty(attributeName))
			{
				try
				{
					CfgEnumeratorQuery attquery = new CfgEnumeratorQuery();
					attquery.TenantDbid = this.configurationService.WorkingTenant;
					attquery.Name = attributeName;
					CfgEnumerator cfgEnum = this.configurationService.RetrieveObject<CfgEnumerator>(attquery);
					if (cfgEnum != null)
					{
						CfgEnumeratorValueQuery query = new CfgEnumeratorValueQuery();
						query.EnumeratorDbid = cfgEnum.DBID;
						query.TenantDbid = this.configurationService.WorkingTenant;
						query.State = CfgObjectState.CFGEnabled;
						if (log.IsDebugEnabled)
						{
							log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
						}
						ICollection<CfgEnumeratorValue> cfgEnumValues = this.configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(query);
						if (log.IsDebugEnabled)
						{
							log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
						}

						if (cfgEnumValues != null)
						{
							foreach (CfgEnumeratorValue cfgAttrValue in cfgEnumValues)
							{
								IContactAttributeValue attrValue = this.container.Resolve<IContactAttributeValue>();
								attrValue.Name = cfgAttrValue.Name;
								attrValue.DisplayName = cfgAttrValue.DisplayName;
								attrValue.Description = cfgAttrValue.Description;
								attrValue.BusinessAttributeName = attributeName;
								attrValue.GenerateDisplayNameAnnexValue(cfgAttrValue.UserProperties, configurationService.WorkingTenantName);
								//handle userProperties.
								KeyValueCollection secctions = cfgAttrValue.UserProperties.GetAsKeyValueCollection("settings");
								if (secctions != null)
								{
									// Comparison ignores case, so "TRUE" and "True" both mark the
									// value searchable or sortable; without a "settings" section
									// both flags keep whatever the resolved instance starts with.
									attrValue.IsSearchable
										= string.Compare(secctions.GetAsString("is-searchable"), "true", true) == 0;
									attrValue.IsSortable
										= string.Compare(secctions.GetAsString("is-sortable"), "true", true) == 0;
								}
								tmplist.Add(attrValue);

							}
						}
					}
				}
				catch (ProtocolException cfgServerEx)
				{
					// Protocol errors from the configuration server are logged as warnings and
					// other exceptions as errors; neither is rethrown.
					log.WarnFormat("GetInteractionAttributeValue: Connection Config Server Exception: {0}", cfgServerEx.Message);
				}
				catch (System.Exception ex)
				{
					log.Error("GetInteractionAttributeValue, Exception ", ex);
				}

			}

			return tmplist;
		}

		/// <summary>
		/// First entry whose name matches exactly (case-sensitive) decides the result; a null list
		/// or no match gives false.
		/// </summary>
		private bool IsValidSearchableAttribute(IList<IContactAttributeValue> list, string attributeName)
		{
			if (list == null)
				return false;

			foreach (IContactAttributeValue item in list)
			{
				if (item.Name == attributeName)
					return item.IsSearchable;
			}

			return false;
		}

		/// <summary>
		/// Each qualifying attribute becomes NOT(attr=v) per value, joined by OR when there are
		/// several. For example, "contact.history.filters-Category" set to "A,B" gives
		/// OR(NOT(Category=A), NOT(Category=B)), and a single value "A" gives just NOT(Category=A).
		/// Per-attribute nodes are wrapped in a top-level OR when more than one attribute
		/// qualifies. A lone node is returned as is, and null is returned when nothing qualifies.
		/// </summary>
		public ComplexSearchCriteria GetHistoryCustomFilters(IInteraction interaction)
		{
			ComplexSearchCriteria returnCri = null;
			SearchCriteriaCollection allCri = null;
			string ixn = "";
			IConfigManager cfgMgr = null;
			if (interaction != null)
			{
				// The interaction's contextual options take precedence; the injected manager is
				// used when there is no interaction or it has no contextual manager. ixn only
				// feeds debug messages.
				cfgMgr = interaction.ContextualConfigManager;
				ixn = interaction.ToString();
			}
			if (cfgMgr == null)
			{
				cfgMgr = this.configManager;
			}
			string[] allKeys = cfgMgr.AllKeys;
			if (allKeys != null)
			{
				IList<IContactAttributeValue> listCav = null;
				foreach (string key in allKeys)
				{
					if (key.StartsWith("contact.history.filters-"))
					{
						string attName = key.Substring("contact.history.filters-".Length);
						// The literal "<attribute>" suffix is treated as a placeholder key and
						// skipped.
						if (!string.IsNullOrEmpty(attName) && attName != "<attribute>")
						{
							// Loaded on first need only, so the configuration server is not
							// queried when no history filter key exists.
							if (listCav == null)
								listCav = GetInteractionAttributeValue();
							if (IsValidSearchableAttribute(listCav, attName))
							{
								// A missing value defaults to an empty array, which leaves col
								// null, so the attribute adds nothing.
								string[] attValues = cfgMgr.GetValueAsStringArray(key, new string[0]); //Multi-value attribute
								if (attValues != null)
								{
									// Either marker anywhere in the list drops the whole
									// attribute, even if other values are listed with it.
									if (attValues.Contains("$All$"))
									{
										if (log.IsDebugEnabled)
										{
											log.DebugFormat("Ignore Customer filter {0} cause:{2}, {1}",
												attName, ixn, "$All$");
										}
										continue;
									}
									if (attValues.Contains("$Other$"))
									{
										if (log.IsDebugEnabled)
										{
											log.DebugFormat("Ignore Customer filter {0} cause:{2}, {1}",
												attName, ixn, "$Other$");
										}
										continue;
									}
									SearchCriteriaCollection col = null;
									ComplexSearchCriteria csc = null;
									foreach (string attValue in attValues)
									{
										if (col == null)
											col = new SearchCriteriaCollection();
										SimpleSearchCriteria cri = new SimpleSearchCriteria();
										cri.AttrName = attName;
										cri.Operator = Operators.Equal;
										cri.AttrValue = attValue;
										// Each value gets its own NOT node, so the OR built below
										// keeps a record that differs from at least one listed
										// value.
										csc = new ComplexSearchCriteria();
										csc.Prefix = Prefixes.Not;
										csc.Criterias = new SearchCriteriaCollection();
										csc.Criterias.Add(cri);
										col.Add(csc);
									}
									if (col != null)
									{
										ComplexSearchCriteria complexSearchCriteria = null;
										if (col.Count > 1)
										{
											complexSearchCriteria = new ComplexSearchCriteria();
											complexSearchCriteria.Criterias = col;
											complexSearchCriteria.Prefix = Prefixes.Or;
										}
										else
										{
											// For a single value no wrapper is created: the lone
											// NOT node is added as it is.
											complexSearchCriteria = col[0] as ComplexSearchCriteria;
										}
										if (allCri == null)
											allCri = new SearchCriteriaCollection();
										allCri.Add(complexSearchCriteria);
									}
								}

							}
							else
								log.WarnFormat("GetHistoryCustomFilters, the CustomFilters '{0}' is ignored",
								    attName);
						}
					}
				}
			}
			if (allCri != null)
			{
				if (allCri.Count > 1)
				{
					returnCri = new ComplexSearchCriteria();
					returnCri.Criterias = allCri;
					returnCri.Prefix = Prefixes.Or;
				}
				else
				{
					returnCri = allCri[0] as ComplexSearchCriteria;
				}
			}
			return returnCri;
		}

		/// <summary>
		/// Reads only the injected manager, not any interaction-specific options. Attributes that
		/// are not searchable, or that have no values, are skipped with a warning. The result is an
		/// empty dictionary when nothing qualifies.
		/// </summary>
		public IDictionary<string,string[]> GetContactCustomFilters()
		{
			IDictionary<string, string[]> customFilters = new Dictionary<string, string[]>();

			string[] allKeys = configManager.AllKeys;
			if (allKeys != null)
			{
				foreach (string key in allKeys)
				{
					if (key.StartsWith("contact.directory-permissions."))
					{
						string attributeName = key.Substring("contact.directory-permissions.".Length);
						if (!string.IsNullOrEmpty(attributeName) && contactAttributes.IsValidSearchableAttribute(attributeName))
						{
							string[] attributeValues = configManager.GetValueAsStringArray(key, new string[0]);
							//Multi-value attribute
							if (attributeValues != null  && attributeValues.GetLength(0) > 0)
							{
								if (log.IsDebugEnabled)
								{
									log.DebugFormat("GetContactCustomFilters: Attribute {0} has been recognized as a valid searchable attribute with non empty values. Allowed values are {1}", attributeName, attributeValues.ToString());
								}

								customFilters.Add(attributeName, attributeValues);
							}
							else
							{
								if (log.IsWarnEnabled)
								{
									log.WarnFormat("GetContactCustomFilters: Values of attribute Attribute {0} is incorrect. Attribute ignored.", attributeName);
								}
							}
						}
						else
						{
							if (log.IsWarnEnabled)
							{
								log.WarnFormat("GetContactCustomFilters: Attribute {0} has not been recognized as a valid searchable attribute.", attributeName);
							}
						}
					}
				}
			}

			return customFilters;
		}
	}
}
