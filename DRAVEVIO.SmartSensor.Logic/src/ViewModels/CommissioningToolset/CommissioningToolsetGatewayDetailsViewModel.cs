/*
 * Shows the details of one gateway passed in as navigation data. OnCreate stores it in Gateway and
 * then builds three bound lists from it. Two of the lists are label/value rows: the labels come
 * from localization resources and the values are read from the gateway response. The third list
 * turns each attached sensor into a DeviceModel whose range is derived from its RSSI. The three
 * builders all read Gateway, so they only work after OnCreate has set it.
 */
using System;
using System.Linq;

using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset
{
    /// <summary>
    /// Represents the ViewModel for the CommissioningToolsetGatewayDetailsPage.
    /// </summary>
    /// <seealso cref="PageBaseViewModel" />
    public class CommissioningToolsetGatewayDetailsViewModel : PageBaseViewModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="CommissioningToolsetGatewayDetailsViewModel"/> class.
        /// </summary>
        public CommissioningToolsetGatewayDetailsViewModel()
            : base(isLoginRequired: false)
        {
            // These empty collections give bindings a non-null list before OnCreate runs; OnCreate
            // then replaces each one with a new, filled instance instead of adding to it.
            AccessControlers = new ObservableCollection<DashboardDataField>();
            SmartSensorPlatformItems = new ObservableCollection<DashboardDataField>();
            Sensors = new ObservableCollection<DeviceModel>();
        }

        #endregion

        #region Over-rides

        /// <summary>
        /// Called when [create] or [initialize].
        /// </summary>
        /// <param name="navigationData">The navigation data.</param>
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The as-cast yields null when the navigation data is not a DeviceExtendedResponse,
            // and every initializer below dereferences Gateway, so this page must be reached with
            // a gateway response, as the information page's CmdGoGatewayDetailsPageAsync does.
            Gateway = navigationData as DeviceExtendedResponse;

            InitializeAccessControlers();
            InitializeSmartSensorPlatformItems();
            InitializeSensors();
        }

        #endregion

        private void InitializeAccessControlers()
        {
            // The order of the initializer entries is the order of the rows in the collection.
            AccessControlers = new ObservableCollection<DashboardDataField>
            {
                new DashboardDataField
                {
                    // The status text is looked up under a key built as DeviceStatus_ followed by
                    // the text form of LastDeviceStatus, so each status value needs a matching
                    // resource entry.
                    Name = Localization.GetString("Title_GWOnlineStatus"),
                    Value = Localization.GetString($"DeviceStatus_{Gateway.LastDeviceStatus}"),
                },
                new DashboardDataField
                {
                    Name = Localization.GetString("Text_FirmwareVersion"),
                    Value = Gateway.AcFirmwareVersion,
                },
                 new DashboardDataField
                {
                    Name = Localization.GetString("Title_ContainerVersion"),
                    Value = Gateway.AcContainerVersion,
                },
                 new DashboardDataField
                {
                    Name = Localization.GetString("Title_OnlineTime"),
                    Value = Gateway.AcOnlineTime.ElapsedTimeToReadableText(),
                },
            };
        }

        private void InitializeSmartSensorPlatformItems()
        {
            // The status row here is built from the same LastDeviceStatus key as the first row of
            // AccessControlers, so both rows show the same text; the second row shows AppVersion.
            SmartSensorPlatformItems = new ObservableCollection<DashboardDataField>
            {
                new DashboardDataField
                {
                    Name = Localization.GetString("Title_AgentOnlineStatus"),
                    Value = Localization.GetString($"DeviceStatus_{Gateway.LastDeviceStatus}"),
                },
                new DashboardDataField
                {
                    Name = Localization.GetString("Title_AgentVersion"),
                    Value = Gateway.AppVersion,
                },
            };
        }

        private void InitializeSensors()
        {
            // Select is lazy, so the projection runs when the ObservableCollection constructor
            // below enumerates it. Each Rssi is cast to float and mapped to a SensorRange by
            // SensorDataUtils.GetSensorRangeFrom, the same helper the scan page applies to live
            // signal strength. An empty Sensors list gives an empty collection.
            var itemList = Gateway.Sensors.Select(p => new DeviceModel
            {
                Name = p.SensorIdentifier,
                Range = SensorDataUtils.GetSensorRangeFrom((float)p.Rssi),
            });

            Sensors = new ObservableCollection<DeviceModel>(itemList);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the gateway.
        /// </summary>
        public DeviceExtendedResponse Gateway { get => Get<DeviceExtendedResponse>(); set => Set(value); }

        /// <summary>
        /// Gets or sets the access controlers.
        /// </summary>
        public ObservableCollection<DashboardDataField> AccessControlers { get => Get<ObservableCollection<DashboardDataField>>(); set => Set(value); }

        /// <summary>
        /// Gets or sets the items (Sensor SmartSensor Platform).
        /// </summary>
        public ObservableCollection<DashboardDataField> SmartSensorPlatformItems { get => Get<ObservableCollection<DashboardDataField>>(); set => Set(value); }

        /// <summary>
        /// Gets or sets the sensor list.
        /// </summary>
        public ObservableCollection<DeviceModel> Sensors { get => Get<ObservableCollection<DeviceModel>>(); set => Set(value); }

        #endregion
    }
}
