/*
 * Loads the measurement template for the asset's firmware, sensor type and configuration profiles.
 * It asks the measurement API for those types' values between From and To, then flattens the
 * answer into one list of menu items. OnCreate keeps the asset and runs the same refresh the
 * command runs. Changing From or To therefore takes effect only on the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The asset's measured values over time, per measurement type of its firmware, taken between
    /// From and To (UTC): by default every value up to now, since the sensors stamp their values in
    /// Unix time. Each type with values is a section, followed by its values oldest first.
    /// </summary>
    public class TrendDataViewModel : PageBaseViewModel
    {
        private AssetExtendedResponse _asset;

        public TrendDataViewModel()
        {
            // Starts at the Unix epoch and ends at the current UTC time.
            From = DateTime.UnixEpoch;
            To = DateTime.UtcNow;
            CreateCommand(CmdRefreshAsync);
        }

        public DateTime From { get => Get<DateTime>(); set => Set(value); }

        public DateTime To { get => Get<DateTime>(); set => Set(value); }

        public IEnumerable<IMenuItemModel> TrendValues
        {
            get => Get<IEnumerable<IMenuItemModel>>();
            private set => Set(value);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _asset = (AssetExtendedResponse)navigationData;
            await CmdRefreshAsync();
        }

        private async Task CmdRefreshAsync()
        {
            // A null template becomes an empty list, so the request is still sent, with no type
            // IDs.
            var types = await FirmwareRepositoryUtils.GetMeasurementsTemplateAsync(_asset.FirmwareVersion, _asset.SensorTypeKey, _asset.ConfigurationProfiles)
                ?? new List<AssetMeasurementResponse>();
            var measurements = await ApiInvoker.InvokeAsync(MeasurementApi.GetMeasurementsValue(_asset.AssetID, types.Select(t => t.MeasurementTypeID), From, To)
                .OnFailure(error => Popup.ShowMessageAsync(Localization.GetString("Title_TrendData"), error.Message)));
            // A null answer leaves TrendValues as it was.
            if (measurements == null)
                return;
            var values = new List<IMenuItemModel>();
            // Types whose value list is null or empty get no section.
            foreach (var type in measurements.Where(m => m.Measurements?.Any() == true))
            {
                values.Add(new MenuItemModel(type.MeasurementTypeName, type.MeasurementTypeID, MenuItemType.Section));
                // Sorted ascending, so values with a null timestamp come first and show empty text
                // before the colon. The "u" format writes the universal sortable pattern with a
                // trailing Z, and every row keeps its type's ID.
                values.AddRange(type.Measurements.OrderBy(m => m.MeasurementCreated)
                    .Select(m => new MenuItemModel($"{m.MeasurementCreated?.ToString("u", CultureInfo.InvariantCulture)}: {m.MeasurementValue}", type.MeasurementTypeID)));
            }
            TrendValues = values;
        }
    }
}
