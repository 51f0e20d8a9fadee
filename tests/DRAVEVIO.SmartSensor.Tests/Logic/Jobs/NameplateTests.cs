/*
 * Checks the nameplate builders and validators that are resolved by sensor type key. The Edwin
 * pair is used for the bearing part number, which must validate and then come back padded from the
 * builder while the input collection stays unchanged. The SALTStar validator is used for the
 * failure cases and for a value it corrects in place. No device is involved; only the resolved
 * services run.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// Nameplate builders and validators, resolved by sensor type key as the nameplate screen does.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class NameplateTests
    {
        public NameplateTests()
        {
            HostedApp.Start();
        }

        [Fact]
        public async Task BearingPartNumberIsPaddedValidatedAndWrittenToTheSensorNameplate()
        {
            // The builder and the validator are resolved under the same key.
            var builder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(SensorTypeKey.Edwin);
            var validator = DependencyManager.ResolveKeyed<INameplateValidator>(SensorTypeKey.Edwin);
            var partNumber = new NameplateModel { PropertyType = "Bearing_PartNumber", PrimaryValue = "1234", IsMandatory = true };
            // The existing nameplate holds "1"; the builder must replace it with the new value,
            // not keep it.
            var nameplate = new NameplateData { NameplateMapperHelpers.CreateProperty("Bearing_PartNumber", "1") };

            // "1.0" is the version passed to the validator; a mandatory value that is present
            // gives (true, null).
            Assert.Equal((true, null), await validator.ValidateAllAsync(new[] { partNumber }, "1.0"));
            var updated = builder.BuildUpdatedNameplateDataForSensor(nameplate, new[] { partNumber }, false);

            // "1234" comes back as "001234", padded with leading zeros to six characters.
            Assert.Equal("001234", updated.Single().AssetPropertyValue);
            // The input nameplate still holds "1", so the builder returns new data instead of
            // editing it.
            Assert.Equal("1", nameplate.Single().AssetPropertyValue);
        }

        [Fact]
        public async Task MissingMandatoryValueOrFailedExpressionIsInvalid()
        {
            var validator = DependencyManager.ResolveKeyed<INameplateValidator>(SensorTypeKey.SALTStar);
            // Mandatory with no PrimaryValue, which alone makes the set invalid.
            var missing = new NameplateModel { PropertyType = "SALT_bearingType", IsMandatory = true };
            // "x" fails ^[0-9]+$, and the ValidationDescription "digits" is what comes back as the
            // message.
            var wrong = new NameplateModel { PropertyType = "SALT_bearingWidth", PrimaryValue = "x", ValidationExpression = "^[0-9]+$", ValidationDescription = "digits" };

            Assert.False((await validator.ValidateAllAsync(new[] { missing }, "1.0")).Item1);
            Assert.Equal((false, "digits"), await validator.ValidateValueAsync(wrong));
        }

        [Fact]
        public async Task SaltDischargePeriodOfMoreThanTwentySixWeeksInDaysIsCorrectedToMonths()
        {
            var validator = DependencyManager.ResolveKeyed<INameplateValidator>(SensorTypeKey.SALTStar);
            // 200 days is more than 26 weeks, which is 182 days.
            var period = new NameplateModel { PropertyType = "SALT_bearingDischargePeriodValue", PrimaryValue = "200", SecondaryValue = "days" };

            // The return value is ignored; the correction is read from the model, which the
            // validator changes in place.
            await validator.ValidateValueAsync(period);

            // 200 days becomes "6" in "months", and both values are checked together.
            Assert.Equal(("6", "months"), (period.PrimaryValue, period.SecondaryValue));
        }
    }
}
