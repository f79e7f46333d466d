/*
 * Holds measurement values keyed by parameter name for the recording code. Keys are kept in the
 * alphabetical order of their enum names, and the same order drives the file columns. Most
 * mutating and lookup methods lock on the instance. CopyFrom and ConvertValueFrom call the other
 * locking methods from inside their own lock, which works because .NET monitors are re-entrant.
 * ConvertValueFrom keeps this buffer's own set of keys and units and takes only numbers from the
 * source, converting them between units.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UserSoftware
{
    public class Meas_Buffer
    {
        private class ParamNameComparer : IComparer<ID_PARAM_NAME>
        {
            public int Compare(ID_PARAM_NAME a, ID_PARAM_NAME b)
            {
                // Orders keys by their enum name text, not by numeric value.
                return a.ToString().CompareTo(b.ToString());
            }
        }

        private SortedDictionary<ID_PARAM_NAME, CParamValue> items = new SortedDictionary<ID_PARAM_NAME, CParamValue>(new ParamNameComparer());


        public Meas_Buffer()
        {
        }

        public Meas_Buffer(List<CParamValue> list_param_values)
        {
            foreach (var param_value in list_param_values) 
            {
                // Add uses the dictionary's Add, so a duplicate parameter name in the list throws
                // an ArgumentException.
                Add(param_value.ParamName, param_value, true);
            }
        }


        public void Add(ID_PARAM_NAME param_name, CParamValue param_value, bool overwrite_value = false)
        {
            lock(this)
            { 
                items.Add (param_name, param_value);
            }
        }

        public void Replace(ID_PARAM_NAME param_name, CParamValue param_value)
        {
            lock (this)
            {
                // Unlike Add, the indexer inserts when the key is missing and overwrites when it
                // is present.
                items[param_name] = param_value;
            }
        }
        public bool Exist (ID_PARAM_NAME param_name)
        {
            lock (this)
            {
                return (items.ContainsKey(param_name));
            }
        }

        public CParamValue Get(ID_PARAM_NAME param_name, bool raise_error_if_not_found = true)
        {
            lock (this)
            {
                CParamValue param_value = null;
                if (!items.TryGetValue(param_name, out param_value))
                {
                    if (raise_error_if_not_found)
                    {
                        // With the default flag, a missing name throws, and the message gives the
                        // localized text followed by the parameter name.
                        throw new Exception(MsgLocale.error_value_not_found + " " + param_name.ToString());
                    }
                    else
                    {
                        return null;
                    }
                }
                return param_value;
            }
        }

        public void ResetAllValues()
        {
            lock (this)
            {
                foreach (var pair in items)
                {
                    pair.Value.ResetValue();
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary outside any lock, so callers see later changes.
        /// </summary>
        public IDictionary<ID_PARAM_NAME, CParamValue> Items { get { return items; } }

        /// <summary>
        /// The list is a new copy of the values in sorted key order.
        /// </summary>
        public List<CParamValue> ListItems { get { return items.Values.ToList(); } }

        public List<CParamValue> SortedListItems
        { get
            {
                var list = new List<CParamValue>() { };
                foreach (var key in items.Keys.ToList())
                {
                    list.Add(items[key]);
                }
                return list;
            }
        }

        public void CopyFrom(Meas_Buffer from)
        {
            lock (this)
            {
                // The buffer is emptied first and then filled with the Clone() result of each
                // entry in the source. Only this instance is locked while the source is read.
                items.Clear();
                foreach (var pair in from.items)
                {
                    if (Exist(pair.Key))
                    {
                        Replace(pair.Key, pair.Value.Clone());
                    }
                    else
                    {
                        Add(pair.Key, pair.Value.Clone());
                    }

                }
            }
        }

        public void ConvertValueFrom(Meas_Buffer from)
        {
            lock (this)
            {
                // Every value is reset first. A key that only this buffer has stays reset, and a
                // key that only the source has is ignored.
                ResetAllValues();

                foreach (var pair in from.items)
                {
                    CParamValue current_param_value = Get(pair.Key, false);
                    CParamValue from_param_value = pair.Value;
                    if (current_param_value != null)
                    {
                        if (current_param_value is CParamValueDouble)
                        {
                            var p_curr = current_param_value as CParamValueDouble;
                            var p_from = from_param_value as CParamValueDouble;

                            // Null values in the source leave the reset value in place. Non-null
                            // values pass through CParamUnitMgr, which converts from the source's
                            // unit to this buffer's unit.
                            if (p_from.Value1 != null)
                            {
                                p_curr.Value1 = CParamUnitMgr.Instance.ConvertValue(p_from.Value1.Value, p_from.ParamUnit, p_curr.ParamUnit);
                            }
                            if (p_from.Value2 != null)
                            {
                                p_curr.Value2 = CParamUnitMgr.Instance.ConvertValue(p_from.Value2.Value, p_from.ParamUnit, p_curr.ParamUnit);
                            }

                        }
                        else if (current_param_value is CParamValueDateTime)
                        {
                            var p_curr = current_param_value as CParamValueDateTime;
                            var p_from = from_param_value as CParamValueDateTime;

                            if (p_from.Value1 != null)
                            {
                                // Date-time values need no unit conversion and are copied
                                // directly.
                                p_curr.Value1 = p_from.Value1.Value;
                            }
                            if (p_from.Value2 != null)
                            {
                                p_curr.Value2 = p_from.Value2.Value;
                            }
                        }
                    }
                }
            }
        }
    }
}
