namespace SMBCCommonLib {
    /// <summary>
    /// The library's resources: SMActivityDefs is the activity metadata (name, description,
    /// assembly and type of each workflow activity) read by SMActivityMetadataStore.
    /// </summary>
    internal class SMBCResources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal SMBCResources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((SMBCResources.resourceMan == null)) {
                    SMBCResources.resourceMan = new global::System.Resources.ResourceManager("SMBCCommonLib.SMBCResources", typeof(SMBCResources).Assembly);
                }
                return SMBCResources.resourceMan;
            }
        }

        internal static string SMActivityDefs {
            get {
                return ResourceManager.GetString("SMActivityDefs", null);
            }
        }
    }
}
