/*
 * Backs the place selection page. It holds the chosen IPlace, an autocomplete provider and a
 * watermark for the place box, and commands to change place, cancel, or change the login account.
 * It also carries flags for place validity, free, enabled and accessible-profile state, and a
 * read-only font size ratio. Caller records whether the page was opened from Login or from
 * ChangePlace.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2
{
    public interface IPagePlaceViewModel
    {
        string Version { get; }

        IPlace Place { get; set; }

        IAutoCompleteProvider PlaceAutoCompletion { get; }

        DelegateCommand<object> ChangePlaceCommand { get; set; }

        DelegateCommand<object> CancelPlaceCommand { get; set; }

        DelegateCommand<object> ChangeLoginAccount { get; set; }

        bool IsPlaceValid { get; }

        bool IsFreePlace { get; set; }

        bool IsEnabledPlace { get; }

        string WatermarkMyAutoCompleteTextBoxPlace { get; }

        CallerChangePlace Caller { get; set; }

        bool IsLoginCaller { get; }

        bool IsItPossibleToChangeAccount { get; }

        void Init();

        void Release();

        /// <summary>
        /// The Obsolete attribute makes the compiler warn wherever CfgPlaces is used; its message
        /// says the collection returns null.
        /// </summary>
        [Obsolete("Since 8.5 ,now the collection returns always null")]
        ICollection<CfgPlace> CfgPlaces { get; set; }

        bool CheckingPlaceInProgress { get; set; }

        bool AccessibleProfile { get; set; }

        double FontSizeRatio { get; }
    }
}
