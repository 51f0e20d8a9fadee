/*
 * Extends IAppParameters with getters for the app version code, OS version and type, a uid,
 * manufacturer, model and app store name, each returned as a string.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IDeviceParameters : IAppParameters
    {
        string GetAppVersionCode();

        string GetOsVersion();

        string GetUid();

        string GetManufacturer();

        string GetModel();

        string GetOsType();

        string GetAppStoreName();
    }
}
