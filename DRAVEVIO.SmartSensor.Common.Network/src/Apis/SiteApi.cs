/*
 * Finds the plants near a position and maps the answer to PlantResponse models.
 */
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class SiteApi : BaseApi<ISiteApi>
    {
        /// <summary>
        /// The plants (sites) near a position given as invariant-culture latitude and longitude.
        /// </summary>
        public static IApiCall<List<PlantResponse>> GetNearbySiteList(string latitude, string longitude) =>
            CreateApiCall(async () => Map<List<PlantResponse>>(await Api.GetNearbySiteListAsync(latitude, longitude)));

        /// <summary>
        /// Returns no profile of its own: the PlantResponse map this group needs is registered in
        /// CommonProfile.
        /// </summary>
        protected override Profile ProvideMapProfile() => null;
    }
}
