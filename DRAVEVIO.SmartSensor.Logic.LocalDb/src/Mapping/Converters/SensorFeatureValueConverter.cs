/*
 * Converts sensor feature values between the request model and its local database row for
 * AutoMapper. Every field is copied unchanged except FeatureValue, which is turned into JSON text
 * and back. A null FeatureValue stays null instead of becoming the text "null".
 */
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters
{
    /// <summary>
    /// Converts a sensor feature value both ways; the value (any object) is kept as JSON text.
    /// </summary>
    public class SensorFeatureValueConverter : ITypeConverter<SensorFeatureValueRequest, SensorFeatureValueRequestDb>,
                                               ITypeConverter<SensorFeatureValueRequestDb, SensorFeatureValueRequest>
    {
        /// <summary>
        /// The destination argument is ignored; each call builds a new row.
        /// </summary>
        public SensorFeatureValueRequestDb Convert(SensorFeatureValueRequest source, SensorFeatureValueRequestDb destination, ResolutionContext context)
        {
            return new SensorFeatureValueRequestDb
            {
                FeatureKey = source.FeatureKey,
                FeatureValue = source.FeatureValue == null ? null : JsonConvert.SerializeObject(source.FeatureValue),
                TimeStamp = source.TimeStamp,
                IsVisible = source.IsVisible,
                FeatureName = source.FeatureName,
                FeatureKeySequenceNo = source.FeatureKeySequenceNo
            };
        }

        /// <summary>
        /// DeserializeObject gets no target type, so values come back in Json.NET's own forms: a
        /// stored 5 returns as a long, and an object returns as a JObject rather than its original
        /// class.
        /// </summary>
        public SensorFeatureValueRequest Convert(SensorFeatureValueRequestDb source, SensorFeatureValueRequest destination, ResolutionContext context)
        {
            return new SensorFeatureValueRequest
            {
                FeatureKey = source.FeatureKey,
                FeatureValue = source.FeatureValue == null ? null : JsonConvert.DeserializeObject(source.FeatureValue),
                TimeStamp = source.TimeStamp,
                IsVisible = source.IsVisible,
                FeatureName = source.FeatureName,
                FeatureKeySequenceNo = source.FeatureKeySequenceNo
            };
        }
    }
}
