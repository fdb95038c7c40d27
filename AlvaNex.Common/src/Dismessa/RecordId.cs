/*
 * Lists the record identifiers as explicit uint hex values, grouped in the blocks 0x3E9 to 0x410,
 * 0x7D1 to 0x805, 0xBB8 to 0xBDA and 0xFA0 to 0xFA2.
 */
namespace AlvaNex.Common.Enum.Dismessa
{
    public enum RecordId : uint
    {
        ProtocolVersion = 0x3E9,
        ProductName = 0x3f2,
        ProductNumber = 0x3f3,
        FirmwareVersionHmi = 0x3fc,
        FirmwareVersionIo = 0x3fd,
        SerialNumber = 0x406,
        ProductionDate = 0x407,
        PumpSupport = 0x410,
        Pump1AutoMode = 0x7d1,
        Pump2AutoMode = 0x7d2,
        Pump1DelayTime = 0x7d3,
        Pump2DelayTime = 0x7d4,
        ButtonLock = 0x7da,
        UtcTime = 0x7e4,
        SensorType = 0x7ee,
        PressureSensorResolution = 0x7ef,
        SystemStatus = 0xBB8,
        Pump1Status = 0xBB9,
        Pump2Status = 0xBBA,
        SystemPendingError = 0xBC2,
        Pump1PendingError = 0xBC3,
        Pump2PendingError = 0xBC4,
        /// <summary>
        /// 0xBcD is the same number as 0xBCD, because C# hex digits ignore case.
        /// </summary>
        WaterLevelRange = 0xBcD,
        WaterLevelPosition = 0xBCE,
        SwitchSensorOffStatus = 0xBD7,
        SwitchSensorLevel1Status = 0xBD8,
        SwitchSensorLevel2Status = 0xBD9,
        SwitchSensorHighStatus = 0xBDA,
        OperationTime = 0xFA0,
        Pump1RunCount = 0xFA1,
        Pump2RunCount = 0xFA2,
        /// <summary>
        /// These ids and the relay ids are listed after the counters but fall numerically in the
        /// 0x7D1 to 0x805 block; the order here does not matter because every value is explicit.
        /// </summary>
        SensorThresholdPositionLow = 0x802,
        SensorThresholdPosition1 = 0x803,
        SensorThresholdPosition2 = 0x804,
        SensorThresholdPositionHigh = 0x805,
        Relay1Config = 0x7f8,
        Relay2Config = 0x7f9,
        Relay3Config = 0x7fa,
        Relay4Config = 0x7fb
    }
}
