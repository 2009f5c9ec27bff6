/*
 * Groups the string names the team communicator shares: keys for values passed around, alert
 * section names, view type names and action names. ContactTCView and FavoriteView carry the same
 * text in both TeamCommunicatorAlertSection and TypeTeamCommunicatorView, so either class gives
 * the same string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;

namespace Torravan.Desktop.Modules.TeamCommunicator.Common
{
    /// <summary>
    /// Holds only constants and, unlike the classes below, is neither abstract nor given a
    /// restricted constructor.
    /// </summary>
    public class VocabularyTeamCommunicator
    {
        public const String ObjectTC = "ObjectTC";
        public const String EditableField = "EditableField";
        public const String TitleDialog = "TitleDialog";
        public const String DialogResult = "DialogResult";
        public const String ListCategory = "ListCategory";
        public const String InitialObjectTC = "InitialObjectTC";
    }

    /// <summary>
    /// The protected constructor on an abstract class means only derived types can be created.
    /// These fields are static readonly, so their values are read at run time rather than fixed in
    /// each caller like const values.
    /// </summary>
    public abstract class TeamCommunicatorAlertSection
    {
        protected TeamCommunicatorAlertSection() { }

        public static readonly string ContactTCView = "ContactTCView";
        public static readonly string FavoriteView = "FavoriteView";
        public static readonly string NewContactView = "NewContactView";
    }

    /// <summary>
    /// Names of the team communicator views as constants.
    /// </summary>
    public abstract class TypeTeamCommunicatorView
    {
        public const string TeamCommunicatorView = "TeamCommunicatorView";
        public const string TeamCommunicatorManager = "TeamCommunicatorManager";
        public const string ContactTCView = "ContactTCView";
        public const string FavoriteView = "FavoriteView";
    }

    /// <summary>
    /// Names of the actions the team communicator handles, as constants.
    /// </summary>
    public abstract class ActionTeamCommunicator
    {
        public const string LoadContact = "LoadContact";
        public const string BeforeCloseFavorite = "BeforeCloseFavorite";
        public const string CloseFavoriteDialog = "CloseFavoriteDialog";
    }


}
