using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols
{
    /// <summary>
    /// A set of String constants that represent Contact Sorting Criteria keys.
    /// </summary>
    /// 
    public abstract class ContactSortCriteriaConstants
    {
        /// <summary>
        /// Contact ID.
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// The last name of the person.
        /// </summary>
        public const string LastName = "LastName";
        
        /// <summary>
        /// The first name of the person.
        /// </summary>
        public const string FirstName = "FirstName";

        /// <summary>
        /// The person's phone or mobile number.
        /// This property must be an instance of String type.
        /// </summary> 
        public const string PhoneNumber = "PhoneNumber";

        /// <summary>
        /// The person's e-mail address.
        /// This property must be an instance of String type.
        /// </summary>
        public const string EmailAddress = "EmailAddress";

        /// <summary>
        /// Tenant ID.
        /// </summary>
        public const string TenantId = "TenantId";

        /// <summary>
        /// Flag to denote if contact is a person or external resource.
        /// This property must be an instance of BOOLEAN type.
        /// </summary>
        public const string IsExternalResource = "IsExternalResource";

        /// <summary>
        /// Contact created date.This value is calculated by the Contact Database.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string CreatedDate = "CreatedDate";

        /// <summary>
        /// Contact modified date.Updated ever time the contact is updated.
        /// This value is calculated by the Contact Database.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string ModifiedDate = "ModifiedDate";
        
        /// <summary>
        /// The unique identifier of the contact that this contact was merged with.
        /// </summary>
        public const string MergeId = "MergeId";

        /// <summary>
        /// The private constructor together with abstract stops instances; the class only holds key
        /// names.
        /// </summary>
        private ContactSortCriteriaConstants(){}
    }

    /// <summary>
    /// A set of String constants that represent Contact Search Attributes keys.
    /// 
    /// Searchable attributes must be saved to the contact before they can be searched.
    /// Specifically, attributes like phone number and email address are not searchable. 
    /// </summary>
    /// 
    public abstract class ContactSearchCriteriaConstants
    {
        /// <summary>
        /// Contact ID.
        /// </summary>
        public const string ContactId = "ContactId";

        /// <summary>
        /// The last name of the person.
        /// This value must be a String type.
        /// </summary>
        public const string LastName = "LastName";
        
        /// <summary>
        /// The first name of the person.
        /// This value must be a String type.
        /// </summary>
        public const string FirstName = "FirstName";

        /// <summary>
        /// The person's phone or mobile number.
        /// This property must be an instance of String type.
        /// </summary> 
        public const string PhoneNumber = "PhoneNumber";

        /// <summary>
        /// The person's e-mail address.
        /// This property must be an instance of String type.
        /// </summary>
        public const string EmailAddress = "EmailAddress";

        /// <summary>
        /// The person's financial account number assigned by the company.
        /// This property must be an instance of String type.
        /// </summary>
        public const string AccountNumber = "AccountNumber";

        /// <summary>
        /// The person's customer segment category assigned by the company.
        /// This property must be an instance of String type.
        /// </summary>
        public const string CustomerSegment = "CustomerSegment";

        /// <summary>
        /// The person's personal identification number (PIN).
        /// This property must be an instance of String type.
        /// </summary>
        public const string PIN = "PIN";

        /// <summary>
        /// The person's title or position with the company.
        /// This value must be a String type.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// The private constructor together with abstract stops instances; the class only holds key
        /// names.
        /// </summary>
        private ContactSearchCriteriaConstants(){}
    }

    /// <summary>
    /// A set of String constants that represent Interaction Sorting Criteria keys.
    /// </summary>
    public abstract class InteractionSortCriteriaConstants
    {
        /// <summary>
        /// The unique ID of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// The unique ID of the tenant that this interaction is associated with.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TenantId = "TenantId";

        /// <summary>
        /// The unique ID of the media-type, representing the media channel where this interaction has or will take place.
        /// This property must be an instance of String type.
        /// </summary>
        public const string MediaTypeId= "MediaTypeId";

        /// <summary>
        /// The type of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TypeId = "TypeId";

        /// <summary>
        /// The subtype of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string SubtypeId = "SubtypeId";

        /// <summary>
        /// The unique ID that this interaction is associated with in the system of record outside, if any.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ExternalId = "ExternalId";

        /// <summary>
        /// The person responsible for or owner of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string OwnerId = "OwnerId";

        /// <summary>
        /// The current status of the interaction in the system.
        /// This property must be an instance of String type.
        /// 
        /// <br />Possible values:<br />
        /// 0 = Active, the default value. The interaction is still in porgress and not closed yet.<br />
        /// 1 = Closed, the interaction is closed and so cannot be modified.<br />
        /// </summary>
        public const string Status = "Status";

        /// <summary>
        /// The date and time when the interaction started.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string StartDate = "StartDate";

        /// <summary>
        /// The unique ID of the interaction-thread that this interaction belongs to.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ThreadId = "ThreadId";
        
        /// <summary>
        /// The date and time when this interaction completed.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string EndDate = "EndDate";

        /// <summary>
        /// The hours shift from GMT/UTC to the local time of this interaction.
        /// This property must be an instance of Number type.
        /// </summary>
        public const string Timeshift = "Timeshift";

        /// <summary>
        /// The subject or headline of this interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Subject = "Subject";

        /// <summary>
        /// The MIME type of the StructuredText attribute of this interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string StructTextMimeType = "StructTextMimeType";
        
        /// <summary>
        /// A hash code of the interaction-thread that this interaction belongs to.
        /// Each interaction can be marked as related to a certain thread, which is like a special virtual folder.
        /// Searching can be confined to a specified thread, and this hash code makes searching faster.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ThreadHash = "ThreadHash";

        /// <summary>
        /// Denotes if this interaction can have child-interactions under it.
        /// This property must be an instance of Boolean type.
        /// </summary>
        public const string CanBeParent = "CanBeParent";

        /// <summary>
        /// Denotes if this interaction has been categorized by human beings.
        /// This property must be an instance of Boolean type.
        /// </summary>
        public const string IsCategoryApproved = "IsCategoryApproved";

        /// <summary>
        /// The reason why this interaction was closed.
        /// The reason may be of some standard ones or some custom-defined ones. 
        /// This property must be an instance of String type.
        /// </summary>
        public const string StoppedReason = "StoppedReason";

        /// <summary>
        /// The unique ID of the contact, whose attribute entry is referenced to by this interaction.
        /// Each interaction may be related to some customer by this attribute.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ContactId = "ContactId";

        /// <summary>
        /// The unique ID of the parent interaction, which is above this child-interaction.
        /// A parent interaction may have multiple child-interactions.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ParentId = "ParentId";

        /// <summary>
        /// The unique ID of the category that this interaction has been classified to.
        /// This property must be an instance of String type.
        /// </summary>
        public const string CategoryId = "CategoryId";

        /// <summary>
        /// The natural language in which the interactiont was written, in uppercase, for example, EN or FR.
        /// Two-letter language code as defined by ISO-639 http://en.wikipedia.org/ is acceptable.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Language = "Lang";

		/// <summary>
        /// The name of the queue where this interaction was submitted,
		/// and was potentially assigned to the assigned agent right after that.
		/// This property must be an instance of String type.
		/// </summary>
		public const string QueueName = "QueueName";

		/// <summary>
        /// The unique ID of the client-party that some person representing did submit the interaction from.
        /// The client-party may be a standard one or some custom-defined one.
        /// This property must be an instance of String type.
		/// </summary>
		public const string CreatorAppId = "CreatorAppId";

		/// <summary>
        /// The unique type ID of party which created/own/received the interaction.

		/// </summary>
		public const string EntityTypeId = "EntityTypeId";

		/// <summary>
        /// A flag denoting if this interaction is spam.
        /// This property must be an instance of Boolean type.
		/// </summary>
		public const string IsSpam = "IsSpam";

		/// <summary>
        /// An email-specific attribute that shows a status passed by a special email-cleaning service in the network appliance where the email server is located.
        /// The status shows the level of trustworthy of the email from the web-security viewpoint.
        /// This property must be an instance of String type.
		/// </summary>
		public const string WebSafeEmailStatus = "WebSafeEmailStatus";

        /// <summary>
        /// The private constructor together with abstract stops instances; the class only holds key
        /// names.
        /// </summary>
        private InteractionSortCriteriaConstants() {}
    }

    /// <summary>
    /// A set of String constants that represent Interaction Search Attributes keys.
    /// 
    /// Searchable attributes must be saved to the interaction before they can be searched.
    /// </summary>
    /// 
    public abstract class InteractionSearchCriteriaConstants
    {
        /// <summary>
        /// The unique ID of the contact, whose attribute entry is referenced to by this interaction.
        /// Each interaction may be related to some customer using this attribute.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ContactId = "ContactId";

        /// <summary>
        /// The unique ID of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// The unique ID of the tenant that this interaction is associated with.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TenantId = "TenantId";

        /// <summary>
        /// The unique ID of the media-type, representing the media channel where this interaction has or will take place.
        /// ID of Inbound Voice (phone call) is defined as 1.
        /// ID of Email is defined as 3.
        /// ID of Chat is defined as 4.
        /// This property must be an instance of String type.
        /// </summary>
        public const string MediaTypeId = "MediaTypeId";

        /// <summary>
        /// The type of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TypeId = "TypeId";

        /// <summary>
        /// The subtype of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string SubtypeId = "SubtypeId";

        /// <summary>
        /// The unique ID that this interaction is associated with in the system of record outside, if any.
        /// See: Ixn.ExtensionExt.ixnEmailID field in voice interactions, and UrsInteractionProfileEx.EmailID in media interactions.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ExternalId = "ExternalId";

        /// <summary>
        /// The person responsible for or owner of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string OwnerId = "OwnerId";

        /// <summary>
        /// The current status of the interaction in the system.
        /// This property must be an instance of String type.<br />
        /// 
        /// Possible values:<br />
        /// Active<br />
        /// Closed<br />
        /// </summary>
        public const string Status = "Status";

        /// <summary>
        /// The date and time when the interaction started.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string StartDate = "StartDate";

        /// <summary>
        /// The unique ID of the interaction-thread that this interaction belongs to.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ThreadId = "ThreadId";

        /// <summary>
        /// The date and time when this interaction completed.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string EndDate = "EndDate";

        /// <summary>
        /// The hours shift from GMT/UTC to the local time of this interaction.
        /// This property must be an instance of Number type.
        /// </summary>
        public const string Timeshift = "Timeshift";

        /// <summary>
        /// The subject or headline of this interaction.
        /// This property must be an instance of String type.
        /// This property attribute supports the full-Text search as well as exact text search.
        /// </summary>
        public const string Subject = "Subject";

        /// <summary>
        /// The MIME type of the StructuredText attribute of this interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string StructTextMimeType = "StructTextMimeType";
        
        /// <summary>
        /// A hash code of the interaction-thread that this interaction belongs to.
        /// Each interaction can be marked as related to a certain thread, which is like a special virtual folder.
        /// Searching can be confined to a specified thread, and this hash code makes searching faster.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ThreadHash = "ThreadHash";

        /// <summary>
        /// Denotes if this interaction can have child-interactions under it.
        /// This property must be an instance of Boolean type.
        /// </summary>
        public const string CanBeParent = "CanBeParent";

        /// <summary>
        /// Denotes if this interaction has been categorized by human beings.
        /// This property must be an instance of Boolean type.
        /// </summary>
        public const string IsCategoryApproved = "IsCategoryApproved";

        /// <summary>
        /// The reason why this interaction was closed.
        /// The reason may be of some standard ones or some custom-defined ones. 
        /// Standard reasons are: Automation, new.stop.agent (stopped by an agent), new.stop.queue.
        /// This property must be an instance of String type.
        /// </summary>
        public const string StoppedReason = "StoppedReason";

        /// <summary>
        /// The unique ID of the parent interaction, which is above this child-interaction.
        /// A parent interaction may have multiple child-interactions.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ParentId = "ParentId";

        /// <summary>
        /// The unique ID of the category that this interaction has been classified to.
        /// This property must be an instance of String type.
        /// </summary>
        public const string CategoryId = "CategoryId";

        /// <summary>
        /// The natural language in which the interactiont was written, in uppercase, for example, EN or FR.
        /// Two-letter language code as defined by ISO-639 http://en.wikipedia.org/ is acceptable.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Language = "Lang";

		/// <summary>
        /// The name of the queue where this interaction was submitted,
		/// and was potentially assigned to the assigned agent right after that.
		/// See: Ixn.ExtensionExt.ixnQueue field in voice interactions, and UrsInteractionProfileEx.ixnQueue in media interactions.
		/// This property must be an instance of String type.
		/// </summary>
		public const string QueueName = "QueueName";

		/// <summary>
        /// The unique ID of the client-party that some person representing did submit the interaction from.
        /// The client-party may be a standard one or some custom-defined one.
        /// This property must be an instance of String type.
		/// </summary>
		public const string CreatorAppId = "CreatorAppId";

		/// <summary>
        /// The unique type ID of party which created/own/received the interaction.
        /// This property must be an instance of String type.

		/// </summary>
		public const string EntityTypeId = "EntityTypeId";

		/// <summary>
        /// A flag denoting if this interaction is spam.
        /// This property must be an instance of Boolean type.
		/// </summary>
		public const string IsSpam = "IsSpam";

		/// <summary>
        /// An email-specific attribute that shows a status passed by a special email-cleaning service in the network appliance where the email server is located.
        /// The status shows the level of trustworthy of the email from the web-security viewpoint.
        /// This property must be an instance of String type.
		/// </summary>
		public const string WebSafeEmailStatus = "WebSafeEmailStatus";

        /// <summary>
        /// The private constructor together with abstract stops instances; the class only holds key
        /// names.
        /// </summary>
        private InteractionSearchCriteriaConstants() { }
    }

    /// <summary>
    /// A set of String constants that represent Interaction Attributes keys.
    /// </summary>
    public abstract class InteractionAttributeListConstants
    {
        /// <summary>
        /// The unique ID of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// The unique ID of the tenant that this interaction is associated with.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TenantId = "TenantId";

        /// <summary>
        /// The unique ID of the media-type, representing the media channel where this interaction has or will take place.
        /// This property must be an instance of String type.
        /// </summary>
        public const string MediaTypeId = "MediaTypeId";

        /// <summary>
        /// The type of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TypeId = "TypeId";

        /// <summary>
        /// The subtype of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string SubtypeId = "SubtypeId";

        /// <summary>
        /// The unique ID that this interaction is associated with in the system of record outside, if any.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ExternalId = "ExternalId";

        /// <summary>
        /// The person responsible for or owner of the interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string OwnerId = "OwnerId";

        /// <summary>
        /// The current status of the interaction in the system.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Status = "Status";

        /// <summary>
        /// The date and time when the interaction started.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string StartDate = "StartDate";

        /// <summary>
        /// The unique ID of the interaction-thread that this interaction belongs to.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ThreadId = "ThreadId";

        /// <summary>
        /// The date and time when this interaction completed.
        /// Default is null for non-closed interactions.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string EndDate = "EndDate";

        /// <summary>
        /// The hours shift from GMT/UTC to the local time of this interaction.
        /// This property must be an instance of Number type.
        /// </summary>
        public const string Timeshift = "Timeshift";

        /// <summary>
        /// The subject or headline of this interaction.
        /// This property must be an instance of String type.
        /// This property attribute supports the full-Text search as well as exact text search.
        /// </summary>
        public const string Subject = "Subject";

        /// <summary>
        /// The text of this interaction.
        /// This attribute is not stored in the Contact Database unless explicitly asked by Contacts
        /// when you call convertMediaInteractionToStructuredInteraction() and when you call/reply to email interaction.
        /// That's because such text messages can be very big and the database cannot handle such a tough-working by itself.
        /// This attribute is part of the StructuredText, and so the MIME type of the StructuredText attribute of this interaction is application/vnd.torravan.ixnattachedtext.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Text = "Text";
        
        /// <summary>
        /// The MIME type of the StructuredText attribute of this interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string StructTextMimeType = "StructTextMimeType";

        /// <summary>
        /// The structured-text of this interaction, which is may be used to compose the text by adding many attached documents to an email interaction from the beginning.
        /// All contents (text, parameters, documents) are collected and written to either a native application related format, if any, or, to MIME RFC2557.
        /// This property must be an instance of String type.
        /// </summary>
        public const string StructuredText = "StructuredText";

        /// <summary>
        /// The comment that Universal Routing Server (URS) might put to the voice or media interaction.
        /// This property must be an instance of String type.
        /// </summary>
        public const string TheComment = "TheComment";

        /// <summary>
        /// A hash code of the interaction-thread that this interaction belongs to.
        /// Each interaction can be marked as related to a certain thread, which is like a special virtual folder.
        /// Searching can be confined to a specified thread, and this hash code makes searching faster.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ThreadHash = "ThreadHash";

        /// <summary>
        /// Denotes if this interaction can have child-interactions under it.
        /// This property must be an instance of Boolean type.
        /// </summary>
        public const string CanBeParent = "CanBeParent";

        /// <summary>
        /// Denotes if this interaction has been categorized by human beings.
        /// This property must be an instance of Boolean type.
        /// </summary>
        public const string IsCategoryApproved = "IsCategoryApproved";

        /// <summary>
        /// The reason why this interaction was closed.
        /// The reason may be of some standard ones or some custom-defined ones. 
        /// This property must be an instance of String type.
        /// </summary>
        public const string StoppedReason = "StoppedReason";

        /// <summary>
        /// The unique ID of the contact, whose attribute entry is referenced to by this interaction.
        /// Each interaction may be related to some customer by this attribute.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ContactId = "ContactId";

        /// <summary>
        /// The unique ID of the parent interaction, which is above this child-interaction.
        /// A parent interaction may have multiple child-interactions.
        /// This property must be an instance of String type.
        /// </summary>
        public const string ParentId = "ParentId";

        /// <summary>
        /// The unique ID of the category that this interaction has been classified to.
        /// This property must be an instance of String type.
        /// </summary>
        public const string CategoryId = "CategoryId";

        /// <summary>
        /// The natural language in which the interactiont was written, in uppercase, for example, EN or FR.
        /// Two-letter language code as defined by ISO-639 http://en.wikipedia.org/ is acceptable.
        /// This property must be an instance of String type.
        /// </summary>
        public const string Language = "Lang";

		/// <summary>
        /// The name of the queue where this interaction was submitted,
		/// and was potentially assigned to the assigned agent right after that.
		/// This property must be an instance of String type.
		/// </summary>
		public const string QueueName = "QueueName";

		/// <summary>
        /// The unique ID of the client-party that some person representing did submit the interaction from.
        /// The client-party may be a standard one or some custom-defined one.
        /// This property must be an instance of String type.
		/// </summary>
		public const string CreatorAppId = "CreatorAppId";

		/// <summary>
        /// The unique type ID of party which created/own/received the interaction.
        /// This property must be an instance of String type.

		/// </summary>
		public const string EntityTypeId = "EntityTypeId";

		/// <summary>
        /// A flag denoting if this interaction is spam.
        /// This property must be an instance of Boolean type.
		/// </summary>
		public const string IsSpam = "IsSpam";

		/// <summary>
        /// An email-specific attribute that shows a status passed by a special email-cleaning service in the network appliance where the email server is located.
        /// The status shows the level of trustworthy of the email from the web-security viewpoint.
        /// This property must be an instance of String type.
		/// </summary>
		public const string WebSafeEmailStatus = "WebSafeEmailStatus";

        /// <summary>
        /// A property containing all attributes from the list.
        /// </summary>
        public const string AllAttributes = "AllAttributes";

        /// <summary>
        /// The private constructor together with abstract stops instances; the class only holds key
        /// names.
        /// </summary>
        private InteractionAttributeListConstants() { }
    }

    /// <summary>
    /// A set of String constants that represent Contact Attributes keys.
    /// </summary>
    public abstract class ContactAttributeListConstants
    {
		/// <summary>
		/// Contact ID.
		/// This value may not be assigned dynamically when a contact is created without saving explicitly, because it is assigned as a
		/// unique combined key from several entries together.
        /// This property must be an instance of String type.
		/// </summary>
		public const string Id = "Id";

        /// <summary>
        /// The last name of the person (Customer/Agent/etc.).
        /// This property must be an instance of String type.
        /// </summary>
        public const string LastName = "LastName";

        /// <summary>
        /// The first name of the person (Customer/Agent/etc.).
        /// This property must be an instance of String type.
        /// </summary>
        public const string FirstName = "FirstName";

        /// <summary>
        /// The person's phone or mobile number.
        /// This property must be an instance of String type.
        /// </summary> 
        public const string PhoneNumber = "PhoneNumber";

        /// <summary>
        /// The person's e-mail address.
        /// This property must be an instance of String type.
        /// </summary>
        public const string EmailAddress = "EmailAddress";

        /// <summary>
        /// Tenant ID.
        /// This property must be an instance of Int type.
        /// </summary>
        public const string TenantId = "TenantId";

        /// <summary>
        /// Flag to denote if contact is a person or external resource.
        /// This property must be an instance of BOOLEAN type.
        /// </summary>
        public const string IsExternalResource = "IsExternalResource";

        /// <summary>
        /// Contact created date.This value is calculated by the Contact Database.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string CreatedDate = "CreatedDate";

        /// <summary>
        /// Contact modified date.Updated ever time the contact is updated.
        /// This value is calculated by the Contact Database.
        /// This property must be an instance of Date type.
        /// </summary>
        public const string ModifiedDate = "ModifiedDate";
        
        /// <summary>
        /// The unique identifier of the contact that this contact was merged with.
        /// This property must be an instance of String type.
        /// </summary>
        public const string MergeId = "MergeId";

        /// <summary>
        /// The private constructor together with abstract stops instances; the class only holds key
        /// names.
        /// </summary>
        private ContactAttributeListConstants() { }
    }
}
