/*
 * Adapts the CoMo factory reset job to OG sensors by supplying its own set of reset flags;
 * construction and the rest of the reset flow come from ResetSensorDataCoMoJob.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ResetSensorDataCoMoOGJob : ResetSensorDataCoMoJob
    {
        public ResetSensorDataCoMoOGJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        /// <summary>
        /// Combining the four flags with bitwise OR yields one value with each of their bits set.
        /// </summary>
        protected override CoMoFactoryResetFlag GetFactoryResetFlag()
        {
            // Clears trend data, nameplate, tag configuration and WirelessHART data together.
            return CoMoFactoryResetFlag.TrendData |
                   CoMoFactoryResetFlag.Nameplate |
                   CoMoFactoryResetFlag.TagConfig |
                   CoMoFactoryResetFlag.WirelessHartData;
        }
    }
}
