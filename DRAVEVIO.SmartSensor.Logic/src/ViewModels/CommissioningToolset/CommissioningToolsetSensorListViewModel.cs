/*
 * Lists the sensors known from the in-memory asset storage, sorted by name and filtered by search
 * text. Assets without a sensor and the MasterSafety and HandHeld types are left out. On creation
 * the list is built first and only then are gateways fetched, because the refresh does nothing
 * while the list is empty. Selecting a sensor finds its asset by sensor identifier and opens the
 * detail page with that asset and the fetched gateways.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset
{
  public class CommissioningToolsetSensorListViewModel : PageBaseViewModel
  {
    private readonly GetAllGatewaysWithSensorsUseCase _getAllGatewaysWithSensorsUseCase;
    private readonly MemoryStorage<AssetExtendedResponse> _assetMemoryStorage;

    private List<DeviceExtendedResponse> _allGateways;
    /// <summary>
    /// A deferred query over the storage, so each enumeration reads the current items again and
    /// builds new DeviceModel instances.
    /// </summary>
    private IEnumerable<DeviceModel> _allSensors;

    public CommissioningToolsetSensorListViewModel(
      GetAllGatewaysWithSensorsUseCase getAllGatewaysWithSensorsUseCase,
      MemoryStorage<AssetExtendedResponse> assetMemoryStorage) : base(false)
    {
      _getAllGatewaysWithSensorsUseCase = getAllGatewaysWithSensorsUseCase;
      _assetMemoryStorage = assetMemoryStorage;

      Sensors = new ObservableCollection<DeviceModel>();

      CreateCommand<DeviceModel>(CmdGoToDetailAsync);

      CreateCommand(CmdRefreshAsync);
    }

    public override async void OnCreate(object navigationData)
    {
      base.OnCreate(navigationData);

      InitSensors();

      await CmdRefreshAsync();
    }

    private async Task CmdRefreshAsync()
    {
      if (Sensors.Any())
      {
        IsRefreshing = true;

        _allGateways = await _getAllGatewaysWithSensorsUseCase.ExecuteAsync();

        IsRefreshing = false;
      }
    }

    private async Task CmdGoToDetailAsync(DeviceModel device)
    {
      // Asset is null when no stored sensor identifier equals device.Name. Until the refresh
      // completes, the gateway list passed along is null.
      var asset = _assetMemoryStorage.Items.FirstOrDefault(p => p.Sensor?.SensorIdentifier == device.Name);

      await Navigation.GoPageAsync<ICommissioningToolsetSensorDetailPage>(new CommissioningToolsetSensorDetailViewModel.NavigationData
      {
        Asset = asset,
        AllGateways = _allGateways
      });
    }

    private void InitSensors()
    {
      _allSensors = _assetMemoryStorage.Items
        .Where(p => p.Sensor != null && p.SensorType != SensorType.MasterSafety && p.SensorType != SensorType.HandHeld)
        .Select(p => new DeviceModel(p.Sensor.SensorIdentifier, p.SensorTypeKey));

      if (_allSensors.Any())
        DisplaySensors(_allSensors);
      else
        ShowNoSensor = true;
    }

    private void FilterSensors()
    {
      var filteredPackageDrops = _allSensors;

      if (!string.IsNullOrEmpty(SearchText))
      {
        // An empty search shows every sensor, and a null Name never matches.
        filteredPackageDrops = _allSensors.Where(x => x.Name?.ContainsIgnoreCase(SearchText) ?? false);
      }

      DisplaySensors(filteredPackageDrops);
    }

    private void DisplaySensors(IEnumerable<DeviceModel> sensors)
    {
      Sensors.Clear();
      Sensors.AddAll(sensors.OrderBy(p => p.Name));

      // ShowNoResult is true only when ShowNoSensor is false and the filtered list is empty. It
      // therefore flags a search with no hits rather than an empty storage.
      ShowNoResult = !ShowNoSensor && !Sensors.Any();
    }

    public ObservableCollection<DeviceModel> Sensors { get; }

    public string SearchText
    {
      get => Get<string>();

      set
      {
        Set(value);
        FilterSensors();
      }
    }

    public bool IsRefreshing
    {
      get => Get<bool>();
      set => Set(value);
    }

    public bool ShowNoSensor
    {
      get => Get<bool>();
      set => Set(value);
    }

    public bool ShowNoResult
    {
      get => Get<bool>();
      set => Set(value);
    }
  }
}
