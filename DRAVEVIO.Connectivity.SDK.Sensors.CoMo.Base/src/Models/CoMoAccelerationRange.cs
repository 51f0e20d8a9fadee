/*
 * Holds two int enums with implicit values starting at 0: CoMoBatteryMatrixOperation with 13
 * operations and CoMoBatteryMode with four levels. Inserting a member shifts the value of every
 * member after it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoBatteryMatrixOperation : int
    {
        SystemOn,
        SelfTestTask,
        Measurements,
        BleConn,
        Idle,
        Analyzes,
        DeepSleep,
        FlightMode,
        ArmedMode,
        WirelessHartCommunication,
        BatteryLeakage,
        SuperCapLeakage,
        FlashWrite
    }

    public enum CoMoBatteryMode : int
    {
        Normal,
        Degraded1,
        Degraded2,
        BatteryDrained
    }    
}
