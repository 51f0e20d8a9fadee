/*
 * A sensor scan scenario keyed by ScanSensorScenario. It supplies the scan rules for
 * ScanSensorsUseCase, acts on a given DeviceModel through Execute, and says whether pairing by QR
 * is shown.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public interface ISensorScanScenario : IViewModelScenario<ScanSensorScenario>, IViewModelComponent
    {
        void Execute(DeviceModel device);
        ScanSensorsUseCase.Parameters GetScanRules();
        void OnStart();

        bool ShowPairByQr { get; }
    }
}
