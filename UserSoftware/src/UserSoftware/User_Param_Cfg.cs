/*
 * Decides how each measured parameter is shown to the user: its unit under the configured metric
 * system, the string formatter for its value, and the control panel type that displays it.
 * CUserParamCfg reads Metrics from CfgDataMgr.Instance.CfgSystem once, in its constructor, and
 * fills m_user_units for that system, so an instance keeps the setting it was built with.
 * CUserCntrlPanelCfg owns one CUserParamCfg and combines its unit and formatter lookups into a
 * configured panel. GetUserMeasBuffer uses the same unit table to copy a measurement buffer and
 * convert its values into the user's units.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace UserSoftware
{
    public class CUserCntrlPanelCfg
    {
        /// <summary>
        /// Created in the constructor, so every panel built by this instance uses the metric
        /// setting read at that moment.
        /// </summary>
        private CUserParamCfg m_user_param_cfg;

        public CUserCntrlPanelCfg()
        {
            m_user_param_cfg = new CUserParamCfg();
        }

        /// <summary>
        /// Unit and formatter are resolved before the switch, so a param_name missing from the unit
        /// table throws here even though the switch's default would accept it.
        /// </summary>
        public Icntrl_panel GetUserCntrlPanel(ID_PARAM_NAME param_name)
        {
            Icntrl_panel i_cntrl_panel = null;
            ID_PARAM_UNIT i_param_unit = m_user_param_cfg.GetUserUnitFromParamName(param_name);
            IParamValueStringConversion i_param_value_string_conversion = m_user_param_cfg.GetUserParamValueStringConversion(param_name, i_param_unit);

            // The four time parameters get cntrl_panel_time, and balance, torque effectiveness and
            // pedal smoothness get cntrl_panel_value2. Everything else, for example SPEED, falls
            // to cntrl_panel_value.
            switch (param_name)
            {
                case ID_PARAM_NAME.TIME_OF_DAY:
                case ID_PARAM_NAME.TIME:
                case ID_PARAM_NAME.TIME_LAP:
                case ID_PARAM_NAME.TIME_ELAPSED:
                    i_cntrl_panel = new cntrl_panel_time(param_name);
                    break;
                case ID_PARAM_NAME.BALANCE:
                case ID_PARAM_NAME.BALANCE_AVG:
                case ID_PARAM_NAME.BALANCE_LAP:
                case ID_PARAM_NAME.TORQUE_EFFECTIVENESS:
                case ID_PARAM_NAME.PEDAL_SMOOTHNESS:
                    i_cntrl_panel = new cntrl_panel_value2(param_name);
                    break;
                default:
                    i_cntrl_panel = new cntrl_panel_value(param_name);
                    break;
            }

            // The panel receives the same name given to its constructor, plus the unit and
            // formatter resolved above.
            if (i_cntrl_panel != null)
            {
                i_cntrl_panel.ParamName = param_name;
                i_cntrl_panel.ParamUnit = i_param_unit;
                i_cntrl_panel.ParamValueStringConversion = i_param_value_string_conversion;
            }

            return i_cntrl_panel;
        }


    }



    public class CUserParamCfg
    {

        /// <summary>
        /// Metric system read at construction; the metric or imperial choices in BuildUserUnits and
        /// GetUserWeightUnit depend on it.
        /// </summary>
        private METRIC_SYSTEM m_user_metric;
        /// <summary>
        /// One unit per parameter, filled only by BuildUserUnits with Add. Add throws on a
        /// duplicate key, so the table must be built exactly once per instance.
        /// </summary>
        private SortedDictionary<ID_PARAM_NAME, ID_PARAM_UNIT> m_user_units = new SortedDictionary<ID_PARAM_NAME, ID_PARAM_UNIT>();


        public CUserParamCfg()
        {

            //Load User Metrics units from Config
            CfgDataMgr.Cfg_System i_cfg_emu = CfgDataMgr.Instance.CfgSystem;

            // Read before BuildUserUnits, which takes it as its argument.
            m_user_metric = i_cfg_emu.Metrics;

            //Build configuration
            BuildUserUnits(m_user_metric);


        }

        /// <summary>
        /// Throws an Exception carrying the localized not-found text and the name for any parameter
        /// missing from the table. NONE cannot signal a miss, because it is a real mapped value,
        /// for example for TIME.
        /// </summary>
        public ID_PARAM_UNIT GetUserUnitFromParamName(ID_PARAM_NAME param_name)
        {
            ID_PARAM_UNIT param_unit = ID_PARAM_UNIT.NONE;

            bool ret = m_user_units.TryGetValue(param_name, out param_unit);
            if (ret == false)
            {
                throw new Exception(MsgLocale.error_value_not_found + " " + param_name.ToString());
            }
            return param_unit;
        }

        /// <summary>
        /// Weight has no entry in m_user_units; it comes straight from m_user_metric.
        /// </summary>
        public ID_PARAM_UNIT GetUserWeightUnit()
        {
            // Only the international system gives kilograms; every other value falls through to pounds.
            if (m_user_metric == METRIC_SYSTEM.INTERNATIONAL)
            {
                return ID_PARAM_UNIT.KILOGRAMS;
            }
            return ID_PARAM_UNIT.POUNDS;
        }

        /// <summary>
        /// FTP, heart rate and resting pulse units are fixed and ignore the metric system.
        /// </summary>
        public ID_PARAM_UNIT GetUserFTPtUnit()
        {
            return ID_PARAM_UNIT.WATTS;
        }

        public ID_PARAM_UNIT GetUserHeartRateUnit()
        {
            return ID_PARAM_UNIT.BEETS_PER_MINUTE;
        }

        public ID_PARAM_UNIT GetUserRestingPulsesUnit()
        {
            return ID_PARAM_UNIT.BEETS_PER_MINUTE;
        }

        /// <summary>
        /// The checks run in order and the first match wins. TIME_START gets full date-time,
        /// TIME_OF_DAY time only, and the three time spans a timespan. Kilometre or mile units and
        /// POWER_IF get three decimals, while kilocalories and POWER_WATTSPERKG get one. OCP
        /// variants have their own formatter, and everything else gets no decimals. Example: SPEED
        /// in km/h reaches the final return, and DISTANCE in miles gets three decimals.
        /// </summary>
        public IParamValueStringConversion GetUserParamValueStringConversion(ID_PARAM_NAME param_name, ID_PARAM_UNIT param_unit)
        {
            if (param_name == ID_PARAM_NAME.TIME_START)
            {
                return new ParamValueStringConversion_datetime_full();
            }
            if (param_name == ID_PARAM_NAME.TIME_OF_DAY)
            {
                return new ParamValueStringConversion_datetime_time();
            }
            if (param_name == ID_PARAM_NAME.TIME ||
                param_name == ID_PARAM_NAME.TIME_LAP ||
                param_name == ID_PARAM_NAME.TIME_ELAPSED)
            {
                return new ParamValueStringConversion_timespan();
            }
            // Matched on unit rather than name, so both DISTANCE entries get three decimals in
            // either metric system.
            if (param_unit == ID_PARAM_UNIT.KILOMETRES ||
                param_unit == ID_PARAM_UNIT.MILES)
            {
                return new ParamValueStringConversion_double_3_decimals();
            }
            if (param_name == ID_PARAM_NAME.POWER_IF)
            {
                return new ParamValueStringConversion_double_3_decimals();
            }
            if (param_unit == ID_PARAM_UNIT.KILOCALORIES)
            {
                return new ParamValueStringConversion_double_1_decimals();
            }
            if (param_name == ID_PARAM_NAME.POWER_WATTSPERKG)
            {
                return new ParamValueStringConversion_double_1_decimals();
            }
            if (param_name == ID_PARAM_NAME.OCP || 
                param_name == ID_PARAM_NAME.OCP_AVG || 
                param_name == ID_PARAM_NAME.OCP_LAP)
            {
                return new ParamValueStringConversion_ocp();
            }

            return new ParamValueStringConversion_double_no_decimals();
        }

        /// <summary>
        /// Copies the source buffer and sets each copied item's ParamUnit from the table, then
        /// ConvertValueFrom converts values from the source. Any item whose name has no table entry
        /// makes the lookup throw.
        /// </summary>
        public Meas_Buffer GetUserMeasBuffer(Meas_Buffer meas_buffer_si)
        {
            Meas_Buffer meas_buffer_user = new Meas_Buffer();
            meas_buffer_user.CopyFrom(meas_buffer_si);

            foreach (var item in meas_buffer_user.Items.ToList())
            {
                item.Value.ParamUnit = GetUserUnitFromParamName(item.Value.ParamName);
            }

            // Runs only after every item has its user unit, so the conversion sees the final
            // target units.
            meas_buffer_user.ConvertValueFrom(meas_buffer_si);

            return meas_buffer_user;
        }

        /// <summary>
        /// Adds one entry per parameter; any parameter left out makes GetUserUnitFromParamName
        /// throw for it. Under INTERNATIONAL, DISTANCE maps to KILOMETRES and SPEED to
        /// KILOMETRES_PER_HOUR; any other value gives MILES and MILES_PER_HOUR.
        /// </summary>
        private void BuildUserUnits(METRIC_SYSTEM user_metric)
        {

            m_user_units.Add(ID_PARAM_NAME.CADENCE, (ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE));
            m_user_units.Add(ID_PARAM_NAME.CADENCE_AVG, (ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE));
            m_user_units.Add(ID_PARAM_NAME.CADENCE_LAP, (ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE));


            // KILOCALORIES is what selects the one-decimal formatter in
            // GetUserParamValueStringConversion.
            m_user_units.Add(ID_PARAM_NAME.CALORIES, (ID_PARAM_UNIT.KILOCALORIES));

            
            // Distance uses KILOMETRES only under INTERNATIONAL and MILES otherwise; elevation, ascent,
            // descent, temperature and speed follow the same rule.
            m_user_units.Add(ID_PARAM_NAME.DISTANCE, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.KILOMETRES : ID_PARAM_UNIT.MILES);
            m_user_units.Add(ID_PARAM_NAME.DISTANCE_LAP, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.KILOMETRES : ID_PARAM_UNIT.MILES);

            m_user_units.Add(ID_PARAM_NAME.ELEVATION, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.METRES : ID_PARAM_UNIT.FEET);


            m_user_units.Add(ID_PARAM_NAME.GRADE, (ID_PARAM_UNIT.PERCENT));

            m_user_units.Add(ID_PARAM_NAME.ASCENT, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.METRES : ID_PARAM_UNIT.FEET);
            m_user_units.Add(ID_PARAM_NAME.DESCENT, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.METRES : ID_PARAM_UNIT.FEET);
            m_user_units.Add(ID_PARAM_NAME.TEMPERATURE, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.DEGREES_CELSIUS : ID_PARAM_UNIT.DEGREES_FAHRENHEIT);


            // NONE marks parameters with no physical unit, such as time of day, zones and ratios;
            // it is still a valid entry, not a miss.
            m_user_units.Add(ID_PARAM_NAME.TIME_OF_DAY, (ID_PARAM_UNIT.NONE));
            
            m_user_units.Add(ID_PARAM_NAME.HEART_RATE, (ID_PARAM_UNIT.BEETS_PER_MINUTE));
            m_user_units.Add(ID_PARAM_NAME.HR_PERCENTHRR, (ID_PARAM_UNIT.PERCENT));
            m_user_units.Add(ID_PARAM_NAME.HR_PERCENTMAX, (ID_PARAM_UNIT.PERCENT));
            
            m_user_units.Add(ID_PARAM_NAME.HR_AVG, (ID_PARAM_UNIT.BEETS_PER_MINUTE));
            m_user_units.Add(ID_PARAM_NAME.HR_AVG_PERCENTHRR, (ID_PARAM_UNIT.PERCENT));
            m_user_units.Add(ID_PARAM_NAME.HR_AVG_PERCENTMAX, (ID_PARAM_UNIT.PERCENT));
            
            m_user_units.Add(ID_PARAM_NAME.HR_LAP, (ID_PARAM_UNIT.BEETS_PER_MINUTE));
            m_user_units.Add(ID_PARAM_NAME.HR_LAP_PERCENTHRR, (ID_PARAM_UNIT.PERCENT));
            m_user_units.Add(ID_PARAM_NAME.HR_LAP_PERCENTMAX, (ID_PARAM_UNIT.PERCENT));

            m_user_units.Add(ID_PARAM_NAME.HR_ZONE, (ID_PARAM_UNIT.NONE));




            m_user_units.Add(ID_PARAM_NAME.POWER, (ID_PARAM_UNIT.WATTS));
            m_user_units.Add(ID_PARAM_NAME.POWER_PERCENTFTP, (ID_PARAM_UNIT.PERCENT));
            
            m_user_units.Add(ID_PARAM_NAME.POWER_3S_AVG, (ID_PARAM_UNIT.WATTS));
            m_user_units.Add(ID_PARAM_NAME.POWER_10S_AVG, (ID_PARAM_UNIT.WATTS));
            m_user_units.Add(ID_PARAM_NAME.POWER_30S_AVG, (ID_PARAM_UNIT.WATTS));
            m_user_units.Add(ID_PARAM_NAME.POWER_AVG, (ID_PARAM_UNIT.WATTS));

            m_user_units.Add(ID_PARAM_NAME.POWER_LAP, (ID_PARAM_UNIT.WATTS));
            
            // POWER_IF and POWER_WATTSPERKG have no unit, so GetUserParamValueStringConversion
            // picks their formatters by name.
            m_user_units.Add(ID_PARAM_NAME.POWER_IF, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.POWER_NP, (ID_PARAM_UNIT.WATTS));
            m_user_units.Add(ID_PARAM_NAME.POWER_TSS, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.POWER_WATTSPERKG, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.POWER_ZONE, (ID_PARAM_UNIT.NONE));

            m_user_units.Add(ID_PARAM_NAME.BALANCE, (ID_PARAM_UNIT.PERCENT));
            m_user_units.Add(ID_PARAM_NAME.BALANCE_AVG, (ID_PARAM_UNIT.PERCENT));
            m_user_units.Add(ID_PARAM_NAME.BALANCE_LAP, (ID_PARAM_UNIT.PERCENT));

            m_user_units.Add(ID_PARAM_NAME.TORQUE_EFFECTIVENESS, (ID_PARAM_UNIT.PERCENT));
            m_user_units.Add(ID_PARAM_NAME.PEDAL_SMOOTHNESS, (ID_PARAM_UNIT.PERCENT));

            
            // Angles, including the OCA variants, are in sexagesimal degrees whatever the metric
            // system.
            m_user_units.Add(ID_PARAM_NAME.OCA, (ID_PARAM_UNIT.DEGREES_SEXAGESIMAL));
            m_user_units.Add(ID_PARAM_NAME.OCA_AVG, (ID_PARAM_UNIT.DEGREES_SEXAGESIMAL));
            m_user_units.Add(ID_PARAM_NAME.OCA_LAP, (ID_PARAM_UNIT.DEGREES_SEXAGESIMAL));
            
            // OCP variants carry no unit and are formatted by ParamValueStringConversion_ocp.
            m_user_units.Add(ID_PARAM_NAME.OCP, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.OCP_AVG, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.OCP_LAP, (ID_PARAM_UNIT.NONE));
            
            m_user_units.Add(ID_PARAM_NAME.SPEED, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.KILOMETRES_PER_HOUR : ID_PARAM_UNIT.MILES_PER_HOUR);
            m_user_units.Add(ID_PARAM_NAME.SPEED_AVG, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.KILOMETRES_PER_HOUR : ID_PARAM_UNIT.MILES_PER_HOUR);
            m_user_units.Add(ID_PARAM_NAME.SPEED_LAP, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.KILOMETRES_PER_HOUR : ID_PARAM_UNIT.MILES_PER_HOUR);


            // The time parameters use NONE; their timespan formatter is chosen by name.
            m_user_units.Add(ID_PARAM_NAME.TIME, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.TIME_LAP, (ID_PARAM_UNIT.NONE));
            m_user_units.Add(ID_PARAM_NAME.TIME_ELAPSED, (ID_PARAM_UNIT.NONE));
            
            m_user_units.Add(ID_PARAM_NAME.LAPS, (ID_PARAM_UNIT.NONE));
            
            m_user_units.Add(ID_PARAM_NAME.ANGLE, (ID_PARAM_UNIT.DEGREES_SEXAGESIMAL));
            m_user_units.Add(ID_PARAM_NAME.TORQUE, (ID_PARAM_UNIT.NEWTON_METRE));

            m_user_units.Add(ID_PARAM_NAME.LATITUDE, (ID_PARAM_UNIT.DEGREES_SEXAGESIMAL));
            m_user_units.Add(ID_PARAM_NAME.LONGITUDE, (ID_PARAM_UNIT.DEGREES_SEXAGESIMAL));
            

            // With an entry here TIME_START resolves without throwing. It gets the default value
            // panel with the full date-time formatter.
            m_user_units.Add(ID_PARAM_NAME.TIME_START, (ID_PARAM_UNIT.NONE));

            m_user_units.Add(ID_PARAM_NAME.POWER_MAX, (ID_PARAM_UNIT.WATTS));
            m_user_units.Add(ID_PARAM_NAME.CADENCE_MAX, (ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE));
            // SPEED_MAX switches with the metric system, while POWER_MAX and CADENCE_MAX keep
            // fixed units.
            m_user_units.Add(ID_PARAM_NAME.SPEED_MAX, (user_metric == METRIC_SYSTEM.INTERNATIONAL) ? ID_PARAM_UNIT.KILOMETRES_PER_HOUR : ID_PARAM_UNIT.MILES_PER_HOUR);

        }
    }

}
