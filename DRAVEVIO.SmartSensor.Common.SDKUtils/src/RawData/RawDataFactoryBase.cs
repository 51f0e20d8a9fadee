/*
 * Turns the outcome of a raw data download into a status feature request and, when data arrived, a
 * time-based KPI request carrying the bytes with the collection parameters that produced them.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData
{
    /// <summary>
    /// Builds the outcome of a raw data download: the status feature, and the data itself when
    /// the download succeeded with bytes.
    /// </summary>
    public class RawDataFactoryBase : FeatureFactoryBase
    {
        public RawDataResult BuildRawDataResult(AssetSensorResponse asset, bool isSuccessful, bool connectionError, byte[] bytes,
            RawDataCollectionRequestsModel requestParameters, OnDemandCollectionStatus status)
        {
            var hasData = isSuccessful && bytes != null;
            // A connection error wins over everything, even when bytes arrived; otherwise data
            // means success, and a failed download reports the caller's status. Example:
            // isSuccessful true with a non-null empty array counts as data and gives
            // CompletedSuccessfully.
            var resultStatus = connectionError ? OnDemandCollectionStatus.ConnectionFailed
                : hasData ? OnDemandCollectionStatus.CompletedSuccessfully
                : status;
            // The data request is built whenever there is data, even if the status says
            // ConnectionFailed; the status is sent as its integer in text.
            return new RawDataResult
            {
                RawDataValue = hasData ? BuildRawDataValueRequest(asset, bytes, requestParameters) : null,
                RawDataStatus = BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.RawDataCollectionResponseMessage, ((int)resultStatus).ToString()))
            };
        }

        public TimeBasedKPIRequest BuildRawDataValueRequest(AssetSensorResponse asset, byte[] bytes, RawDataCollectionRequestsModel requestParameters)
        {
            // A null asset gives AssetID 0 and a null unique ID; the single value is stamped with
            // the current UTC time.
            return new TimeBasedKPIRequest
            {
                AssetID = asset?.AssetID ?? 0,
                AssetUniqueID = asset?.UniqueID,
                Values = new List<TimeBasedKPIValueRequest>
                {
                    new TimeBasedKPIValueRequest
                    {
                        Key = SensorFeatureConstants.RawDataCollectionResult,
                        CreatedOn = DateTime.UtcNow,
                        Value = bytes,
                        Parameters = requestParameters
                    }
                }
            };
        }
    }
}
