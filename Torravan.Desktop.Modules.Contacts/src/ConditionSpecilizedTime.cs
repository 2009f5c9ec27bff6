/*
 * Abstract holder of two string constants, each equal to its name. Inside this class, the DateTime
 * constant hides the System.DateTime type.
 */
using System;
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class ConditionSpecilizedTime
    {
        protected ConditionSpecilizedTime() { }
        public const string DateTime = "DateTime";
        public const string StartDate = "StartDate";    
    }
}
