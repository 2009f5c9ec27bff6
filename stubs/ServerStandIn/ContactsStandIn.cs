// A plain stand-in for the contact server (base port + 4), which cannot be had here. It reads each
// call of the external-service protocol that wraps the contact protocol back into the contact
// request (with the contact library's own factory and marshaling) and answers with the contact
// event, from the contacts (Contacts) and interactions (Interactions) of App.config and the
// interactions clients insert or update: a contact search evaluates its criteria (Equal, Like,
// And, Or, ...) and pages its answer, a search of its index evaluates the query (field:pattern or pattern
// terms, AND, OR, NOT, groups; its dates given in UTC as the server gives them), a contact's history lists its interactions, an interaction's
// content (with its attached attributes) is read and updated, an interaction stopped (its status Stopped), the index properties name the attributes it holds,
// a contact's attributes are read and updated, a new contact inserted (found by a later search); and the standard responses library (SrlCategories,
// StandardResponses): its categories, responses, search index ("srl"), the agents' favorites, usage and
// the field codes of a response's text filled in; and its version (ContactServerVersion).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.OpenMedia.Protocols.ExternalService;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;
using Attribute = Torravan.Platform.Contacts.Protocols.ContactServer.Attribute;

namespace ServerStandIn
{
    /// <summary>
    /// Contact server (base port + 4), over the external-service protocol that wraps its calls
    /// (see the file's header). A call it doesn't serve, or that names a contact, interaction or
    /// list it doesn't hold, gets a fault.
    /// </summary>
    sealed class ContactsStandIn : StandIn
    {
        private static readonly Type Marshaling = typeof(UniversalContactServerProtocol).Assembly.GetType("Torravan.Platform.Contacts.Protocols.Internal.UcsCustomMarshalManager");
        private readonly object marshaling = Activator.CreateInstance(Marshaling, true);
        private readonly ContactServerFactory factory = new ContactServerFactory();
        private readonly Dictionary<string, Dictionary<string, string>> contacts = Records("Contacts");
        private readonly Dictionary<string, Dictionary<string, string>> interactions = Records("Interactions", "Id");
        private readonly Dictionary<string, string[]> lists = new Dictionary<string, string[]>();
        private readonly Dictionary<string, Dictionary<string, string>> categories = Records("SrlCategories", "CategoryId");
        private readonly Dictionary<string, Dictionary<string, string>> responses = Records("StandardResponses", "Id");
        private readonly Dictionary<int, List<string>> favorites = new Dictionary<int, List<string>>();
        private int lastList, lastInteraction, lastContact;

        public ContactsStandIn(int basePort) : base(basePort + 4, new ExternalServiceProtocolFactory()) { }

        /// <summary>The records of the setting by their names (kept as their attribute of that name too, when given).</summary>
        private static Dictionary<string, Dictionary<string, string>> Records(string setting, string name = null)
        {
            return Data(setting).ToDictionary(e => e.Key, e => e.Value.Concat(name == null ? new string[0][] : new[] { new[] { name, e.Key } }).ToDictionary(p => p[0], p => p[1]));
        }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            var call = ((Request3rdServer)request).Request;
            var answer = new KeyValueCollection(call);
            answer.Remove("Parameters");
            string method = call.GetAsString("Method");
            IMessage reply;
            string fault;
            lock (marshaling)
            {
                var parameters = (KeyValueCollection)Marshaling.GetMethod("UnMarshal").Invoke(marshaling, new object[] { call.GetAsKeyValueCollection("Parameters") ?? new KeyValueCollection() });
                reply = Serve((factory.Unmarshal("Request" + method, parameters) ?? ContactServerFactory.Create("Request" + method)) as IMessage, out fault);
                if (reply != null)
                    answer.Add("Parameters", (KeyValueCollection)Marshaling.GetMethod("Marshal").Invoke(marshaling, new object[] { factory.Marshal(reply) }));
            }
            if (reply == null)
            {
                answer.Add("Parameters", new KeyValueCollection { { "FaultCode", fault == null ? "InvalidMethodName" : "InvalidParameter" }, { "FaultString", fault ?? "Unknown method " + method } });
                yield return Event3rdServerFault.Create(answer);
            }
            else
                yield return Event3rdServerResponse.Create(answer);
        }

        /// <summary>The contact event answering the request; null with the fault's text when it can't be served.</summary>
        private IMessage Serve(IMessage request, out string fault)
        {
            fault = null;
            Dictionary<string, string> record;
            var search = request as RequestContactListGet;
            if (search != null)
            {
                string[] found = contacts.Where(c => Meets(search.SearchCriteria, c.Value)).Select(c => c.Key).ToArray();
                int page = search.PageMaxSize == null || search.PageMaxSize.IsNull ? found.Length : Math.Min(found.Length, (int)search.PageMaxSize);
                string list = "L" + ++lastList;
                lists[list] = found;
                var data = new ContactDataList();
                foreach (string id in found.Take(page))
                    data.Add(new Contact { Id = id, Index = data.Count, ContactAttributesList = Attributes<ContactAttributeList>(contacts[id], search.AttributeList) });
                return new EventContactListGet { HasNext = page < found.Length, PageSize = page, ScrollId = list, TotalCount = found.Length, ContactData = data };
            }
            var lucene = request as RequestSearch;
            if (lucene != null)
            {
                var held = lucene.IndexName == "contact" ? contacts : lucene.IndexName == "interaction" ? interactions : lucene.IndexName == "srl" ? responses : null;
                if (held == null)
                {
                    fault = "Incorrect IndexName specified: '" + lucene.IndexName + "'";
                    return null;
                }
                var terms = Regex.Matches(lucene.Query ?? "", @"\(|\)|(?:\\.|[^\s()\\])+").Cast<Match>().Select(m => m.Value).ToList();
                var found = held.Where(r => { int at = 0; return Query(terms, ref at, r.Value); }).ToArray();
                int max = lucene.MaxResults == null || lucene.MaxResults.IsNull ? found.Length : Math.Min(found.Length, (int)lucene.MaxResults);
                var documents = new DocumentList();
                foreach (var r in found.Take(max))
                {
                    var fields = new KeyValueCollection { { "Id", r.Key } };
                    foreach (var pair in r.Value.Where(p => p.Key != "Id")) fields.Add(pair.Key, Indexed(pair.Value));
                    documents.Add(new DocumentData { DocumentIndex = documents.Count, Fields = fields });
                }
                return new EventSearch { FoundDocuments = found.Length, ReturnedDocuments = max, Documents = documents };
            }
            var release = request as RequestContactListRelease;
            if (release != null)
            {
                if (lists.Remove(release.ScrollId ?? "")) return new EventContactListRelease();
                fault = "List " + release.ScrollId + " is not held";
                return null;
            }
            var history = request as RequestGetInteractionsForContact;
            if (history != null)
            {
                if (!contacts.ContainsKey(history.ContactId ?? ""))
                {
                    fault = "Contact " + history.ContactId + " is not held";
                    return null;
                }
                var found = new ContactInteractionList();
                foreach (var i in interactions.Where(i => i.Value.ContainsKey("ContactId") && i.Value["ContactId"] == history.ContactId && Meets(history.SearchCriteria, i.Value)))
                    found.Add(new ContactInteraction { InteractionId = i.Key, InteractionIndex = found.Count, InteractionAttributes = Attributes<InteractionAttributeList>(i.Value, history.AttributeList) });
                return new EventGetInteractionsForContact { ContactInteractions = found };
            }
            if (request is RequestInteractionListRelease) return new EventInteractionListRelease();
            if (request is RequestGetVersion) return new EventGetVersion { Version = ConfigurationManager.AppSettings["ContactServerVersion"] };
            if (request is RequestGetIndexProperties)
            {
                var indexes = new IndexList();
                indexes.Add(Index("contact", contacts.Values));
                indexes.Add(Index("interaction", interactions.Values));
                indexes.Add(Index("srl", responses.Values));
                return new EventGetIndexProperties { Indexes = indexes };
            }
            var read = request as RequestGetInteractionContent;
            if (read != null)
            {
                if (!interactions.TryGetValue(read.InteractionId ?? "", out record))
                {
                    fault = "Interaction " + read.InteractionId + " is not held";
                    return null;
                }
                var content = new EventGetInteractionContent { InteractionAttributes = Fill(new InteractionAttributes(), record), InteractionContent = Fill(new InteractionContent(), record) };
                content.InteractionAttributes.AllAttributes = new KeyValueCollection();
                // The entity (an e-mail's addresses, ...) of the interaction's kind: its own, else that of its media and direction.
                string media = Get(record, "MediaTypeId"), entity = Get(record, "EntityTypeId")
                    ?? (media == "email" ? (Get(record, "TypeId") == "Outbound" ? "EmailOut" : "EmailIn") : media == "chat" ? "Chat" : null);
                if (entity != null)
                {
                    var type = (EntityTypes)Enum.Parse(typeof(EntityTypes), entity);
                    content.InteractionAttributes.EntityTypeId = type;
                    content.EntityAttributes = Fill((BaseEntityAttributes)ContactServerFactory.Create(type + "EntityAttributes"), record);
                }
                // Its attached attributes: those of the record that none of its attributes, content or entity holds.
                foreach (var pair in record.Where(p => new object[] { content.InteractionAttributes, content.InteractionContent, content.EntityAttributes }
                    .All(o => o == null || o.GetType().GetProperty(p.Key) == null)))
                    content.InteractionAttributes.AllAttributes.Add(pair.Key, pair.Value);
                return content;
            }
            var update = request as RequestUpdateInteraction;
            if (update != null)
            {
                string id = update.InteractionAttributes == null ? null : update.InteractionAttributes.Id;
                if (!interactions.TryGetValue(id ?? "", out record))
                {
                    fault = "Interaction " + id + " is not held";
                    return null;
                }
                Keep(update.InteractionAttributes, record);
                Keep(update.EntityAttributes, record);
                Keep(update.InteractionContent, record);
                return new EventUpdateInteraction();
            }
            var insert = request as RequestInsertInteraction;
            if (insert != null)
            {
                record = new Dictionary<string, string>();
                Keep(insert.InteractionAttributes, record);
                Keep(insert.EntityAttributes, record);
                Keep(insert.InteractionContent, record);
                string id = Get(record, "Id") ?? "U" + (++lastInteraction).ToString("X4") + DateTime.Now.Ticks.ToString("X");
                record["Id"] = id;
                interactions[id] = record;
                return new EventInsertInteraction { InteractionId = id };
            }
            var stop = request as RequestStopInteraction;
            if (stop != null)
            {
                if (!interactions.TryGetValue(stop.InteractionId ?? "", out record))
                {
                    fault = "Interaction " + stop.InteractionId + " is not held";
                    return null;
                }
                record["Status"] = ((int)Statuses.Stopped).ToString(CultureInfo.InvariantCulture);
                return new EventStopInteraction();
            }
            var contact = request as RequestInsert;
            if (contact != null)
            {
                // A new contact: a new id, its tenant, and its attributes kept as an update of them keeps them.
                string id;
                do id = "C" + ++lastContact; while (contacts.ContainsKey(id));
                contacts[id] = new Dictionary<string, string>();
                if (contact.TenantId != null && !contact.TenantId.IsNull)
                    contacts[id]["TenantId"] = ((int)contact.TenantId).ToString(CultureInfo.InvariantCulture);
                Attributes(new RequestUpdateAttributes { ContactId = id, InsertAttributes = contact.Attributes }, out fault);
                return new EventInsert { ContactId = id };
            }
            IMessage attributes = Attributes(request, out fault);
            return attributes != null || fault != null ? attributes : Library(request, out fault);
        }

        /// <summary>A contact's attributes, read or updated (each attribute one value, its id the contact's and the attribute's names).</summary>
        private IMessage Attributes(IMessage request, out string fault)
        {
            fault = null;
            Dictionary<string, string> record;
            var read = request as RequestGetAttributes;
            if (read != null)
            {
                if (!contacts.TryGetValue(read.ContactId ?? "", out record))
                {
                    fault = "Contact " + read.ContactId + " is not held";
                    return null;
                }
                var found = new AttributesList();
                foreach (var pair in record.Where(p => read.AttributeList == null || read.AttributeList.Count == 0 || read.AttributeList.Contains(p.Key)))
                    found.Add(new AttributesHeader { AttrName = pair.Key, AttributesInfoList = new AttributesInfoList { new AttributesInfo { AttrIndex = 0, AttrId = read.ContactId + "-" + pair.Key, AttrValue = pair.Value } } });
                return new EventGetAttributes { Attributes = found };
            }
            var update = request as RequestUpdateAttributes;
            if (update == null)
                return null;
            if (!contacts.TryGetValue(update.ContactId ?? "", out record))
            {
                fault = "Contact " + update.ContactId + " is not held";
                return null;
            }
            foreach (DeleteAttributesInfo deleted in update.DeleteAttributes ?? new DeleteAttributesList())
                record.Remove(deleted.AttrName ?? "");
            // An inserted or updated attribute takes its first value (the primary one first).
            var kept = new AttributesList();
            foreach (AttributesHeader header in (update.InsertAttributes ?? new AttributesList()).Cast<AttributesHeader>().Concat((update.UpdateAttributes ?? new AttributesList()).Cast<AttributesHeader>()))
            {
                AttributesInfo value = (header.AttributesInfoList ?? new AttributesInfoList()).Cast<AttributesInfo>().OrderBy(i => i.AttrIndex == null || i.AttrIndex.IsNull ? 1 : (int)i.AttrIndex).FirstOrDefault();
                if (header.AttrName == null || value == null)
                    continue;
                record[header.AttrName] = value.AttrValue == null ? "" : value.AttrValue.StringValue;
                kept.Add(new AttributesHeader { AttrName = header.AttrName, AttributesInfoList = new AttributesInfoList { new AttributesInfo { AttrIndex = 0, AttrId = update.ContactId + "-" + header.AttrName, AttrValue = record[header.AttrName] } } });
            }
            return new EventUpdateAttributes { Attributes = kept };
        }

        /// <summary>
        /// The standard responses library (SrlCategories, StandardResponses): its categories as a tree, a category, a response,
        /// an agent's favorites (kept per agent), a response's usage and the field codes of a text filled in.
        /// </summary>
        private IMessage Library(IMessage request, out string fault)
        {
            fault = null;
            Dictionary<string, string> record;
            if (request is RequestGetAllCategories || request is RequestGetRootCategories)
            {
                var roots = new CategoryList();
                foreach (string id in categories.Where(c => Get(c.Value, "ParentId") == null).Select(c => c.Key))
                    roots.Add(Category(id));
                return request is RequestGetAllCategories ? (IMessage)new EventGetAllCategories { SRLContent = roots } : new EventGetRootCategories { Categories = roots };
            }
            var category = request as RequestGetCategory;
            if (category != null)
            {
                if (categories.ContainsKey(category.CategoryId ?? ""))
                    return new EventGetCategory { Category = Category(category.CategoryId) };
                fault = "Category " + category.CategoryId + " is not held";
                return null;
            }
            var response = request as RequestGetStandardResponse;
            if (response != null)
            {
                if (responses.TryGetValue(response.StandardResponseId ?? "", out record))
                    return new EventGetStandardResponse { StandardResponse = Fill(new StandardResponse { StandardResponseId = response.StandardResponseId }, record) };
                fault = "Standard response " + response.StandardResponseId + " is not held";
                return null;
            }
            var favorite = request as RequestGetAgentStdRespFavorites;
            if (favorite != null)
            {
                var list = new StringList();
                lock (favorites)
                    if (favorites.ContainsKey((int)favorite.AgentId))
                        foreach (string id in favorites[(int)favorite.AgentId])
                            list.Add(id);
                return new EventGetAgentStdRespFavorites { StandardResponses = list };
            }
            var add = request as RequestAddAgentStdRespFavorite;
            var delete = request as RequestDeleteAgentStdRespFavorite;
            var usage = request as RequestAddStdRespUsage;
            string named = add != null ? add.StandardResponse : delete != null ? delete.StandardResponse : usage != null ? usage.StandardResponseId : null;
            if (named != null && !responses.ContainsKey(named) && !(delete != null && delete.DeleteAll != null && !delete.DeleteAll.IsNull && (bool)delete.DeleteAll))
            {
                fault = "Standard response " + named + " is not held";
                return null;
            }
            if (add != null || delete != null)
            {
                lock (favorites)
                {
                    int agent = add != null ? (int)add.AgentId : (int)delete.AgentId;
                    if (!favorites.ContainsKey(agent))
                        favorites[agent] = new List<string>();
                    if (add != null && !favorites[agent].Contains(named))
                        favorites[agent].Add(named);
                    else if (delete != null && (delete.DeleteAll != null && !delete.DeleteAll.IsNull && (bool)delete.DeleteAll))
                        favorites[agent].Clear();
                    else if (delete != null)
                        favorites[agent].Remove(named);
                }
                return add != null ? (IMessage)new EventAddAgentStdRespFavorite() : new EventDeleteAgentStdRespFavorite();
            }
            if (usage != null)
                return new EventAddStdRespUsage();
            var render = request as RequestRenderFieldCodes;
            if (render != null)
                return new EventRenderFieldCodes { Text = Regex.Replace(render.Text ?? "", @"<\$\s*(\w+)\.(\w+)\s*\$>", m => FieldCode(render, m.Groups[1].Value, m.Groups[2].Value)) };
            return null;
        }

        /// <summary>A category of the library with its sub-categories and its responses.</summary>
        private Category Category(string id)
        {
            var category = Fill(new Category(), categories[id]);
            category.ChildrenCategories = new CategoryList();
            foreach (string child in categories.Where(c => Get(c.Value, "ParentId") == id).Select(c => c.Key))
                category.ChildrenCategories.Add(Category(child));
            category.ChildrenStdResponses = new StandardResponseList();
            foreach (var r in responses.Where(r => Get(r.Value, "CategoryId") == id))
                category.ChildrenStdResponses.Add(Fill(new StandardResponse { StandardResponseId = r.Key }, r.Value));
            return category;
        }

        /// <summary>
        /// A field code's value: the property of the render request's interaction, agent or contact of that name, else the
        /// attribute of the interaction's record (Interaction) or of its contact's (Contact) that the stand-in holds; else empty.
        /// </summary>
        private string FieldCode(RequestRenderFieldCodes render, string part, string name)
        {
            object given = part == "Interaction" ? render.Interaction : part == "Agent" ? (object)render.Agent : part == "Contact" ? render.Contact : null;
            var property = given == null ? null : given.GetType().GetProperty(name);
            string value = property == null ? null : property.GetValue(given) as string;
            Dictionary<string, string> interaction = null, contact = null;
            if (value == null && render.Interaction != null && interactions.TryGetValue(render.Interaction.Id ?? "", out interaction))
                contacts.TryGetValue(Get(interaction, "ContactId") ?? "", out contact);
            if (value == null && part == "Contact" && render.Contact != null && render.Contact.Id != null)
                contacts.TryGetValue(render.Contact.Id, out contact);
            return value ?? (part == "Interaction" && interaction != null ? Get(interaction, name) : part == "Contact" && contact != null ? Get(contact, name) : null) ?? "";
        }

        /// <summary>A record's value as the server's index gives it: a date (held as yyyy-MM-ddTHH:mm:ss, its fraction and zone
        /// optional; none: UTC) in UTC as yyyy-MM-dd'T'HH:mm:ss.fff'Z', another value as it is.</summary>
        private static string Indexed(string value)
        {
            DateTime date;
            return Regex.IsMatch(value, @"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}") && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date)
                ? date.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture) : value;
        }

        private static string Get(Dictionary<string, string> record, string name)
        {
            string value;
            return record.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>A record's attributes (those named, when the request names some) as the contact protocol's attribute list.</summary>
        private static T Attributes<T>(Dictionary<string, string> record, StringList names) where T : Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractList<Attribute>, new()
        {
            var list = new T();
            foreach (var pair in record.Where(p => names == null || names.Count == 0 || names.Contains(p.Key)))
                list.Add(new Attribute { AttributeName = pair.Key, AttributeValue = pair.Value });
            return list;
        }

        /// <summary>An index of the attributes the records hold, each searchable and stored.</summary>
        private static IndexData Index(string name, IEnumerable<Dictionary<string, string>> records)
        {
            var fields = new FieldDataList();
            foreach (string field in records.SelectMany(r => r.Keys).Distinct())
                fields.Add(new FieldData { FieldName = field, IsSearchable = true, IsStored = true });
            return new IndexData { IndexName = name, Fields = fields };
        }

        /// <summary>
        /// Whether the record meets the criteria, joined in their order: a group (complex criterion)
        /// joins what comes before it by its prefix (And, Or; Not: and not), its own criteria the
        /// same way; no criteria: it does.
        /// </summary>
        private static bool Meets(SearchCriteriaCollection criteria, Dictionary<string, string> record)
        {
            bool? met = null;
            foreach (BaseSearchCriteria criterion in criteria ?? new SearchCriteriaCollection())
            {
                var complex = criterion as ComplexSearchCriteria;
                bool value = complex != null ? Meets(complex.Criterias, record) : Meets((SimpleSearchCriteria)criterion, record);
                var prefix = complex == null || complex.Prefix == null || complex.Prefix.IsNull ? Prefixes.And : (Prefixes)complex.Prefix;
                if (prefix == Prefixes.Not) value = !value;
                met = met == null ? value : prefix == Prefixes.Or ? met.Value || value : met.Value && value;
            }
            return met ?? true;
        }

        private static bool Meets(SimpleSearchCriteria simple, Dictionary<string, string> record)
        {
            string value = Get(record, simple.AttrName ?? "") ?? "", wanted = simple.AttrValue ?? "";
            int order = string.Compare(value, wanted, StringComparison.OrdinalIgnoreCase);
            switch ((Operators)simple.Operator)
            {
                case Operators.Equal: return order == 0;
                case Operators.NotEqual: return order != 0;
                case Operators.Greater: return order > 0;
                case Operators.GreaterOrEqual: return order >= 0;
                case Operators.Lesser: return order < 0;
                case Operators.LesserOrEqual: return order <= 0;
                default: return Like(value, wanted);
            }
        }

        /// <summary>Whether the text is like the pattern: * any text, ? any one character, case aside.</summary>
        private static bool Like(string value, string wanted)
        {
            return Regex.IsMatch(value, "^" + Regex.Escape(wanted).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Whether the record meets the search index query from the term at: terms (field:pattern, or a pattern any field meets,
        /// met by the field's text or one of its words) joined by AND before OR (or none), NOT, groups.
        /// </summary>
        private static bool Query(List<string> terms, ref int at, Dictionary<string, string> record)
        {
            bool met = false;
            while (at < terms.Count && terms[at] != ")")
            {
                if (terms[at] == "OR") at++;
                bool all = Term(terms, ref at, record);
                while (at < terms.Count && terms[at] == "AND")
                {
                    at++;
                    all &= Term(terms, ref at, record);
                }
                met |= all;
            }
            return met;
        }

        private static bool Term(List<string> terms, ref int at, Dictionary<string, string> record)
        {
            string term = terms[at++];
            if (term == "NOT") return !Term(terms, ref at, record);
            if (term == "(")
            {
                bool met = Query(terms, ref at, record);
                at++;
                return met;
            }
            Match parts = Regex.Match(term, @"^((?:\\.|[^:\\])*):(.*)$");
            string field = Regex.Replace(parts.Groups[1].Value, @"\\(.)", "$1"), wanted = Regex.Replace(parts.Success ? parts.Groups[2].Value : term, @"\\(.)", "$1");
            // A pattern without a field is met by any of the record's fields.
            return (parts.Success ? new[] { Get(record, field) } : record.Values.ToArray()).Any(value =>
                value != null && (Like(value, wanted) || Regex.Split(value, @"[^\p{L}\p{N}]+").Any(w => Like(w, wanted))));
        }

        /// <summary>Sets each property of the object that the record holds a value for (texts, and the nullable values they convert to).</summary>
        private static T Fill<T>(T target, Dictionary<string, string> record)
        {
            foreach (var property in target.GetType().GetProperties().Where(p => p.CanWrite && record.ContainsKey(p.Name)))
            {
                string text = record[property.Name];
                var convert = property.PropertyType.GetMethods().FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == property.PropertyType);
                if (property.PropertyType == typeof(string))
                    property.SetValue(target, text);
                else if (convert != null)
                {
                    Type from = convert.GetParameters()[0].ParameterType;
                    object value = from.IsEnum ? Enum.Parse(from, text) : Convert.ChangeType(text, from, CultureInfo.InvariantCulture);
                    property.SetValue(target, convert.Invoke(null, new[] { value }));
                }
            }
            return target;
        }

        /// <summary>Keeps in the record each text or set nullable value the object holds, and each of its attached attributes.</summary>
        private static void Keep(object source, Dictionary<string, string> record)
        {
            if (source == null) return;
            foreach (var property in source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                object value = property.GetValue(source);
                var nullable = value as Torravan.Platform.Commons.Collections.INullable;
                if (nullable != null && !nullable.IsNull)
                    value = value.GetType().GetProperty("Value").GetValue(value);
                if (value is DateTime)
                    record[property.Name] = ((DateTime)value).ToString("o");
                else if (value is Enum) // its code, as the contact server gives it (a status, an entity type)
                    record[property.Name] = Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
                else if (value is string || value is int || value is bool)
                    record[property.Name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                else if (value is KeyValueCollection) // the interaction's attached attributes
                    foreach (string key in ((KeyValueCollection)value).AllKeys)
                        record[key] = Convert.ToString(((KeyValueCollection)value)[key], CultureInfo.InvariantCulture);
            }
        }
    }
}
