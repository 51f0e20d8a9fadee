/*
 * Fills a sensor detail page from the navigation data passed on creation: the asset, plus every
 * gateway with its sensor list. After loading the sensor type from the package drop repository, it
 * adds labelled rows to SensorFields in a fixed order: type, last activity, firmware,
 * collected-by, then subscription. It then lists in Gateways each gateway that reports this
 * asset's device, with a range derived from signal strength. Both fill steps run after the await,
 * so the rows appear only once the sensor type lookup finishes.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset
{
  public class CommissioningToolsetSensorDetailViewModel : PageBaseViewModel
  {
    /// <summary>
    /// Payload the sensor list page passes when it opens this page. AllGateways is still null if
    /// the list page has not finished fetching.
    /// </summary>
    public class NavigationData
    {
      public AssetExtendedResponse Asset { get; set; }

      public List<DeviceExtendedResponse> AllGateways { get; set; }
    }

    private readonly PackageDropRepository _packageDropRepository;

    private SensorTypeResponse _sensorType;

    private NavigationData _navigationData;

    public CommissioningToolsetSensorDetailViewModel(PackageDropRepository packageDropRepository) : base(false)
    {
      _packageDropRepository = packageDropRepository;

      SensorFields = new ObservableCollection<DashboardDataField>();
      Gateways = new ObservableCollection<DeviceModel>();
    }

    public override async void OnCreate(object navigationData)
    {
      base.OnCreate(navigationData);

      // navigationData must be a NavigationData. Any other type makes the cast null, and the next
      // line then throws.
      _navigationData = navigationData as NavigationData;

      Asset = _navigationData.Asset;

      _sensorType = await _packageDropRepository.GetSensorTypeAsync(Asset.SensorType);

      AddSensorInformations();

      AddGateways();
    }

    private void AddSensorInformations()
    {
      // A missing sensor type still adds the row, with a null value.
      AddSensorField("Text_SensorType", _sensorType?.Description);

      AddSensorField("Text_LastActivity", Asset.LastUpdatedOn.ToLocalTime().ToStringCultureSafe());

      AddSensorField("Text_FirmwareVersion", Asset.FirmwareVersion);

      AddCollectedBy();

      AddSensorSubscription();
    }

    private void AddCollectedBy()
    {
      var sensor = _navigationData.AllGateways?
                                  .SelectMany(p => p.Sensors)
                                  .FirstOrDefault(p => p.SensorIdentifier == _navigationData.Asset.DeviceID);

      // The row is shown only when the collecting device is a gateway. Any other collector type,
      // or no match, adds nothing.
      if (sensor?.CollectedByDeviceTypeID == DeviceType.Gateway)
        AddSensorField("Text_CollectedBy", sensor.CollectedByDeviceUniqueID);
    }

    private void AddSensorSubscription()
    {
      var subscription = Asset.Sensor?.Subscription;

      AddSensorField("Text_SubscriptionName", subscription?.SubscriptionLevel?.Description);

      // Comparing with false skips the expiration row both for basic subscriptions and when there
      // is no subscription. A missing end date shows an empty string.
      if (subscription?.IsBasicSubscription == false)
        AddSensorField("Text_SubscriptionExpirationDate", subscription?.EndDate?.ToLocalTime().ToStringCultureSafe() ?? string.Empty);
    }

    private void AddSensorField(
      string titleKey,
      object value,
      Contracts.Model.DataType dataType = Contracts.Model.DataType.Text,
      string format = null)
    {
      SensorFields.Add(new DashboardDataField
      {
        Name = Localization.GetString(titleKey),
        Value = value,
        DataType = dataType,
        Format = format
      });
    }

    private void AddGateways()
    {
      // A gateway is listed when any of its sensor entries carries this asset's DeviceID. First
      // cannot fail here because the filter already guarantees a match, and that entry's RSSI,
      // cast to float, gives the range. The query runs when AddAll enumerates it.
      var gateways = _navigationData.AllGateways?
        .Where(p => p.Sensors.Any(s => s.SensorIdentifier == Asset.DeviceID))
        .Select(p => new DeviceModel
        {
          Name = p.DeviceUID,
          Range = ((float) p.Sensors.First(s => s.SensorIdentifier == Asset.DeviceID).Rssi).GetSensorRangeFrom()
        });

      Gateways.AddAll(gateways);
    }

    public ObservableCollection<DashboardDataField> SensorFields { get; }

    public ObservableCollection<DeviceModel> Gateways { get; }

    public AssetExtendedResponse Asset
    {
      get => Get<AssetExtendedResponse>();
      set => Set(value);
    }
  }
}
