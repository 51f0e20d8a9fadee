/*
 * Checks that Newtonsoft.Json writes an asset measurement DTO with its health code as the enum
 * name but its quality index and quality reason as plain numbers, and that the JSON reads back to
 * the same values.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Measurement;
using Newtonsoft.Json;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.DataTransferObjects
{
    public class DtoJsonTests
    {
        [Fact]
        public void EnumsGoAsNamesButQualityCodesAsNumbers()
        {
            var dto = new AssetMeasurementResponseDTO
            {
                healthStatus = new HealthStatusDTO { healthCode = AssetHealthStatus.Critical },
                qualityIndex = QualityIndex.OutOfRange,
                qualityReason = QualityReason.NoSpeed
            };

            var json = JsonConvert.SerializeObject(dto);
            Assert.Contains("\"healthCode\":\"Critical\"", json);
            Assert.Contains("\"qualityIndex\":2", json);
            Assert.Contains("\"qualityReason\":4", json);

            // Reading back proves that both forms also parse, so a converter that could only write
            // them would fail here.
            var back = JsonConvert.DeserializeObject<AssetMeasurementResponseDTO>(json);
            Assert.Equal(QualityIndex.OutOfRange, back.qualityIndex);
            Assert.Equal(AssetHealthStatus.Critical, back.healthStatus.healthCode);
        }
    }
}
