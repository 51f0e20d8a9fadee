/*
 * Checks that the localization has a string for every key the app can ask for, collecting all the
 * keys before looking any of them up. The keys come from three sources: every public constant of
 * Strings, each enum value name joined to the prefix the app puts before it, and one key per
 * supported language.
 */
using System;
using System.Linq;
using System.Reflection;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Model;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    public class LocalizationTests
    {
        /// <summary>
        /// The key constants, and the keys the code builds from an enum value's name.
        /// </summary>
        [Fact]
        public void StringsHoldEveryKeyConstantAndEnumKey()
        {
            HostedApp.Start();
            var localization = DependencyManager.Resolve<ILocalization>();
            // GetRawConstantValue only works on const fields, so a public static field in Strings
            // that is not a string constant makes this line throw.
            var constants = typeof(Strings).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (string)f.GetRawConstantValue());
            // EventClosingReason appears twice because each of its values has both a name key and
            // a description key.
            var enumKeys = new (string Prefix, Type Enum)[]
            {
                ("Text_AssetType_", typeof(AssetTypeId)), ("OpMode_Popup_", typeof(OperatingMode)), ("AccelerometerRange_", typeof(AccelerometerRange)),
                ("CollectionRequest_", typeof(RawDataCollectionRequestValue)), ("CollectionResponseMessage_", typeof(OnDemandCollectionStatus)),
                ("AssetStatusInformation_BatteryMode_", typeof(BatteryMode)), ("EventClosingReason_Name_", typeof(EventClosingReason)),
                ("EventClosingReason_Descr_", typeof(EventClosingReason)), ("DeleteReason_", typeof(DeletetionReason)),
                ("DeviceStatus_", typeof(DeviceStatus)), ("MenuItem_", typeof(DashboardMenuAction)),
            }.SelectMany(e => Enum.GetNames(e.Enum).Select(name => e.Prefix + name));

            var keys = constants.Concat(enumKeys).Concat(Configuration.SupportedLanguages.Select(l => "Language_" + l));

            // Collecting the missing keys first makes a failure list all of them at once.
            // GetString gives null for a key it lacks.
            Assert.Empty(keys.Where(k => localization.GetString(k) == null).ToList());
        }
    }
}
