/*
 * Builds signature key-value collections from a fixed marker key and the entry assembly's version,
 * then stamps them into command parameter dictionaries. One marker-to-version collection is nested
 * under Reasons in the interaction-server extensions signature and is also added to the TServer
 * signature. The getters return the same instances on every call, and the class is registered as a
 * container singleton, so changes made through AddToken reach every later stamp. UpdateTLibParams
 * always targets Reasons, while UpdateInxParams picks Reason and/or Extensions placement from the
 * LRMHolder option.
 */
using Torravan.Platform.Commons.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Torravan.Desktop.Modules.LRMSupport.Signature
{
    public class IWSignature : IIWSignature
    {
        const string IWSignatureString = "INTERACTION_WORKSPACE";

        public string IWSign
        {
            get
            {
                return IWSignatureString;
            }
        }

        KeyValueCollection TServerReasonsSignature = new KeyValueCollection();
        /// <summary>
        /// Reason-shaped signature with name, description and a zero code; it is reachable only
        /// through GetIRSignature on the concrete class and is used when LRMHolder mentions
        /// reasons.
        /// </summary>
        KeyValueCollection InteractionServerReasonsSignature = new KeyValueCollection();
        KeyValueCollection InteractionServerExtensionsSignature = new KeyValueCollection();
        /// <summary>
        /// Version of the entry assembly, stored as the value paired with the marker key in the
        /// signatures.
        /// </summary>
        Version ver = Assembly.GetEntryAssembly().GetName().Version;

        public IWSignature()
        {
            KeyValueCollection keyValueCollectionIX = new KeyValueCollection();
            keyValueCollectionIX.Add(IWSignatureString, ver.ToString());
            InteractionServerExtensionsSignature.Add("Reasons", keyValueCollectionIX);

            InteractionServerReasonsSignature.Add("ReasonName", IWSignatureString);
            InteractionServerReasonsSignature.Add("ReasonDescription", ver.ToString());
            InteractionServerReasonsSignature.Add("ReasonCode", 0);

            TServerReasonsSignature.Add(keyValueCollectionIX);
        }

        public KeyValueCollection GetTSignature()
        {
            return TServerReasonsSignature;
        }

        public KeyValueCollection GetISignature()
        {
            return InteractionServerExtensionsSignature;
        }

        public KeyValueCollection GetIRSignature()
        {
            return InteractionServerReasonsSignature;
        }

        /// <summary>
        /// Ensures parameters holds a Reasons collection, then adds the TServer signature to it. A
        /// missing key leaves returnValue null, so the Remove call does nothing in that case and
        /// only clears an explicit null entry before a fresh collection is added. An existing value
        /// that is not a KeyValueCollection is left in place, and no signature is added.
        /// </summary>
        public void UpdateTLibParams(IDictionary<string, object> parameters)
        {
            KeyValueCollection rc;
            
            KeyValueCollection sg = GetTSignature();
            object returnValue;
            if (!parameters.TryGetValue("Reasons", out returnValue) || returnValue == null)
            {
                if(returnValue==null)
                    parameters.Remove("Reasons");

                rc = new KeyValueCollection();
                parameters.Add("Reasons", rc);
            }
            else
                rc = returnValue as KeyValueCollection;

            if (rc != null)
            {
                rc.Add(sg);
            }
        }
        
        public void UpdateInxParams(IDictionary<string, object> parameters)
        {
            KeyValueCollection kvReason;
            KeyValueCollection kvExtensions;
            KeyValueCollection sg = GetISignature();
            KeyValueCollection sr = GetIRSignature();
            object returnValue;
            string holder = LRMSupportOptions.Default.LRMHolder;

            // Placement is chosen by substring match on the lower-cased LRMHolder; for example,
            // "Reasons,Extensions" sets both flags, and "EXTENSION" sets only holdExtensions.
            Regex regexReason = new Regex("reason");
            Regex regexExtensions = new Regex("extension");
            bool holdReasons = regexReason.IsMatch(holder.ToLower());
            bool holdExtensions = regexExtensions.IsMatch(holder.ToLower());

            if (holdReasons)
            {
                // An existing Reason is never overwritten, so the interaction signature goes into
                // Extensions instead.
                if (!parameters.TryGetValue("Reason", out returnValue))
                {
                    parameters.Add("Reason", sr);
                }
                else
                {
                    // Reason exists - hold it in Extensions also regardless "HOLD_IW_SIGNATURE" option
                    holdExtensions = true;
                }
            }

            if (holdExtensions)
            {
                if (!parameters.TryGetValue("Extensions", out returnValue))
                {
                    kvExtensions = new KeyValueCollection();
                    parameters.Add("Extensions", kvExtensions);
                }
                else
                {
                    // Value exists and is checked for validity
                    kvExtensions = returnValue as KeyValueCollection;
                    if (kvExtensions == null)
                    {
                        kvExtensions = new KeyValueCollection();
                    }
                }

                // A non-collection Extensions value is discarded for a new collection, and the
                // write-back below is what stores any collection created here.
                kvExtensions.Add(sg);

                parameters["Extensions"] = kvExtensions;
            }
        }

        /// <summary>
        /// Applies the token both to the Reasons collection nested in the extensions signature and
        /// to the TServer signature, so both voice and interaction stamps carry it.
        /// </summary>
        public void AddToken(string Name, string Sign)
        {
            ReplaceValue(InteractionServerExtensionsSignature.GetAsKeyValueCollection("Reasons"), Name, Sign);
            ReplaceValue(TServerReasonsSignature, Name, Sign);
        }

        /// <summary>
        /// Removing first means an existing Name gets its value replaced instead of a duplicate
        /// add; a new Name is simply added.
        /// </summary>
        public void ReplaceValue(KeyValueCollection k, string Name, string Sign)
        {
            if (k.ContainsKey(Name))
                k.Remove(Name);
            k.Add(Name, Sign);
        }
    }
}
