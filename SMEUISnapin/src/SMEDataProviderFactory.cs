namespace SMEUISnapin
{
    /*
     * A class/factory to produce instances of various objects of type
     * IDataProvider as per the requeted Instance type.
     */
    public class SMEDataProviderFactory
    {
        /// <summary>
        /// Always returns null; no provider type is handled here.
        /// </summary>
        public static object GetUIDataProvider(SMEDataPvdrType typeDataPvdr)
        {
            object objRetValue = null;
            return objRetValue;
        }

        /// <summary>
        /// Always returns null, whatever the type and context.
        /// </summary>
        public static ISMEUIDataProvider GetUIDataProvider(SMEDataPvdrType typeDataPvdr, 
            object context)
        {
            return null;
        }
    }
}
