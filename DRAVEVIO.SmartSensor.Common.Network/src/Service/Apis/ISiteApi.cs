/*
 * Refit contract listing sites near a position; latitude and longitude go as query string text
 * formatted by the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Plant;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    [Headers("Authorization: Bearer")]
    public interface ISiteApi
    {
        [Get("/Site/Nearby")]
        Task<List<PlantResponseDTO>> GetNearbySiteListAsync(string latitude, string longitude);
    }
}
