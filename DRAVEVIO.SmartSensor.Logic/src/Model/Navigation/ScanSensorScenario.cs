/*
 * Sensor scan flows, which ISensorScanScenario uses as its Key through IViewModelScenario.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public enum ScanSensorScenario
    {
        AddAsset,
        CommissionGateway,
        ReplaceSensor,
        SyncMasterSlave,
        UpdateSensorFirmware,

        AdvancedMeasurement
    }
}
