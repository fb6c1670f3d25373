/*
 * Carries one job progress event as public fields: a record count, tag, job and event identifiers,
 * type, timestamp, time parts, message and status.
 */
namespace SmSDBroker
{
    public class JobProgress
    {
        public int nRecords;
        public string strTag;
        public string job_id;
        public string event_id;
        public string event_type;
        public string event_timestamp;
        public int hour;
        public int minutes;
        public int seconds;
        public string event_message;
        public string event_status;
    }
}
