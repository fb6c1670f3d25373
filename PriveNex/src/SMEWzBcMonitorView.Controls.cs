/*
 * Declares the monitor page's labels and check boxes. InitializeComponent creates them, applies
 * their resources and adds them to the page.
 */
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;


namespace PriveNex
{    
    public partial class SMEWzBcMonitorView : UserControl, ISMWizardPageEx
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkValBcSvr;
        private System.Windows.Forms.CheckBox checkValCon;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelBcSvrVal;
        private System.Windows.Forms.Label labelLunConnVal;
    }
}
