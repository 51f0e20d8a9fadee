using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Unit symbols and conversions of the stored unit groups. Values come in the group's metric
    /// unit (conversion rate 1) and are shown in the unit the user profile prefers for the group.
    /// </summary>
    public class MeasurementUnitUtils
    {
        private readonly MeasurementUnitRepository _unitRepository;
        private readonly UserProfileRepository _userProfileRepository;
        private List<MeasurementUnitGroupResponse> _groups = new List<MeasurementUnitGroupResponse>();
        private List<UserMeasurementUnitResponse> _preferred = new List<UserMeasurementUnitResponse>();

        public MeasurementUnitUtils(MeasurementUnitRepository unitRepository, UserProfileRepository userProfileRepository)
        {
            _unitRepository = unitRepository;
            _userProfileRepository = userProfileRepository;
        }

        public async Task InitializeAsync()
        {
            _groups = (await _unitRepository.GetAllAsync())?.ToList() ?? new List<MeasurementUnitGroupResponse>();
            _preferred = (await _userProfileRepository.GetUserProfileAsync())?.UserMeasurementUnits?.ToList() ?? new List<UserMeasurementUnitResponse>();
        }

        /// <summary>
        /// The user's unit of the group, else its metric one; null for no or an unknown group.
        /// </summary>
        public string GetUnitSymbol(int? unitGroupId) => GetPreferredUnit(unitGroupId)?.MeasurementUnitSymbol;

        /// <summary>
        /// A number in the group's metric unit, in the user's unit; other text comes back unchanged.
        /// </summary>
        public string GetConvertedValue(string value, int? unitGroupId) =>
            Convert(value, GetUnit(unitGroupId, MeasurementUnitStandard.Metric), GetPreferredUnit(unitGroupId));

        public string GetConvertedValue(string value, int unitGroupId, MeasurementUnitStandard fromStandard, MeasurementUnitStandard toStandard) =>
            Convert(value, GetUnit(unitGroupId, fromStandard), GetUnit(unitGroupId, toStandard));

        /// <summary>
        /// The standard of the group's unit with that symbol; metric when none matches.
        /// </summary>
        public MeasurementUnitStandard GetUnitStandard(int unitGroupId, string unitSymbol) =>
            GetGroup(unitGroupId)?.MeasurementUnits?.FirstOrDefault(u => u.MeasurementUnitSymbol == unitSymbol)?.MeasurementUnitStandard
            ?? MeasurementUnitStandard.Metric;

        private MeasurementUnitGroupResponse GetGroup(int? unitGroupId) =>
            unitGroupId == null ? null : _groups.FirstOrDefault(g => g.MeasurementUnitGroupID == unitGroupId);

        private MeasurementUnitResponse GetUnit(int? unitGroupId, MeasurementUnitStandard standard) =>
            GetGroup(unitGroupId)?.MeasurementUnits?.OrderBy(u => u.MeasurementUnitConversionRate != 1).FirstOrDefault(u => u.MeasurementUnitStandard == standard);

        private MeasurementUnitResponse GetPreferredUnit(int? unitGroupId)
        {
            var preferred = _preferred.FirstOrDefault(p => p.MeasurementUnitGroupID == unitGroupId);
            return GetGroup(unitGroupId)?.MeasurementUnits?.FirstOrDefault(u => u.MeasurementUnitSymbol == preferred?.MeasurementUnitSymbol)
                ?? GetUnit(unitGroupId, MeasurementUnitStandard.Metric);
        }

        private static string Convert(string value, MeasurementUnitResponse from, MeasurementUnitResponse to)
        {
            if (from == null || to == null || from == to || from.MeasurementUnitConversionRate == 0 || !ParseUtils.TryParseDouble(value, out var number))
                return value;
            var converted = number / (double)from.MeasurementUnitConversionRate * (double)to.MeasurementUnitConversionRate;
            return converted.ToString(CultureInfo.InvariantCulture);
        }
    }
}
