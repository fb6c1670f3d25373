/*
 * Event argument that carries an SMJobEx; the parameterless constructor leaves Job null until the
 * setter assigns one.
 */
using System;

namespace SMFW
{
    public class SMJobMgrEventArg : EventArgs
    {
	    private SMJobEx m_job;
        public SMJobMgrEventArg(SMJobEx job)
        {
            m_job = job;
        }
        public SMJobMgrEventArg()
        {
        }
        public SMJobEx Job
        {
            get
            {
                SMJobEx value = m_job;
                return value;
            }
            set
            {
                m_job = value;
            }
        }

    }

}
