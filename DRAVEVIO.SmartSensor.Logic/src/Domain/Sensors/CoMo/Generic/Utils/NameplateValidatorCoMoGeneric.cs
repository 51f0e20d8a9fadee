/*
 * Validates nameplates for generic CoMo sensors wholly through NameplateValidatorBase, handing it
 * only localization and the measurement unit helper, and adds no logic of its own.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Utils
{
    public class NameplateValidatorCoMoGeneric : NameplateValidatorBase
    {
        public NameplateValidatorCoMoGeneric(SensorType sensorType, ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils)
        {
        }
    }
}
