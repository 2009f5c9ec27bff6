/*
 * Extends DefinitionValue with what a text field needs: a maximum length, a primary marker, and
 * optional choice lists for the value and the description. Both Init overloads run the base Init,
 * then reset the primary marker to hidden and unchecked, reusing an existing Primary; the longer
 * overload also attaches the choice lists. ClearObjectValue and IsAllwaysValueInitial are
 * overridden so that, when a list has a selection, the Selection rather than the raw value decides
 * what counts as cleared or unchanged. GroupDefinitionValue reads PrimaryChoice to keep a primary
 * entry for each name.
 */
using System.Windows;
using Torravan.Desktop.Modules.Contacts.ContactInformation;


namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public class PropertyString : DefinitionValue, IDefinitionValue
    {

        #region Constructor

        public PropertyString()
            : base()
        {
        }

        #endregion



        #region IDefinitionValue Members

        private IPrimary primaryChoice;
        public IPrimary PrimaryChoice
        {
            get
            {
                return primaryChoice;
            }
            set
            {
                primaryChoice = value;
                OnPropertyChanged("PrimaryChoice");
            }
        }

        public bool SwitchLabelAndEditValue { get; set; }


        private ISelectorListString valueListString;
        public ISelectorListString ValueListString
        {
            get
            {
                return valueListString;
            }
            set
            {
                valueListString = value;
                OnPropertyChanged("ValueListString");
            }
        }

        private ISelectorListString descriptionListString;
        public ISelectorListString DescriptionListString
        {
            get
            {
                return descriptionListString;
            }
            set
            {
                // A non-null list marks the field as having a description. Setting null later does
                // not reset IsDescription.
                if (value != null)
                    this.IsDescription = true;
                descriptionListString = value;
                OnPropertyChanged("DescriptionListString");
            }
        }

        /// <summary>
        /// Stays 256 until an Init overload overwrites it with the caller's length.
        /// </summary>
        private int objectValueMaxLenght = 256;
        public int ObjectValueMaxLenght
        {
            get
            {
                return objectValueMaxLenght;
            }
            set
            {
                objectValueMaxLenght = value;
                OnPropertyChanged("ObjectValueMaxLenght");
            }
        }

        #endregion

        #region Init
        public void Init(string nameDefinition, string displayFromBusinessAttribut, int objectValueMaxLength, string objectValue, bool readOnly, string idUnic, string groupName, bool isAttribut, string attributeId, string description)
        {
            base.Init(nameDefinition, displayFromBusinessAttribut, objectValue, readOnly, idUnic, groupName, isAttribut, attributeId, description);

            this.ObjectValueMaxLenght = objectValueMaxLength;

            // Reuses an existing Primary so listeners already attached to it stay attached. The
            // Init call then resets it to unchecked, so the group's next UpdateDataDefinition
            // treats it as not primary.
            if (PrimaryChoice == null)
                PrimaryChoice = new Primary();
            PrimaryChoice.Init(Visibility.Collapsed, false);
        }

        public void Init(string nameDefinition,
                          string displayFromBusinessAttribut,
                          int objectValueMaxLength,
                          string objectValue,
                          bool readOnly,
                          string idUnic,
                          string groupName,
                          bool isAttribut,
                          string attributeId,
                          string description,
                          object valueList,
                          object descriptionList)
        {
            base.Init(nameDefinition, displayFromBusinessAttribut, objectValue, readOnly, idUnic, groupName, isAttribut, attributeId, description);

            this.ObjectValueMaxLenght = objectValueMaxLength;

            if (PrimaryChoice == null)
                PrimaryChoice = new Primary();
            PrimaryChoice.Init(Visibility.Collapsed, false);

            // An argument that does not implement ISelectorListString is stored as null, leaving
            // the field without that list.
            this.ValueListString = valueList as ISelectorListString;

            this.DescriptionListString = descriptionList as ISelectorListString;
        }

        #endregion
        #region IDefinitionValue Members

        public override void ClearObjectValue()
        {
            base.ClearObjectValue();

            // Selects the first choice of each list that is present, so each such list is expected
            // to hold at least one choice.
            if (this.DescriptionListString != null)
                this.DescriptionListString.Selection = this.DescriptionListString.ListChoice[0];
            if (this.valueListString != null)
            {
                if (this.valueListString != null)
                    this.valueListString.Selection = this.valueListString.ListChoice[0];
            }
        }
        #endregion

        #region IDefinitionValue Members

        public override bool IsAllwaysValueInitial()
        {
            // Without a value list, a null ObjectValue counts as unchanged. Otherwise the value
            // must be the same object reference as the snapshot.
            if (this.ValueListString == null && this.ObjectValue != null && this.ObjectValue != this.InitialObjectValue)
                return false;
            // With a value list but nothing selected, the raw value is compared by reference, null
            // included.
            if (this.ValueListString != null && this.ValueListString.Selection == null && this.ObjectValue != this.InitialObjectValue)
                return false;
            // Descriptions are strings, so these checks compare text, and a null Description never
            // counts as a change.
            if (this.DescriptionListString == null && this.Description != null && this.Description != this.InitialDescription)
                return false;
            if (this.DescriptionListString != null && this.DescriptionListString.Selection == null && this.Description != null && this.Description != this.InitialDescription)
                return false;
            // With a selection, the chosen FieldName must equal the initial value's text. A null
            // initial value, or for the next check a null initial description, has no text to
            // match.
            if (this.ValueListString != null && this.ValueListString.Selection != null && this.ValueListString.Selection.FieldName != this.InitialObjectValue?.ToString())
                return false;
            if (this.DescriptionListString != null && this.DescriptionListString.Selection != null && this.DescriptionListString.Selection.FieldName != this.InitialDescription?.ToString())
                return false;

            // Example: a value-list selection whose FieldName is Home, an InitialObjectValue of
            // "Home", and a null Description with no description list reach here and report
            // unchanged.
            return true;
        }
        #endregion
    }
}
