/*
 * Receives business continuance callbacks for a cmdlet and turns text progress updates into queued
 * messages. BCProgressNotification pushes each non-empty string onto SMEMsgQueue and then sets its
 * evtSync event so a waiting reader can pick it up. The completion callbacks answer only through
 * bAbort, and the other notifications are accepted and ignored.
 */
using System;
using SMBCInterfaces;
using System.Management.Automation;

namespace SMEPSSnapin
{
    public class SMEBCSink:ISMBusinessContinuanceCallback
    {
        public Cmdlet cmd;
        public SMEBCSink(Cmdlet cmdlet)
        {
            cmd=cmdlet;
        }
        #region Interface implemntation SMBCInterfaces.ISMBusinessContinuanceCallback

        public void BCSiteCleanupCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCCleanupResults resSiteValidation, out bool bAbort)
        {
            // Site cleanup, offline and site validation completions all answer false in bAbort.
            bAbort=false;
        }
        public void BCExOfflineCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCExOfflineResults resExOffline, out bool bAbort)
        {
            bAbort=false;
        }
        public void BCSiteValidationCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCSiteValidationResults resSiteValidation, out bool bAbort)
        {
            bAbort=false;
        }
        public void BreakMirrorsCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCBreakMirrorResults resMirrorValidation, out bool bAbort)
        {
            // The mirror breaking, LUN connection, reinstation and restore completions all set
            // bAbort to true.
            bAbort=true;
        }
        public void LunConnectionsCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCLunConnectionResults resLunConnections, out bool bAbort)
        {
            bAbort=true;
        }
        
        public void SMBCExReInstationCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCExReInstationResults resExReInstatation, out bool bAbort)
        {
            bAbort=true;
        }
        
        public void RestoreCompleted(SMBCInterfaces.SMBCOperationStatus status, SMBCInterfaces.SMBCRestoreResults resExShutdownResults, out bool bAbort)
        {
            bAbort=true;
        }
        /// <summary>
        /// Activity starts, detailed progress info and LUN connect progress are accepted but not
        /// acted on.
        /// </summary>
        public void BCActivityStarted(string strActivityName)
        {}
        public void BCProgressNotificationEx(SMBCInterfaces.SMBCProgressInfo infoBCProgress)
        {
        }
        
        public void BCProgressNotification(string strProgressInfo)
        {

            // Any exception from the queue is swallowed, so a failed push never reaches the caller
            // of this callback.
            try
            {
                // Null or empty strings are dropped without signalling the event.
                if (! String.IsNullOrEmpty(strProgressInfo))
                {
                    // Pushing before Set means the entry is already queued when the event wakes a
                    // reader.
                    SMEMsgQueue.Push(strProgressInfo);
                    SMEMsgQueue.evtSync.Set();
                }
            }
            catch (Exception) { }
        }
        public void BCLunConnectProgressNotification(SMBCInterfaces.SMBCLunConnectProgressInfo infoBCProgress)
        {
        }
        
        #endregion
    }
}
