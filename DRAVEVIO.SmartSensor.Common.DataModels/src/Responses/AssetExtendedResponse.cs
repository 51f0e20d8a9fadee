using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Observable asset model; properties are stored through Get and Set, which raise change
    /// notices.
    /// </summary>
    public class AssetExtendedResponse : AssetSensorResponse, IAssetImageSet
    {
        /// <summary>
        /// Gets or sets is group property.
        /// </summary>
        public bool IsGroup
        {
            // Stored in the observable store so bindings see changes.
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets Asset Pictures property.
        /// </summary>
        public List<AssetPictureResponse> AssetPictures
        {
            get => Get<List<AssetPictureResponse>>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets Labels property.
        /// </summary>
        public List<string> Labels
        {
            get => Get<List<string>>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets Condition property.
        /// </summary>
        public List<ConditionIndex> Condition
        {
            // Null when not set; OverallConditionStatus handles null.
            get => Get<List<ConditionIndex>>();
            set
            {
                // Set must run before the notice so listeners read the new list.
                Set(value);
                // OverallConditionStatus is derived from Condition, so it has to be re-announced
                // here by hand.
                OnPropertyChanged(nameof(OverallConditionStatus));
            }
        }

        /// <summary>
        /// Gets or sets Plant Unique ID property.
        /// </summary>
        public string PlantUniqueID
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets Sensor Range property.
        /// </summary>
        public SensorRange SensorRange
        {
            get => Get<SensorRange>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets Measurement Status property.
        /// </summary>
        public string MeasurementStatus
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Account Asset Image
        /// </summary>
        public object AssetImageSource
        {
            // Typed as object so any platform image type can be stored.
            get => Get<object>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets the Nameplate Image.
        /// </summary>
        public object NameplateImageSource
        {
            get => Get<object>();
            set => Set(value);
        }

        public bool IsCommunicating
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Uses the entry keyed "OverallConditionIndex"; a null list, a missing entry or a null
        /// status gives the enum default. Editing the list in place raises no notice.
        /// </summary>
        public ConditionIndexStatus OverallConditionStatus => Condition?
            .FirstOrDefault(p => p.ConditionIndexKey == "OverallConditionIndex")?
            .ConditionIndexStatus?
            .Status ?? default;
    }
}
