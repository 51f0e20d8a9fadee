/*
 * Exercises the local SQLite repositories against the database files that the hosted app uses in
 * TestSetup.DataFolder. Each test stores entities with their child collections and reads them back
 * through the repository's own queries. Where deletes cascade, a test counts rows over a separate
 * connection to prove the children went too. Because the app shares these files, tests stay apart
 * by using fresh GUIDs or their own organization ids. Tests that replace the app's single package
 * drop or firmware catalog put it back at the end. xUnit builds the class anew for every test, so
 * the constructor signs out before each one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using SQLite;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.LocalDb
{
    public class RepositoryTests
    {
        // Signed out, no sync replaces the stored assets while a test reads them back.
        public RepositoryTests() => HostedApp.ShowLogin();

        /// <summary>
        /// Opens its own connection to the main file only, never the cache file. It pastes the
        /// argument straight after "from", which lets callers append a where clause to the table
        /// name, as the delete tests do.
        /// </summary>
        private static int CountRows(string table) =>
            new SQLiteConnection(Path.Combine(TestSetup.DataFolder, "SmartSensor.db3")).ExecuteScalar<int>($"select count(*) from {table}");

        /// <summary>
        /// Gives the asset one child of every kind (label, property, measurement, and a sensor with
        /// a feature), so a round trip touches each relationship. The random UniqueID and DeviceID
        /// keep rows from earlier runs out of each test's queries, and organizationId lets a test
        /// list only its own assets.
        /// </summary>
        private static AssetExtendedResponse NewAsset(int organizationId) => new AssetExtendedResponse
        {
            UniqueID = Guid.NewGuid().ToString(),
            AssetName = "Pump 1",
            OrganizationID = organizationId,
            DeviceID = Guid.NewGuid().ToString(),
            Labels = new List<string> { "north" },
            AssetProperties = new List<AssetPropertyResponse> { new AssetPropertyResponse { AssetPropertyType = "Power", AssetPropertyValue = "7.5" } },
            Measurements = new List<AssetMeasurementResponse> { new AssetMeasurementResponse { MeasurementTypeCode = "Temp", MeasurementValue = "41" } },
            Sensor = new SensorDetailsResponse
            {
                SensorIdentifier = "S-1",
                Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "PowerSavingMode", FeatureValue = "1" } }
            }
        };

        [Fact]
        public void StartCreatesTheTablesInBothDatabaseFiles()
        {
            // Both files are expected to hold the asset table. RawDataRequestDb is waited for
            // because the app may still be creating tables when the test starts.
            foreach (var file in new[] { "SmartSensor.db3", "SmartSensorCache.db3" })
            {
                var connection = new SQLiteConnection(Path.Combine(TestSetup.DataFolder, file));
                // SpinUntil gives up after HostedApp.Limit without failing, so a table that never
                // appears is reported by the AssetDb assertion below.
                SpinWait.SpinUntil(() => connection.GetTableInfo("RawDataRequestDb").Any(), HostedApp.Limit);
                Assert.NotEmpty(connection.GetTableInfo("AssetDb"));
            }
        }

        [Fact]
        public async Task AssetIsStoredWithItsChildrenAndDeletedWithThem()
        {
            var repository = new AssetRepository();
            var asset = NewAsset(71);
            await repository.PutAsync(asset);

            var found = await repository.FindAsync(p => p.UniqueID == asset.UniqueID);
            // Each Single checks the value and also that the child was stored exactly once.
            Assert.Equal("7.5", found.AssetProperties.Single().AssetPropertyValue);
            Assert.Equal("41", found.Measurements.Single().MeasurementValue);
            // The sensor feature PowerSavingMode with value "1" is what makes IsPowerSavingEnabled
            // come back true.
            Assert.True(found.Sensor.IsPowerSavingEnabled);
            Assert.Equal(new[] { "north" }, found.Labels);

            await repository.DeleteAsync(found);
            // The repository query alone would pass if only the asset row went, so the child
            // tables are counted directly below.
            Assert.Null(await repository.FindAsync(p => p.UniqueID == asset.UniqueID));
            Assert.Equal(0, CountRows($"AssetPropertyResponseDb where AssetUniqueID = '{asset.UniqueID}'"));
            Assert.Equal(0, CountRows($"SensorDetailsResponseDb where AssetUniqueID = '{asset.UniqueID}'"));
        }

        [Fact]
        public async Task ShrunkAssetsComeWithoutDetailsUntilLoaded()
        {
            var repository = new AssetRepository();
            var asset = NewAsset(72);
            await repository.PutAsync(asset);

            // The identifiers returned are the assets' DeviceIDs, not the sensor's own
            // SensorIdentifier "S-1". Organization 72 is used only by this test.
            Assert.Equal(new[] { asset.DeviceID }, await repository.GetSensorIdentifiersAsync(72));
            var shrunk = (await repository.GetShrunkAssetsAsync(72)).Single();
            // A shrunk asset carries only its own row: the property list is empty rather than
            // null, and the sensor is not loaded.
            Assert.Empty(shrunk.AssetProperties);
            Assert.Null(shrunk.Sensor);

            // LoadAssetDetailAsync fills the children into the same instance that was passed in,
            // which is why the asserts below read from shrunk.
            await repository.LoadAssetDetailAsync(shrunk);
            Assert.Equal("Power", shrunk.AssetProperties.Single().AssetPropertyType);
            Assert.Equal("S-1", shrunk.Sensor.SensorIdentifier);
        }

        [Fact]
        public async Task PuttingAnAssetAgainReplacesItsChildren()
        {
            var repository = new AssetRepository();
            var asset = NewAsset(73);
            await repository.PutAsync(asset);
            // Changing only a child and putting the same asset again must overwrite the child
            // rows. If the second put added rows instead, Single below would throw on two
            // properties.
            asset.AssetProperties[0].AssetPropertyValue = "11";
            await repository.PutAsync(asset);

            var found = await repository.FindAsync(p => p.UniqueID == asset.UniqueID);
            Assert.Equal("11", found.AssetProperties.Single().AssetPropertyValue);
        }

        [Fact]
        public async Task ModifiedEventReportsTheStoredItemOnTheMainThread()
        {
            var repository = new PlantRepository();
            // TrySetResult keeps a second event from throwing, and the completion source lets the
            // test await a handler that is raised later, possibly on another thread.
            var raised = new TaskCompletionSource<(RepositoryModifyAction, PlantResponse)>();
            RepositoryModifiedEventHandler<PlantResponse> handler = (action, elements) => raised.TrySetResult((action, elements.Single()));
            repository.Modified += handler;
            try
            {
                var plant = new PlantResponse { UniqueID = Guid.NewGuid().ToString(), PlantName = "Mill" };
                await repository.PutAsync(plant);

                // WaitAsync turns a missing event into a timeout after HostedApp.Limit instead of
                // a hung test.
                var (action, element) = await raised.Task.WaitAsync(HostedApp.Limit);
                Assert.Equal(RepositoryModifyAction.AddOrUpdate, action);
                // Same rather than Equal: the event must hand over the very instance that was put.
                Assert.Same(plant, element);
            }
            finally
            {
                // Unsubscribing in finally keeps the handler from catching events of later tests,
                // even when an assertion fails.
                repository.Modified -= handler;
            }
        }

        [Fact]
        public async Task PlantsAreCleanedAndFoundForTheirAsset()
        {
            var repository = new PlantRepository();
            // PutAfterCleanAsync clears the table first, so the count below is exactly these two
            // plants, whatever other tests stored.
            await repository.PutAfterCleanAsync(new[]
            {
                new PlantResponse { UniqueID = "P-1", PlantID = 1, PlantName = "Mill" },
                new PlantResponse { UniqueID = "P-2", PlantID = 2, PlantName = "Quarry" }
            });

            Assert.Equal(2, (await repository.GetAllAsync()).Count());
            // Either key finds the plant: this asset sets only PlantUniqueID and the next one only
            // PlantID. A null asset gives null rather than an exception.
            Assert.Equal("Quarry", (await repository.GetPlantOfAssetAsync(new AssetExtendedResponse { PlantUniqueID = "P-2" })).PlantName);
            Assert.Equal("Mill", (await repository.GetPlantOfAssetAsync(new AssetExtendedResponse { PlantID = 1 })).PlantName);
            Assert.Null(await repository.GetPlantOfAssetAsync(null));
        }

        [Fact]
        public async Task PackageDropAnswersTheLookupsAndEachDatabaseKeepsItsOwn()
        {
            var repository = new PackageDropRepository();
            // The hosted app reads the same database: it gets its package drop back at the end.
            var appsOwn = (await repository.GetAllAsync()).FirstOrDefault();
            var profile = new ConfigurationProfile { ConfigurationProfileName = "Motor", AssetTypeId = AssetTypeId.Motor };
            await repository.PutAfterCleanAsync(new PackageDrop
            {
                AssetTypes = new List<PackageDropAssetType>
                {
                    new PackageDropAssetType
                    {
                        AssetTypeID = AssetTypeId.Motor, AssetTypeName = "Electric motor",
                        AssetProperties = new List<PackageDropAssetProperty> { new PackageDropAssetProperty { AssetPropertyType = "Power", AssetPropertyDataType = "Decimal", IsEnabled = true }, new PackageDropAssetProperty { AssetPropertyType = "Old" } }
                    }
                },
                SensorTypes = new List<SensorTypeResponse> { new SensorTypeResponse { SensorTypeId = SensorType.CoMoBase, ConfigurationProfiles = new List<ConfigurationProfile> { profile } } },
                Configurations = new List<ConfigurationValue> { new ConfigurationValue { Type = AppConfigKey.EnableQRCodeSerialNumber, Value = true } },
                FirmwareUpgradeCompatibility = new List<PackageDropFirmwareUpgradeResponse>
                {
                    new PackageDropFirmwareUpgradeResponse
                    {
                        SensorTypeID = SensorType.CoMoBase, FirmwareVersion = "1.2",
                        CompatibilityList = new List<PackageDropFirmwareResponse> { new PackageDropFirmwareResponse { SensorTypeID = SensorType.CoMoBase, FirmwareVersion = "1.4" } }
                    }
                }
            }, DatabaseLocation.Default);
            // An empty drop in the cache file shows that each location keeps its own drop. The
            // lookups below still answer from the default file, and the cache's drop has no asset
            // types.
            await repository.PutAfterCleanAsync(new PackageDrop(), DatabaseLocation.Cache);

            Assert.Equal("Electric motor", await repository.GetAssetTypeNameAsync(AssetTypeId.Motor));
            Assert.Equal(new[] { "Power" }, (await repository.GetEnabledAssetPropertiesAsync(AssetTypeId.Motor)).Select(p => p.AssetPropertyType));
            Assert.Equal(SensorType.CoMoBase, (await repository.GetSensorTypeAsync(SensorType.CoMoBase)).SensorTypeId);
            // The profile is found through the CoMoBase sensor type together with the profile's
            // own AssetTypeId of Motor, the two halves of the key.
            Assert.Equal("Motor", (await repository.GetConfigurationProfilesAsync(SensorTypeKey.New(SensorType.CoMoBase, AssetTypeId.Motor))).Single().ConfigurationProfileName);
            Assert.True(await repository.IsAppConfigurationEnabledAsync(AppConfigKey.EnableQRCodeSerialNumber));
            // A key absent from the stored configurations reads as disabled.
            Assert.False(await repository.IsAppConfigurationEnabledAsync(AppConfigKey.EnableQueryProductInformation));
            // Replacing a CoMoBase sensor on firmware 1.2 with another CoMoBase sensor looks up
            // the compatibility entry of the 1.2 row, which gives 1.4 as the lowest supported
            // version.
            Assert.Equal("1.4", await repository.GetMinSupportedReplaceFwVersionAsync(SensorType.CoMoBase, "1.2", SensorType.CoMoBase));
            Assert.Empty((await repository.GetAllAsync(DatabaseLocation.Cache)).Single().AssetTypes);
            await repository.PutAfterCleanAsync(appsOwn ?? new PackageDrop(), DatabaseLocation.Default);
        }

        [Fact]
        public async Task EventsAreFoundByAssetAndState()
        {
            var repository = new EventRepository();
            // Three events on two assets, one of them with a comment, so the filter below must
            // pick by both asset and state. Only event 1 is on asset 5 and still open.
            await repository.PutAfterCleanAsync(new[]
            {
                new EventLogResponse { EventLogId = 1, AssetID = 5, IsClosed = false, Comments = new ObservableCollection<EventLogCommentResponse> { new EventLogCommentResponse { Comment = "seen" } } },
                new EventLogResponse { EventLogId = 2, AssetID = 5, IsClosed = true },
                new EventLogResponse { EventLogId = 3, AssetID = 6, IsClosed = false }
            });

            var open = (await repository.FindAllAsync(p => p.AssetID == 5 && p.IsClosed == false)).Single();
            Assert.Equal(1, open.EventLogId);
            // The comment comes back with the event, which shows the child collection is stored
            // and read along with its parent.
            Assert.Equal("seen", open.Comments.Single().Comment);
        }

        [Fact]
        public async Task RawDataRequestsOfAnAssetAreKeptUntilDeleted()
        {
            var repository = new RawDataRequestRepository();
            var assetId = Guid.NewGuid().ToString();
            await repository.PutAsync(new TimeBasedKPIRequest { AssetUniqueID = assetId, Values = new List<TimeBasedKPIValueRequest> { new TimeBasedKPIValueRequest { Key = "Velocity" } } });
            // The second request has no Values, which is why the check below uses ?. before
            // Single.
            await repository.PutAsync(new TimeBasedKPIRequest { AssetUniqueID = assetId });

            var stored = await repository.FindAllAsync(p => p.AssetUniqueID == assetId);
            Assert.Equal(2, stored.Count());
            Assert.Contains(stored, p => p.Values?.Single().Key == "Velocity");

            // DeleteAllAsync takes the same kind of predicate as FindAllAsync and removes both
            // requests of this asset.
            await repository.DeleteAllAsync(p => p.AssetUniqueID == assetId);
            Assert.Empty(await repository.FindAllAsync(p => p.AssetUniqueID == assetId));
        }

        [Fact]
        public async Task FirmwareDetailsAreReplacedWithTheirChildren()
        {
            var repository = new FirmwareDetailsRepository();
            // The app's catalog in the shared database is put back afterwards.
            var catalog = (await repository.GetAllAsync()).ToList();
            await repository.PutAfterCleanAsync(new[]
            {
                new FirmwareDetailsResponse
                {
                    FirmwareID = 9, SensorType = SensorType.CoMoBase, FirmwareVersion = "2.0",
                    MeasurementTypes = new List<FirmwareMeasurementTypeResponse> { new FirmwareMeasurementTypeResponse { MeasurementTypeCode = "Temp" } },
                    FirmwareProperties = new List<FirmwarePropertyResponse> { new FirmwarePropertyResponse { PropertyValue = "x" } }
                }
            });

            // The catalog was just replaced, so only the firmware put above has version 2.0 for
            // CoMoBase.
            var found = await repository.FindAsync(p => (int)p.SensorType == (int)SensorType.CoMoBase && p.FirmwareVersion == "2.0");
            Assert.Equal("Temp", found.MeasurementTypes.Single().MeasurementTypeCode);
            // ConfigurationProfiles, which was never given, stays null after the round trip, while
            // the parent's SensorFeatures comes back as an empty list.
            Assert.Null(found.MeasurementTypes.Single().ConfigurationProfiles);
            Assert.Equal("x", found.FirmwareProperties.Single().PropertyValue);
            Assert.Empty(found.SensorFeatures);
            await repository.PutAfterCleanAsync(catalog);
        }

        [Fact]
        public async Task SensorFeaturesAreMergedKeepingTheLatestValue()
        {
            var repository = new SensorFeatureRepository();
            var sensorId = Guid.NewGuid().ToString();
            var old = new DateTime(2024, 1, 1);
            // Both features start on the same day. The second call sends only A, one day newer,
            // with value 2.
            await repository.AddOrUpdateAsync(new SensorFeatureRequest { SensorIdentifier = sensorId, Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "A", FeatureValue = 1, TimeStamp = old }, new SensorFeatureValueRequest { FeatureKey = "B", FeatureValue = "b", TimeStamp = old } } });
            await repository.AddOrUpdateAsync(new SensorFeatureRequest { SensorIdentifier = sensorId, Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "A", FeatureValue = 2, TimeStamp = old.AddDays(1) } } });

            var features = (await repository.FindAsync(p => p.SensorIdentifier == sensorId)).Features;
            // A takes the newer value 2, and B survives although the second call left it out, so
            // the update merges per key rather than replacing the list. A is compared as text
            // because the value read back need not be the int that was written.
            Assert.Equal("2", features.Single(p => p.FeatureKey == "A").FeatureValue.ToString());
            Assert.Equal("b", features.Single(p => p.FeatureKey == "B").FeatureValue);
        }

        [Fact]
        public async Task MeasurementsAreCachedWithTheirTrendData()
        {
            var repository = new MeasurementDataRepository();
            var assetId = Guid.NewGuid().ToString();
            // Trend rows hang off the measurement by its UniqueID, which is what the row count at
            // the end filters on.
            await repository.PutAsync(new MeasurementData
            {
                UniqueID = Guid.NewGuid().ToString(), AssetUniqueID = assetId,
                TrendData = new List<MeasurementTrendData> { new MeasurementTrendData { UniqueID = Guid.NewGuid().ToString(), TrendValues = new List<MeasurementDataField> { MeasurementDataField.Build("Temp", "40") } } }
            });

            var cached = await repository.FindAsync(p => p.AssetUniqueID == assetId);
            Assert.Equal("40", cached.TrendData.Single().TrendValues.Single().Value);

            await repository.DeleteAsync(cached);
            Assert.Null(await repository.FindAsync(p => p.AssetUniqueID == assetId));
            // cached.UniqueID is still readable after the delete because the object stays in
            // memory. The count shows the trend rows went along with their measurement.
            Assert.Equal(0, CountRows($"MeasurementTrendDataDb where MeasurementDataUniqueId = '{cached.UniqueID}'"));
        }

        [Fact]
        public async Task UserProfileGivesThePreferredPictureSize()
        {
            var repository = new UserProfileRepository();
            // A profile with UseReducedSizeForPictures set to true makes the preferred size
            // ReducedSize. The unit list checks that the profile's child rows are kept.
            await repository.PutAfterCleanAsync(new UserProfileResponse
            {
                UseReducedSizeForPictures = true,
                UserMeasurementUnits = new List<UserMeasurementUnitResponse> { new UserMeasurementUnitResponse { MeasurementUnitSymbol = "°C" } }
            });

            Assert.Equal(PictureSize.ReducedSize, await repository.GetPreferredPictureSizeAsync());
            Assert.Equal("°C", (await repository.GetUserProfileAsync()).UserMeasurementUnits.Single().MeasurementUnitSymbol);
        }
    }
}
