/*
 * Lets the user pick configuration profiles for one asset type in one of two modes: a single
 * standard profile or several generic ones. Selection state lives both in each item's IsSelected
 * flag and in SelectedStandardProfile and SelectedGenericProfiles. The setters and the
 * collection-changed handler keep the flags in step with these and refresh IsForwardButtonEnabled.
 * ForwardExecute turns the active mode's selection into a list of ConfigurationProfile values,
 * which the owning view model takes as the profile result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection
{
    public class ConfigurationProfileSelectionStep : BaseCommissioningStep
    {
        #region Constructor
        
        public ConfigurationProfileSelectionStep(IEnumerable<ConfigurationProfileListItem> standardProfiles, IEnumerable<ConfigurationProfileListItem> genericProfiles, string assetTypeName)
        {
            StandardProfiles = new ObservableCollection<ConfigurationProfileListItem>(standardProfiles);
            GenericProfiles = new ObservableCollection<ConfigurationProfileListItem>(genericProfiles);

            // Standard mode is on at start only when standard profiles exist, and a mode with no
            // profiles is disabled.
            IsStandardSelected = StandardProfiles.Count > 0;
            IsStandardEnabled = StandardProfiles.Count > 0;
            IsGenericEnabled = GenericProfiles.Count > 0;

            AssetTypeName = assetTypeName;

            // Created after IsStandardSelected is first set, so that setter's Clear is skipped
            // through the null check.
            SelectedGenericProfiles = new ObservableCollection<object>();
            SelectedGenericProfiles.CollectionChanged += SelectedGenericProfiles_CollectionChanged;
        }

        #endregion
        
        #region BaseCommissioningStep
        
        public override object ForwardExecute()
        {
            // Generic mode returns the Value of each selected item; for example, two selected
            // items give a two-element list. Standard mode returns a one-element list, which holds
            // null if nothing was picked.
            var configurationProfiles = !IsStandardSelected
                                            ? SelectedGenericProfiles?.Select(p => (p as ConfigurationProfileListItem).Value)
                                            : new List<ConfigurationProfile> { SelectedStandardProfile?.Value };

            return configurationProfiles.ToList();
        }
        
        #endregion
        
        #region Properties
        
        public string Subtitle => string.Format(Localization.GetString("SelectProfile_Message"), AssetTypeName);

        public bool IsStandardSelected
        {
            get => Get<bool>();
            set
            {
                // Switching mode clears every IsSelected flag and the generic selection, so the
                // forward button stays disabled until the user picks again.
                Set(value);
                StandardProfiles?.Foreach(sp => sp.IsSelected = false);
                GenericProfiles?.Foreach(gp => gp.IsSelected = false);
                SelectedGenericProfiles?.Clear();
                OnPropertyChanged(nameof(IsForwardButtonEnabled));
            }
        }

        public bool IsStandardEnabled
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsGenericEnabled
        {
            get => Get<bool>();
            set => Set(value);
        }

        public ConfigurationProfileListItem SelectedStandardProfile
        {
            get => Get<ConfigurationProfileListItem>();
            set
            {
                // Null is ignored, so the last pick stays stored. A new pick clears the other
                // standard flags and marks only this item.
                if (value != null)
                {
                    Set(value);
                    DeselectAll(StandardProfiles);
                    value.IsSelected = true;
                    OnPropertyChanged(nameof(IsForwardButtonEnabled));
                }
            }
        }

        /// <summary>
        /// Entries are typed object. The handler flags only ConfigurationProfileListItem entries,
        /// and ForwardExecute casts each entry with as.
        /// </summary>
        public ObservableCollection<object> SelectedGenericProfiles { get; set; }

        public ObservableCollection<ConfigurationProfileListItem> StandardProfiles { get; }

        public ObservableCollection<ConfigurationProfileListItem> GenericProfiles { get; }

        public string AssetTypeName { get; }
        
        /// <summary>
        /// True when any item in either list is flagged; it is computed on every read.
        /// </summary>
        public override bool IsForwardButtonEnabled => (StandardProfiles?.Any(sp => sp.IsSelected) ?? false) || (GenericProfiles?.Any(gp => gp.IsSelected) ?? false);

        public override string ForwardButtonText => Localization.GetString("Button_Continue").ToUpper();

        public override bool IsBackButtonEnabled => true;

        public override bool IsBackButtonVisible => true;

        public override bool IsForwardButtonVisible => true;

        /// <summary>
        /// Fixed progress fraction for this step, exposed by the owner as CompletionPercentage.
        /// </summary>
        public override double FlowCompletionPercentage => 0.7;

        public override string Title => Localization.GetString("SelectProfile_Title");

        #endregion
        
        #region Event Listeners
        
        private void SelectedGenericProfiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed items are unflagged and added ones flagged. Clear raises a Reset with no
            // OldItems, so a clear unflags nothing here; the mode setter clears the flags itself.
            DeselectAll(e.OldItems);
            SelectAll(e.NewItems);
            OnPropertyChanged(nameof(IsForwardButtonEnabled));
        }
        
        #endregion
        
        #region Private Methods
        
        private void DeselectAll(System.Collections.IList profiles)
        {
            if (profiles != null)
            {
                foreach (var profile in profiles)
                {
                    if (profile is ConfigurationProfileListItem p)
                    {
                        p.IsSelected = false;
                    }
                }
            }
        }

        private void SelectAll(System.Collections.IList profiles)
        {
            if (profiles != null)
            {
                foreach (var profile in profiles)
                {
                    if (profile is ConfigurationProfileListItem p)
                    {
                        p.IsSelected = true;
                    }
                }
            }
        }

        #endregion
    }
}
