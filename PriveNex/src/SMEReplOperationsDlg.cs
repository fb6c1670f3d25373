/*
 * Shows snap mirrors as checkable rows in a grid inherited from the base dialog and hands back the
 * rows the user ticked. The constructor only stores the list, so the caller must call
 * LoadOperationsDlg to fill the grid. LoadGrid tags each row with its mirror. The Start click
 * reads those tags back into SelectedMirrors. If nothing is ticked, it warns the user and sets
 * DialogResult to None, which cancels any close the button would cause.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using SMEStrings;

using SMBCUILib;
using SMBCInterfaces;
using SMBCServiceProxy;

namespace PriveNex
{
    public class SMEReplOperationsDlg : SMBCUILib.SMReplOperationsDlg
    {
        #region Class Data
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Replaced by the constructor argument, which is kept as a reference rather than copied.
        /// </summary>
        private List<SMSnapMirror> mirrors = new List<SMSnapMirror>();
        private List<SMSnapMirror> mirrorsSelected = new List<SMSnapMirror>();
        #endregion

        /// <summary>
        /// Matches LoadGrid's signature so LoadGrid can post itself to the UI thread through
        /// BeginInvoke.
        /// </summary>
        public delegate void LoadGridDelegate(DataGridView grid, List<SMSnapMirror> lstMirrors);

        public SMEReplOperationsDlg(List<SMSnapMirror> mirrorInfo)
        {
            StringTable.InitializeCulture(null);

            InitializeComponent();
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            this.Load += new EventHandler(SMEReplOperationsDlg_Load);
            this.mirrors = mirrorInfo;
        }

        private void SMEReplOperationsDlg_Load(object sender, EventArgs e)
        {
        }

        private void buttonStart_Click(System.Object sender, System.EventArgs e)
        {
            if (smMirrors.gridBcSites.Rows.Count > 0)
            {
                // collect every checked snapmirror in the list
                foreach (DataGridViewRow row in smMirrors.gridBcSites.Rows)
                {
                    // Only rows whose Tag holds a mirror are counted, and column 0 is the
                    // checkbox, whose Value can be null before it is set.
                    if (row.Tag != null && row.Tag is SMSnapMirror && row.Cells[0].Value != null)
                    {
                        Boolean flag = (Boolean)row.Cells[0].Value;
                        if (flag == true)
                        {
                            mirrorsSelected.Add((SMSnapMirror)row.Tag);
                        }
                    }
                }

                if (mirrorsSelected == null || mirrorsSelected.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(StringTable.GetString("SMBCSNAPIN_PLEASESELECTON_162"), SMEBCConstants._title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    // Keeps the dialog open so the user can tick a row and press Start again.
                    this.DialogResult = DialogResult.None;
                }
            }
        }

        public void LoadOperationsDlg()
        {
            // The grid is filled only here, because the Load handler does nothing.
            LoadGrid(smMirrors.gridBcSites, this.mirrors);
        }

        public List<SMSnapMirror> SelectedMirrors
        {
            get { return this.mirrorsSelected; }
        }

        public void LoadGrid(DataGridView grid, List<SMSnapMirror> lstMirrors)
        {
            int nIndex;
            int nItem;
            string error;

            try
            {
                if (this.IsDisposed == true)
                {
                    return;
                }

                // Called from another thread, the method re-posts itself to the UI thread and
                // returns at once, so the grid may still be empty when the call returns.
                if (this.InvokeRequired == true)
                {
                    LoadGridDelegate d = new LoadGridDelegate(LoadGrid);
                    this.BeginInvoke(d, new object[2] { grid, lstMirrors });
                    return;
                }

                // A null or empty list leaves any existing rows in place.
                if (grid == null || lstMirrors == null || lstMirrors.Count <= 0)
                {
                    return;
                }

                grid.Rows.Clear();

                foreach (SMSnapMirror mirror in lstMirrors)
                {
                    // A failure on one mirror drops only that row, and the others still load.
                    try
                    {
                        if (mirror.bValidSnapMirror == true)
                        {
                            // Rows start ticked, so every listed mirror counts as selected unless
                            // the user unticks it. The Tag lets buttonStart_Click recover the
                            // mirror.
                            nIndex = grid.Rows.Add(true, mirror.strSourceLocation, mirror.strDestinationLocation, SMMirrorStatusHelper.GetStatus(mirror.eSnapMirrorStatus), SMMirrorStatusHelper.GetLag(mirror.nLag), SMMirrorStatusHelper.GetState(mirror.eSnapMirrorState));
                            grid.Rows[nIndex].Tag = mirror;
                        }
                        else
                        {
                            // Invalid mirrors still get a ticked, tagged row, so they can end up
                            // in SelectedMirrors too.
                            nItem = grid.Rows.Add(true, mirror.strSourceLocation, mirror.strDestinationLocation, "does not exist", string.Empty, string.Empty);
                            grid.Rows[nItem].Tag = mirror;
                        }
                    }
                    catch (Exception)
                    {
                        // ignore this snapmirror
                    }
                }
            }
            catch (Exception ex)
            {
                error = StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_307");
                // Errors outside the per-row try, such as thread marshalling or clearing the rows,
                // are reported to the user.
                SMEBCExceptionHandler.ProcessExceptionEx(this, ex, error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing) 
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "SMEReplOperationsDlg";
        }
		
        #endregion
    }
}
