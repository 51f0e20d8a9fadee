using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis.Helpers;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Firmware API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IFirmwareApi
    {

        /// <summary>
        /// Gets the sensor Firmware List 
        /// </summary>
        /// <param name="sensorTypeID"></param>
        /// <returns></returns>
        [Get("/Firmware")]
        Task<List<FirmwareResponseDTO>> GetFirmwareListAsync(int sensorTypeID);


        /// <summary>
        /// Gets all the firmware details
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [DoNotLogContent]
        [Get("/Firmware/Details/")]
        Task<List<FirmwareDetailsExtendedResponseDTO>> GetAllFirmwareDetailsAsync(CancellationToken cancellationToken);


        /// <summary>
        /// Gets firmware details
        /// </summary>
        /// <param name="firmwareId"></param>
        /// <returns></returns>
        [Get("/Firmware/Details/{firmwareId}")]
        Task<FirmwareDetailsResponseDTO> GetFirmwareDetailAsync(int firmwareId);

        /// <summary>
        /// Gets firmware file
        /// </summary>
        /// <param name="firmwareId"></param>
        /// <returns></returns>
        [DoNotLogContent]
        [Get("/Firmware/FOTA/{firmwareId}")]
        Task<FirmwareFileResponseDTO> GetFirmwareFileAsync(int firmwareId);
    }
}
