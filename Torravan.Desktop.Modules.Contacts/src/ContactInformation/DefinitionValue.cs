/*
 * Represents one editable contact field: a name, a display label, a value, an optional
 * description, and flags for the read-only, hidden and edit states. Init, InitObjectValue and
 * InitDescription record starting snapshots, and IsAllwaysValueInitial compares the current value
 * and description against them to tell whether anything changed. Setters such as ObjectValue,
 * Description and HideDefinition raise PropertyChanged with their own name. That event is
 * hand-written, and its delegate list is swapped atomically. GroupDefinitionValue listens to the
 * event and sets HideDefinition and OnlyOnceFieldExisting from outside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Torravan.Desktop.Infrastructure;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public class DefinitionValue : IDefinitionValue, INotifyPropertyChanged
    {
        #region IDefinitionValue Members
        private string nameDefinition;
        private string displayDefinition;
        private string description;
        private object objectValue;
        private bool readOnly;
        private bool hideDefinition;
        private bool editDefinition;
        private bool onlyOnceFieldExisting;


        /// <summary>
        /// Private backing for the public InitialObjectValue, which only passes values through.
        /// </summary>
        private object initialObjectValue { get; set; }

        /// <summary>
        /// ObjectValue and its snapshot both take objectValue, and HideDefinition and Mandatory go
        /// back to false. InitialDescription is left alone because only InitDescription sets it.
        /// Example: Init with description "x" and no InitDescription call leaves InitialDescription
        /// null, so IsAllwaysValueInitial returns false.
        /// </summary>
        public virtual void Init(string nameDefinition, string displayDefinitionFromBusinessAttribut, object objectValue, bool readOnly, string idUnic, string groupName, bool isAttribut, string attributeId, string description)
        {
            this.NameDefinition = nameDefinition;
            this.DisplayDefinition = displayDefinitionFromBusinessAttribut;

            this.InitObjectValue(objectValue);
            this.ReadOnly = readOnly;
            this.IdUnic = idUnic;
            this.GroupName = groupName;
            this.IsAttribut = isAttribut;
            this.AttributeId = attributeId;
            this.HideDefinition = false;
            this.Description = description;
            this.Mandatory = false;
        }
        #endregion

        #region Constructor

        public DefinitionValue()
        {
        }

        #endregion

        public virtual bool IsDescription { get; set; }
        /// <summary>
        /// A null argument leaves IsDescription as it was instead of clearing it. The current and
        /// initial description take the same value, so the description check reads as unchanged
        /// afterwards.
        /// </summary>
        public void InitDescription(string valueStr)
        {
            if (valueStr != null)
                this.IsDescription = true;

            this.Description = valueStr;
            this.InitialDescription = valueStr;
        }

        /// <summary>
        /// Setting the value and the snapshot together makes the value check of
        /// IsAllwaysValueInitial pass until ObjectValue is given a different object.
        /// </summary>
        public void InitObjectValue(object valueObj)
        {
            this.ObjectValue = valueObj;
            this.InitialObjectValue = valueObj;
        }

        /// <summary>
        /// Blanks the value and the description but keeps both snapshots, so later comparisons are
        /// still made against the values that were originally loaded.
        /// </summary>
        public virtual void ClearObjectValue()
        {
            this.ObjectValue = "";
            this.Description = "";
        }

        public virtual bool IsAllwaysValueInitial()
        {
            // This is != on object, which tests reference identity. Two separately boxed ints
            // holding 5 count as different, and so does a distinct string with the same text.
            if (this.ObjectValue != this.InitialObjectValue)
                return false;
            // Both operands are strings, so this compares text rather than references.
            if (Description != InitialDescription)
                return false;
            return true;
        }

        #region NameDefinition, DisplayDefinition,AttributId & Description Properties

        public virtual string NameDefinition
        {
            get { return nameDefinition; }
            set { nameDefinition = value; OnPropertyChanged("NameDefinition"); }
        }

        public string InitialDisplayDefinition { get; set; }

        public virtual string DisplayDefinition
        {
            get { return displayDefinition; }
            set { displayDefinition = value; OnPropertyChanged("DisplayDefinition"); }
        }

        public virtual bool IsAttribut { get; set; }

        public virtual string AttributeId { get; set; }

        public virtual bool IsExistDescription { get; set; }

        public string InitialDescription { get; set; }

        public virtual string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged("Description"); }
        }
        #endregion

        #region ObjectValue, InitialObjectValue and ReadOnly Properties

        public object InitialObjectValue
        {
            get
            {
                return initialObjectValue;
            }
            set
            {
                initialObjectValue = value;
            }
        }

        public virtual object ObjectValue
        {
            get { return objectValue; }
            set { objectValue = value; OnPropertyChanged("ObjectValue"); }
        }

        public virtual bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnPropertyChanged("ReadOnly"); }
        }

        #endregion

        public virtual bool HideDefinition
        {
            get { return hideDefinition; }
            set { hideDefinition = value; OnPropertyChanged("HideDefinition"); }
        }

        #region IDefinitionValue Members

        public virtual bool EditDefinition
        {
            get { return editDefinition; }
            set { editDefinition = value; OnPropertyChanged("EditDefinition"); }
        }

        /// <summary>
        /// Always reports true. Assigned values are ignored, and no notification is raised.
        /// </summary>
        public virtual bool CanSuppressField
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        #endregion

        #region IDefinitionValue Members

        public virtual bool OnlyOnceFieldExisting
        {
            get
            {
                return onlyOnceFieldExisting;
            }
            set
            {
                onlyOnceFieldExisting = value;
                this.OnPropertyChanged("OnlyOnceFieldExisting");
            }
        }

        #endregion

        #region IDefinitionValue Members


        public virtual string IdUnic { get; set; }


        public string GroupName
        {
            get;
            set;
        }

        #endregion

        #region IDefinitionValue Members


        /// <summary>
        /// Holds the combined PropertyChanged delegate. OnPropertyChanged reads it, and only the
        /// compare-and-swap loops below replace it.
        /// </summary>
        private PropertyChangedEventHandler defInfo = null;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = defInfo;
                PropertyChangedEventHandler newHandler;
                // Builds a new delegate from the last value seen and installs it only if the field
                // still holds that value. If another thread swapped it in the meantime,
                // CompareExchange returns the newer value and the loop retries with it.
                do
                {
                    newHandler = handler;

                    PropertyChangedEventHandler comparand = handler;
                    PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
                        ref defInfo, newValue, comparand);

                } while (handler != newHandler);
                                
            }
            remove
            {
                PropertyChangedEventHandler handler = defInfo;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;

                    PropertyChangedEventHandler comparand = handler;
                    // Same retry loop as add. Delegate.Remove drops the last occurrence of the
                    // handler, and removing a handler that was never added leaves the list as it
                    // is.
                    PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
                        ref defInfo, newValue, comparand);

                } while (handler != newHandler);
                               
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying to a local first means a concurrent unsubscribe that sets the field to null
            // cannot turn the invocation below into a null call after the check.
            PropertyChangedEventHandler handler = defInfo;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
        public bool Mandatory
        {
            get;
            set;
        }
    }
}
