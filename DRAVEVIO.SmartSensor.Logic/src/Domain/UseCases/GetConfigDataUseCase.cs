/*
 * Refreshes the app's configuration (package drop, firmware details, user profile, measurement
 * units and organization history) from the server into local databases. ExecuteAsync fetches all
 * five at once into the Default database and, only if none failed, copies Default into Cache and
 * reports through the callback. ExecuteOnCacheAsync runs at most once per hour: it seeds Cache
 * from Default, then fetches each item into Cache one at a time under a cancellable token. Both
 * paths share the _error field, which any failed fetch sets, and the "ConfigurationDate" timestamp
 * in local storage, which gates the hourly cache sync.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class GetConfigDataUseCase : IUseCase<string, GetConfigDataUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnGetConfigSuccess();
            void OnGetConfigFail(ApiError error);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalStorage _localStorage;
        private readonly ILocalization _localization;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly FirmwareDetailsRepository _firmwareDetailsRepo;
        private readonly MeasurementUnitRepository _measurementUnitRepo;
        private readonly UserProfileRepository _userProfileRepo;
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;

        /// <summary>
        /// Static, so one cache sync token is shared by every instance of this use case, and a new
        /// sync replaces the token of any earlier one.
        /// </summary>
        private static CancellationTokenSource _cancellationTokenSource;
        public static CancellationTokenSource CancellationTokenSource
        {
            // Cancels and disposes the previous source before storing the new one, so assigning a
            // new source stops a cache sync still running. Assigning null cancels the current one
            // and leaves none.
            set
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();

                _cancellationTokenSource = value;
            }
            get { return _cancellationTokenSource; }
        }


        /// <summary>
        /// Minimum age of "ConfigurationDate" before ExecuteOnCacheAsync fetches again.
        /// </summary>
        private readonly TimeSpan _syncTime = TimeSpan.FromHours(1.0);
        /// <summary>
        /// Cleared at the start of each run and set by any fetch's failure handler; when several
        /// fetches fail, the last one to assign it is the error reported.
        /// </summary>
        private ApiError _error;

        public GetConfigDataUseCase(IApiInvoker apiInvoker, 
                                    ILocalStorage localStorage,
                                    ILocalization localization,
                                    PackageDropRepository packageDropRepository,
                                    FirmwareDetailsRepository firmwareDetailsRepository,
                                    MeasurementUnitRepository measurementUnitRepository,
                                    UserProfileRepository userProfileRepository,
                                    OrganizationHistoryRepository organizationHistoryRepository)
        {
            _apiInvoker = apiInvoker;
            _localStorage = localStorage;
            _localization = localization;
            _packageDropRepo = packageDropRepository;
            _firmwareDetailsRepo = firmwareDetailsRepository;
            _measurementUnitRepo = measurementUnitRepository;
            _userProfileRepo = userProfileRepository;
            _organizationHistoryRepo = organizationHistoryRepository;
        }

        /// <summary>
        /// The input argument is not read. Any failure leaves the Default database holding whatever
        /// the successful fetches wrote, but Cache and "ConfigurationDate" are then left unchanged.
        /// </summary>
        public async Task ExecuteAsync(string input = null, ICallback callback = null)
        {

            _error = null;
            // The five fetches run concurrently and all write into DatabaseLocation.Default, the
            // default argument of each fetch method.
            await Task.WhenAll(GetPackageDropAsync(),
                               GetAllFirmwareDetailsAsync(),
                               GetUserProfileAsync(),
                               GetUserMeasurementUnitsAsync(),
                               GetOrganizationHistoryAsync());

            if (_error == null)
            {
                _localStorage.PutData("ConfigurationDate", DateTime.UtcNow);
                // Cache is refreshed only after every fetch succeeded, so it receives a complete
                // set of Default data.
                await CopyConfigDataAsync(DatabaseLocation.Default, DatabaseLocation.Cache);
                callback?.OnGetConfigSuccess();
            }
            else
            {
                callback?.OnGetConfigFail(_error);
            }
        }

        /// <summary>
        /// Takes no callback; the result is seen only through the Cache contents and the stored
        /// "ConfigurationDate". A cancellation surfaces as an OperationCanceledException from
        /// ThrowIfCancellationRequested, which this method does not catch.
        /// </summary>
        public async Task ExecuteOnCacheAsync()
        {
            if (IsSyncNeeded())
            {
                _error = null;
                // Assigning through the property cancels any cache sync already in progress before
                // this one starts.
                CancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = CancellationTokenSource.Token;
                // Seeding Cache from Default first means that if a later fetch fails or is
                // cancelled, the sections it did not reach still hold Default data.
                await CopyConfigDataAsync(DatabaseLocation.Default, DatabaseLocation.Cache, cancellationToken);

                // Fetches run one after another here, so a cancellation is checked between each
                // request.
                await GetPackageDropAsync(DatabaseLocation.Cache, cancellationToken);

                await GetAllFirmwareDetailsAsync(DatabaseLocation.Cache, cancellationToken);

                await GetUserProfileAsync(DatabaseLocation.Cache, cancellationToken);

                await GetUserMeasurementUnitsAsync(DatabaseLocation.Cache, cancellationToken);

                await GetOrganizationHistoryAsync(DatabaseLocation.Cache, cancellationToken);

                // The timestamp is written only on full success, so a failed sync is retried on
                // the next call instead of waiting an hour.
                if (_error == null)
                {
                    _localStorage.PutData("ConfigurationDate", DateTime.UtcNow);
                }
            }
        }

        public void Stop()
        {
            
        }

        /// <summary>
        /// Cancels without replacing the source; the next ExecuteOnCacheAsync creates a fresh one.
        /// </summary>
        public void CancelDownloadOnCache()
        {
            CancellationTokenSource?.Cancel();
        }

        private Task GetPackageDropAsync(DatabaseLocation database = DatabaseLocation.Default, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            return _apiInvoker.InvokeAsync(AssetTypeApi.GetPackageDrop(cancellationToken)
                .OnSuccess(async packageDrop =>
                {
                    await _packageDropRepo.PutAfterCleanAsync(packageDrop, database);
                })
                .OnFailure(e => _error = e));
        }

        private async Task GetAllFirmwareDetailsAsync(DatabaseLocation database = DatabaseLocation.Default, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            await _apiInvoker.InvokeAsync(FirmwareApi.GetAllFirmwareDetails(cancellationToken)
                .OnSuccess(async firmwares =>
                {
                    // A null or empty server list is skipped, leaving the stored firmware details
                    // as they were.
                    if ((firmwares != null) && (firmwares.Any()))
                    {
                        // Keeps the first entry per FirmwareID; for IDs [A, B, A], only the first
                        // A and B are stored.
                        var uniqueFirmwares = firmwares.GroupBy(p => p.FirmwareID).Select(g => g.First()).ToList();
                        await _firmwareDetailsRepo.PutAfterCleanAsync(uniqueFirmwares, database);
                    }
                })
                .OnFailure(e => _error = e));
        }

        private Task GetUserProfileAsync(DatabaseLocation database = DatabaseLocation.Default, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            return _apiInvoker.InvokeAsync(UserProfileApi.GetUserProfile(cancellationToken)
               .OnSuccess(async userProfile =>
               {
                   await SaveUserProfileAsync(userProfile, database);
               })
               .OnFailure(e => _error = e));
        }

        private Task GetUserMeasurementUnitsAsync(DatabaseLocation database = DatabaseLocation.Default, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            return _apiInvoker.InvokeAsync(MeasurementApi.GetUserMeasurementUnits(cancellationToken)
                .OnSuccess(async measurementUnitGroups =>
                {
                    await _measurementUnitRepo.PutAfterCleanAsync(measurementUnitGroups, database);
                })
                .OnFailure(e => _error = e));
        }

        private Task GetOrganizationHistoryAsync(DatabaseLocation database = DatabaseLocation.Default, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            return _apiInvoker.InvokeAsync(UserApi.GetOrganizationHistory(cancellationToken)
               .OnSuccess(async organizationHistory =>
               {
                   await _organizationHistoryRepo.PutAfterCleanAsync(organizationHistory, database);
               })
               .OnFailure(e => _error = e));
        }

        /// <summary>
        /// Stores the profile, then adopts the server's language when it is set and differs from
        /// the local preference.
        /// </summary>
        private async Task SaveUserProfileAsync(UserProfileResponse userProfile, DatabaseLocation database = DatabaseLocation.Default)
        {
            await _userProfileRepo.PutAfterCleanAsync(userProfile, database);

            var localLanguage = _localStorage.GetData<string>("PreferredLanguage");
            var remoteLanguage = userProfile?.UserLanguage?.LanguageCode;

            // For example, a local "en" and a remote "de" switch the app to "de" and set
            // "LanguageChanged"; a null or empty remote code leaves the language alone.
            if (!string.IsNullOrEmpty(remoteLanguage) && localLanguage != remoteLanguage)
            {
                _localization.ChangeLanguage(remoteLanguage);
                _localStorage.PutData("LanguageChanged", true);
                _localStorage.PutData("PreferredLanguage", remoteLanguage);
            }
        }
        private bool IsSyncNeeded()
        {
            var lastSync = _localStorage.GetData<DateTime?>("ConfigurationDate");
            // With no stored date, such as on first run, a sync is always needed.
            if (!lastSync.HasValue) return true;

            var timeSince = DateTime.UtcNow - lastSync;
            // For example, a last sync at 10:00 UTC gives false at 10:59 and true from 11:00.
            return timeSince >= _syncTime;
        }

        /// <summary>
        /// Copies each of the five sections from one database to another, checking the token before
        /// every read and write. A section whose read returns null is skipped, so the destination
        /// keeps its old data for it.
        /// </summary>
        private async Task CopyConfigDataAsync(DatabaseLocation from, DatabaseLocation to, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var packageDropFromList = await _packageDropRepo.GetAllAsync(from);
            // Only the first stored package drop is copied.
            var packageDrop = packageDropFromList.FirstOrDefault();
            if (packageDrop != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await _packageDropRepo.PutAfterCleanAsync(packageDrop, to);
            }

            cancellationToken.ThrowIfCancellationRequested();
            var firmwareDetails = await _firmwareDetailsRepo.GetAllAsync(from);
            if (firmwareDetails != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await _firmwareDetailsRepo.PutAfterCleanAsync(firmwareDetails, to);
            }

            cancellationToken.ThrowIfCancellationRequested();
            var userProfile = await _userProfileRepo.GetUserProfileAsync(from);
            if (userProfile != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await _userProfileRepo.PutAfterCleanAsync(userProfile, to);
            }

            cancellationToken.ThrowIfCancellationRequested();
            var measurementUnits = await _measurementUnitRepo.GetAllAsync(from);
            if (measurementUnits != null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await _measurementUnitRepo.PutAfterCleanAsync(measurementUnits, to);
            }
            
            cancellationToken.ThrowIfCancellationRequested();
            var organizationHistory = await _organizationHistoryRepo.GetAllAsync(from);
            if(organizationHistory!=null)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await _organizationHistoryRepo.PutAfterCleanAsync(organizationHistory, to);
            }
        }
    }
}
