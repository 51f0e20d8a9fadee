/*
 * Inputs for one sensor activation: the sensor's key and id, the activation method, and an action
 * to run at the end.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class ActivationParameters
    {
        public SensorTypeKey SensorTypeKey { get; set; }

        public string SensorId { get; set; }

        public ActivationMethod ActivationMethod { get; set; }

        public Action EndAction { get; set; }
    }
}
