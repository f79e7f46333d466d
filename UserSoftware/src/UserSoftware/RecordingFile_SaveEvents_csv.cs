/*
 * Writes recording events as CSV rows separated by semicolons. A HEADER event takes the parameter
 * list from the user-unit buffer in its key order. It writes one title row and keeps that list as
 * the column order. Each event, including HEADER and FOOTER, then writes one data row in that
 * order. Because of this, no row is written until a HEADER has been seen. A FOOTER event also
 * keeps the SI buffer it was given, and Footer_MeasBuffer_si exposes it. CloseFile flushes and
 * releases the writer and the stream.
 */
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// Auxiliar class to save recordig data to a CSV file
    /// </summary>
    class RecordingFile_SaveEvents_csv : IRecordingFile_SaveEvents
    {
        private string m_file_name = "";
        /// <summary>
        /// Each header and data field is followed by this separator, so every row ends with a
        /// trailing semicolon.
        /// </summary>
        private static string CSV_SEPARATOR = ";";

        private IFileStream m_fs = null;
        private StreamWriter m_writer = null;

        // Data to be saved in the file
        private List<ID_PARAM_NAME> m_list_param_names_to_save = new List<ID_PARAM_NAME> () ;
        private Meas_Buffer m_footer_meas_buffer_si = null;

        // External interface
        public RecordingFile_SaveEvents_csv (string file_name)
        {
            m_file_name = file_name;

            // NewInstance gives this recorder its own file-stream object rather than a shared one.
            m_fs = DependencyService.Get<IFileStream>(DependencyFetchTarget.NewInstance);
            // OpenOrCreate opens an existing file without truncating it, so the stream is cut to
            // zero length before writing starts.
            m_fs.Initialize(m_file_name, Ixrora.SupportLib.XamarinForms.DependencyServices.FileMode.OpenOrCreate, Ixrora.SupportLib.XamarinForms.DependencyServices.FileAccess.ReadWrite);
            m_fs.Stream.SetLength(0);

            m_writer = new StreamWriter(m_fs.Stream);
        }

        void IRecordingFile_SaveEvents.CloseFile()
        {
            // The null checks make a second CloseFile call do nothing.
            if (m_writer != null)
            {
                m_writer.Flush();
                m_writer.Dispose();
                m_writer = null;
            }

            if (m_fs != null)
            {
                m_fs.Close();
                m_fs = null;
            }
        }

        void IRecordingFile_SaveEvents.SaveMeasurements(RECORDING_FILE_EVENT file_event, Meas_Buffer meas_buffer_si, Meas_Buffer meas_buffer_user)
        {
            string value_str = "";
            // Save the header
            if (file_event == RECORDING_FILE_EVENT.HEADER)
            {
                value_str = "";
                // The user buffer's Items list is already sorted by key name, so the columns
                // follow that order.
                var param_values_list = meas_buffer_user.Items.ToList();

                m_list_param_names_to_save.Clear();
                foreach (var param in param_values_list)
                {
                    m_list_param_names_to_save.Add(param.Key);
                }

                foreach (var param_name in m_list_param_names_to_save)
                {
                    // Get throws if the name is missing, but here each name comes from the same
                    // buffer.
                    var param_value = meas_buffer_user.Get(param_name) ;

                    var param_name_str_t = CParamNameMgr.Instance.GetParamName_Translated(param_value.ParamName);
                    var unit_str_t = CParamUnitMgr.Instance.GetSymbol_Translated(param_value.ParamUnit);
                    var param_str_t = param_name_str_t;
                    if (unit_str_t != "")
                    {
                        param_str_t += " (" + unit_str_t + ")";
                    }

                    // A parameter with two values gets two columns. For example, a parameter P in
                    // unit u gives "P (u) - L;P (u) - R;".
                    if (param_value.NumValues == 2)
                    {
                        value_str += param_str_t + " - L" + (CSV_SEPARATOR + param_str_t + " - R" + CSV_SEPARATOR);

                    }
                    else
                    {
                        value_str += param_str_t + CSV_SEPARATOR;
                    }
                }

                if (m_writer != null && value_str != "")
                {
                    m_writer.WriteLine(value_str);
                }


            }

            // Save the values
            value_str = "";
            foreach (var param_name in m_list_param_names_to_save)
            {
                // Each later user buffer must contain every header parameter, because Get throws
                // on any missing name.
                var param_value = meas_buffer_user.Get(param_name) ;
                if (param_value is CParamValueDouble)
                {
                    var param = param_value as CParamValueDouble;

                    var param_value_str_sprintf = "";
                    if ((param_value.ParamName == ID_PARAM_NAME.LATITUDE) || (param_value.ParamName == ID_PARAM_NAME.LONGITUDE))
                    {
                        // Latitude and longitude keep up to six decimals, and other numbers keep
                        // up to three. "0.###" writes 2.5 as "2.5" and 1.23456 as "1.235". No
                        // culture is passed, so the current culture's decimal mark is used; a
                        // comma does not clash with the semicolon separator.
                        param_value_str_sprintf = "0.######";
                    }
                    else
                    {
                        param_value_str_sprintf = "0.###" ;
                    }
                    // A null value writes an empty field, but the separator is still added so the
                    // columns stay aligned with the header.
                    if (param.Value1 != null)
                    {
                        value_str += param.Value1.Value.ToString(param_value_str_sprintf);
                    }
                    value_str += CSV_SEPARATOR;
                    if (param.NumValues == 2)
                    {
                        if (param.Value2 != null)
                        {
                            value_str += param.Value2.Value.ToString(param_value_str_sprintf);
                        }
                        value_str += CSV_SEPARATOR;
                    }

                }
                else if (param_value is CParamValueDateTime)
                {
                    var param = param_value as CParamValueDateTime;

                    // Times are written as hours, minutes and seconds with no separators, so
                    // 14:05:09 becomes "140509".
                    var param_value_str_sprintf = "HHmmss";
                    if (param.Value1 != null)
                    {
                        value_str += param.Value1.Value.ToString(param_value_str_sprintf);
                    }
                    value_str += CSV_SEPARATOR;
                    if (param.NumValues == 2)
                    {
                        if (param.Value2 != null)
                        {
                            value_str += param.Value2.Value.ToString(param_value_str_sprintf);
                        }
                        value_str += CSV_SEPARATOR;
                    }
                }
            }
            if (m_writer != null && value_str != "")
            {
                m_writer.WriteLine(value_str);
            }

            if (file_event == RECORDING_FILE_EVENT.FOOTER)
            {
                // Only a reference to the caller's buffer is kept, so later changes to that object
                // show through Footer_MeasBuffer_si.
                m_footer_meas_buffer_si = meas_buffer_si;
            }

        }

        string IRecordingFile_SaveEvents.FileName { get { return m_file_name;  } }
        RECORDING_FILE_TYPE IRecordingFile_SaveEvents.FileType { get { return RECORDING_FILE_TYPE.CSV; } }
        Meas_Buffer IRecordingFile_SaveEvents.Footer_MeasBuffer_si { get { return m_footer_meas_buffer_si;  } }
    }
}
