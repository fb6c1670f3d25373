/*
 * Wraps an initiator so it can be bound to a Windows Forms list, showing the initiator text and
 * using the wrapper itself as the value.
 */
using System.Windows.Forms;
using SMBCInterfaces;

namespace PriveNex
{
    public class SMInitiatorUIItem
    {
        public SMInitiator smInit = null;
        public SMInitiatorUIItem(SMInitiator port)
        {
            this.smInit = port;
        }
        public string DisplayMember
        {
            get
            {
                // A wrapper with no initiator shows an empty entry instead of failing.
                if (smInit == null) { return string.Empty; }
                return smInit.Initiator;
            }
        }

        public SMInitiatorUIItem ValueMember
        {
            get
            {
                return this;
            }
            // Copies the wrapped initiator from the given item and ignores null, so an existing
            // initiator is never cleared through this setter.
            set
            {
                if (value != null)
                {
                    this.smInit = value.smInit;
                }
            }
        }
    }
}
