/*
 * Builds the table that decides which custom marshaler handles each named field when UCS parameter
 * collections are converted to or from their ESP form. The constructor creates one marshaler per
 * structure and registers it under every key it must see: AddMarshaler for the outgoing direction
 * and AddUnMarshaler for the incoming one. Several keys share one instance, and a few keys are
 * registered in one direction only. Some marshalers receive the manager itself.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.Internal
{
    class UcsCustomMarshalManager : CustomMarshalManager
    {
        public UcsCustomMarshalManager()
            : base()
        {
            // Search Criteria custom marshaling
            ICustomMarshaling searchCriteria = new SearchCriteriaCollection.CustomMarshaler(this);
            // The same search-criteria instance handles the top-level key and the nested
            // Criterias, Prefix and SimpleOperator keys on the way out. On the way in it is keyed
            // by SearchCriteria and by the text of each prefix and operator.
            AddMarshaler("SearchCriteria", searchCriteria);
            AddMarshaler("Criterias", searchCriteria);
            AddMarshaler("Prefix", searchCriteria);
            AddMarshaler("SimpleOperator", searchCriteria);
            AddUnMarshaler("SearchCriteria", searchCriteria);
            // Enum.GetValues yields every Prefixes member, so the string form of each one from
            // PrefixesEnumConverter becomes an unmarshal key. A new enum member therefore gets a
            // key with no change here.
            Array arr = Enum.GetValues(typeof(Prefixes));
            for (int i = 0; i < arr.Length; i++)
            {
                AddUnMarshaler(PrefixesEnumConverter.FromEnum((Prefixes)arr.GetValue(i)), searchCriteria);
            }
            
            // The same registration is repeated for every Operators member through
            // OperatorsEnumConverter.
            arr = Enum.GetValues(typeof(Operators));
            for (int i = 0; i < arr.Length; i++)
            {
                AddUnMarshaler(OperatorsEnumConverter.FromEnum((Operators)arr.GetValue(i)), searchCriteria);
            }

            // Sort Criteria custom marshaling
            ICustomMarshaling sortCriteria = new SortCriteriaCollection.CustomMarshaler();
            AddMarshaler("SortCriteria", sortCriteria);
            AddUnMarshaler("SortCriteria", sortCriteria);

            // Attribute list custom marshaling
            ICustomMarshaling attributeList = new AttributeListCustomMarshaler();
            AddMarshaler("AttributeList", attributeList);
            AddUnMarshaler("AttributeList", attributeList);

            // ContactData & ContactInfo custom marshaling
            ICustomMarshaling contactData = new ContactDataList.CustomMarshaler();
            AddMarshaler("ContactData", contactData);
            AddUnMarshaler("ContactData", contactData); 

            // ContactInteractions custom marshaling
            contactData = new ContactInteractionList.CustomMarshaler();
            AddMarshaler("ContactInteractions", contactData);
            AddUnMarshaler("ContactInteractions", contactData);

            // ContactAttributs custom marshaling
            ICustomMarshaling attributes = new AttributesList.CustomMarshaler();
            // One AttributesList marshaler covers plain, update and insert attribute sets in both
            // directions.
            AddMarshaler("Attributes", attributes);
            AddUnMarshaler("Attributes", attributes);
            AddMarshaler("UpdateAttributes", attributes);
            AddUnMarshaler("UpdateAttributes", attributes);
            AddMarshaler("InsertAttributes", attributes);
            AddUnMarshaler("InsertAttributes", attributes);

            // DeletedAttributs custom marshaling
            ICustomMarshaling deleteAttributes = new DeleteAttributesList.CustomMarshaler();
            AddMarshaler("DeleteAttributes", deleteAttributes);
            AddUnMarshaler("DeleteAttributes", deleteAttributes);

            // MergeDetails custom marshaling
            ICustomMarshaling mergeList = new MergeDataDetailsList.CustomMarshaler();
            AddMarshaler("MergeData", mergeList);
            AddUnMarshaler("MergeData", mergeList);

            // SRLContent custom marshaling
            ICustomMarshaling srlContent = new CategoryList.CustomMarshaler(this);
            // The CategoryList marshaler is given the manager itself. One instance serves the SRL
            // content key and its nested children and categories keys.
            AddMarshaler("SRLContent", srlContent);
            AddUnMarshaler("SRLContent", srlContent);
            AddMarshaler("ChildrenCategories", srlContent);
            AddUnMarshaler("ChildrenCategories", srlContent);
            AddMarshaler("ChildrenStdResponses", srlContent);
            AddUnMarshaler("ChildrenStdResponses", srlContent);
            AddMarshaler("Categories", srlContent);
            AddUnMarshaler("Categories", srlContent);

            // AttachmentList custom marshaling
            ICustomMarshaling attachment = new AttachmentList.CustomMarshaler();
            AddMarshaler("Attachments", attachment);
            AddUnMarshaler("Attachments", attachment);

            // IdList custom marshaling
            IdListCustomMarshaler idlist = new IdListCustomMarshaler();
            AddMarshaler("IdList", idlist);
            AddUnMarshaler("IdList", idlist);

            // InteractionData custom marshaling
            ICustomMarshaling idata = new InteractionDataList.CustomMarshaler();
            AddMarshaler("InteractionData", idata);
            AddUnMarshaler("InteractionData", idata);

            // DocumentList custom marshaling
            ICustomMarshaling documentList = new DocumentList.CustomMarshaler();
            AddMarshaler("Documents", documentList);         
            AddUnMarshaler("Documents", documentList);

            // IndexList custom marshaling
            ICustomMarshaling indexProperties = new IndexList.CustomMarshaler();
            AddMarshaler("Indexes", indexProperties);
            AddUnMarshaler("Indexes", indexProperties);

            // Standard Response Full
			StandardResponseMarshaler standardResponseFull = new StandardResponseMarshaler(this);
			// StandardResponse is registered in both directions, while Category is registered for
			// marshaling only.
			AddMarshaler("StandardResponse", standardResponseFull);
			AddUnMarshaler("StandardResponse", standardResponseFull);
			AddMarshaler("Category", standardResponseFull);

            // get merge detail
            GetMergeDetailCustomMarshaler getMergeDetail = new GetMergeDetailCustomMarshaler();
            // The source and destination contacts of a merge detail share one marshaler.
            AddMarshaler("SourceContact", getMergeDetail);
            AddUnMarshaler("SourceContact", getMergeDetail);
            AddMarshaler("DestinationContact", getMergeDetail);
            AddUnMarshaler("DestinationContact", getMergeDetail);

            // SystemInfo
            DatabaseInfoList.CustomMarshaler db = new DatabaseInfoList.CustomMarshaler();
            // The system-information database and port lists each get their own marshaler for both
            // directions.
            AddMarshaler("Database", db);
            AddUnMarshaler("Database", db);

            PortInfoList.CustomMarshaler ports = new PortInfoList.CustomMarshaler();
            AddMarshaler("Ports", ports);
            AddUnMarshaler("Ports", ports);
        }
    }
}
