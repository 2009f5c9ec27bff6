/*
 * Defines twenty-two bit flags, one bit each from 0x1 through 0x200000, so any set of them fits in
 * one UInt64. They can be combined with | and tested with &.
 */
using System;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class SelectControl
    {
        protected SelectControl() { }
        /// <summary>
        /// For example, buttonSearch | buttonClear is 0x3, and 0x3 &amp; ButtonNext is 0.
        /// </summary>
        public const UInt64 buttonSearch = 0x1; 
        public const UInt64 buttonClear = 0x2; 
        public const UInt64 buttonShowAdvancedSearch = 0x4; 
        public const UInt64 ButtonPanelHideOrShowLeftOrShowBottom = 0x8; 
        public const UInt64 ListViewConditionToSearch = 0x10; 
        public const UInt64 ButtonListVewGridView = 0x20; 
        public const UInt64 ListViewContact = 0x40; 
        public const UInt64 GridViewContact = 0x80; 
        public const UInt64 ButtonRewind = 0x100; 
        public const UInt64 ButtonPrev = 0x200; 
        public const UInt64 PageNumber = 0x400; 
        public const UInt64 ButtonNext = 0x800; 
        public const UInt64 ButtonEnd = 0x1000; 
        public const UInt64 ComboNbRows = 0x2000; 
        public const UInt64 SearchAdvanced = 0x4000; 
        public const UInt64 SplitButtonAddConditionAdvanced = 0x8000; 
        public const UInt64 ButtonMatchAllCondition = 0x10000; 
        public const UInt64 ButtonMatchAnyCondition = 0x20000;
        public const UInt64 SliderPeriod = 0x40000;
        public const UInt64 ComboBoxFilterInteraction = 0x80000;
        public const UInt64 ButtonTreeVewGridView = 0x100000;
        public const UInt64 SplitButtonFilterShowTypeInteractions = 0x200000; 

        /// <summary>
        /// This mask sets all twenty-two bits, since 0x3FFFFF is 0x400000 minus 1. A new flag at
        /// 0x400000 needs this raised to 0x7FFFFF, or the mask will leave it out.
        /// </summary>
        public const UInt64 AllControl = 0x3FFFFF;
    }
}
