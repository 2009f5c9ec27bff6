/*
 * Keeps one IMemoPopup record per case UID and exposes the record chosen by CurrentCaseUID through
 * the Current properties. Callers register a popup with AddMemoPopup, set CurrentCaseUID to switch
 * cases, read or update that case's popup, parent, control and position state, and drop the record
 * with RemoveMemoPopup. When CurrentCaseUID is null or not registered, the Current getters return
 * null, the point (0,0) or false, and the flag setter does nothing.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    public class GestPopup : IGestPopup
    {

        #region Attribute

        public String CurrentCaseUID { get; set; }

        /// <summary>
        /// Keys are case UID strings and values are IMemoPopup records. Hashtable throws
        /// ArgumentNullException on a null key, so Lookup, AddMemoPopup and RemoveMemoPopup need a
        /// non-null caseUID. The Current properties check for null before touching the table.
        /// </summary>
        private Hashtable hashMemoPopup = new Hashtable();

        #endregion

        #region Constructor

        public GestPopup()
        {
            CurrentCaseUID = null;
        }

        #endregion

        #region Access Property for the current IMemoPopup
        // The namescpace currentPopup, currentParent, currentControl, currentOldPosition, currentOldPositionInitialized
        // are some shortcut to access the different property of the current IMemoPopup

        public Popup CurrentPopup { 
            get {                
                if (CurrentCaseUID != null && hashMemoPopup.ContainsKey(CurrentCaseUID)) {
                    return ((IMemoPopup)hashMemoPopup[CurrentCaseUID]).Popup;
                }
                return null;
           } }

        public Window CurrentParent
        {
            get
            {
                if (CurrentCaseUID != null && hashMemoPopup.ContainsKey(CurrentCaseUID))
                {
                    return ((IMemoPopup)hashMemoPopup[CurrentCaseUID]).Parent;
                }
                return null;
            }
        }

        public Control CurrentControl
        {
            get
            {
                if (CurrentCaseUID != null && hashMemoPopup.ContainsKey(CurrentCaseUID))
                {
                    return ((IMemoPopup)hashMemoPopup[CurrentCaseUID]).ControlOpenPopup;
                }
                return null;
            }
        }

        public Point CurrentOldPosition
        {
            get
            {
                if (CurrentCaseUID != null && hashMemoPopup.ContainsKey(CurrentCaseUID))
                {
                    return ((IMemoPopup)hashMemoPopup[CurrentCaseUID]).OldPosition;
                }
                return new Point(0, 0);
            }
        }

        /// <summary>
        /// Unlike the other Current properties, these two are plain stored values. They do not
        /// follow CurrentCaseUID and are not kept per case.
        /// </summary>
        public Dictionary<String, Object> CurrentAttachedData { get; set; }

        public Dictionary<String, Object> CurrentExtensions { get; set; }    

        public Boolean CurrentOldPositionInitialized
        {
            get
            {
                return (CurrentCaseUID != null && hashMemoPopup.ContainsKey(CurrentCaseUID) &&
                    ((IMemoPopup)hashMemoPopup[CurrentCaseUID]).OldPositionInitialized);
            }

            set
            {
                if (CurrentCaseUID != null && hashMemoPopup.ContainsKey(CurrentCaseUID))
                {
                    ((IMemoPopup)hashMemoPopup[CurrentCaseUID]).OldPositionInitialized = value;
                }
            }
        }
        #endregion

        #region Interface

        public IMemoPopup Lookup(String caseUID)
        {
            IMemoPopup ret = null;
            if (hashMemoPopup.ContainsKey(caseUID))
            {
                return hashMemoPopup[caseUID] as IMemoPopup;
            }
            return ret;
        }

        /// <summary>
        /// Returns whichever entry the hashtable enumerates first, which does not follow insertion
        /// order, or null when the table is empty.
        /// </summary>
        public IMemoPopup GetOneMemoPopup() {

            foreach (DictionaryEntry item in hashMemoPopup)
            {
                return item.Value as IMemoPopup;
            }
            return null;
        }

        public IMemoPopup AddMemoPopup(String caseUID, Popup popup, Window parent, Control control)
        {
            // Adding a case that is already registered keeps its popup, parent and position, and
            // replaces only the control that opened the popup.
            IMemoPopup newMemo = Lookup(caseUID);

            if (newMemo == null)
            {
                // A new record is resolved from the DI container and starts at (0,0), with its
                // position marked as not initialized.
                newMemo = ContainerAccessPoint.Container.Resolve<IMemoPopup>();
                newMemo.caseUID = caseUID;
                hashMemoPopup.Add(caseUID, newMemo);
                newMemo.Popup = popup;
                newMemo.Parent = parent;
                newMemo.OldPosition = new Point(0, 0);
                newMemo.OldPositionInitialized = false;
            }

            newMemo.ControlOpenPopup = control;

            return newMemo;
        }

        /// <summary>
        /// Returns false when the case was not registered. Only the table entry is removed; the
        /// record's popup is not closed here.
        /// </summary>
        public bool RemoveMemoPopup( String caseUID){
            if (hashMemoPopup.ContainsKey(caseUID))
            {
                hashMemoPopup.Remove(caseUID);
                return true;
            }
            return false;
        }
        #endregion
    }
}
