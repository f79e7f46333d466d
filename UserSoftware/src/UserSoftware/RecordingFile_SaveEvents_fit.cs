/*
 * Writes a recording as a FIT activity file, one event at a time, through SaveMeasurements. The
 * constructor opens and truncates the file and attaches a Dynastream encoder to its stream. HEADER
 * writes the file id, creator and timer start, and stores the start time that every later
 * timestamp is computed from. RECORD writes record messages and tracks lap and total start
 * positions. LAP or FOOTER writes a lap and rolls the lap state forward, and FOOTER then adds stop
 * events, device info, session and activity. Callers must send HEADER first and call CloseFile
 * last. A small extension at the end maps recording modes to localized names.
 */
using System;
using System.Linq;
using Dynastream.Fit;
using DateTime = System.DateTime;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// Saves events on a file format .fit
    /// </summary>
    class RecordingFile_SaveEvents_fit : IRecordingFile_SaveEvents
    {
        /// <summary>
        /// Set once by the constructor and returned unchanged by FileName.
        /// </summary>
        private string m_file_name = "";
        /// <summary>
        /// Stays null until a FOOTER event has been fully written; it then holds that event's SI
        /// buffer for Footer_MeasBuffer_si.
        /// </summary>
        private Meas_Buffer m_footer_meas_buffer_si;

        /// <summary>
        /// Platform file stream created as a new instance per writer; set to null by CloseFile.
        /// </summary>
        private IFileStream m_fs = null;
        /// <summary>
        /// Encoder writing FIT messages into m_fs.Stream; null after CloseFile, so AddToFit must
        /// not run after that.
        /// </summary>
        private Dynastream.Fit.Encode m_fit_encode = null;
        /// <summary>
        /// UTC start time read at HEADER; RECORD and FOOTER add elapsed seconds to it for every
        /// timestamp, so both need HEADER to have run first.
        /// </summary>
        private DateTime? m_total_time_start = null;
        /// <summary>
        /// First non-null latitude of a written record since HEADER; used only as the session start
        /// position.
        /// </summary>
        private double? m_total_latitude_start = null;
        private double? m_total_longitude_start = null;
        /// <summary>
        /// The start is set by the first record after HEADER and afterwards carried over from the
        /// previous lap end. The end follows the latest record and is null right after a lap is
        /// written, which is what gates the next lap message.
        /// </summary>
        private DateTime? m_lap_time_start = null;
        private DateTime? m_lap_time_end = null;
        private DateTime? m_lap_time_end_elapsed = null;
        /// <summary>
        /// Each end holds the latest written record's value, which becomes null if that record had
        /// no GPS fix; each start keeps the first non-null value of the lap or the previous lap's
        /// end.
        /// </summary>
        private double? m_lap_latitude_start = null;
        private double? m_lap_latitude_end = null;
        private double? m_lap_longitude_start = null;
        private double? m_lap_longitude_end = null;
        /// <summary>
        /// Whole-second FIT timestamp of the last record written; HEADER does not reset it, so it
        /// lasts for the object's lifetime.
        /// </summary>
        private uint? m_timestamp_last_record_saved = null;

        /// <summary>
        /// Opens the file for read and write access, creating it if needed, and hands its stream to
        /// the encoder, which keeps writing into it until CloseFile.
        /// </summary>
        public RecordingFile_SaveEvents_fit(string file_name) 
        {
            m_file_name = file_name;

            m_fs = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
            m_fs.Initialize(m_file_name, global::Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode.OpenOrCreate, Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess.ReadWrite);
            // OpenOrCreate keeps existing bytes, so truncating prevents a longer earlier file from
            // leaving trailing data after the new content.
            m_fs.Stream.SetLength(0);
            m_fit_encode = new Dynastream.Fit.Encode();
            m_fit_encode.Open(m_fs.Stream);
        }
    
        /// <summary>
        /// The encoder is closed before the stream because its Close writes the final header size
        /// and CRC back into that stream. The null checks make a second call do nothing.
        /// </summary>
        void IRecordingFile_SaveEvents.CloseFile()
        {
            if (m_fit_encode!= null)
            {
                m_fit_encode.Close();
                m_fit_encode = null;
            }
            if (m_fs != null)
            {
                m_fs.Close();
                m_fs = null;
            }
        }

        /// <summary>
        /// The event blocks are independent ifs, not else-ifs, so a FOOTER event runs the lap block
        /// and then the footer block in that order, closing the last lap before the session.
        /// </summary>
        void IRecordingFile_SaveEvents.SaveMeasurements(RECORDING_FILE_EVENT file_event, Meas_Buffer meas_buffer_si, Meas_Buffer meas_buffer_user)
        {
            var user_param_list = meas_buffer_user.Items.ToList();

            //--------------------
            // HEADER
            if (file_event == RECORDING_FILE_EVENT.HEADER)
            {
                // The DateTime overload converts to UTC, so all FIT timestamps derive from a UTC
                // base.
                GetValue(meas_buffer_si, ID_PARAM_NAME.TIME_START, out m_total_time_start);
                // Thrown before any HEADER message is written, so a missing TIME_START leaves the
                // file without a file id.
                if (!m_total_time_start.HasValue)
                    throw new Exception(MsgLocale.error_unexpected + " m_time_start == null");

                FileIdMesg fileIdMesg = new FileIdMesg();
                fileIdMesg.SetType(Dynastream.Fit.File.Activity);
                fileIdMesg.SetManufacturer(Manufacturer.Rotor);
                if (m_total_time_start.HasValue)
                    fileIdMesg.SetTimeCreated(new Dynastream.Fit.DateTime(m_total_time_start.Value));

                AddToFit(fileIdMesg);

                FileCreatorMesg fileCreatorMesg = new FileCreatorMesg();
                fileCreatorMesg.SetSoftwareVersion((ushort)1);
                AddToFit(fileCreatorMesg);

                EventMesg eventMesg = new EventMesg();
                if (m_total_time_start.HasValue)
                    eventMesg.SetTimestamp(new Dynastream.Fit.DateTime(m_total_time_start.Value));
                // Data and group 0 mark a plain timer start; the matching StopAll event is written
                // at FOOTER.
                eventMesg.SetData(0);
                eventMesg.SetEvent(Event.Timer);
                eventMesg.SetEventType(EventType.Start);
                eventMesg.SetEventGroup(0);
                AddToFit(eventMesg);

                // A repeated HEADER starts fresh lap and position tracking, but the last saved
                // record second is not cleared.
                m_total_latitude_start = null;
                m_total_longitude_start = null;
                m_lap_time_start = null;
                m_lap_time_end = null;
                m_lap_time_end_elapsed = null;
                m_lap_latitude_start = null;
                m_lap_latitude_end = null;
                m_lap_longitude_start = null;
                m_lap_longitude_end = null;
            }

            //--------------------
            // RECORD
            if (file_event == RECORDING_FILE_EVENT.RECORD)
            {
                // Example: start 10:00:00 UTC and TIME_ELAPSED 125.4 give a record time of
                // 10:02:05.4.
                double? time = null;
                GetValue(meas_buffer_si, ID_PARAM_NAME.TIME_ELAPSED, out time);
                // TIME_ELAPSED is the offset in seconds from the start, pauses included. HEADER
                // must come before any RECORD, or m_total_time_start is null. TIME_ELAPSED must be
                // present, or .Value throws.
                DateTime time_stamp = m_total_time_start.Value.AddSeconds(time.Value);

                double? time_elapsed = null;
                GetValue(meas_buffer_si, ID_PARAM_NAME.TIME_ELAPSED, out time_elapsed);
                DateTime time_stamp_elapsed = m_total_time_start.Value.AddSeconds(time_elapsed.Value);

                // After a lap the start is carried over from the previous end, so this only fires
                // on the first record after HEADER.
                if (!m_lap_time_start.HasValue)
                    m_lap_time_start = time_stamp;
                // The lap end moves on every RECORD, including records skipped below as duplicate
                // seconds.
                m_lap_time_end = time_stamp;

                m_lap_time_end_elapsed = time_stamp_elapsed;

                // When the GPS is stopped, we get the same timestamp and then I get the error:
                // Fit.Encode Write: RecordMesgs must have increasing timestamps found Timestamp:  old='2019-12-10T07:25:57Z' new='2019-12-10T07:25:57Z'
                uint timestamp_record = new Dynastream.Fit.DateTime(time_stamp).GetTimeStamp();
                // Only the second of the last written record is compared, so just a record that
                // repeats it is dropped. Example: elapsed 125.4 and 125.9 fall in the same second,
                // so the second record is skipped.
                if (!m_timestamp_last_record_saved.HasValue ||
                    m_timestamp_last_record_saved.Value != timestamp_record)
                {
                    m_timestamp_last_record_saved = timestamp_record;

                    // Each field below is set only when its parameter is present; casts to integer
                    // types drop the fraction, so cadence 87.9 becomes 87.
                    RecordMesg recordMesg0 = new RecordMesg();
                    recordMesg0.SetTimestamp(new Dynastream.Fit.DateTime(time_stamp));

                    double? value = null;

                    GetValue(meas_buffer_si, ID_PARAM_NAME.ELEVATION, out value);
                    if (value.HasValue)
                        recordMesg0.SetAltitude((float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.CADENCE, out value);
                    if (value.HasValue)
                        recordMesg0.SetCadence((byte)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.CALORIES, out value);
                    if (value.HasValue)
                        recordMesg0.SetCalories((ushort)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.DISTANCE, out value);
                    if (value.HasValue)
                        recordMesg0.SetDistance((float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.GRADE, out value);
                    if (value.HasValue)
                        recordMesg0.SetGrade((float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.HEART_RATE, out value);
                    if (value.HasValue)
                        recordMesg0.SetHeartRate((byte)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.PEDAL_SMOOTHNESS, out value);
                    if (value.HasValue)
                        recordMesg0.SetLeftPedalSmoothness((float)value.Value);

                    // Balance comes from the second value slot. The byte keeps the percent in its
                    // low seven bits, so 52.6 becomes 52 and then 0x80 | 52 = 180.
                    GetValue(meas_buffer_si, ID_PARAM_NAME.BALANCE, out value, 2);
                    if (value.HasValue)
                    {
                        byte tmp1 = (byte)value.Value;

                        byte tmp;
                        tmp = (byte)(0x80 | tmp1);     // The fit already contains the balancing in right, so we have to change it
                        recordMesg0.SetLeftRightBalance((byte)tmp);
                    }

                    GetValue(meas_buffer_si, ID_PARAM_NAME.TORQUE_EFFECTIVENESS, out value);
                    if (value.HasValue)
                        recordMesg0.SetLeftTorqueEffectiveness((float)value.Value);

                    // When latitude is absent, the position field is left unset and the lap end
                    // becomes null, while the start values keep waiting for the first real fix.
                    GetValue(meas_buffer_si, ID_PARAM_NAME.LATITUDE, out value);
                    if (value.HasValue)
                        recordMesg0.SetPositionLat(DegreesToSemicircles(value.Value));
                    if (!m_total_latitude_start.HasValue)
                        m_total_latitude_start = value;
                    if (!m_lap_latitude_start.HasValue)
                        m_lap_latitude_start = value;
                    m_lap_latitude_end = value;

                    GetValue(meas_buffer_si, ID_PARAM_NAME.LONGITUDE, out value);
                    if (value.HasValue)
                        recordMesg0.SetPositionLong(DegreesToSemicircles(value.Value));
                    if (!m_total_longitude_start.HasValue)
                        m_total_longitude_start = value;
                    if (!m_lap_longitude_start.HasValue)
                        m_lap_longitude_start = value;
                    m_lap_longitude_end = value;

                    GetValue(meas_buffer_si, ID_PARAM_NAME.POWER, out value);
                    if (value.HasValue)
                        recordMesg0.SetPower((ushort)value.Value);

                    // Value1 of pedal smoothness and torque effectiveness feeds the left-side
                    // fields; Value2 feeds the right-side fields.
                    GetValue(meas_buffer_si, ID_PARAM_NAME.PEDAL_SMOOTHNESS, out value, 2);
                    if (value.HasValue)
                        recordMesg0.SetRightPedalSmoothness((float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.TORQUE_EFFECTIVENESS, out value, 2);
                    if (value.HasValue)
                        recordMesg0.SetRightTorqueEffectiveness((float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.SPEED, out value);
                    if (value.HasValue)
                        recordMesg0.SetSpeed((float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.TEMPERATURE, out value);
                    if (value.HasValue)
                        recordMesg0.SetTemperature((sbyte)value.Value);

                    // OCA and OCP fill only index 0 of the left power phase and phase peak arrays.
                    GetValue(meas_buffer_si, ID_PARAM_NAME.OCA, out value);
                    if (value.HasValue)
                        recordMesg0.SetLeftPowerPhase(0, (float)value.Value);

                    GetValue(meas_buffer_si, ID_PARAM_NAME.OCP, out value);
                    if (value.HasValue)
                        recordMesg0.SetLeftPowerPhasePeak(0, (float)value.Value);

                    // Lap positions are updated only for records that get written here, unlike the
                    // lap end time above.
                    AddToFit(recordMesg0);
                }

            }

            //--------------------
            // LAP or FOOTER
            if (((file_event == RECORDING_FILE_EVENT.LAP) ||
                (file_event == RECORDING_FILE_EVENT.FOOTER)) && m_lap_time_end.HasValue)
            {
                // LAP
                LapMesg tmp_LapMesg = new LapMesg();
                // A lap is written only when at least one RECORD came since the previous LAP, so
                // that it has an end time.
                tmp_LapMesg.SetTimestamp(new Dynastream.Fit.DateTime(m_lap_time_end.Value));
                // This has a value whenever m_lap_time_end does, because the first RECORD sets
                // both.
                tmp_LapMesg.SetStartTime(new Dynastream.Fit.DateTime(m_lap_time_start.Value));
                tmp_LapMesg.SetEvent(Event.Lap);
                tmp_LapMesg.SetEventType(EventType.Stop);
                tmp_LapMesg.SetEventGroup(1);   // The group identifier of an Event is usually 0 unless multiple instances of a particular event type exist at the same time.
                // Lap averages come from the *_LAP parameters of the buffer passed with this LAP
                // or FOOTER event, not from the stored records.
                tmp_LapMesg.SetSport(Sport.Cycling);

                double? value = null;

                GetValue(meas_buffer_si, ID_PARAM_NAME.CADENCE_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetAvgCadence((byte)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.HR_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetAvgHeartRate((byte)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.POWER_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetAvgPower((ushort)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.SPEED_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetAvgSpeed((float)value.Value);

                // End positions are those of the last written record, so a lap that ends without a
                // GPS fix gets no end position.
                if (m_lap_latitude_end.HasValue)
                    tmp_LapMesg.SetEndPositionLat(DegreesToSemicircles(m_lap_latitude_end.Value));

                if (m_lap_longitude_end.HasValue)
                    tmp_LapMesg.SetEndPositionLong(DegreesToSemicircles(m_lap_longitude_end.Value));

                GetValue(meas_buffer_si, ID_PARAM_NAME.BALANCE_LAP, out value, 2);
                if (value.HasValue)
                {
                    // Example: 48.37 gives 4837, and 0x8000 | 4837 = 37605.
                    ushort tmp1 = (ushort)(value.Value * 100);
                    ushort tmp2;
                    // The lap field is left_right_balance_100: the right-side share in hundredths
                    // of a percent, flagged by bit 0x8000.
                    tmp2 = (ushort)(0x8000 | tmp1);
                    tmp_LapMesg.SetLeftRightBalance((ushort)tmp2);
                }

                if (m_lap_latitude_start.HasValue)
                    tmp_LapMesg.SetStartPositionLat(DegreesToSemicircles(m_lap_latitude_start.Value));

                if (m_lap_longitude_start.HasValue)
                    tmp_LapMesg.SetStartPositionLong(DegreesToSemicircles(m_lap_longitude_start.Value));

                GetValue(meas_buffer_si, ID_PARAM_NAME.DISTANCE_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetTotalDistance((float)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.OCA_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetAvgLeftPowerPhase(0, (float)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.OCP_LAP, out value);
                if (value.HasValue)
                    tmp_LapMesg.SetAvgLeftPowerPhasePeak(0, (float)value.Value);

                // After this write, the lap state is rolled so that a LAP event with no RECORD in
                // between writes nothing.
                AddToFit(tmp_LapMesg);

                // Reset lap vars for the next lap
                m_lap_time_start = m_lap_time_end;
                m_lap_time_end = null;
                m_lap_time_end_elapsed = null;

                m_lap_latitude_start = m_lap_latitude_end;
                m_lap_latitude_end = null;

                m_lap_longitude_start = m_lap_longitude_end;
                m_lap_longitude_end = null;
            }

            //--------------------
            // FOOTER
            if (file_event == RECORDING_FILE_EVENT.FOOTER)
            {
                // TIME is the timer time and TIME_ELAPSED the elapsed time, both in seconds; each
                // must be present, or .Value throws. Example: start 10:00, TIME 3400 and
                // TIME_ELAPSED 3600 give a stamp of 11:00:00, a timer time of 3400 and an elapsed
                // time of 3600.
                double? dtime = null;
                GetValue(meas_buffer_si, ID_PARAM_NAME.TIME, out dtime);
                
                double? dtime_elapsed = null;
                GetValue(meas_buffer_si, ID_PARAM_NAME.TIME_ELAPSED, out dtime_elapsed);

                DateTime dtime_stamp = m_total_time_start.Value.AddSeconds(dtime_elapsed.Value);
                double total_timer_time = dtime.Value;
                double total_timer_time_elapsed = dtime_elapsed.Value;

                // Footer messages are written in this order: timer stop-all, device info, session
                // stop event, session and activity, all with the same timestamp.
                EventMesg event0 = new EventMesg();
                event0.SetTimestamp(new Dynastream.Fit.DateTime(dtime_stamp));
                event0.SetData(0);
                event0.SetEvent(Event.Timer);
                event0.SetEventType(EventType.StopAll);
                event0.SetEventGroup(0);
                AddToFit(event0);

                DeviceInfoMesg deviceInfoMesg = new DeviceInfoMesg();
                deviceInfoMesg.SetTimestamp(new Dynastream.Fit.DateTime(dtime_stamp));
                deviceInfoMesg.SetManufacturer(Manufacturer.Rotor);
                AddToFit(deviceInfoMesg);

                EventMesg event1 = new EventMesg();
                event1.SetTimestamp(new Dynastream.Fit.DateTime(dtime_stamp));
                event1.SetData(0);
                event1.SetEvent(Event.Session);
                event1.SetEventType(EventType.StopDisableAll);
                event1.SetEventGroup(1);
                AddToFit(event1);

                SessionMesg sessionMesg = new SessionMesg();
                sessionMesg.SetTimestamp(new Dynastream.Fit.DateTime(dtime_stamp));
                sessionMesg.SetEvent(Event.Session);
                sessionMesg.SetEventType(EventType.Stop);
                sessionMesg.SetStartTime(new Dynastream.Fit.DateTime(m_total_time_start.Value));
                sessionMesg.SetTotalElapsedTime((float)total_timer_time_elapsed);
                sessionMesg.SetTotalTimerTime((float)total_timer_time);
                // Moving time is filled with the timer time rather than a separate parameter.
                sessionMesg.SetTotalMovingTime((float)total_timer_time);
                sessionMesg.SetSport(Sport.Cycling);

                double? value = null;

                // Session figures come from the *_AVG and *_MAX parameters of the footer buffer.
                GetValue(meas_buffer_si, ID_PARAM_NAME.CADENCE_AVG, out value);
                if (value.HasValue)
                    sessionMesg.SetAvgCadence((byte)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.HR_AVG, out value);
                if (value.HasValue)
                    sessionMesg.SetAvgHeartRate((byte)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.POWER_AVG, out value);
                if (value.HasValue)
                    sessionMesg.SetAvgPower((ushort)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.SPEED_AVG, out value);
                if (value.HasValue)
                    sessionMesg.SetAvgSpeed((float)value.Value);

                // The same 0x8000 encoding as for the lap balance, read from slot 2 of
                // BALANCE_AVG.
                GetValue(meas_buffer_si, ID_PARAM_NAME.BALANCE_AVG, out value, 2);
                if (value.HasValue)
                {
                    ushort tmp1 = (ushort)(value.Value * 100);
                    ushort tmp2;
                    // Same right-side flag and scale as on the lap balance.
                    tmp2 = (ushort)(0x8000 | tmp1);
                    sessionMesg.SetLeftRightBalance((ushort)tmp2);
                }

                GetValue(meas_buffer_si, ID_PARAM_NAME.CADENCE_MAX, out value);
                if (value.HasValue)
                    sessionMesg.SetMaxCadence((byte)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.POWER_MAX, out value);
                if (value.HasValue)
                    sessionMesg.SetMaxPower((ushort)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.SPEED_MAX, out value);
                if (value.HasValue)
                    sessionMesg.SetMaxSpeed((float)value.Value);

                // The lap count comes from the buffer, not from how many lap messages were
                // written.
                GetValue(meas_buffer_si, ID_PARAM_NAME.LAPS, out value);
                if (value.HasValue)
                    sessionMesg.SetNumLaps((ushort)value.Value);

                // The session start position is the first GPS fix written since HEADER, even if it
                // came after the first record.
                if (m_total_latitude_start.HasValue)
                    sessionMesg.SetStartPositionLat(DegreesToSemicircles(m_total_latitude_start.Value));

                if (m_total_longitude_start.HasValue)
                    sessionMesg.SetStartPositionLong(DegreesToSemicircles(m_total_longitude_start.Value));

                GetValue(meas_buffer_si, ID_PARAM_NAME.ASCENT, out value);
                if (value.HasValue)
                    sessionMesg.SetTotalAscent((ushort)value.Value);

                // Calories and distance reuse the running parameters also read per record; their
                // footer values serve as session totals.
                GetValue(meas_buffer_si, ID_PARAM_NAME.CALORIES, out value);
                if (value.HasValue)
                    sessionMesg.SetTotalCalories((ushort)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.DESCENT, out value);
                if (value.HasValue)
                    sessionMesg.SetTotalDescent((ushort)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.DISTANCE, out value);
                if (value.HasValue)
                    sessionMesg.SetTotalDistance((float)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.OCA_AVG, out value);
                if (value.HasValue)
                    sessionMesg.SetAvgLeftPowerPhase(0, (float)value.Value);

                GetValue(meas_buffer_si, ID_PARAM_NAME.OCP_AVG, out value);
                if (value.HasValue)
                    sessionMesg.SetAvgLeftPowerPhasePeak(0, (float)value.Value);

                AddToFit(sessionMesg);

                // The activity always declares one session, matching the single session message
                // above.
                ActivityMesg activityMesg = new ActivityMesg();
                activityMesg.SetTimestamp(new Dynastream.Fit.DateTime(dtime_stamp));
                activityMesg.SetNumSessions((ushort)1);
                activityMesg.SetType(Activity.Manual);
                activityMesg.SetEvent(Event.Activity);
                activityMesg.SetEventType(EventType.Stop);
                activityMesg.SetTotalTimerTime((float)total_timer_time);
                AddToFit(activityMesg);
            }

            // The buffer is stored only after every footer message was written, so an exception
            // earlier leaves Footer_MeasBuffer_si null.
            if (file_event == RECORDING_FILE_EVENT.FOOTER)
                m_footer_meas_buffer_si = meas_buffer_si;
        }

        string IRecordingFile_SaveEvents.FileName => m_file_name;

        RECORDING_FILE_TYPE IRecordingFile_SaveEvents.FileType => RECORDING_FILE_TYPE.FIT;

        /// <summary>
        /// Null until a FOOTER event has been processed.
        /// </summary>
        Meas_Buffer IRecordingFile_SaveEvents.Footer_MeasBuffer_si => m_footer_meas_buffer_si;

        /// <summary>
        /// Every message goes through here, so calling it after CloseFile throws on the null
        /// encoder.
        /// </summary>
        private void AddToFit(Mesg msg)
        {
            m_fit_encode.Write(msg);
        }

        /// <summary>
        /// Returns null when the parameter is absent or the chosen slot is empty; value_inx 1 or 2
        /// selects Value1 or Value2, and any other index yields null. The parameter must be stored
        /// as CParamValueDateTime, because a failed cast leaves a null that is then dereferenced.
        /// ToUniversalTime treats local or unspecified times as local.
        /// </summary>
        private void GetValue(Meas_Buffer meas_buffer, ID_PARAM_NAME param_name, out DateTime? value, int value_inx = 1)
        {
            value = null;
            CParamValue param_value = meas_buffer.Get(param_name, false);
            if (param_value != null)
            {
                var param_value_double = param_value as CParamValueDateTime;
                if (value_inx == 1)
                {
                    if (param_value_double.Value1.HasValue)
                    {
                        value = param_value_double.Value1.Value.ToUniversalTime();
                    }
                }
                else if (value_inx == 2)
                {
                    if (param_value_double.Value2.HasValue)
                    {
                        value = param_value_double.Value2.Value.ToUniversalTime();
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as the DateTime overload, without conversion; the parameter must be a
        /// CParamValueDouble.
        /// </summary>
        private void GetValue(Meas_Buffer meas_buffer, ID_PARAM_NAME param_name, out double? value, int value_inx = 1)
        {
            value = null;
            CParamValue param_value = meas_buffer.Get(param_name, false);
            if (param_value != null)
            {
                var param_value_double = param_value as CParamValueDouble;
                if (value_inx == 1)
                {
                    if (param_value_double.Value1.HasValue)
                    {
                        value = param_value_double.Value1.Value;
                    }
                }
                else if (value_inx == 2)
                {
                    if (param_value_double.Value2.HasValue)
                    {
                        value = param_value_double.Value2.Value;
                    }
                }
            }
        }

        /// <summary>
        /// One degree is 2^31 / 180 semicircles, truncated toward zero; for example 45 degrees
        /// gives 2^29 = 536870912 and -90 gives -1073741824.
        /// </summary>
        private int DegreesToSemicircles(double value)
        {
            return ((int)(value * (Math.Pow(2, 31) / 180)));
        }
    }

    public static class RecordingModeExtensions
    {
        /// <summary>
        /// Maps each known recording mode to its localized text; any other value returns the
        /// untranslated literal "Unknown".
        /// </summary>
        public static string ToString_translated(this RECORDING_MODE value)
        {
            switch (value)
            {
                case RECORDING_MODE.BASIC_TRAINING:
                    return MsgLocale.recording_mode_basic_training;

                case RECORDING_MODE.TORQUE_360:
                    return MsgLocale.recording_mode_torque_360;

                case RECORDING_MODE.RIDE:
                    return MsgLocale.recording_mode_ride;

                default:
                    return "Unknown";
            }
        }
    }
}
