/*
 * Registers and hosts an MMC snap-in. The empty installer class lets InstallUtil register the
 * assembly. The constructor sets up culture strings, branding, UI metadata and the small-image
 * strip before it assigns the root scope node. OnShutdown raises static shutdown flags and
 * disposes the provider of each agent held in the agent factory map.
 */
using System;
using System.ComponentModel;
using Microsoft.ManagementConsole;
using System.Drawing;
using SMEStrings;
using SMUIBaseLib;
using SMEUICommon;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SMEUISnapin
{
	/// <summary>
	/// This is the SME Snapin
	/// </summary>
	[RunInstaller(true)]
	public class InstallUtilSupport : SnapInInstaller
	{
	}

	[SnapInSettings("B93421D9-7AF1-4fff-BAFA-7DB7F280EC54",
		DisplayName = @"SnapManager for Exchange",
		Description = "Example Vendor - SME SnapIn",
		Vendor = "Example Vendor Inc")]
	public class SMESnapIn : SnapIn
	{
		protected ScopeNode m_nodeRoot = null;
		public static bool bShutdown = false;

		public delegate UInt32 ConnecttoServerDelegate(
                SMEAgent svrAgent,
                string strServer);

		public SMESnapIn()
		{
			StringTable.InitializeCulture(null);
			BootMode bootMode = SystemInformation.BootMode;
			// Outside a normal boot, the constructor shows a message and returns early, so no
			// images are loaded and no root node is assigned.
			if (bootMode != BootMode.Normal)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_THISAPPLICATION_4172"),
					StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416"));
				return;
			}
			
			// Branding failures are swallowed so construction continues.
			try
			{
				SMEKeyStrings.SetBranding(true);
			}
			catch (System.Exception)
			{
			}

            SMEUIMetaData.LoadUIMetadata();

			// Loading the images
			Color colorImagesTransparencyKey = Color.FromArgb(0, 255, 0);
			Bitmap bmpSMEImg = new
				System.Drawing.Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream(
				"SMEUISnapin.SMEImageList.bmp"));
			// Pure green pixels (0, 255, 0) in the strip render as transparent.
			base.SmallImages.TransparentColor = colorImagesTransparencyKey;
			base.SmallImages.AddStrip(bmpSMEImg);

			//
			// Set the root node of the ScopeNode tree for the snap-in.
			//
			base.RootNode = new SMEExRootNode();
		}

		/// <summary>
		/// This is the appropriate place for the snap-in to release any
		/// resources acquired during its execution.
		/// </summary>
		/// <param name="status"></param>
		protected override void OnShutdown(AsyncStatus status)
		{
			try
			{
				SMESnapIn.bShutdown = true;
				SMTree.bShutDown = true;

				// Entries with a null agent or a null provider are skipped.
				foreach (KeyValuePair<string, SMEAgent> p in
					SMEAgentFactory.m_Map)
				{
					if (p.Value == null)
						continue;

					if (p.Value.m_Provider == null)
						continue;

					p.Value.m_Provider.Dispose();
				}

				// Reached only if every Dispose succeeds; any exception in this block is
				// swallowed.
				base.OnShutdown(status);
			}
			catch (System.Exception)
			{
			}
		}
	}
}
