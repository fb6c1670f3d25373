/*
 * Static Write overloads, with or without a category; both bodies are empty, so nothing is
 * recorded.
 */
namespace SMEUICommon
{
    public class Logger
    {
        public static void Write(string strMessage, string strCategory)
        {
        }
        public static void Write(string strMessage)
        {
        }
    }
}
