/*
 * Static logging entry points that take a message, with or without a category string.
 */
namespace SMUIBaseLib
{
	public class Logger
	{
		public static void Write( string strMessage, string strCategory)
		{
		}

		public static void Write(string strMessage)
		{
		}

	}
}
