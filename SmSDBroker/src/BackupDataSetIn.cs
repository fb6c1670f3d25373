/*
 * Bundles a data-set name, its broker object, backup version and job ID.
 */
namespace SmSDBroker
{
    public class BackupDataSetIn
    {
        public string strDataSet;
        public CSmSDDataSet pDataSet;
        public int nBackupVersion;
        public int nJobID;
    }
}
