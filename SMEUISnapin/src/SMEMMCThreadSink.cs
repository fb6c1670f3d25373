/*
 * Holds one shared SMESnapIn reference in a public static field, null until some code assigns it.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Management.Automation;

using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

namespace SMEUISnapin
{
    public static class SMEMMCThreadSink
    {
		public static SMESnapIn SNAPIN;
	}
}
