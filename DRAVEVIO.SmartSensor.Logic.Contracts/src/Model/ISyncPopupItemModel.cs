/*
 * Pairs a ChangeLog with a description and a JobStatus state for one entry of a sync popup.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface ISyncPopupItemModel
    {
        ChangeLog ChangeLog { get; set; }

        string Description { get; set; }

        JobStatus State { get; set; }
    }
}
