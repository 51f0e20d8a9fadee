/*
 * Gives CoMo pump sensors their own nameplate model builder type with no added behaviour. The
 * constructor hands the sensor type key, localization, package-drop repository and unit utilities
 * straight to the pump-sensor base.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    public class NameplateModelBuilderCoMoPump : NameplateModelBuilderPumpSensor
    {
        /// <summary>
        /// Every dependency goes unchanged to NameplateModelBuilderPumpSensor, which supplies all
        /// the building logic.
        /// </summary>
        public NameplateModelBuilderCoMoPump(
            SensorTypeKey sensorTypeKey,
            ILocalization localization,
            PackageDropRepository packageDropRepository,
            MeasurementUnitUtils measurementUnitUtils
        )
            : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils) { }
    }
}
