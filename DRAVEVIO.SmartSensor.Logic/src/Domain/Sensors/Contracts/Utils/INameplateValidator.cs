/*
 * Declares nameplate validation, of all models for a firmware version or of one value, each giving
 * a verdict and a message, and a step that computes dependent values and hands each to the handler
 * as property type and value, optionally without remote data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public delegate void RelevantNameplateValueHandler(string propertyType, string propertyValue);

    public interface INameplateValidator
    {
        Task<(bool, string)> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string fwVersion);
        Task<(bool isValid, string message)> ValidateValueAsync(NameplateModel nameplateModel);
        Task CalculateRelevantValuesAsync(NameplateModel nameplateModel, IEnumerable<NameplateModel> nameplates, NameplateData nameplateData,
            string fwVersion, RelevantNameplateValueHandler valueHandler, bool isRemoteDataRequired = true);
    }
}
