#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.SwitchPolicy;

#endregion

namespace Torravan.Enterprise.Services.Commons
{
	/// <summary>
	/// Static helper enabling a certain degree of decoupling between services
	/// </summary>
	public static class Utils
	{
		#region Variables

		/// <summary>
		/// Key looked up on the incoming message to read the device number appended to the
		/// interaction id.
		/// </summary>
		private const string kThisDN = "ThisDN";
		private const string kLink = "@";

		#endregion
		#region SwitchInteraction

		/// <summary>
		/// Returns a Simple Switch Policy
		/// </summary>
		/// <param name="switchModelType">SwitchModelType string</param>
		/// <param name="logger"></param>
		/// <returns></returns>
		internal static IProtocolRule GetSimpleSwitchPolicy(string switchModelType, ILogger logger)
		{
			// A null model type yields null instead of a policy, so callers must handle a missing
			// policy.
			if (null != switchModelType)
			{
				// Elapsed time is taken from wall-clock ticks around the constructor only for the
				// debug log; a clock change can make it negative.
				var st = new TimeSpan(DateTime.Now.Ticks);
				var protocolRuleal = new SimpleSwitchPolicy(switchModelType);
				var et = new TimeSpan(DateTime.Now.Ticks);
				if (logger != null)
				{
					logger.Debug(string.Format(CultureInfo.InvariantCulture, "Creating SimpleSwitchPolicy in {0} ms", (et - st).TotalMilliseconds));
				}
				return protocolRuleal;
			}
			return null;
		}
		#endregion
		#region Filters helpers

		/// <summary>
		/// Get a string Filter list from EnterpriseFilterAttribute array 
		/// </summary>
		/// <param name="filterList"></param>
		/// <returns></returns>
		public static string[] GetFilters(Attribute[] filterList)
		{
			// Null or empty input returns null, not an empty array; a non-empty input always
			// returns an array.
			string[] filters = null;
			if (null != filterList)
			{
				if (filterList.GetLength(0) > 0)
				{
					var arrayList = new ArrayList();
					if (arrayList != null)
					{
						foreach (var attr in filterList)
						{
							// Hard cast: any attribute in the array that is not an
							// EnterpriseFilterAttribute throws InvalidCastException rather than
							// being skipped.
							var enterpriseFilter = (EnterpriseFilterAttribute)attr;
							if (null != enterpriseFilter)
							{
								// Filters from all attributes are concatenated in attribute order;
								// duplicates are kept.
								arrayList.AddRange(enterpriseFilter.Filters);
							}
						}
						filters = new string[arrayList.Count];
						arrayList.CopyTo(filters);
					}
				}
			}
			return filters;
		}

        /// <summary>
        /// Get a string Filter list from EnterpriseFilterAttribute array 
        /// </summary>
        /// <param name="filterList"></param>
        /// <param name="channelFilter"></param>
        /// <returns></returns>
        public static string[] GetFilters(Attribute[] filterList, IFilter channelFilter)
        {
            // Unlike the overload above, this one returns an empty array for null input and never
            // null.
            var filters = new List<string>();
            if (null != filterList)
            {
                    foreach (var attr in filterList)
                    {
                        var enterpriseFilter = (EnterpriseFilterAttribute)attr;
                        if (null != enterpriseFilter)
                        {
                            filters.AddRange(enterpriseFilter.Filters);
                        }
                    }
                // Channel filters are appended only when filterList is non-null; channelFilter
                // must then be non-null and return a string array, or AddRange throws.
                filters.AddRange(channelFilter.GetFilters() as string[]);
            }
            return filters.ToArray();
        }

		/// <summary>
		/// Get a IFilter list from EnterpriseFilterAttribute array
		/// </summary>
		/// <param name="filterList"></param>
		/// <param name="Target"></param>
		/// <returns></returns>
		public static IFilter[] GetFiltersAsFilter(Attribute[] filterList, Type Target)
		{
			// Returns null for null or empty input; otherwise one EventFilter per attribute, all
			// bound to the same Target type.
			IFilter[] filters = null;
			if (null != filterList)
			{
				if (filterList.GetLength(0) > 0)
				{
					var arrayList = new ArrayList();
					if (arrayList != null)
					{
						foreach (var attr in filterList)
						{
							var enterpriseFilter = (EnterpriseFilterAttribute)attr;
							if (null != enterpriseFilter)
							{
								arrayList.Add(new EventFilter(Target, enterpriseFilter.Key, enterpriseFilter.Filters));
							}
						}
						filters = new IFilter[arrayList.Count];
						arrayList.CopyTo(filters);
					}
				}
			}
			return filters;
		}

		/// <summary>
		/// Get a IFilter list from EnterpriseFilterAttribute array
		/// </summary>
		/// <param name="filterList"></param>
        /// <param name="Target"></param>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static IFilter[] GetFiltersAsFilter(Attribute[] filterList, Type Target, Attribute attr)
		{
			// The array is built only when filterList is non-empty, so a lone attr with an empty
			// filterList yields null.
			IFilter[] filters = null;
			if (null != filterList)
			{
				if (filterList.GetLength(0) > 0)
				{
					var arrayList = new ArrayList();
					if (arrayList != null)
					{
						// The extra attribute goes first and may be of another type, in which case
						// it is skipped; the list entries are hard-cast.
						var enterpriseFilter = attr as EnterpriseFilterAttribute;
						if (null != enterpriseFilter)
						{
							arrayList.Add(new EventFilter(Target, enterpriseFilter.Key, enterpriseFilter.Filters));
						}
						foreach (var subattr in filterList)
						{
							var enterpriseSubFilter = (EnterpriseFilterAttribute)subattr;
							if (null != enterpriseSubFilter)
							{
								arrayList.Add(new EventFilter(Target, enterpriseSubFilter.Key, enterpriseSubFilter.Filters));
							}
						}
						filters = new IFilter[arrayList.Count];
						arrayList.CopyTo(filters);
					}
				}
			}
			return filters;
		}

		#endregion
		#region helpers

		/// <summary>
		/// Returns the type of the first parameter of a method, or its first generic argument
		/// </summary>
		/// <param name="method"></param>
		/// <returns></returns>
		public static Type GetTargetType(MethodInfo method)
		{
			// Returns null when the method is null or has no parameters.
			Type returnValue = null;
			if (null != method)
			{
				ParameterInfo[] parameterInfo = method.GetParameters();
				if (parameterInfo.GetLength(0) > 0)
				{
					Type parameterType = parameterInfo[0].ParameterType;
					// Extract generic type from IEvent, IResponse
					if (parameterType.IsGenericType)
					{
						var genericTypes = parameterType.GetGenericArguments();
						if (genericTypes.GetLength(0) > 0)
						{
							returnValue = genericTypes[0];
						}
					}
					else
					{
						returnValue = parameterType;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the plain Enterprise Attributes from an array of all kind of attributes
		/// </summary>
		/// <param name="list"></param>
		/// <param name="itemType"></param>
		/// <returns></returns>
		public static Attribute[] GetList(object[] list, Type itemType)
		{
			Attribute[] listValues = null;
			if (null != list)
			{
				if (list.GetLength(0) > 0)
				{
					var arrayList = new ArrayList();
					if (arrayList != null)
					{
						foreach (var item in list)
						{
							// Exact type match only: subclasses of itemType are not included, and
							// a null item throws.
							if (item.GetType().Equals(itemType))
								arrayList.Add(item);
						}
						listValues = new Attribute[arrayList.Count];
						arrayList.CopyTo(listValues);
					}
				}
			}
			return listValues;
		}

		#endregion

		#region helpers for event handler

		/// <summary>
		/// Gets the target interaction.
		/// </summary>
		/// <param name="listInteractions">The list interactions.</param>
		/// <param name="dn">The DN.</param>
		/// <returns>Interaction.</returns>
		public static IInteraction GetTargetInteraction(IInteraction[] listInteractions, string dn)
		{
			// Same lookup with no error logging.
			return GetTargetInteraction(listInteractions, dn, null);
		}


		/// <summary>
		/// Gets the target interaction.
		/// </summary>
		/// <param name="listInteractions">The list interactions.</param>
		/// <param name="dn">The DN.</param>
		/// <param name="logger">The logger.</param>
		/// <returns>Interaction.</returns>
		public static IInteraction GetTargetInteraction(IInteraction[] listInteractions, string dn, ILogger logger)
		{
			// Returns the first interaction in array order whose owner party has a device named
			// dn, or null.
			IInteraction validInteraction = null;
			if (null != listInteractions)
			{
				// Once set this is never cleared, so the loop stops at the first match.
				bool sameDN = false;
				foreach (var item in listInteractions)
				{
					var parties = item.Parties;
					if (null != parties)
					{
						foreach (var phoneParty in parties)
						{
							if (phoneParty.IsOwner)
							{
								var myDevices = phoneParty.Device;
								if (null != myDevices)
								{
									foreach (var myDevice in myDevices)
									{
										// Case-sensitive match; a device with a null Name throws.
										if (myDevice.Name.Equals(dn))
										{
											sameDN = true;
											break;
										}
									}
								}
							}
						}
						if (sameDN)
						{
							validInteraction = item;
							break;
						}
						// Logged once for each interaction checked before the match that has
						// parties but no owning device on dn.
						if (logger != null)
						{
							logger.Error(string.Format("Cannot find owner Party for interaction ID {0} [Target] {1}", item.Id, dn));
						}
					}
				}
			}
			return validInteraction;
		}

		/// <summary>
		/// Gets the id of a switch interaction if exists
		/// </summary>
		/// <param name="Id"></param>
		/// <param name="msg"></param>
		/// <returns></returns>
		public static string GetInternalInteraction(string Id, IMessage msg)
		{
			string returnValue = null;
			if (null != msg)
			{
				// A missing or non-string value gives null rather than an id.
				var attr = msg[kThisDN] as string;
				if (null != attr)
				{
					// Plain concatenation, e.g. Id "A1" and device "5001" give "A15001"; kLink is
					// not inserted.
					returnValue = Id + attr;
				}
			}
			return returnValue;
		}


		#endregion
	}
}
