/*
 * Tutorial steps in declared order, implicitly numbered from 0 (DetectSelectSensor) to 4
 * (Measure).
 */
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum TutorialStep
    {
        DetectSelectSensor,
        ActivateSensor,
        TakeAPhoto,
        AddEditNameplate,
        Measure
    }
}
