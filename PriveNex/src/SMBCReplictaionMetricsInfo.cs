/*
 * Computes replication health figures for a list of mirrors and turns the figures for the two
 * directions into a single status record. GetReplicationMetrics makes one pass over the list and
 * counts the connected mirrors. It also tracks the minimum, maximum and sum of the lags, which
 * give the spread and the average. GetReplicationMetricsData takes two of these results, one for
 * each direction between the production and DR storage. It picks the direction to report and fills
 * the source, destination, status text, lag figures and counts of the returned record.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using SMBCInterfaces;

namespace PriveNex
{
    /// <summary>
    /// One direction's figures. Every lag field stays -1 until GetReplicationMetrics assigns it.
    /// </summary>
    public class SMBCReplicationMetrics
    {
        public int nWorkingMirrors = 0;
        public int nMirrors = 0;

        /// <summary>
        /// Returns true whenever working is at least total, so 0 of 0 also counts as all up. That
        /// is why callers also check nMirrors &gt; 0.
        /// </summary>
        public bool AreAllMirrorsUp()
        {
            if (nWorkingMirrors < nMirrors)
                return false;
            else
                return true;
        }

        /// <summary>
        /// True as soon as one mirror is counted as working; the total is not consulted.
        /// </summary>
        public bool AreSomeMirrorsUp()
        {
            if (nWorkingMirrors > 0)
                return true;
            else
                return false;
        }

        public int nMaximumLag = -1;
        public int nAverageLag = -1;
        /// <summary>
        /// Holds the maximum lag minus the minimum lag; it is not a statistical variance.
        /// </summary>
        public int nLagVariance = -1;
        public int nMinimimLag = -1;
    }

    /// <summary>
    /// The record that GetReplicationMetricsData fills from the direction it chooses.
    /// </summary>
    public class SMBCReplictaionMetricsInfo
    {
        public int nTotalMirrrors = 0;
        public int nWorkingMirrrors = 0;
        public string strSource = String.Empty;
        public string strDestination = String.Empty;
        public string strStatus = String.Empty;

        /// <summary>
        /// Copied from the chosen direction; -1 remains when no direction was chosen or no lag was
        /// computed.
        /// </summary>
        public int tAverageLag = -1;
        public int tLagVariance = -1;
    }

    public class SMBCReplicationMetricsMgr
    {
        /// <summary>
        /// Always assigns a fresh metrics object, even when the list is null or empty. In that case
        /// the counts stay 0 and the lags stay -1.
        /// </summary>
        public static void GetReplicationMetrics(List<SMSnapMirror> mirrors, out SMBCReplicationMetrics metrics)
        {
            metrics = new SMBCReplicationMetrics();

            try
            {
                if (mirrors == null || mirrors.Count <= 0)
                    return;

                // The first valid entry seeds max and min so the loop only widens them. For example,
                // lags 10, 40 and 25 give max 40 and min 10.
                int nMaximumLag = -1;
                int nMinimumLag = -1;
                bool bLagSeeded = false;
                long nSum = 0;
                List<SMSnapMirror> connectedMirrors = new List<SMSnapMirror>();
                foreach (SMSnapMirror mirror in mirrors)
                {
                    // Null entries and entries flagged invalid are left out of the lag figures and
                    // the working count. They still count toward nMirrors below.
                    if (mirror == null || mirror.bValidSnapMirror == false)
                        continue;
                        
                    // Only mirrors in the SNAPMIRRORED state count as working; other valid states
                    // still add their lag.
                    if(mirror.eSnapMirrorState == SMMirrorState.SNAPMIRROR_STATESNAPMIRRORED)
                        connectedMirrors.Add(mirror);

                    if (!bLagSeeded || mirror.nLag > nMaximumLag)
                        nMaximumLag = mirror.nLag;
                    if (!bLagSeeded || mirror.nLag < nMinimumLag)
                        nMinimumLag = mirror.nLag;
                    bLagSeeded = true;

                    nSum += mirror.nLag;
                }

                // The total is the raw list count, so three valid mirrors plus one null entry give
                // nMirrors 4 and nWorkingMirrors at most 3.
                metrics.nMirrors = mirrors.Count;
                metrics.nWorkingMirrors = connectedMirrors.Count;
                metrics.nMaximumLag = nMaximumLag;
                metrics.nMinimimLag = nMinimumLag;
                // For lags 10, 40 and 25 this gives 40 - 10 = 30. If no entry was valid, both stay
                // -1 and the result is 0.
                metrics.nLagVariance = metrics.nMaximumLag - metrics.nMinimimLag;

                try
                {
                    // The sum of valid lags is divided by the full list count with integer
                    // division. For example, lags 10, 40 and 25 over four entries give 75 / 4 =
                    // 18. The list was checked to be non-empty above.
                    metrics.nAverageLag = (int)(nSum / (long)metrics.nMirrors);
                }
                catch (Exception)
                {
                    metrics.nAverageLag = -1;
                }
                catch
                {
                    metrics.nAverageLag = -1;
                }

                return;
            }
            catch(Exception e)
            {
                // Any failure is reported to the user in a message box, and metrics keeps whatever
                // fields were set before the failure.
                MessageBox.Show(
                    SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_131")
                    + SMEStrings.StringTable.GetString("SMBCSNAPIN_NDETAILS_298") + SMBCInterfaces.SMBCMsgHandler.FormatEx(e)
                    , SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_47")
                    , SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Returns a record in every path. When validation fails or an exception occurs, the caller
        /// gets the defaults prepared before the try.
        /// </summary>
        public static SMBCReplictaionMetricsInfo GetReplicationMetricsData(SMBCInterfaces.SMBCPlan plan,
            SMBCReplicationMetrics prodDrMetrics, SMBCReplicationMetrics drProdMetrics)
        {
            SMBCReplictaionMetricsInfo label = new SMBCReplictaionMetricsInfo();

            // Prefills the storage names and an error status so an early return still says which
            // storages were involved. When plan is null, the strings stay empty and the lags stay
            // -1.
            if (plan != null && plan.mirrors != null)
            {
                label.strSource = plan.mirrors.strProdStorage;
                label.strDestination = plan.mirrors.strDRStorage;
                label.nTotalMirrrors = 0;
                label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORCOULDNOTD_49");

                if (plan.mirrors.listMirrors != null)
                    label.nTotalMirrrors = plan.mirrors.listMirrors.Count;
                label.nWorkingMirrrors = 0;
            }

            try
            {
                if (plan == null || plan.mirrors == null || plan.mirrors.listMirrors == null
                    || prodDrMetrics == null || drProdMetrics == null)
                {
                    return label;
                }

                string strProdName = plan.mirrors.strProdStorage;
                string strDRName = plan.mirrors.strDRStorage;
                // The checks run in a set order: production-to-DR fully up, then DR-to-production
                // fully up, then partly up in either direction, then nothing up.
                bool bAllInProd = prodDrMetrics.nMirrors > 0 && prodDrMetrics.AreAllMirrorsUp();
                bool bSomeInProd = prodDrMetrics.AreSomeMirrorsUp();
                bool bAllInDr = drProdMetrics.nMirrors > 0 && drProdMetrics.AreAllMirrorsUp();
                bool bSomeInDr = drProdMetrics.AreSomeMirrorsUp();

                // A direction counts as all up here only when it has at least one mirror.
                if (bAllInProd)
                {
                    label.strSource = strProdName;
                    label.strDestination = strDRName;
                    label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ALLTHEREPLICAT_50");
                    label.tAverageLag = prodDrMetrics.nAverageLag;
                    label.tLagVariance = prodDrMetrics.nLagVariance;
                    label.nTotalMirrrors = prodDrMetrics.nMirrors;
                    label.nWorkingMirrrors = prodDrMetrics.nWorkingMirrors;
                }
                else if (bAllInDr)
                {
                    label.strSource = strDRName;
                    label.strDestination = strProdName;
                    label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ALLTHEREPLICAT_50");
                    label.tAverageLag = drProdMetrics.nAverageLag;
                    label.tLagVariance = drProdMetrics.nLagVariance;
                    label.nTotalMirrrors = drProdMetrics.nMirrors;
                    label.nWorkingMirrrors = drProdMetrics.nWorkingMirrors;
                }                
                else if(bSomeInProd || bSomeInDr)
                {
                    // A partial result reports the direction with more working mirrors. The status
                    // key depends on whether the other direction also has working mirrors. For
                    // example, 3 against 0 gives ERRORSOMEOFREP_51, while 3 against 1 gives
                    // SOMEOFREPLICAT_52.
                    if (prodDrMetrics.nWorkingMirrors > drProdMetrics.nWorkingMirrors)
                    {                        
                        label.strSource = strProdName;
                        label.strDestination = strDRName;
                        label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORSOMEOFREP_51");
                        if (drProdMetrics.nWorkingMirrors != 0)
                            label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_SOMEOFREPLICAT_52");
                        label.tAverageLag = prodDrMetrics.nAverageLag;
                        label.tLagVariance = prodDrMetrics.nLagVariance;
                        label.nTotalMirrrors = prodDrMetrics.nMirrors;
                        label.nWorkingMirrrors = prodDrMetrics.nWorkingMirrors;

                    }
                    else if (prodDrMetrics.nWorkingMirrors < drProdMetrics.nWorkingMirrors)
                    {
                        label.strSource = strDRName;
                        label.strDestination = strProdName;
                        label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORSOMEOFREP_51");

                        if (prodDrMetrics.nWorkingMirrors != 0)
                            label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_SOMEOFREPLICAT_52");
                                         
                        label.tAverageLag = drProdMetrics.nAverageLag;
                        label.tLagVariance = drProdMetrics.nLagVariance;
                        label.nTotalMirrrors = drProdMetrics.nMirrors;
                        label.nWorkingMirrrors = drProdMetrics.nWorkingMirrors;

                    }
                    else
                    {
                        // On a tie, the production-to-DR direction is reported. Because this
                        // branch needs at least one working mirror, the counts here are equal and
                        // above zero.
                        label.strSource = strProdName;
                        label.strDestination = strDRName;
                        if (prodDrMetrics.nWorkingMirrors == 0)
                            label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORNONEOFREP_53");
                        else
                            label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORSOMEOFREP_51") 
                                    + SMEStrings.StringTable.GetString("SMBCSNAPIN_SOMEOFREPLICAT_52");

                        label.tAverageLag = prodDrMetrics.nAverageLag;
                        label.tLagVariance = prodDrMetrics.nLagVariance;
                        label.nTotalMirrrors = prodDrMetrics.nMirrors;
                        label.nWorkingMirrrors = prodDrMetrics.nWorkingMirrors;
                    }
                }
                else
                {
                    // No direction has a working mirror, so the production-to-DR figures are
                    // reported with the ERRORNONEOFTHE_54 status.
                    label.strSource = strProdName;
                    label.strDestination = strDRName;
                    label.strStatus = SMEStrings.StringTable.GetString("SMBCSNAPIN_ERRORNONEOFTHE_54");
                    label.tAverageLag = prodDrMetrics.nAverageLag;
                    label.tLagVariance = prodDrMetrics.nLagVariance;
                    label.nTotalMirrrors = prodDrMetrics.nMirrors;
                    label.nWorkingMirrrors = prodDrMetrics.nWorkingMirrors;
                }
                
                return label;
            }
            catch (System.Exception e)
            {
                // The exception is shown to the user, and the record is returned as filled so far.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_47")
                    + SMEStrings.StringTable.GetString("SMBCSNAPIN_DETAILS_137") + SMBCInterfaces.SMBCMsgHandler.FormatEx(e)
                    , SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return label;
            }
            catch
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_299")
                    , SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return label;
            }
        }
    }
}
