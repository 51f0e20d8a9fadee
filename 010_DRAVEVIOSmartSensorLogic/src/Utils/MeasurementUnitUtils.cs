namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public class MeasurementUnitUtils
    {
    }
}
