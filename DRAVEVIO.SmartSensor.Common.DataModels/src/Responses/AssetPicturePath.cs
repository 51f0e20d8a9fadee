/*
 * Pairs a picture path string with its PictureSize value, using plain auto-properties.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class AssetPicturePath
    {
        public string Path { get; set; }
        public PictureSize Size { get; set; }
    }
}
