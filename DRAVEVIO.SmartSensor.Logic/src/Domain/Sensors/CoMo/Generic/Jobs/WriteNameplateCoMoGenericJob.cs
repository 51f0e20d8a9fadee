/*
 * Writes a nameplate to a generic CoMo sensor. Once BeginAsync and AuthenticateAsync succeed, it
 * maps the parameter's Nameplate with the injected mapper and writes it. EndAsync(true) is called
 * only when the write returns true; a failure at any step returns without calling EndAsync here.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class WriteNameplateCoMoGenericJob : SdkJobCoMoGenericBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoGeneric _nameplateMapper;

        public WriteNameplateCoMoGenericJob(ILocalization localization,
                                       IPopupManager popup,
                                       NameplateMapperCoMoGeneric nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var sensorNameplate = _nameplateMapper.Map(parameter.Nameplate);

                    if (await WriteNameplateAsync(sensorNameplate))
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Does not call base.OnEnd and passes null as the third callback argument.
            Callback?.OnJobEnd(isSuccessful, message, null);
        }
    }
}
