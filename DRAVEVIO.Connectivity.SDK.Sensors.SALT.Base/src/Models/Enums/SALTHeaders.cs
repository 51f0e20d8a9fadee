/*
 * Byte-valued codes for the SALT protocol: header commands, config header commands, variable types
 * and the values that several variables carry.
 */
using DRAVEVIO.Connectivity.SDK.Core;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
	/// <summary>
	/// Command byte of a standard header; the values 6 and 7 are not defined, and Ack uses 0xFF.
	/// </summary>
	internal enum SALTHeaderCommand : byte
	{
		GetData = 1,
		SendData = 2,
		SetData = 3,
		Identify = 4,
		PIN = 5,
		UpdateStart = 8,
		UpdateReady = 9,
		UpdateTransmit = 10,
		UpdateEnd = 11,
		On = 12,
		Off = 13,
		Purge = 14,
		ClearError = 15,
		PurgeCancel = 16,
		Ack = 0xFF,
	}

	/// <summary>
	/// Command byte of a config header; EventLog 13 and DispenseLog 14 reuse the numbers of Off and
	/// Purge above, so a byte must be read against the matching enum.
	/// </summary>
	internal enum SALTConfigHeaderCommand : byte
	{
		EventLog = 13,
		DispenseLog = 14,
		Ack = 0xFF,
	}

	/// <summary>
	/// Names the variable that a payload holds; 6 is not defined, so casting a 6 yields an unnamed
	/// value.
	/// </summary>
	public enum SALTVariableType : byte
	{
		DeviceType = 1,
		LCSize = 2,
		TimeSetting = 3,
		MAC = 4,
		DeviceState = 5,
		ActualTemperature = 7,
		MinimumTemperature = 8,
		MaximumTemperature = 9,
		SoftwareVersion = 10,
		BatteryLevel = 11,
		FillLevel = 12,
		Area = 13,
		Plant = 14,
		Point = 15,
		Lubricant = 16,
		LastExchange = 17,
		NextExchange = 18,
		TxPower = 19,
		Rssi = 20,
		OverallDispenseValue = 21,
		DispenseValue = 22,
		PurgeCount = 23,
		PurgeStatus = 24,
		PINTimeout = 25,
        TimeValueUtc = 26,
	}

    /// <summary>
    /// Cartridge size codes do not follow volume order (LC60 is 6, after LC2000 at 5), and None is
    /// an alias of NoLC at 0.
    /// </summary>
    public enum SALTCartridgeSize : byte
    {
        NoLC = 0x00,
        LC500 = 0x01,
        LC750 = 0x02,
        LC1000 = 0x03,
        LC1500 = 0x04,
        LC2000 = 0x05,
        LC60 = 0x06,
        LC120 = 0x07,
        LC250 = 0x08,
        None = NoLC,
    }

    public enum SALTDeviceTypeValue : byte
    {
        Undefined = 0x00,
        Star = 0x01,
        StarControl = 0x02,
        Ultra = 0x03,
        Unconfigured = 0x0F,
    }

    public enum SALTLubricationRecurrence : byte
    {
        NoRuntime = 0x00,
        Days = 0x01,
        Weeks = 0x02,
        Months = 0x03,
    }

    public enum SALTPinStatus : byte
    {
        Unused       = 0x00,
        SendPin      = 0x01,
        RequestPin   = 0x02,
        SetPin       = 0x03,
        PinOk        = 0x04,
        PinInvalid   = 0x05,
        MaxTryError  = 0x06,
        Blocked      = 0x07,
    }

    /// <summary>
    /// Started equals WaitingDispense (6), not Idle (0), and Stopped equals Cancelled (5).
    /// </summary>
    public enum SALTPurgeStatus : byte
    {
        Idle      = 0x00,
        Purge1    = 0x01,
        Purge2    = 0x02,
        Purge3    = 0x03,
        Finished  = 0x04,
        Cancelled = 0x05,
        WaitingDispense = 0x06,

        // The names the app reads some statuses under.
        Started = WaitingDispense,
        Part_1 = Purge1,
        Part_2 = Purge2,
        Part_3 = Purge3,
        Stopped = Cancelled,
    }

    /// <summary>
    /// Logged event kinds with contiguous codes from 0x00 to 0x1C, which gives 29 values.
    /// </summary>
    public enum SALTLoggedDataType : byte
    {
        PowerUp = 0x00,
        BatteryCheck = 0x01,
        TurnOn = 0x02,
        ChangeSettings = 0x03,
        Dispense = 0x04,
        Purge = 0x05,
        PutOnLC = 0x06,
        Overcurrent = 0x07,
        Undercurrent = 0x08,
        HighTemperature = 0x09,
        LowTemperature = 0x0A,
        UndefinedError = 0x0B,
        LowBattery = 0x0C,
        Overload = 0x0D,
        LCMissing = 0x0E,
        L2CError = 0x0F,
        CoverUp = 0x10,
        LCMismatch = 0x11,
        LCEmpty = 0x12,
        Timeout = 0x13,
        DeltaU = 0x14,
        StartLongPauseTime = 0x15,
        FullLift = 0x16,
        ChangeMotorRuntime = 0x17,
        BleError = 0x18,
        StartCurrent = 0x19,
        CommunicationError = 0x1A,
        SetTimestamp = 0x1B,
        OTAUpdate = 0x1C,
    }
}
