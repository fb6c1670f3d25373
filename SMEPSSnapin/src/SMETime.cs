/*
 * Wraps one DateTime and exposes its date and time parts as strings. Month, day, hour, minute and
 * second are zero-padded to two digits, while the year is not padded. Each property reads the
 * field at the moment it is called, so later changes to the field show up in the results.
 */
using System;
namespace SMEPSSnapin
{

    public class SMETime
    {
        /// <summary>
        /// The only constructor overwrites this initializer, and the field stays public and
        /// writable afterwards.
        /// </summary>
        public DateTime m_Time = DateTime.Now;
        public SMETime(DateTime time)
        {
            m_Time = time;
        }
        public string Month
        {
            get
            {
                int mm = m_Time.Month;
                // Values below 10 get a leading zero, for example month 7 gives "07" and 12 stays
                // "12".
                if (mm < 10)
                {
                    return "0" + System.Convert.ToString(mm);
                }
                else
                    return System.Convert.ToString(mm);
            }
        }
        public string Day
        {
            get
            {
                int dd = m_Time.Day;
                if (dd < 10)
                {
                    return "0" + System.Convert.ToString(dd);
                }
                else
                    return System.Convert.ToString(dd);
            }
        }
        public string Minutes
        {
            get
            {
                int mn = m_Time.Minute;
                if (mn < 10)
                {
                    return "0" + System.Convert.ToString(mn);
                }
                else
                    return System.Convert.ToString(mn);
            }
        }
        public string Seconds
        {
            get
            {
                int ss = m_Time.Second;
                if (ss < 10)
                {
                    return "0" + System.Convert.ToString(ss);
                }
                else
                    return System.Convert.ToString(ss);
            }
        }
        public string Hours
        {
            get
            {
                // DateTime.Hour runs 0 to 23, so midnight gives "00" and 3 PM gives "15".
                int hh = m_Time.Hour;
                if (hh < 10)
                {
                    return "0" + System.Convert.ToString(hh);
                }
                else
                    return System.Convert.ToString(hh);
            }
        }
        public string Year
        {
            get
            {
                // Years below 1000 come out with fewer than four digits, for example 987 gives
                // "987".
                return System.Convert.ToString(m_Time.Year);
            }
        }
    }
}
