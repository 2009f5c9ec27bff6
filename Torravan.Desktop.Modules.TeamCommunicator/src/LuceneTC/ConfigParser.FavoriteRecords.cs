/*
 * Turns favorite records into search-index entries, and builds favorite records from corporate
 * key-value configuration. KVListToLucene walks each directory's key-value entries and
 * deserializes each byte-array value into a TCFavoriteRecord with the XML serializer held in
 * xmlSerializerTCFavoriteRecord. It stamps the record with the level object (type and DBID) that
 * owns the directory, then dispatches on the record's Type to a reader method, one of which is
 * ReadUCSContact in this file. ReadUCSContact flattens a looked-up contact into a field dictionary
 * and adds it to luceneSearcher without committing, so the single commit at the end of
 * KVListToLucene decides whether pending additions are flushed. loadCorporateFavoriteRecord is
 * separate: it maps a KeyValueCollection keyed by "type" onto a new TCFavoriteRecord, returning
 * null when a required key is missing.
 */
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Lucene.Net.Documents;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public partial class ConfigParser:IConfigParser
    {
        /// <summary>
        /// Looks up the contact a favorite points to and writes one flattened record for it into
        /// luceneSearcher under luceneSearcher.Name, not into the passed searcher. Nothing is
        /// committed here; KVListToLucene's final Commit is what flushes these additions.
        /// </summary>
        private void ReadUCSContact(ITCFavoriteRecord tcFavoriteRecord, IMySearcher mySearcher)
        {
            log.Info("ReadUCSContact begin " + tcFavoriteRecord.ToString());
            // The first three characters of Id are dropped before the lookup, for example "abc123"
            // becomes "123". Id must therefore be at least three characters long, or Substring
            // throws ArgumentOutOfRangeException, which KVListToLucene's outer catch logs before
            // it moves on to the next entry.
            string contactId= tcFavoriteRecord.Id.Substring(3);
            Contact contact=null;
            // When luceneSearcher is null, contact stays null, so the whole field-building block
            // below is skipped and only the begin and end log lines are written.
            if (luceneSearcher != null)
            {
                contact = luceneSearcher.TeamCommunicatorViewModel.getUCSRecord(contactId);
            }
            else
            {
                log.Warn("ReadUCSContact: luceneSearcher is null. Not adding record.");
            }
            if (contact != null)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so every key added
                // below must be distinct, including the keys built from ContactAttributeFormat
                // further down.
                Dictionary<string, string> fieldValues = new Dictionary<string, string>();
                fieldValues.Add("ContactType", "contact");
                fieldValues.Add("DBID", contact.Id);
                // Each favorite field that is null is stored as "", so these keys are always
                // present in the indexed record whether or not the favorite set them. The same
                // pattern repeats for every field down to LastName.
                if (tcFavoriteRecord.FavoriteCategory != null)
                {
                    fieldValues.Add("Category", tcFavoriteRecord.FavoriteCategory);
                }
                else
                {
                    fieldValues.Add("Category", "");
                }
                if (tcFavoriteRecord.RecentDateTime != null)
                {
                    fieldValues.Add("DateTime", tcFavoriteRecord.RecentDateTime);
                }
                else
                {
                    fieldValues.Add("DateTime", "");
                }
                if (tcFavoriteRecord.RecentMediaStartDate != null)
                {
                    fieldValues.Add("RecentMediaStartDate", tcFavoriteRecord.RecentMediaStartDate);
                }
                else
                {
                    fieldValues.Add("RecentMediaStartDate", "");
                }
                if (tcFavoriteRecord.RecentMediaType != null)
                {
                    fieldValues.Add("RecentMediaType", tcFavoriteRecord.RecentMediaType);
                }
                else
                {
                    fieldValues.Add("RecentMediaType", "");
                }
                if (tcFavoriteRecord.RecentMediaState != null)
                {
                    fieldValues.Add("RecentMediaState", tcFavoriteRecord.RecentMediaState);
                }
                else
                {
                    fieldValues.Add("RecentMediaState", "");
                }
                if (tcFavoriteRecord.RecentMediaDirection != null)
                {
                    fieldValues.Add("RecentMediaDirection", tcFavoriteRecord.RecentMediaDirection);
                }
                else
                {
                    fieldValues.Add("RecentMediaDirection", "");
                }
                if (tcFavoriteRecord.RecentMediaStatus != null)
                {
                    fieldValues.Add("RecentMediaStatus", tcFavoriteRecord.RecentMediaStatus);
                }
                else
                {
                    fieldValues.Add("RecentMediaStatus", "");
                }
                if (tcFavoriteRecord.LevelType != null)
                {
                    fieldValues.Add("LevelType", tcFavoriteRecord.LevelType);
                }
                else
                {
                    fieldValues.Add("LevelType", "");
                }
                // LevelType and LevelDbid are the values KVListToLucene stamped onto the record
                // from the owning directory before dispatching here. Note the index key spelling
                // "LevelDBID".
                if (tcFavoriteRecord.LevelDbid != null)
                {
                    fieldValues.Add("LevelDBID", tcFavoriteRecord.LevelDbid);
                }
                else
                {
                    fieldValues.Add("LevelDBID", "");
                }
                // FirstName and LastName come from the looked-up contact, not from the favorite
                // record.
                if (contact.FirstName != null)
                {
                    fieldValues.Add("FirstName",contact.FirstName);
                }
                else
                {
                    fieldValues.Add("FirstName", "");
                }
                if (contact.LastName != null)
                {
                    fieldValues.Add("LastName", contact.LastName);
                }
                else
                {
                    fieldValues.Add("LastName", "");
                }
                // When Medias is null, the PhoneNumber, EmailAddress and attribute fields are left
                // out of the dictionary entirely, unlike the keys above. TeamComDataContacts is
                // only examined inside this block.
                if (contact.Medias!=null)
                {
                    StringBuilder sbPhoneNumber=new StringBuilder("");
                    StringBuilder sbEmailAddress = new StringBuilder("");
                    // Voice media are joined into PhoneNumber and email media into EmailAddress,
                    // each with ';' between entries, and any other media type is ignored. For
                    // example, voice entries "100" and "200" plus one email "a@b" give PhoneNumber
                    // "100;200" and EmailAddress "a@b".
                    foreach(MediaInfo mi in contact.Medias)
                    {
                        switch(mi.MediaType)
                        {
                            case eMedia.Voice:
                                // The separator is appended only when something is already in the
                                // builder, so the result never starts with ';'. A contact with no
                                // voice media still gets PhoneNumber "".
                                if (sbPhoneNumber.Length > 0 )
                                {
                                    sbPhoneNumber.Append(";");

                                }
                                sbPhoneNumber.Append(mi.Media);
                                break;
                            case eMedia.Email:
                                if (sbEmailAddress.Length > 0)
                                {
                                    sbEmailAddress.Append(";");

                                }
                                sbEmailAddress.Append(mi.Media);
                                break;
                        }
                    }
                    fieldValues.Add("PhoneNumber", sbPhoneNumber.ToString());
                    fieldValues.Add("EmailAddress", sbEmailAddress.ToString());
                    string translatedValue;
                    if (contact.TeamComDataContacts != null && contact.TeamComDataContacts.Count > 0)
                    {
                        // The manager is resolved from the Unity container on each call, and only
                        // when at least one attribute is present.
                        ITeamComContactObjectManager contactObjectManager = container.Resolve<ITeamComContactObjectManager>();
                        
                        foreach (ITeamCommunicatorDataContact tc in contact.TeamComDataContacts)
                        {
                            // Each attribute is translated into a string value. Null or empty
                            // translations are skipped, so attributes without a value add no key.
                            translatedValue = contactObjectManager.Translate(tc);
                            if (!string.IsNullOrEmpty(translatedValue))
                            {
                                // The key is ContactAttributeFormat with tc.Name formatted into
                                // it, so two attributes that share a Name would produce the same
                                // key.
                                fieldValues.Add(string.Format(contactObjectManager.ContactAttributeFormat, tc.Name),translatedValue);
                            }
                        }
                    }
                }
                if (luceneSearcher != null)
                {
                    // The record is added with type "contact" and left uncommitted.
                    luceneSearcher.AddRecordWithOutCommit(fieldValues, "contact", luceneSearcher.Name);
                }
                else
                {
                    log.Warn("ReadUCSContact: luceneSearcher is null. Not adding record.");
                }
            }
            log.Info("ReadUCSContact end " + tcFavoriteRecord.ToString());
        }

        /// <summary>
        /// Indexes favorite records stored as serialized byte arrays in each directory's key-value
        /// list. Each entry is stamped with its owning level, and the entries whose Type matches a
        /// known type are passed to that type's reader. One bad entry is logged and skipped, and
        /// the rest are still processed.
        /// </summary>
        public void KVListToLucene(List<IKVListDirectory> kvDirectory, IMySearcher userDirectoriesSearcher)
        {
            log.Info("KVListToLucene begin");
            // forceCommit is overwritten by every record whose Type matches a branch, so its final
            // value reflects only the last matched record. For example, [cfgSkill, cfgPerson] ends
            // false and nothing is committed, while [cfgPerson, contact] ends true.
            bool forceCommit = false;
            foreach (IKVListDirectory ikv in kvDirectory)
            {
                // Directories with a null KVDirectory are skipped.
                if (ikv.KVDirectory != null)
                {
                    Object objKey;
                    byte[] byteValue;
                    foreach (String strKey in ikv.KVDirectory.Keys)
                    {
                        objKey = ikv.KVDirectory[strKey];
                        byteValue = null;
                        // A value that is not a byte[] throws InvalidCastException here, which is
                        // logged; byteValue stays null and the entry is skipped. A null value
                        // casts to null without an exception and is skipped the same way.
                        try
                        {
                            byteValue = (byte[])objKey;
                            
                        }
                        catch (Exception e)
                        {
                            log.Warn("KVListToLucene, Exception", e);
                        }
                        if (byteValue != null)
                        {
                            MemoryStream fs=null;
                            try
                            {
                                // A deserialization failure surfaces as InvalidOperationException.
                                // It is logged, the record stays null and nothing is indexed, but
                                // the stream is still closed below.
                                fs = new MemoryStream(byteValue);
                                ITCFavoriteRecord tcFavoriteRecord=null;
                                try
                                {
                                    tcFavoriteRecord = (TCFavoriteRecord)xmlSerializerTCFavoriteRecord.Deserialize(fs);
                                }
                                catch (InvalidOperationException ioe)
                                {
                                    log.Error("KVListToLucene error, cannot deserialize record. " + ioe.Message);

                                }

                                if (tcFavoriteRecord != null)
                                {
                                    // dbid stays 0 unless Type starts with "cfg" (case-sensitive)
                                    // and Id is non-empty. int.Parse throws FormatException on a
                                    // non-numeric Id, and the outer catch logs it and skips the
                                    // record; a null Type also ends up in that catch.
                                    int dbid = 0;
                                    if (tcFavoriteRecord.Type.StartsWith("cfg") && !string.IsNullOrEmpty(tcFavoriteRecord.Id))
                                    {
                                        dbid = int.Parse(tcFavoriteRecord.Id);
                                    }
                                    // The owning directory's object DBID and type are written onto
                                    // the record so the readers can index which level the favorite
                                    // belongs to.
                                    tcFavoriteRecord.LevelDbid = ikv.CMEObjectDbid.ToString();
                                    // At tenant, application and agent-group levels, any existing
                                    // index entry with the same Type and Id is removed before the
                                    // record is read again, which keeps one copy per favorite. At
                                    // person level nothing is removed, and other object types
                                    // leave LevelType as it was deserialized.
                                    switch (ikv.CMEObjectType)
                                    {
                                        case CfgObjectType.CFGPerson: tcFavoriteRecord.LevelType = "cfgPerson";
                                            break;
                                        case CfgObjectType.CFGTenant: tcFavoriteRecord.LevelType = "cfgTenant";
                                            userDirectoriesSearcher.RemoveRecord(tcFavoriteRecord.Type, tcFavoriteRecord.Id);
                                            break;
                                        case CfgObjectType.CFGApplication:
                                            tcFavoriteRecord.LevelType = "cfgApplication";
                                            userDirectoriesSearcher.RemoveRecord(tcFavoriteRecord.Type, tcFavoriteRecord.Id);
                                            break;
                                        case CfgObjectType.CFGAgentGroup:
                                            tcFavoriteRecord.LevelType = "cfgAgentGroup";
                                            userDirectoriesSearcher.RemoveRecord(tcFavoriteRecord.Type, tcFavoriteRecord.Id);
                                            break;
                                        default:
                                            break;
                                    }

                                    // Types are compared case-insensitively, and a record matching
                                    // none of these branches is not indexed and leaves forceCommit
                                    // unchanged. Person, queue, interaction-queue and
                                    // routing-point records clear forceCommit; the later types set
                                    // it.
                                    if (string.Compare(tcFavoriteRecord.Type, "cfgPerson", true) == 0)
                                    {
                                        ReadPerson(userDirectoriesSearcher, dbid, tcFavoriteRecord);
                                        forceCommit = false;
                                    }
                                    if (string.Compare(tcFavoriteRecord.Type, "cfgQueue", true) == 0)
                                    {
                                        ReadQueue(userDirectoriesSearcher, dbid, tcFavoriteRecord);
                                        forceCommit = false;
                                    }
                                    if (string.Compare(tcFavoriteRecord.Type, "cfgInteractionQueue", true) == 0)
                                    {
                                        ReadInteractionQueue(userDirectoriesSearcher, dbid, tcFavoriteRecord);
                                        forceCommit = false;
                                    }
                                    if (string.Compare(tcFavoriteRecord.Type, "cfgRoutingPoint", true) == 0)
                                    {
                                        ReadRoutingPoint(userDirectoriesSearcher, dbid, tcFavoriteRecord);
                                        forceCommit = false;
                                    }
                                    if (string.Compare(tcFavoriteRecord.Type, "cfgSkill", true) == 0)
                                    {
                                        ReadSkill(userDirectoriesSearcher, dbid, tcFavoriteRecord);
                                        forceCommit = true;
                                    }
                                    if (string.Compare(tcFavoriteRecord.Type, "cfgAgentGroup", true) == 0)
                                    {
                                        ReadAgentGroup(userDirectoriesSearcher, dbid, tcFavoriteRecord);
                                        forceCommit = true;
                                    }
                                    // Because ignoreCase is true, both comparisons accept the same
                                    // set of values, for example "CUSTOMCONTACT" as well.
                                    if (0 == string.Compare(tcFavoriteRecord.Type, "customcontact", true) || 0 == string.Compare(tcFavoriteRecord.Type, "customContact", true))
                                    {
                                        ReadCustomContact(tcFavoriteRecord, userDirectoriesSearcher);
                                        forceCommit = true;
                                    }
                                    // UCS contacts go through ReadUCSContact, which indexes into
                                    // luceneSearcher rather than userDirectoriesSearcher.
                                    if (0 == string.Compare(tcFavoriteRecord.Type, "contact", true) )
                                    {
                                        ReadUCSContact(tcFavoriteRecord, userDirectoriesSearcher);
                                        forceCommit = true;
                                    }
                                }
                                // The stream is closed on the normal path, and disposed in the
                                // catch when an exception skipped this line.
                                fs.Close();
                            }
                            catch (Exception e)
                            {
                                if (fs!=null)
                                {
                                    fs.Dispose();
                                }
                                log.Error("KVListToLucene error, cannot deserialize record. ", e);
                            }
                        }
                    }
                }
            }
            // One commit at the end flushes pending changes, and only when the last matched record
            // set forceCommit and the searcher is not null.
            if (forceCommit && userDirectoriesSearcher != null)
            {
                //force commit changes (if any)
                userDirectoriesSearcher.Commit();
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("KVListToLucene {0} force commit records", userDirectoriesSearcher.Name);
                }
            }
            log.Info("KVListToLucene end");
        }

        /// <summary>
        /// Builds a favorite record from one corporate favorite's key-value entries. It returns
        /// null when "type" is missing or a branch's required key is absent, and a type that
        /// matches no branch returns the new record with none of the branch fields set.
        /// </summary>
        public ITCFavoriteRecord loadCorporateFavoriteRecord(KeyValueCollection favoriteKVC)
        {
            string type = "";
            TCFavoriteRecord tcRecord = new TCFavoriteRecord();
            if (favoriteKVC.ContainsKey("type"))
            {
                // The value is cast to string, so a non-string value throws InvalidCastException,
                // which is not caught here.
                type = (string)favoriteKVC["type"];
            }
            else
            {
                return null; // not possible to read it, because cannot find type
            }
            // Types are matched case-insensitively by lowering both sides, so "agent" and "AGENT"
            // both map to cfgPerson.
            if (type.ToLower().CompareTo("Agent".ToLower()) == 0)
            {
                tcRecord.Type = "cfgPerson";

                // Agents are the only type that requires a category. Without one the id, if any,
                // is logged and null is returned.
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    // Only in this branch are the ';' segments trimmed. For example "Sales;
                    // Support" gives ["Sales","Support"] here but ["Sales"," Support"] in the
                    // other branches. Empty segments are kept, so "A;" gives ["A",""], and a value
                    // with no ';' is added as-is without trimming.
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category.Trim());
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
                else
                {
                    if (favoriteKVC.ContainsKey("id"))
                    {
                        string faveId = (string)favoriteKVC["id"];
                        log.WarnFormat("loadCorporateFavoriteRecord: Cannot load Corporate Favorite with no categories assigned: [{0}]", faveId);
                    }
                    else
                    {
                        log.WarnFormat("loadCorporateFavoriteRecord: Cannot load Corporate Favorite with no categories assigned: [no id found]");
                    }
                    return null;
                }
                

                // emailaddress and firstname are copied only when present, while lastname and
                // phonenumber are read without a ContainsKey check.
                if (favoriteKVC.ContainsKey("emailaddress"))
                {
                    string emailAddressRead=(string)favoriteKVC["emailaddress"];
                    tcRecord.CustomEmailAddress = emailAddressRead;
                }
                if (favoriteKVC.ContainsKey("firstname"))
                {
                    tcRecord.CustomFirstName = (string)favoriteKVC["firstname"];
                }
                tcRecord.CustomLastName = (string)favoriteKVC["lastname"];
                
                tcRecord.CustomPhoneNumber = (string)favoriteKVC["phonenumber"];
                
                

                // For agents, id is required and is stored as UserName, not as Id.
                if (favoriteKVC.ContainsKey("id"))
                {
                    tcRecord.UserName = (string)favoriteKVC["id"];
                }
                else
                {
                    log.Warn("loadCorporateFavoriteRecord: id(username) is not set for Agent: " + favoriteKVC.ToString());
                    return null;
                }
                tcRecord.TenantName = (string)favoriteKVC["tenantname"];
            }
            else if (type.ToLower().CompareTo("CustomContact".ToLower()) == 0)
            {
                // The lowercase "customcontact" is matched case-insensitively by KVListToLucene
                // when the record is later indexed.
                tcRecord.Type = "customcontact";

                if (favoriteKVC.ContainsKey("emailaddress"))
                {
                    string emailAddressRead = (string)favoriteKVC["emailaddress"];
                    tcRecord.CustomEmailAddress = emailAddressRead;
                }
                if (favoriteKVC.ContainsKey("firstname"))
                {
                    tcRecord.CustomFirstName = (string)favoriteKVC["firstname"];
                }
                tcRecord.CustomLastName = (string)favoriteKVC["lastname"];
                tcRecord.CustomPhoneNumber = (string)favoriteKVC["phonenumber"];
                
                // Here id goes straight into Id with no presence check, and category is optional.
                tcRecord.Id = (string)favoriteKVC["id"];
                tcRecord.TenantName = (string)favoriteKVC["tenantname"];

                // Category is optional for every type except Agent, and segments are not trimmed.
                // For example "A;B" gives ["A","B"] and "A; B" gives ["A"," B"].
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category);
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
            }
            else if (type.ToLower().CompareTo("RoutingPoint".ToLower()) == 0)
            {
                // A routing point id must have the form number@switchname and is split at the
                // first '@'. For example "5000@SW1" gives Number "5000" and SwitchName "SW1",
                // "a@b@c" gives "a" and "b@c", and "@SW1" gives an empty Number. A missing id key
                // is not rejected: the record is returned without Number and SwitchName.
                tcRecord.Type = "cfgRoutingPoint";
                if (favoriteKVC.ContainsKey("id"))
                {
                    string id = (string)favoriteKVC["id"];
                    string number = "";
                    string switchName = "";
                    int switchnamepos = id.IndexOf('@');
                    if (switchnamepos > -1)
                    {
                        try
                        {
                            number = id.Substring(0, switchnamepos);
                            switchName = id.Substring(switchnamepos + 1);
                            tcRecord.Number = number;
                            tcRecord.SwitchName = switchName;
                        }
                        catch (ArgumentOutOfRangeException aoore)
                        {
                            log.WarnFormat("loadCorporateFavoriteRecord: id(number@switchname) is not set for RoutingPoint: {0}. Exception: {1}",id, aoore.ToString());
                            return null;
                        }
                    }
                    else
                    {
                        log.WarnFormat("loadCorporateFavoriteRecord: id(number@switchname) is not in correct format for RoutingPoint: {0}.", id);
                        return null;
                    }
                }
                // Routing points are the only non-contact type that also copies firstname.
                if (favoriteKVC.ContainsKey("firstname"))
                {
                    tcRecord.CustomFirstName = (string)favoriteKVC["firstname"];
                }
                tcRecord.TenantName = (string)favoriteKVC["tenantname"];
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category);
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
            }
            else if (type.ToLower().CompareTo("AgentGroup".ToLower()) == 0)
            {
                // For agent groups, id holds the group Name and is required.
                tcRecord.Type = "cfgAgentGroup";
                if (favoriteKVC.ContainsKey("id"))
                {
                    string name = (string)favoriteKVC["id"];
                    tcRecord.Name = name;
                }
                else
                {
                    log.WarnFormat("loadCorporateFavoriteRecord: id(name) is not set for Agent Group: {0}.", favoriteKVC.ToString());
                    return null;
                }
                tcRecord.TenantName =  (string)favoriteKVC["tenantname"];
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category);
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
            }
            else if (type.ToLower().CompareTo("Skill".ToLower()) == 0)
            {
                // For skills, id holds the skill Name and is required, as for agent groups.
                tcRecord.Type = "cfgSkill";
                if (favoriteKVC.ContainsKey("id"))
                {
                    string name = (string)favoriteKVC["id"];
                    tcRecord.Name = name;
                }
                else
                {
                    log.WarnFormat("loadCorporateFavoriteRecord: id(name) is not set for Skill: {0}.", favoriteKVC.ToString());
                    return null;
                }
                tcRecord.TenantName = (string)favoriteKVC["tenantname"];
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category);
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
            }
            else if (type.ToLower().CompareTo("InteractionQueue".ToLower()) == 0)
            {
                // For interaction queues, id holds the Name and is required.
                tcRecord.Type = "cfgInteractionQueue";
                if (favoriteKVC.ContainsKey("id"))
                {
                    string name = (string)favoriteKVC["id"];
                    tcRecord.Name = name;
                }
                else
                {
                    log.WarnFormat("loadCorporateFavoriteRecord: id(name) is not set for Interaction Queue: {0}.", favoriteKVC.ToString());
                    return null;
                }
                tcRecord.TenantName = (string)favoriteKVC["tenantname"];
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category);
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
            }
            else if (type.ToLower().CompareTo("Queue".ToLower()) == 0)
            {
                // Queues use the same number@switchname id format and split rule as routing
                // points, and likewise return the record without Number and SwitchName when the id
                // key is absent.
                tcRecord.Type = "cfgQueue";
                if (favoriteKVC.ContainsKey("id"))
                {
                    string id = (string)favoriteKVC["id"];
                    string number = "";
                    string switchName = "";
                    int switchnamepos = id.IndexOf('@');
                    if (switchnamepos > -1)
                    {
                        try
                        {
                            number = id.Substring(0, switchnamepos);
                            switchName = id.Substring(switchnamepos + 1);
                            tcRecord.Number = number;
                            tcRecord.SwitchName = switchName;
                        }
                        catch (ArgumentOutOfRangeException aoore)
                        {
                            log.WarnFormat("loadCorporateFavoriteRecord: id(number@switchname) is not set for Queue: {0}. Exception: {1}", id, aoore.ToString());
                            return null;
                        }
                    }
                    else
                    {
                        log.WarnFormat("loadCorporateFavoriteRecord: id(number@switchname) is not set for Queue: {0}.", id);
                        return null;
                    }
                }
                tcRecord.TenantName = (string)favoriteKVC["tenantname"];
                if (favoriteKVC.ContainsKey("category"))
                {
                    tcRecord.CorporateCategories = new List<string>();
                    string categoryRead = (string)favoriteKVC["category"];
                    if (categoryRead.Contains(";"))
                    {
                        string[] categories = categoryRead.Split(';');
                        foreach (string category in categories)
                        {
                            tcRecord.CorporateCategories.Add(category);
                        }
                    }
                    else
                    {
                        tcRecord.CorporateCategories.Add(categoryRead);
                    }
                }
            }

            // A type matching no branch reaches here with only the freshly constructed record.
            return tcRecord;
        }
    }
}
