/*
 * Turns position fixes, plus an optional barometer altitude, into a running set of ride figures:
 * position, speed, distance, altitude, climb, descent and grade. OnAltitudeMsgReceived only stores
 * the latest barometer altitude, and OnMsgReceived uses it on the next accepted fix, so barometer
 * data affects results only at the GPS rate. Each fix is checked for accuracy, corrected to
 * sea-level altitude, smoothed over time and fitted against cumulative distance, then folded into
 * m_gps_meas. Totals grow only while DeviceStatus is SAVING, whereas instantaneous values update
 * in any status. Every member takes lock(this), and readers get a snapshot through
 * GPS_Meas_GetCopy.
 */
using System;

using Plugin.Geolocator.Abstractions;

using Ixrora.BarometerDrv_Interfaces;

namespace UserSoftware
{
    class DeviceMeas_GPS : IDeviceMeas
    {
        DEVICE_NAME m_device_name;
        RECORDING_TASK_STATUS m_device_status;
        /// <summary>
        /// Shared measurement record; its fields are written under lock(this) and handed out only
        /// as copies.
        /// </summary>
        protected DeviceMeas_GPS_Meas m_gps_meas = new DeviceMeas_GPS_Meas();
        bool m_is_device_on_fail;


        /// <summary>
        /// m_first_msg is the time origin for the moving averages, and m_last_msg is the previous
        /// fix used for distance and for LastMsgReceived. Neither is set by a fix rejected on
        /// accuracy, and m_first_msg is never reset once set.
        /// </summary>
        GPS_MSG m_first_msg = null;
        GPS_MSG m_last_msg = null;

        /// <summary>
        /// Fixed at construction; when true, altitude, ascent/descent and grade come from the
        /// barometer path instead of GPS altitude.
        /// </summary>
        bool m_is_barometer = false;

        AltitudeEventArgs m_first_barometer_msg = null;
        /// <summary>
        /// Latest barometer altitude, written by OnAltitudeMsgReceived and read once per accepted
        /// fix; it stays null until the first barometer message.
        /// </summary>
        double? m_altitude_barometer = null;

        /// <summary>
        /// Cumulative distance since the first fix, in any status; it is the x-axis of both line
        /// fits, unlike m_gps_meas.total_distance_m, which grows only while saving.
        /// </summary>
        double m_total_distance_m = 0;

        double? m_first_altitude = null;
        double? m_first_altitude_barometer = null;
        double? m_last_altitude = null;
        double? m_last_altitude_barometer = null;
        /// <summary>
        /// Reference for the ascent/descent hysteresis; set from the first usable altitude seen
        /// while SAVING and moved only when a change reaches the threshold.
        /// </summary>
        double? m_altitude_ref = null;

        /// <summary>
        /// Geoid correction computed from the first accepted fix and then reused for every later
        /// fix.
        /// </summary>
        double? m_altitude_fix_WGS84 = null;

        /// <summary>
        /// Time-versus-altitude smoothers, one per altitude source, fed with seconds since the
        /// first fix.
        /// </summary>
        FilterMovingAvg m_time_vs_alt_avg_baro = new FilterMovingAvg(30, 1);
        FilterMovingAvg m_time_vs_alt_avg_gps = new FilterMovingAvg(30, 1);

        /// <summary>
        /// Distance-versus-altitude line fits; their slope, metres of altitude per metre travelled,
        /// becomes the grade.
        /// </summary>
        FilterLinearRegression m_dist_vs_alt_2line_baro = new FilterLinearRegression(10);
        FilterLinearRegression m_dist_vs_alt_2line_gps = new FilterLinearRegression(10);

        public DeviceMeas_GPS(DEVICE_NAME device_name)
        {
            m_device_name = device_name;

            // Barometer availability is checked only here, so a barometer connected later is not
            // used by this instance.
            IBaroMeterDrv baro_device = DeviceConnectionMgr.Instance.BaroMeterDevice;
            m_is_barometer = false;
            if (baro_device != null && baro_device.IsBaroMeterAvailable)
            {
                m_is_barometer = true;
            }
        }

        #region EXTERNAL_METHODS_AND_PROPERTIES
        DEVICE_NAME IDeviceMeas.DeviceName
        {
            get { return m_device_name; }
        }

        public virtual RECORDING_TASK_STATUS DeviceStatus
        {
            get { lock (this) { return m_device_status; } }
            set { lock (this) { m_device_status = value; } }
        }

        public bool IsDeviceOnFail
        {
            get { lock (this) { return m_is_device_on_fail; } }
            set
            {
                lock (this)
                {
                    m_is_device_on_fail = value;

                    // Failure clears latitude, longitude, speed and grade so readers don't show
                    // stale values; altitude, the totals and the speed maximum are kept.
                    if (m_is_device_on_fail)
                    {
                        m_gps_meas.NullInstantaneousValues();
                    }
                }
            }
        }

        public DateTime? LastMsgReceived
        {
            get
            {
                lock (this)
                {
                    if (m_last_msg == null)
                        return null;

                    return m_last_msg.MsgTimeReceived;
                }
            }
        }

        /// <summary>
        /// The copy is taken under the lock, so callers see one consistent set of fields and cannot
        /// change the live record.
        /// </summary>
        public virtual DeviceMeas_GPS_Meas GPS_Meas_GetCopy()
        {
            lock (this)
            {
                return m_gps_meas.GetCopy();
            }
        }

        public bool OnMsgReceived(Position msg)
        {
            lock (this)
            {
                //Quitamos los mensajes con mala precisión.
                if (msg.Accuracy > CGlobal.DEVICE_GPS_MIN_ACCURACY_M)
                {
                    // A rejected fix clears only the position and returns false: m_last_msg, the
                    // distances and the failure flag stay as they were, so LastMsgReceived does
                    // not advance.
                    m_gps_meas.longitude = null;
                    m_gps_meas.latitude = null;
                    return false;
                }

                // Set once: on Android it is the geoid undulation at the first accepted position;
                // elsewhere it is 0, so the reported altitude is used unchanged.
                if (m_altitude_fix_WGS84 == null)
                {
                    if (Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.Android)
                    {
                        m_altitude_fix_WGS84 = GeoidHeightsDotNet.GeoidHeights.undulation(msg.Latitude, msg.Longitude);
                    }
                    else
                    {
                        m_altitude_fix_WGS84 = 0;
                    }
                }

                //Pasamos msg.Altitude de l'elipsoide WGS84 a AltitudeMsl
                msg.Altitude -= m_altitude_fix_WGS84.Value;

                double? dist_m = null;

                // Timestamps use local receipt time, not the fix's own time, both for the averages
                // and in the stored GPS_MSG.
                DateTime time_now = DateTime.Now;
                double? delta_t_total_sec = null;

                double? altitude_baro_avg_30 = null;
                double ? altitude_baro_linear = null;

                double? altitude_gps_avg_30 = null;
                double? altitude_gps_linear = null;

                // Starts as the corrected raw altitude; from the second fix on it is replaced by
                // the GPS moving average, which may be null.
                double? altitude_actual = msg.Altitude;
                double? barometer_altitude = m_altitude_barometer;

                // Smoothing and fitting need a previous fix, so the first accepted fix skips this
                // block: it adds no distance and leaves m_first_altitude null, which keeps
                // altitude_m null on the barometer path until a later fix.
                if (m_last_msg != null)
                {
                    // For example, a fix received 12.5 s after the first one feeds the moving
                    // averages at x = 12.5.
                    delta_t_total_sec = (time_now - m_first_msg.MsgTimeReceived).TotalSeconds;

                    dist_m = msg.DistanceFrom(m_last_msg.Position);
                    if (dist_m != null)
                    {
                        m_total_distance_m += dist_m.Value;
                    }

                    if (m_is_barometer)
                    {
                        if (barometer_altitude != null)
                        {
                            m_time_vs_alt_avg_baro.SetValue(delta_t_total_sec.Value, barometer_altitude.Value);

                            m_dist_vs_alt_2line_baro.AddValue(m_total_distance_m, barometer_altitude.Value);

                            // The grade is taken from the slope, not the intercept. Both must be
                            // non-null, otherwise the grade stays null.
                            m_dist_vs_alt_2line_baro.GetLineValues(out double? yintercept, out double? slope);
                            if (yintercept != null && slope != null)
                            {
                                altitude_baro_linear = slope;
                            }
                            altitude_baro_avg_30 = m_time_vs_alt_avg_baro.GetAvg(10);
                        }

                        // From here on barometer_altitude means the smoothed value; if no
                        // barometer reading has arrived it becomes null, which blocks altitude_m
                        // and the hysteresis below.
                        barometer_altitude = altitude_baro_avg_30;

                        m_last_altitude_barometer = altitude_baro_avg_30;
                        // The first non-null smoothed barometer value becomes the baseline that
                        // barometer changes are measured from.
                        if (m_first_altitude_barometer == null)
                        {
                            m_first_altitude_barometer = altitude_baro_avg_30;
                        }
                    }

                    if (altitude_actual != null)
                    {
                        m_time_vs_alt_avg_gps.SetValue(delta_t_total_sec.Value, altitude_actual.Value);
                        m_dist_vs_alt_2line_gps.AddValue(m_total_distance_m, altitude_actual.Value);

                        m_dist_vs_alt_2line_gps.GetLineValues(out double? yintercept, out double? slope);
                        if (yintercept != null && slope != null)
                        {
                            altitude_gps_linear = slope;
                        }

                        altitude_gps_avg_30 = m_time_vs_alt_avg_gps.GetAvg(10);
                    }

                    // Overwritten even when the raw altitude was null, so altitude_actual is then
                    // null.
                    altitude_actual = altitude_gps_avg_30;

                    // Baseline GPS altitude from the first non-null average; on the barometer path
                    // it anchors the barometer changes.
                    if (m_first_altitude == null)
                    {
                        m_first_altitude = altitude_gps_avg_30;
                    }
                }

                m_gps_meas.longitude = msg.Longitude;
                m_gps_meas.latitude = msg.Latitude;

                //Velocidad
                double speed_mps = msg.Speed;
                m_gps_meas.speed_mps = speed_mps;

                // Speed average inputs are kept as a sum and a count, only while saving; other
                // statuses still update the instantaneous speed.
                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                {
                    m_gps_meas.speed_mps_total += speed_mps;
                    m_gps_meas.speed_mps_count++;
                }

                if (m_device_status == RECORDING_TASK_STATUS.SAVING && dist_m != null)
                {
                    m_gps_meas.total_distance_m += dist_m.Value;
                }

                if (m_is_barometer)
                {
                    // Altitude is the first GPS altitude plus the barometer change since its own
                    // baseline. E.g. first GPS average 100 m, first barometer average 480 m,
                    // current barometer 486 m gives 106 m.
                    if (m_first_altitude != null && m_first_altitude_barometer != null && barometer_altitude != null)
                    {
                        m_gps_meas.altitude_m = m_first_altitude.Value + (barometer_altitude.Value - m_first_altitude_barometer.Value);
                    }
                    else
                    {
                        m_gps_meas.altitude_m = null;
                    }
                }
                else
                {
                    m_gps_meas.altitude_m = altitude_actual;
                }

                GPS_MSG gps_msg = new GPS_MSG();
                gps_msg.MsgTimeReceived = time_now;
                gps_msg.Position = new Position(msg);

                if (m_first_msg == null)
                {
                    m_first_msg = gps_msg;
                }

                m_last_msg = gps_msg;
                // An accepted fix clears the failure flag directly, without going through the
                // IsDeviceOnFail setter.
                m_is_device_on_fail = false;



                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                {
                    double? altitude_actual_hyst = null;
                    double? hyst = null;

                    if (m_is_barometer)
                    {
                        altitude_actual_hyst = barometer_altitude;
                        hyst = CGlobal.DEVICE_GPS_DIFF_ALTITUDE_HYSTERESIS_BAROMETER;
                    }
                    else
                    {
                        altitude_actual_hyst = altitude_actual;
                        hyst = CGlobal.DEVICE_GPS_DIFF_ALTITUDE_HYSTERESIS_GPS;
                    }

                    // The first usable altitude while saving only sets the reference and adds
                    // nothing to ascent or descent.
                    if (m_altitude_ref == null)
                    {
                        m_altitude_ref = altitude_actual_hyst;
                    }
                    
                    //Calculamos la altura de subida y bajada con histéresis.

                    if ( m_altitude_ref != null && altitude_actual_hyst != null && hyst != null)
                    {
                        var altitude_diff = altitude_actual_hyst.Value - m_altitude_ref.Value;
                        // Only a change of at least the hysteresis counts, and the whole change is
                        // added. With reference 100 m and a hysteresis of 2 m, 101.5 m adds
                        // nothing; 102.5 m adds 2.5 m of ascent and becomes the reference; a later
                        // 100.5 m adds 2 m of descent.
                        if (altitude_diff >= hyst.Value)
                        {
                            m_gps_meas.total_ascent_m += altitude_diff;
                            m_altitude_ref = altitude_actual_hyst;
                        }
                        else if (altitude_diff <= -hyst.Value)
                        {
                            m_gps_meas.total_descent_m += Math.Abs(altitude_diff);
                            m_altitude_ref = altitude_actual_hyst;
                        }
                    }
                }

                //Gradiente en %(se quitan los valores de gradiente demasiado elevados)
                double? grade_percent = null;
                if (m_is_barometer)
                {
                    grade_percent = altitude_baro_linear;
                }
                else
                {
                    grade_percent = altitude_gps_linear;
                }
                // A fitted slope of 0.05 becomes a grade of 5.
                if (grade_percent != null)
                {
                    grade_percent = grade_percent.Value * 100;
                    // Grade is used only when this fix moved farther than
                    // DEVICE_GPS_SPEED_MIN_FOR_GRADE from the previous one; otherwise it is
                    // reported as 0.
                    if (dist_m != null && dist_m > CGlobal.DEVICE_GPS_SPEED_MIN_FOR_GRADE)
                    {
                        if (grade_percent.Value > CGlobal.DEVICE_GPS_MAX_GRADE)
                        {
                            grade_percent = CGlobal.DEVICE_GPS_MAX_GRADE;
                        }
                        else if (grade_percent.Value < -CGlobal.DEVICE_GPS_MAX_GRADE)
                        {
                            grade_percent = -CGlobal.DEVICE_GPS_MAX_GRADE;
                        }

                        // After clamping, the change per fix is limited to
                        // DEVICE_GPS_MAX_DIFF_GRADE either way. E.g. previous 2, new 9, limit 3
                        // gives 5; a new -4 instead gives -1.
                        if (m_gps_meas.grade_percent != null)
                        {
                            if (grade_percent >= m_gps_meas.grade_percent.Value)
                            {
                                m_gps_meas.grade_percent = Math.Min(grade_percent.Value, m_gps_meas.grade_percent.Value + CGlobal.DEVICE_GPS_MAX_DIFF_GRADE);
                            }
                            else
                            {
                                m_gps_meas.grade_percent = Math.Max(grade_percent.Value, m_gps_meas.grade_percent.Value - CGlobal.DEVICE_GPS_MAX_DIFF_GRADE);
                            }
                        }
                        else
                        {
                            m_gps_meas.grade_percent = grade_percent;
                        }
                    }
                    else
                    {
                        m_gps_meas.grade_percent = 0;
                    }
                }
                else
                {
                    // No slope from the fit reports null rather than 0.
                    m_gps_meas.grade_percent = null;
                }

                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                {
                    // speed_mps was just set from msg.Speed, so it is not null here and the
                    // maximum only grows while saving.
                    m_gps_meas.speed_mps_max = GetMax(m_gps_meas.speed_mps, m_gps_meas.speed_mps_max);
                }

                return true;
            }
        }

        /// <summary>
        /// Only records the latest barometer altitude; nothing is computed from it until the next
        /// accepted GPS fix reads m_altitude_barometer.
        /// </summary>
        public bool OnAltitudeMsgReceived(AltitudeEventArgs msg)
        {
            lock (this)
            {
                if (m_first_barometer_msg == null)
                {
                    m_first_barometer_msg = msg;
                }

                double delta_t_sec = (msg.MsgTimeReceived - m_first_barometer_msg.MsgTimeReceived).TotalSeconds;
                double altitude_actual = msg.BaroMeterAltitude;
                m_altitude_barometer = altitude_actual;

                return true;
            }
        }
        #endregion

        #region PRIVATE_METHODS_AND_PROPERTIES
        /// <summary>
        /// Null-aware maximum: returns null when value_new is null, whatever value_max holds, and
        /// value_new when value_max is null.
        /// </summary>
        double? GetMax(double? value_new, double? value_max)
        {
            if (value_new != null)
            {
                if (value_max != null)
                {
                    return Math.Max(value_new.Value, value_max.Value);
                }
                else
                {
                    return value_new.Value;
                }
            }
            else
            {
                return null;
            }

        }
        #endregion
        
        #region TYPES
        /// <summary>
        /// Every field is a double or double?, so the MemberwiseClone in GetCopy gives a fully
        /// independent copy.
        /// </summary>
        public class DeviceMeas_GPS_Meas
        {
            //INSTANTANEOS NULL-READ
            public double? latitude;
            public double? longitude;
            public double? speed_mps;
            
            //MAX. para barra derecha
            public double? speed_mps_max;
            
            //MEDIAS
            public double speed_mps_total;
            public double speed_mps_count;
            
            //EN MARCHA, TOTAL RESUMEN
            public double total_distance_m;
            
            //ALTITUD DEL MOVIL
            public double? altitude_m;
            /// <summary>
            /// Accumulated only while SAVING, through the hysteresis step in OnMsgReceived.
            /// </summary>
            public double total_ascent_m;
            public double total_descent_m;
            
            //PENDIENTE
            public double? grade_percent;
            

            public DeviceMeas_GPS_Meas()
            {

            }

            public DeviceMeas_GPS_Meas GetCopy()
            {
                DeviceMeas_GPS_Meas copy = (DeviceMeas_GPS_Meas)this.MemberwiseClone();
                return (copy);
            }

            public void NullInstantaneousValues()
            {
                latitude = null;
                longitude = null;
                speed_mps = null;
                grade_percent = null;
            }
        }

        class GPS_MSG
        {
            public DateTime MsgTimeReceived { get; set; }
            public Position Position { get; set; }
        }
        #endregion
    }
}
