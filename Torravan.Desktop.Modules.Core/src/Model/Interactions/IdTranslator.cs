/*
 * Keeps two id maps, one for cases and one for bundles. Each maps a translated (external) id to
 * the actual (internal) id. Adding overwrites any earlier entry for the same external id.
 * Translations in either direction return the input unchanged when no entry exists, so callers can
 * translate without checking first. Internal-to-external lookups and removals search the
 * dictionary values linearly. Any exception they raise is logged, and the id is treated as
 * untranslated.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.Commons.Logging;

using Microsoft.Practices.Unity;
using Torravan.Platform.Configuration.Protocols.Types;

#endregion

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
	internal class IdTranslator : IIdTranslator
	{
		#region Constructors and destructors

		public IdTranslator(IUnityContainer container, ILogger log)
		{
			this.container = container;
			this.log = log.CreateChildLogger( "IdTranslator" );

			this.log.Debug( "IdTranslator()" );
			
			CaseIds = new Dictionary<string, string>();
			BundleIds = new Dictionary<string, string>();
		}

		#endregion

		#region IIdTranslator Members

		public void AddReferenceCaseId(string actualCaseId, string translateCaseId)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat( "Translate CaseId '{0}' -> '{1}'", actualCaseId, translateCaseId );
			}

			// The key is the external id. Mapping two external ids to one internal id is accepted
			// here, but it makes the SingleOrDefault lookups by value throw.
			CaseIds[translateCaseId] = actualCaseId;
		}

		public void AddReferenceBundleId(string actualBundleId, string translateBundleId)
		{
			if (log.IsDebugEnabled)
			{
				log.DebugFormat( "Translate BundleId '{0}' -> '{1}'", actualBundleId, translateBundleId );
			}

			BundleIds[translateBundleId] = actualBundleId;
		}

		public void RemoveReferenceCaseId(string caseId)
		{
			try
			{
				if (string.IsNullOrEmpty( caseId )) return;
				// Empty and null ids return early. Contains and SingleOrDefault each scan every
				// value.
				if (CaseIds.Values.Contains( caseId ))
				{
					var translateCaseId = CaseIds.SingleOrDefault( x => x.Value == caseId ).Key;

					if (log.IsDebugEnabled)
					{
						log.DebugFormat( "Remove Translate CaseId '{0}' -> '{1}'", translateCaseId, caseId );
					}

					// Removes the entry by its external key, found from the internal id.
					CaseIds.Remove( translateCaseId );
				}
			}
			catch (Exception exp)
			{
				// Reached, for example, when two entries share this internal id. The map is then
				// left unchanged.
				log.Error( "RemoveReferenceCaseId CaseId:'" + caseId + "',Exception exp", exp );
			}
		}

		public void RemoveReferenceBundleId(string bundleId)
		{
			try
			{
				if (string.IsNullOrEmpty( bundleId )) return;
				if (BundleIds.Values.Contains( bundleId ))
				{
					var translateBundleId = BundleIds.SingleOrDefault( x => x.Value == bundleId ).Key;

					if (log.IsDebugEnabled)
					{
						log.DebugFormat( "Remove Translate BundleId '{0}' -> '{1}'", translateBundleId, bundleId );
					}

					BundleIds.Remove( translateBundleId );
				}
			}
			catch (Exception exp)
			{
				log.Error( "RemoveReferenceBundleId bundleId:'" + bundleId + "',Exception exp", exp );
			}
		}

		public string TranslateExternalToInternalCaseId(string caseId)
		{
			// caseId must not be null, because Dictionary.ContainsKey throws on a null key and
			// this method has no catch.
			if (CaseIds.ContainsKey( caseId ))
			{
				return CaseIds[caseId];
			}

			return caseId;
		}

		public string TranslateExternalToInternalBundleId(string bundleId)
		{
			// The same null-key rule applies to bundleId.
			if (BundleIds.ContainsKey( bundleId ))
			{
				return BundleIds[bundleId];
			}

			return bundleId;
		}

		public string TranslateInternalToExternalBundleId(string bundleId)
		{
			try
			{
				if (string.IsNullOrEmpty( bundleId )) return bundleId;
				if (BundleIds.Values.Contains( bundleId ))
				{
					// If several external ids map to this internal id, SingleOrDefault throws. The
					// catch logs it and the internal id is returned as is.
					return BundleIds.SingleOrDefault( x => x.Value == bundleId ).Key;
				}
				return bundleId;
			}
			catch (Exception exp)
			{
				log.Error( "TranslateInternalToExternalBundleId bundleId:'" + bundleId + "',Exception exp", exp );
			}

			return bundleId;
		}

		public string TranslateInternalToExternalCaseId(string caseId)
		{
			try
			{
				if (string.IsNullOrEmpty( caseId )) return caseId;
				if (CaseIds.Values.Contains( caseId ))
				{
					// Same reverse search as for bundles. Duplicate internal ids fall through to
					// the catch and return caseId unchanged.
					return CaseIds.SingleOrDefault( x => x.Value == caseId ).Key;
				}

				return caseId;
			}
			catch (Exception exp)
			{
				log.Error( "TranslateInternalToExternalCaseId caseId:'" + caseId + "',Exception exp", exp );
			}

			return caseId;
		}

		#endregion

		#region Members

		readonly IUnityContainer container;
		readonly ILogger log;
		/// <summary>
		/// Both dictionaries are keyed by the external id, with the internal id as the value.
		/// </summary>
		IDictionary<string, string> CaseIds;
		IDictionary<string, string> BundleIds;

		#endregion
	}
}
