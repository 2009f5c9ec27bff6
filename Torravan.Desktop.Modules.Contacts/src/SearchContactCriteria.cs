/*
 * Declares the bindable contracts for an advanced contact search. A criterion row pairs group,
 * name and comparator selectors with a text, date, date-range or binary value. A group gathers
 * such rows under one attribute field.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Tomers.WPF.Localization;
namespace Torravan.Desktop.Modules.Contacts
{
    #region Advanced Search Contact

    public interface IAdvancedSearchContact : INotifyPropertyChanged
    {

        ISelectorListString GroupField { get; set; }
        ISelectorListString NameField { get; set; }
        ISelectorListString Comparator { get; set; }
        string ValueField { get; set; }
        string ObjectValueField { get; set; }
        bool OnlyOnceFieldExisting { get; set; }
        string ValueFieldMemo { get; set; }
        DateRange RangeValue { get; set; }
        DateTime? DateValue { get; set; }

        /// <summary>
        /// Typed as object, so a binary search value is not tied to a string.
        /// </summary>
        object BinarySearchValue { get; set; }

        /// <summary>
        /// Each further overload adds a group selector, then a date range, to the same name,
        /// comparator and value setup.
        /// </summary>
        void Init(ISelectorListString nameField, ISelectorListString comparator, string valueField);

        void Init(ISelectorListString groupField, ISelectorListString nameField, ISelectorListString comparator, string valueField);

        void Init(ISelectorListString groupField, ISelectorListString nameField, ISelectorListString comparator, string valueField, DateRange range);

        void Release();
        void ClearValueField();

    }

    public interface IAdvancedSearchContactGroup : INotifyPropertyChanged
    {
        bool IsMultiGroup { get; set; }
        IContactAttributeField Group { get; set; }
        ObservableCollection<IAdvancedSearchContact> GroupContent { get; set; }

    }
    #endregion
}
