/*
 * Carries one advanced analytics calculation request: the function to run and a list of
 * timestamped parameter sets.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AdvancedAnalytics
{
    public class AdvancedAnalyticsCalculationRequestDTO : BaseDTO
    {
        public AdvancedAnalyticsFunction function { get; set; }
        public IList<AdvancedAnalyticsParametersDTO> parameterList { get; set; }
    }
}
