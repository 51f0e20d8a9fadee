/*
 * Refit contract that posts an app log entry as the request body to /AppLog, with the
 * Authorization: Bearer header on the call.
 */
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.AppLog;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    [Headers("Authorization: Bearer")]
    public interface IAppLogApi
    {
        [Post("/AppLog")]
        Task PostAppLogAsync([Body] AppLogRequestDTO request);
    }
}
