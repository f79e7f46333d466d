// Stand-in for the FIT SDK's message classes: the FIT profile's global message and field numbers, base types and scales for the fields the code sets.
namespace Dynastream.Fit
{
    /// <summary>FIT message file_id (0).</summary>
    public class FileIdMesg : Mesg
    {
        /// <summary>
        /// In the SDK a message class has setters for every field of its profile message; each
        /// class here has only the setters listed.
        /// </summary>
        public FileIdMesg() : base(0) { }

        public void SetType(File? type) { SetField(0, ENUM, (byte?)type); }
        public void SetManufacturer(ushort? manufacturer) { SetField(1, UINT16, manufacturer); }
        public void SetProduct(ushort? product) { SetField(2, UINT16, product); }
        public void SetSerialNumber(uint? serialNumber) { SetField(3, UINT32Z, serialNumber); }
        public void SetTimeCreated(DateTime timeCreated) { SetTime(4, timeCreated); }
    }

    /// <summary>FIT message file_creator (49).</summary>
    public class FileCreatorMesg : Mesg
    {
        public FileCreatorMesg() : base(49) { }

        public void SetSoftwareVersion(ushort? softwareVersion) { SetField(0, UINT16, softwareVersion); }
    }

    /// <summary>FIT message event (21).</summary>
    public class EventMesg : Mesg
    {
        public EventMesg() : base(21) { }

        public void SetTimestamp(DateTime timestamp) { SetTime(TIMESTAMP, timestamp); }
        public void SetEvent(Event? @event) { SetField(0, ENUM, (byte?)@event); }
        public void SetEventType(EventType? eventType) { SetField(1, ENUM, (byte?)eventType); }
        public void SetData(uint? data) { SetField(3, UINT32, data); }
        public void SetEventGroup(byte? eventGroup) { SetField(4, UINT8, eventGroup); }
    }

    /// <summary>FIT message device_info (23).</summary>
    public class DeviceInfoMesg : Mesg
    {
        public DeviceInfoMesg() : base(23) { }

        public void SetTimestamp(DateTime timestamp) { SetTime(TIMESTAMP, timestamp); }
        public void SetManufacturer(ushort? manufacturer) { SetField(2, UINT16, manufacturer); }
        public void SetSerialNumber(uint? serialNumber) { SetField(3, UINT32Z, serialNumber); }
        public void SetProduct(ushort? product) { SetField(4, UINT16, product); }
        public void SetSoftwareVersion(float? softwareVersion) { SetField(5, UINT16, softwareVersion, 100); }
        public void SetHardwareVersion(byte? hardwareVersion) { SetField(6, UINT8, hardwareVersion); }
        public void SetBatteryVoltage(float? batteryVoltage) { SetField(10, UINT16, batteryVoltage, 256); }
    }

    /// <summary>FIT message record (20).</summary>
    public class RecordMesg : Mesg
    {
        public RecordMesg() : base(20) { }

        public void SetTimestamp(DateTime timestamp) { SetTime(TIMESTAMP, timestamp); }
        public void SetPositionLat(int? positionLat) { SetField(0, SINT32, positionLat); }
        public void SetPositionLong(int? positionLong) { SetField(1, SINT32, positionLong); }
        public void SetAltitude(float? altitude) { SetField(2, UINT16, altitude, 5, 500); }
        public void SetHeartRate(byte? heartRate) { SetField(3, UINT8, heartRate); }
        public void SetCadence(byte? cadence) { SetField(4, UINT8, cadence); }
        public void SetDistance(float? distance) { SetField(5, UINT32, distance, 100); }
        public void SetSpeed(float? speed) { SetField(6, UINT16, speed, 1000); }
        public void SetPower(ushort? power) { SetField(7, UINT16, power); }
        public void SetGrade(float? grade) { SetField(9, SINT16, grade, 100); }
        public void SetTemperature(sbyte? temperature) { SetField(13, SINT8, temperature); }
        public void SetLeftRightBalance(byte? leftRightBalance) { SetField(30, UINT8, leftRightBalance); }
        public void SetCalories(ushort? calories) { SetField(33, UINT16, calories); }
        public void SetLeftTorqueEffectiveness(float? leftTorqueEffectiveness) { SetField(43, UINT8, leftTorqueEffectiveness, 2); }
        public void SetRightTorqueEffectiveness(float? rightTorqueEffectiveness) { SetField(44, UINT8, rightTorqueEffectiveness, 2); }
        public void SetLeftPedalSmoothness(float? leftPedalSmoothness) { SetField(45, UINT8, leftPedalSmoothness, 2); }
        public void SetRightPedalSmoothness(float? rightPedalSmoothness) { SetField(46, UINT8, rightPedalSmoothness, 2); }
        public void SetLeftPowerPhase(int index, float? leftPowerPhase) { SetArrayElement(69, index, leftPowerPhase, 0.7111111); }
        public void SetLeftPowerPhasePeak(int index, float? leftPowerPhasePeak) { SetArrayElement(70, index, leftPowerPhasePeak, 0.7111111); }
    }

    /// <summary>FIT message lap (19).</summary>
    public class LapMesg : Mesg
    {
        public LapMesg() : base(19) { }

        public void SetTimestamp(DateTime timestamp) { SetTime(TIMESTAMP, timestamp); }
        public void SetEvent(Event? @event) { SetField(0, ENUM, (byte?)@event); }
        public void SetEventType(EventType? eventType) { SetField(1, ENUM, (byte?)eventType); }
        public void SetStartTime(DateTime startTime) { SetTime(2, startTime); }
        public void SetStartPositionLat(int? startPositionLat) { SetField(3, SINT32, startPositionLat); }
        public void SetStartPositionLong(int? startPositionLong) { SetField(4, SINT32, startPositionLong); }
        public void SetEndPositionLat(int? endPositionLat) { SetField(5, SINT32, endPositionLat); }
        public void SetEndPositionLong(int? endPositionLong) { SetField(6, SINT32, endPositionLong); }
        public void SetTotalElapsedTime(float? totalElapsedTime) { SetField(7, UINT32, totalElapsedTime, 1000); }
        public void SetTotalTimerTime(float? totalTimerTime) { SetField(8, UINT32, totalTimerTime, 1000); }
        public void SetTotalDistance(float? totalDistance) { SetField(9, UINT32, totalDistance, 100); }
        public void SetAvgSpeed(float? avgSpeed) { SetField(13, UINT16, avgSpeed, 1000); }
        public void SetAvgHeartRate(byte? avgHeartRate) { SetField(15, UINT8, avgHeartRate); }
        public void SetAvgCadence(byte? avgCadence) { SetField(17, UINT8, avgCadence); }
        public void SetAvgPower(ushort? avgPower) { SetField(19, UINT16, avgPower); }
        public void SetSport(Sport? sport) { SetField(25, ENUM, (byte?)sport); }
        public void SetEventGroup(byte? eventGroup) { SetField(26, UINT8, eventGroup); }
        public void SetLeftRightBalance(ushort? leftRightBalance) { SetField(34, UINT16, leftRightBalance); }
        public void SetAvgLeftPowerPhase(int index, float? avgLeftPowerPhase) { SetArrayElement(102, index, avgLeftPowerPhase, 0.7111111); }
        public void SetAvgLeftPowerPhasePeak(int index, float? avgLeftPowerPhasePeak) { SetArrayElement(103, index, avgLeftPowerPhasePeak, 0.7111111); }
    }

    /// <summary>FIT message session (18).</summary>
    public class SessionMesg : Mesg
    {
        public SessionMesg() : base(18) { }

        public void SetTimestamp(DateTime timestamp) { SetTime(TIMESTAMP, timestamp); }
        public void SetEvent(Event? @event) { SetField(0, ENUM, (byte?)@event); }
        public void SetEventType(EventType? eventType) { SetField(1, ENUM, (byte?)eventType); }
        public void SetStartTime(DateTime startTime) { SetTime(2, startTime); }
        public void SetStartPositionLat(int? startPositionLat) { SetField(3, SINT32, startPositionLat); }
        public void SetStartPositionLong(int? startPositionLong) { SetField(4, SINT32, startPositionLong); }
        public void SetSport(Sport? sport) { SetField(5, ENUM, (byte?)sport); }
        public void SetTotalElapsedTime(float? totalElapsedTime) { SetField(7, UINT32, totalElapsedTime, 1000); }
        public void SetTotalTimerTime(float? totalTimerTime) { SetField(8, UINT32, totalTimerTime, 1000); }
        public void SetTotalDistance(float? totalDistance) { SetField(9, UINT32, totalDistance, 100); }
        public void SetTotalCalories(ushort? totalCalories) { SetField(11, UINT16, totalCalories); }
        public void SetAvgSpeed(float? avgSpeed) { SetField(14, UINT16, avgSpeed, 1000); }
        public void SetMaxSpeed(float? maxSpeed) { SetField(15, UINT16, maxSpeed, 1000); }
        public void SetAvgHeartRate(byte? avgHeartRate) { SetField(16, UINT8, avgHeartRate); }
        public void SetAvgCadence(byte? avgCadence) { SetField(18, UINT8, avgCadence); }
        public void SetMaxCadence(byte? maxCadence) { SetField(19, UINT8, maxCadence); }
        public void SetAvgPower(ushort? avgPower) { SetField(20, UINT16, avgPower); }
        public void SetMaxPower(ushort? maxPower) { SetField(21, UINT16, maxPower); }
        public void SetTotalAscent(ushort? totalAscent) { SetField(22, UINT16, totalAscent); }
        public void SetTotalDescent(ushort? totalDescent) { SetField(23, UINT16, totalDescent); }
        public void SetNumLaps(ushort? numLaps) { SetField(26, UINT16, numLaps); }
        public void SetLeftRightBalance(ushort? leftRightBalance) { SetField(37, UINT16, leftRightBalance); }
        public void SetTotalMovingTime(float? totalMovingTime) { SetField(59, UINT32, totalMovingTime, 1000); }
        public void SetAvgLeftPowerPhase(int index, float? avgLeftPowerPhase) { SetArrayElement(116, index, avgLeftPowerPhase, 0.7111111); }
        public void SetAvgLeftPowerPhasePeak(int index, float? avgLeftPowerPhasePeak) { SetArrayElement(117, index, avgLeftPowerPhasePeak, 0.7111111); }
    }

    /// <summary>FIT message activity (34).</summary>
    public class ActivityMesg : Mesg
    {
        public ActivityMesg() : base(34) { }

        public void SetTimestamp(DateTime timestamp) { SetTime(TIMESTAMP, timestamp); }
        public void SetTotalTimerTime(float? totalTimerTime) { SetField(0, UINT32, totalTimerTime, 1000); }
        public void SetNumSessions(ushort? numSessions) { SetField(1, UINT16, numSessions); }
        public void SetType(Activity? type) { SetField(2, ENUM, (byte?)type); }
        public void SetEvent(Event? @event) { SetField(3, ENUM, (byte?)@event); }
        public void SetEventType(EventType? eventType) { SetField(4, ENUM, (byte?)eventType); }
    }
}
