/*
 * Saves the mission days, the mission list for the chosen day and the clock-strip list as XML, and
 * holds the main window's handlers for that list, license and update checks, the time zone, a
 * local TCP link and printing a mission report. Each save method deletes its target file,
 * recreates an empty XML document and appends one element per entry, so every save rewrites the
 * file from scratch. The TCP link is opened by StartTcpClient, read on the bw_TcpClient worker and
 * written through ClientSend on the UI thread, and the stream and client are closed when the
 * worker ends. Printing first builds the report text in rtfEinsatzInfoPrint through
 * SetEinsatzUebersichPrint, then pages it out in DocumentToPrint_PrintPageEinsatzInfo, which uses
 * iPrintPage as its page counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Reflection;
using System.Linq;
using System.Net.Sockets;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace CysaZo
{
	public partial class MainForm : Form
	{	
		/// <summary>
		/// Rewrites einsatztage.xml under _PATH2EINUEBER from listEinsatzTage, with one EINSATZTAG
		/// element holding a datum child per entry; any exception is logged under SAVEEINSATZTAGE
		/// and not passed on.
		/// </summary>
		public void SaveEinsatzTage()
		{			
			string sxmlFile = "einsatztage.xml";
			string path2XmlFile = Path.Combine(_PATH2EINUEBER, sxmlFile);			
			
			try
			{
				// Deleting first means an empty list leaves no file behind, and a non-empty list
				// is written into a freshly created document.
				if (File.Exists(path2XmlFile)) {
					File.Delete(path2XmlFile);
				}
				
				// With no days there is nothing to write, and the old file is already gone.
				if (listEinsatzTage.Count < 1)
				{
					return;
				}
				
				if (File.Exists(path2XmlFile) == false) {
					createXMLFile(path2XmlFile, "Enthält die Einsatztage");
				}
				
				XDocument xmldoc = XDocument.Load(path2XmlFile);
				
				for (int r = 0; r < listEinsatzTage.Count; r++)
				{
					// A date in dd.mm.yyyy form, with its first dot past index 0, is reordered to
					// yyyy-mm-dd. The list entry itself is overwritten, so listEinsatzTage keeps
					// the converted form after saving. A dotted date without three parts throws
					// and ends the save through the catch.
					if (listEinsatzTage[r].datum.IndexOf('.') > 0)
		      		{
		      			string[] asd = listEinsatzTage[r].datum.Split('.');
		      			listEinsatzTage[r].datum = String.Format("{0}-{1}-{2}", asd[2], asd[1], asd[0]);
		      		}
		      		
					xmldoc.Root.Add(new XElement("EINSATZTAG", new XElement("datum", listEinsatzTage[r].datum)));
				}
				
				xmldoc.Save(path2XmlFile);

			} catch (Exception ex) {
		      WriteLog(ex.Message, "SAVEEINSATZTAGE");		    
			}
		}
		
		
		/// <summary>
		/// Saves the mission days first, then writes listEinsatz for the day shown in cboEinTag to
		/// its own file. Returns false only when an exception occurs after the file name is built.
		/// An empty list deletes the file and still counts as success.
		/// </summary>
		public bool SaveEinsatzUebersicht()
		{			
			SaveEinsatzTage();

			string sTagAktuelleListe = cboEinTag.Text;
			
			// The day from the combo box gets the same dd.mm.yyyy to yyyy-mm-dd reordering as in
			// SaveEinsatzTage, so the file name uses the stored day format.
			if (sTagAktuelleListe.IndexOf('.') > 0)
      		{
      			string[] asd = sTagAktuelleListe.Split('.');
      			sTagAktuelleListe = String.Format("{0}-{1}-{2}", asd[2], asd[1], asd[0]);
      		}

			// The name combines both club numbers and the day, so each club and day gets a
			// separate file.
			string sxmlFile = "einsatz_" + sClubRegvNr + "_" + sClubRvNr + "_" + sTagAktuelleListe + ".xml";
			string path2XmlFile = Path.Combine(_PATH2EINUEBER, sxmlFile);			
			
			try
			{
				if (File.Exists(path2XmlFile)) {
					File.Delete(path2XmlFile);
				}
				
				if (listEinsatz.Count < 1)
				{
					return true;
				}
				
				if (File.Exists(path2XmlFile) == false) {
					createXMLFile(path2XmlFile, "Enthält die Einsätze");
				}
				
				XDocument xmldoc = XDocument.Load(path2XmlFile);
				
				// One EINSATZ element per entry; anzahl_tauben is written as its ToString text and
				// the other fields as they are.
				for (int r = 0; r < listEinsatz.Count; r++)
				{
					xmldoc.Root.Add(new XElement("EINSATZ", new XElement("schlag", listEinsatz[r].schlag),
					                             new XElement("znr", listEinsatz[r].znr),
					                             new XElement("mc", listEinsatz[r].mcserno),
					                             new XElement("anz", listEinsatz[r].anzahl_tauben.ToString()),
					                             new XElement("erste", listEinsatz[r].erste_taube),
					                             new XElement("ort", listEinsatz[r].aort),
					                             new XElement("mctyp", listEinsatz[r].mctyp)));
				}
				
				xmldoc.Save(path2XmlFile);

			} catch (Exception ex) {
		      WriteLog(ex.Message, "SAVEUEBERSICHT");		    
		      return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Writes every row of lvInfo to bgs.xml as BG elements, taking sub-items 0 to 7 in column
		/// order. Returns false and logs under SAVEUEBERSICHT on any exception, for instance a row
		/// with fewer than eight sub-items.
		/// </summary>
		public bool SaveUebersicht()
		{			
			string sxmlFile = "bgs.xml";
			// Unlike the mission files, this one sits in the directory of the executing assembly,
			// not under _PATH2EINUEBER.
			string path2XmlFile = Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), sxmlFile);			
			
			try
			{
				if (File.Exists(path2XmlFile)) {
					File.Delete(path2XmlFile);
				}
				
				// createAndLoadXML takes no path, so the Load below depends on it producing the
				// file at this same location; otherwise Load throws and the method returns false.
				if (File.Exists(path2XmlFile) == false) {
					createAndLoadXML();
				}

				
				XDocument xmldoc = XDocument.Load(path2XmlFile);
				
				// Rows are saved in their current display order, so a column sort through
				// SortListView changes the saved order.
				for (int x = 0; x < lvInfo.Items.Count; x++)
				{					
					string szeit = lvInfo.Items[x].SubItems[0].Text;
					string skw = lvInfo.Items[x].SubItems[1].Text;
					string sort = lvInfo.Items[x].SubItems[2].Text;
					string smc = lvInfo.Items[x].SubItems[3].Text;
					string sschlag = lvInfo.Items[x].SubItems[4].Text;
					string snr = lvInfo.Items[x].SubItems[5].Text;
					string sus = lvInfo.Items[x].SubItems[6].Text;
					string spfad = lvInfo.Items[x].SubItems[7].Text;
					
					xmldoc.Root.Add(new XElement("BG", new XElement("zeit", szeit),
					                             new XElement("kw", skw),
					                             new XElement("ort", sort),
					                             new XElement("mc", smc),
					                             new XElement("schlag", sschlag),
					                             new XElement("nr", snr),
					                             new XElement("us", sus),
					                             new XElement("pfad", spfad)));
				}
				
				xmldoc.Save(path2XmlFile);

			} catch (Exception ex) {
		      WriteLog(ex.Message, "SAVEUEBERSICHT");		    
		      return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Opens the system info window modeless, giving it this form.
		/// </summary>
		void Button1Click(object sender, EventArgs e)
		{
			frmSysInfo fSys = new frmSysInfo(this);
			fSys.Show();
		}

		/// <summary>
		/// Rebuilds listAbschlaege to follow the rows of lvInfo, matching each row to an entry by
		/// the time text in sub-item 0. For each row the first entry with the same zeit is copied
		/// field by field into a new object; rows without a match are skipped and entries not shown
		/// in the list view are dropped. Two rows with the same time both receive a copy of the
		/// first matching entry.
		/// </summary>
		void SortListAbschlaege()
		{
			// An empty list view leaves listAbschlaege empty as well.
			if (lvInfo.Items.Count < 1) 
			{
				listAbschlaege = null;
				listAbschlaege = new List<clsAbschlaege>();
			} else {
				List<clsAbschlaege> listAbschTemp = new List<clsAbschlaege>();
				
				for (int t = 0; t < lvInfo.Items.Count; t++)
				{
					int iIdx = -1;
					string sZeit = lvInfo.Items[t].SubItems[0].Text;
					
					for (int i = 0; i < listAbschlaege.Count; i++)
					{
						if (listAbschlaege[i].zeit == sZeit) {
							iIdx = i;
							// Moving i past the end stops the search at the first match.
							i = listAbschlaege.Count + 1;
						}
					}
					
					
				
					if (iIdx > -1) {
						// A new object is built for each row, so the rebuilt list holds its own
						// objects rather than the old list's.
						clsAbschlaege aneu = new clsAbschlaege();
						aneu.zeit = listAbschlaege[iIdx].zeit;
						aneu.kw = listAbschlaege[iIdx].kw;
						aneu.ort = listAbschlaege[iIdx].ort;
						aneu.mc = listAbschlaege[iIdx].mc;
						aneu.schlag = listAbschlaege[iIdx].schlag;
						aneu.znr = listAbschlaege[iIdx].znr;
						aneu.pfad_us = listAbschlaege[iIdx].pfad_us;
						
						aneu.anz_zo = listAbschlaege[iIdx].anz_zo;
						aneu.anschlag = listAbschlaege[iIdx].anschlag;
						aneu.ab_solroza = listAbschlaege[iIdx].ab_solroza;
						aneu.ab_gps = listAbschlaege[iIdx].ab_gps;
						aneu.ab_diff = listAbschlaege[iIdx].ab_diff;
						
						listAbschTemp.Add(aneu);
					}
				}
				
				listAbschlaege = null;
				listAbschlaege = new List<clsAbschlaege>();
				listAbschlaege = listAbschTemp;
			}
		}
		
		/// <summary>
		/// On a right click over a row, stores that row's index in iLvInfoSelIdx for the context
		/// menu handlers and opens the menu at the mouse position. A click on empty space leaves
		/// iLvInfoSelIdx as it was.
		/// </summary>
		void LvInfoMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
			     // Index an der Mausposition holen
			     ListViewHitTestInfo ht = lvInfo.HitTest(e.Location);
			     // Wenn Index gefunden wurde
			     if (ht.Item != null)           
			     {
			     	iLvInfoSelIdx = ht.Item.Index;
                    // Kontextmenü anzeigen
                    contextMenu.Show((Control) lvInfo, e.Location);
			     }
			}
		}
		
		/// <summary>
		/// After a yes/no prompt, deletes the clock-strip file of the row chosen by the last right
		/// click and removes that row. The path is the folder in sub-item 7 combined with the file
		/// name in sub-item 6. A missing file is not an error, and the row is still removed.
		/// </summary>
		void TsmLoeschenClick(object sender, EventArgs e)
		{
			if (iLvInfoSelIdx == -1) {
				return;
			}
			else
			{
				try
				{
					//Frage 
					if (MessageBox.Show("Wirklich löschen?", "Löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						string sFilename = lvInfo.Items[iLvInfoSelIdx].SubItems[6].Text;
						string sFilePath = Path.Combine(lvInfo.Items[iLvInfoSelIdx].SubItems[7].Text, sFilename);
						
						if (File.Exists(sFilePath)) {
							File.Delete(sFilePath);
						}
						
						lvInfo.Items[iLvInfoSelIdx].Remove();						
					}
				} catch (Exception)
				{
					// Any failure ends here with an error box, including an index that is no
					// longer inside the list.
					MessageBox.Show("Der Uhrenstreifen kann nicht gelöscht werden!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Builds the same path as TsmLoeschenClick, folder from sub-item 7 plus file name from
		/// sub-item 6, and hands it to OpenWithShell. Failures show an error box.
		/// </summary>
		void TsmShowUsClick(object sender, EventArgs e)
		{
			if (iLvInfoSelIdx == -1) {
				return;
			}
			else
			{
				try
				{
					string sFilename = lvInfo.Items[iLvInfoSelIdx].SubItems[6].Text;
					string sFilePath = Path.Combine(lvInfo.Items[iLvInfoSelIdx].SubItems[7].Text, sFilename);
					
					// Opens the file with the program the system associates with its type.
					OpenWithShell(sFilePath);
			
				} catch (Exception)
				{
					MessageBox.Show("Der Uhrenstreifen kann nicht angezeigt werden!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		}
		
		
		/// <summary>
		/// Clicking a column header sorts lvInfo by that column through lvwColumnSorter.
		/// </summary>
		void LvInfoColumnClick(object sender, ColumnClickEventArgs e)
		{
			SortListView(e.Column);
		}

		/// <summary>
		/// A second click on the current sort column flips between ascending and descending. A
		/// click on any other column makes it the sort column and starts ascending.
		/// </summary>
		private void SortListView(int col){
            /* Wenn Spalte schon sortiert nach Ascendig/Descendig umschalten */
            if (col == lvwColumnSorter.SortColumn){
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                    lvwColumnSorter.Order = SortOrder.Descending;
                else
                    lvwColumnSorter.Order = SortOrder.Ascending;
            }else{
                lvwColumnSorter.SortColumn = col;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Sortieren
            lvInfo.Sort();
        }
		
		/// <summary>
		/// Combines the Us path with kw_ plus the week number, and with the flight number below
		/// that when one is entered; for week 12 and flight 3 under base this gives base\kw_12\3.
		/// Because the flight number is trimmed, the check passes only for a non-empty number.
		/// </summary>
		void BtnFiOkClick(object sender, EventArgs e)
		{
			string sKw = numFlugKW.Value.ToString();
			string sFluNr = txtFlugNr.Text.Trim();
			string sUsPfad = txtPfadUs.Text.Trim();
			
			sKw = "kw_" + sKw;
			string sUsPath = Path.Combine(sUsPfad, sKw);
			if (!String.IsNullOrEmpty(sFluNr) || !String.IsNullOrWhiteSpace(sFluNr))
			{
				string sFlugNrPath = Path.Combine(sUsPath, sFluNr);
			}
			
		}


		
		/// <summary>
		/// Switches the system time zone to the named Windows zone, W. Europe Standard Time by
		/// default. It reads the zone's Dlt, Std and TZI values from the registry's Time Zones key
		/// and passes them to the Win32 setter. Returns true on success; otherwise it logs a
		/// message chosen by the last Win32 error and returns false.
		/// </summary>
		public bool SetTimeZone(String zone = "W. Europe Standard Time")
        {
            using RegistryKey TimeZones = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones");
            // First throws when no subkey has exactly this name, so an unknown zone ends in an
            // exception rather than a false result.
            String timezone = TimeZones.GetSubKeyNames().Where(s => s == zone).First();
            using RegistryKey TimeZoneKey = TimeZones.OpenSubKey(timezone);
            string DaylightTimeName = (string)TimeZoneKey.GetValue("Dlt");
            string StandardTimeName = (string)TimeZoneKey.GetValue("Std");
            byte[] timezoneinfo = (byte[])TimeZoneKey.GetValue("TZI");
            // The TZI byte block is unpacked into the bias and transition-date fields that are
            // copied below.
            RegistryTimeZoneInformation TZI = new RegistryTimeZoneInformation(timezoneinfo);
            // Changing the time zone requires SeTimeZonePrivilege to be enabled in the process
            // token; it is disabled again after the call.
            TokenPrivilegesAccess.EnablePrivilege("SeTimeZonePrivilege");
            bool Success;
            int Err;
            // Below major version 6 the older SetTimeZoneInformation is used; 6 and later use
            // SetDynamicTimeZoneInformation, which also carries the zone's key name.
            if (Environment.OSVersion.Version.Major < 6)
            {
                //XP or less
                TimeZoneInformation tzix = new TimeZoneInformation();
                tzix.Bias = TZI.Bias;
                tzix.DaylightBias = TZI.DaylightBias;
                tzix.StandardBias = TZI.StandardBias;
                tzix.DaylightDate = TZI.DaylightDate;
                tzix.StandardDate = TZI.StandardDate;
                tzix.DaylightName = DaylightTimeName;
                tzix.StandardName = StandardTimeName;
                Success = SetTimeZoneInformation(ref tzix);
            }
            else
            {
				//Vista Or Win7 Or Win8
                DynamicTimeZoneInformation tzx = new DynamicTimeZoneInformation();
                tzx.Bias = TZI.Bias;
                tzx.DaylightBias = TZI.DaylightBias;
                tzx.StandardBias = TZI.StandardBias;
                tzx.DaylightDate = TZI.DaylightDate;
                tzx.StandardDate = TZI.StandardDate;
                tzx.DaylightName = DaylightTimeName;
                tzx.StandardName = StandardTimeName;
                tzx.TimeZoneKeyName = timezone;
                // false leaves automatic daylight-saving adjustment on.
                tzx.DynamicDaylightTimeDisabled = false;

                Success = SetDynamicTimeZoneInformation(ref tzx);
            }
            // The error is read right after the setter and before DisablePrivilege, since that
            // later call could replace the last Win32 error.
            Err = Marshal.GetLastWin32Error();
            TokenPrivilegesAccess.DisablePrivilege("SeTimeZonePrivilege");
            if (Success) { return true; }
            if (Err == 5)
            { //Access Denied
                WriteLog("Error: Access denied... Try running application as administrator.", "SETTIMEZONE");
                
            }
            else if (Err == CORSEC_E_MISSING_STRONGNAME)
            { //Unsigned
            	WriteLog("Error: Application is not signed ... Right click the project > Signing > Check 'Sign the assembly'.", "SETTIMEZONE");
            }
            else
            {
            	WriteLog("Win32Error: " + Err + "\nHRESULT: " + Marshal.GetHRForLastWin32Error(), "SETTIMEZONE");
            }
            return false;
        }
		
		/// <summary>
		/// Checks the stored license code against the club numbers and its expiry. The code must be
		/// exactly 24 characters; it is decrypted with sLizKey, and the first three characters must
		/// equal sClubRegvNr and the next two sClubRvNr. On a match _bLizenzVorhanden is set,
		/// PruefeLizenzDatum decides _bLizenzOk and the result, and the expiry text and remaining
		/// days are stored. Missing values return false with both flags cleared, and decryption
		/// errors are rethrown.
		/// </summary>
		public bool PruefeLizenz(string liz = "")
		{
			_bLizenzOk = false;
			_bLizenzVorhanden = false;

			bool bOk = false;
			// Each of these tests passes for any non-empty string, whitespace included, so the
			// nested checks only rule out null or empty values.
			if (!String.IsNullOrEmpty(sClubRegvNr) || !String.IsNullOrWhiteSpace(sClubRegvNr))
			{
				if (!String.IsNullOrEmpty(sClubRvNr) || !String.IsNullOrWhiteSpace(sClubRvNr))
				{
					if (!String.IsNullOrEmpty(sLizenzCode) || !String.IsNullOrWhiteSpace(sLizenzCode))
					{
						
						if (sLizenzCode.Length != 24)
						{
							_bLizenzOk = false;
							_bLizenzVorhanden = false;
							return false;
						}
						
						clsLizenz lic = new clsLizenz();
						try
						{
							string decryptedData = lic.DeCrypt(sLizKey, sLizenzCode);
							// A decrypted text shorter than five characters makes Substring throw,
							// and that exception is rethrown below.
							if (decryptedData.Substring(0,3) == sClubRegvNr && decryptedData.Substring(3,2) == sClubRvNr) 
							{
								_bLizenzVorhanden = true;
								
								string[] lizDatumTage = null;
								if (PruefeLizenzDatum(decryptedData, out lizDatumTage)) {
									bOk = true;
									_bLizenzOk = true;
								} else {
									bOk = false;
									_bLizenzOk = false;
								}
								
								// PruefeLizenzDatum fills a two-element array whenever it returns,
								// so the expiry text and day count are stored even for an expired
								// license, with a negative count kept as parsed.
								if (lizDatumTage.Length == 2) {
									iLizenzTageGueltig = 0;
									int.TryParse(lizDatumTage[1], out iLizenzTageGueltig);
									sLizenzDatumGueltig = lizDatumTage[0];
								}	

							} else {
								bOk = false;
							}



						} catch (Exception)
						{
							throw;
						} finally {
							lic = null;
						}									
						
					}					
				}				
			}
			
			return bOk;
		}
		
		/// <summary>
		/// Reads a ddmmyy expiry from the text after the first underscore and treats the year as
		/// 20yy. aDatum[0] gets dd.mm.20yy and aDatum[1] the remaining count; the result is true
		/// while that count is zero or more, so the expiry day itself still passes. Without an
		/// underscore, IndexOf returns -1 and the date is read from the start of the string.
		/// </summary>
		public bool PruefeLizenzDatum(string str, out string[] aDatum)
		{
			aDatum = new string[2];
			
			string deDat = str.Substring(str.IndexOf('_') + 1);
			
			string dd = deDat.Substring(0,2);
			string mm = deDat.Substring(2,2);
			string yy = "20" + deDat.Substring(4,2);
			
			DateTime aktDatum = DateTime.UtcNow;
			DateTime licenceDatum = new DateTime(Convert.ToInt32(yy), Convert.ToInt32(mm), Convert.ToInt32(dd), 0, 0, 0, DateTimeKind.Utc);
			
			// Both dates go through ToUnixTimeStamp with unit d, and each value is truncated to
			// int before subtracting. For example, 19500.0 for the license and 19490.6 for now
			// give 19500 − 19490 = 10.
			double lActUxTime = _cHelp.ToUnixTimeStamp(aktDatum, "d");
			double lLizUxTime = _cHelp.ToUnixTimeStamp(licenceDatum, "d");
			
			int iRestZeit = (int)lLizUxTime - (int)lActUxTime;
			
			aDatum[0] = String.Format("{0}.{1}.{2}", dd, mm, yy);
			aDatum[1] = String.Format("{0}", iRestZeit);
			
			bool bReturn = false;
			if (iRestZeit < 0)
			{
				bReturn = false;
			} else {
				bReturn = true;
			}
			
			return bReturn;
		}
		
		/// <summary>
		/// Shows the club form modally and disposes it once it closes.
		/// </summary>
		public void ShowFrmClub()
		{
			using (frmClub fCo = new frmClub(this))
			{
				fCo.ShowDialog();
			}
		} 
		
		/// <summary>
		/// Asks _cNet.CheckUpdate for the server's version, build number and version date, and
		/// returns four strings: the status JA, NEIN or ERR, then those three server values. A
		/// higher version number counts as an update. With equal version numbers, a different build
		/// number counts only when _APPDATE is earlier than the server date. _bHasUpdates follows a
		/// JA result, and any exception gives ERR.
		/// </summary>
		public string[] CheckForUpdate()
		{
			_bHasUpdates = false;
			string[] arResult = new string[4];
			arResult[0] = "NEIN";
			arResult[1] = "";
			arResult[2] = "";
			arResult[3] = "";
			try
			{
				string[] arVersion = _cNet.CheckUpdate();
				
				if (!String.IsNullOrEmpty(arVersion[0])) {
					int iVersion = -1;
					// Versions are compared as integers with the dots removed, e.g. 1.2.3 becomes
					// 123 and 1.10.0 becomes 1100. Text that does not parse leaves 0, which leads
					// to ERR below.
					int.TryParse(arVersion[0].Replace(".", ""), out iVersion);
					
					int iActVersion = -1;
					int.TryParse(_cGAI._asVersion.Replace(".", ""), out iActVersion);
					
					// Both dates are split as dd.mm.yyyy; fewer than three parts or a non-numeric
					// part throws and is caught as ERR.
					string[] appvalues = _APPDATE.Split('.');
					string[] versiondate = arVersion[2].Split('.');
					
					DateTime actdate = new DateTime(Convert.ToInt32(appvalues[2]), Convert.ToInt32(appvalues[1]), Convert.ToInt32(appvalues[0]));
					DateTime serverdate = new DateTime(Convert.ToInt32(versiondate[2]), Convert.ToInt32(versiondate[1]), Convert.ToInt32(versiondate[0]));
					
					double lActUxTime = _cHelp.ToUnixTimeStamp(actdate, "s");
					double lServerUxTime = _cHelp.ToUnixTimeStamp(serverdate, "s");
					
					
					if (iVersion > 0 && iActVersion > 0) {
						
						// Nothing is flagged when both the version and the build number match.
						if ((iVersion != iActVersion) || !(arVersion[1] == _cGAI._asBuildNr))
						{
							//Wenn Versionsnr und Versionsdatum nicht identisch sind
							if (iVersion == iActVersion && Convert.ToInt32(arVersion[1]) != Convert.ToInt32(_cGAI._asBuildNr))
							{
								//Wenn Versionsnr gleich und Programm (UnixTime) älter ist als Versionsdatum vom ZielPC
								if (lActUxTime < lServerUxTime)
								{
									_bHasUpdates = true;
									arResult[0] = "JA";
								}
							} else if (iVersion > iActVersion) {
								_bHasUpdates = true;
								arResult[0] = "JA";
							}
						}

						// The server values are returned whenever both versions parsed, whether or
						// not an update was found.
						arResult[1] = arVersion[0];
						arResult[2] = arVersion[1];
						arResult[3] = arVersion[2];
					} else {
						arResult[0] = "ERR";
					}
					
				} else {
					arResult[0] = "ERR";
				}

			} catch (Exception)
			{
				arResult[0] = "ERR";
			}
				
			return arResult;
		}	
		
		/// <summary>
		/// Each handler of this radio pair acts only when its own button becomes checked, so
		/// _bDoEinsatzListe follows whichever button is selected.
		/// </summary>
		void RbAbschlagCheckedChanged(object sender, EventArgs e)
		{
			if (rbAbschlag.Checked) {
				_bDoEinsatzListe = false;
			}
		}
		
		void RbEinsatzListeCheckedChanged(object sender, EventArgs e)
		{
			if (rbEinsatzListe.Checked) {
				_bDoEinsatzListe = true;
			}
		}
		
		void ShowGbEinsatz(bool bShow)
		{
			gbEinsatz.Visible = bShow;
			ShowPnlMcInfo(false);
		}
		
		/// <summary>
		/// Connects to a program listening on the local machine at port 12345 and starts
		/// bw_TcpClient to read its replies. Returns true once the worker has started; any failure
		/// shows a connection error box and returns false. The 2000 ms receive timeout keeps a read
		/// in the worker from blocking longer than that.
		/// </summary>
		bool StartTcpClient()
		{
			bool bConnected = false;
			bool bError = false;
			
			try {
				
				client = new TcpClient("127.0.0.1", 12345);
                client.ReceiveTimeout = 2000;
                stream = client.GetStream();
                
                // stream must be assigned before the worker starts, because Bw_TcpClientDoWork
                // reads from it straight away.
                bw_TcpClient.RunWorkerAsync();
                
                bConnected = true;
				
			} catch (ArgumentNullException) {
                bError = true;
            } catch (SocketException) {
                bError = true;
            } catch (Exception) {
            	bError = true;
			} finally
			{
				if (bError) {
              		MessageBox.Show("SOLROZA-Klubabschlag kann aufgrund eines Verbindungsfehler nicht gestartet werden.", "Fehler - 10061", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			
			return bConnected;
		}
		
		/// <summary>
		/// Closes the stream and client when a client has been created; errors while closing are
		/// ignored.
		/// </summary>
		void CloseTcpClient()
		{
			if (client == null) {
				return;
			}
			
			try {
				stream.Dispose();
				client.Close();
			} catch (Exception) 
			{
				
			}
		}
		
		
		/// <summary>
		/// Sends msg as ASCII text with TCA_EOT appended. Calls from other threads are first
		/// marshalled onto the UI thread, so writes through this method all happen there. A failed
		/// write closes the connection.
		/// </summary>
		void ClientSend(String msg)
        {
		     if (this.InvokeRequired)
		     {
		         ClientSendCallback d = new ClientSendCallback(ClientSend);
		         this.Invoke(d, new object[] { msg });
		     }
		     else
		     {
		     	try
		     	{
                	msg = msg + TCA_EOT.ToString();
	                
	                Byte[] data = System.Text.Encoding.ASCII.GetBytes(msg);
	                stream.Write(data, 0, data.Length);
		     	} catch (Exception)
		     	{
		     		CloseTcpClient();
		     	}

		     }
		}
		
		/// <summary>
		/// Acts on the UI thread on the reply held in sReply. WET_EXIT ends the application,
		/// WET_NEXT resets through ClearBgInfos and ClearVars and then calls WarteBG, and WET_ZO
		/// pauses. WET_OK and any other text do nothing.
		/// </summary>
		void DoWineltavAction()
		{
		     if (this.InvokeRequired)
		     {
		         DoWineltavActionCallback d = new DoWineltavActionCallback(DoWineltavAction);
		         this.Invoke(d, new object[] {});
		     }
		     else
		     {
		     	switch (sReply)
		     	{
		     		case "WET_OK":
						
		     			break;
		     			
		     		case "WET_EXIT":
		     			//Hauptprogramm schließen...		     			
		     			_bStartXClick = true; 
		     			// The flag is set before Application.Exit, so it is already true when the
		     			// form's closing events run.
		     			Application.Exit();
		     			break;
		     			
		     		case "WET_ZO": //Flug gezeitet...
		     			// The sleep blocks the UI thread for 200 ms.
		     			Thread.Sleep(200);
		     			break;
		     			
		     		case "WET_NEXT":
		     			ClearBgInfos();
		     			ClearVars();
		     			WarteBG();
		     			
		     			break;
		     			
		     		default:
		     			break;
		     	}
		     	


		     }
		}

		
		
		
		
		/// <summary>
		/// Reads replies from stream on the worker thread until it is cancelled, the peer closes
		/// the connection, or a socket error other than a timeout occurs. Each read of up to 1024
		/// bytes is decoded as ASCII, trimmed, stored in _sReply and appended to txtServerReply
		/// through InvokeEx.
		/// </summary>
		void Bw_TcpClientDoWork(object sender, DoWorkEventArgs e)
		{
			Byte[] data = new Byte[1024];
            String sReply = "";
            
            while (true) {
		        // Cancellation is noticed only between reads; the receive timeout makes an idle
		        // read return about every two seconds.
		        if (bw_TcpClient.CancellationPending)
		        {
		            // Aktion abbrechen...
		            break;
		        }
                try
                {
	                int bytes = stream.Read(data, 0, data.Length);
	                // 0 bytes: the host program closed the connection; returning ends the worker
	                // as on 10054 below.
	                if (bytes == 0)
	                    return;
	                
               		// _sReply holds the latest reply for code outside this thread, while the local
               		// copy is the one the append lambda captures.
               		_sReply = System.Text.Encoding.ASCII.GetString(data, 0, bytes).Trim();
               		sReply = _sReply;
	                // Any value you assign to a control property in the 
	                // DoWork event handler has to be invoked because it 
	                // was created on a different thread.
	                
	                // anhängen an server reply textbox     
	                txtServerReply.InvokeEx(f => f.AppendText(sReply + "\n"));
	            } catch (System.IO.IOException ex) {
                  	// Socket failures arrive as an IOException wrapping a SocketException, whose
                  	// ErrorCode is the Winsock error code.
                  	SocketException se = (SocketException)ex.InnerException;
                  	switch (se.ErrorCode)
                  	{
                  		// 10054 is a connection reset by the peer: it is reported and the worker
                  		// ends.
                  		case 10054:
	                      	MessageBox.Show(se.Message, "Server disappeared");
	                      	return;
	                      	
	                  	// 10060 is the timeout set by ReceiveTimeout; the loop goes on to read
	                  	// again.
	                  	case 10060:
	                  		break;

                  		default:
	                      	MessageBox.Show(se.Message, "Socket error " + se.ErrorCode);
	                      	return;
                  	}
            	} catch (Exception ex) {
                    MessageBox.Show("HALLO "+ex.Message, "Socket error ");
                    break;
            	}
            }

			
		}
		
		/// <summary>
		/// Runs however the read loop ends and closes the stream and the client, so a later
		/// StartTcpClient has to create both anew, which it does.
		/// </summary>
		void Bw_TcpClientRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			stream.Close();
			stream.Dispose();
			client.Close();
		}
		
		/// <summary>
		/// F1 opens help in every mode. Only when running as a module does Ctrl+Alt+F4 show or hide
		/// the menu strip and set bAlt4.
		/// </summary>
		void MainFormKeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				LoadHelp();
			}
			
			if (_bStartAsModul)
			{
				if (e.Control && e.Alt && e.KeyCode == Keys.F4)
				{
					bAlt4 = true;
					if (menuStrip1.Visible) {
						menuStrip1.Visible = false;	
					} else {
						menuStrip1.Visible = true;
					}				
				}
			}
		}		
		void lblModMenu_DoubleClick(object sender, EventArgs e)
		{
			// Same toggle as Ctrl+Alt+F4 in MainFormKeyUp.
			bAlt4 = true;
			menuStrip1.Visible = !menuStrip1.Visible;
		}

		/// <summary>
		/// Loads the mission overview before showing its group box, so the box appears with freshly
		/// loaded data.
		/// </summary>
		void mnuEinsatzUebersicht_Click(object sender, EventArgs e)
		{
			LoadEinsatzUebersicht();
			gbEinsatz.Visible = true;
		}

		/// <summary>
		/// Changing the day reloads the overview for the newly chosen day.
		/// </summary>
		void cboEinTag_SelectedIndexChanged(object sender, EventArgs e)
		{
			LoadEinsatzUebersicht();
		}

		void pbFunkuhrInfo_Click(object sender, EventArgs e)
		{
			ShowFunkuhrInfo();
		}

		/// <summary>
		/// Hovering shows the same radio clock panel as a click, and leaving the icon hides it
		/// again.
		/// </summary>
		void pbFunkuhrInfo_MouseHover(object sender, EventArgs e)
		{
			ShowFunkuhrInfo();
		}

		void pbFunkuhrInfo_MouseLeave(object sender, EventArgs e)
		{
			pnlFunkUhrInfo.Visible = false;
		}

		/// <summary>
		/// The radio clock's time status and battery as found at the start.
		/// </summary>
		void ShowFunkuhrInfo()
		{
			lblFuZeitStatus.Text = _cUhr.fuGueltig ? "GÜLTIG" : "UNGÜLTIG";
			// An empty battery value is shown as a dash.
			lblFuBatterie.Text = string.IsNullOrEmpty(_cUhr.fuBatterie) ? "-" : _cUhr.fuBatterie;
			pnlFunkUhrInfo.BringToFront();
			pnlFunkUhrInfo.Visible = true;
		}

		/// <summary>
		/// A checked rbMitFU means an adapter with radio clock; RbOhneFUCheckedChanged sets the
		/// opposite value, so both handlers agree whenever exactly one of the pair is checked.
		/// </summary>
		void RbMitFUCheckedChanged(object sender, EventArgs e)
		{
			if (rbMitFU.Checked) 
				bAdapterMitFunkuhr = true;
			else
				bAdapterMitFunkuhr = false;
		}
		
		void RbOhneFUCheckedChanged(object sender, EventArgs e)
		{
			if (rbOhneFU.Checked)
				bAdapterMitFunkuhr = false;
			else
				bAdapterMitFunkuhr = true;
		}
		
		void Button2Click(object sender, EventArgs e)
		{
			MessageBox.Show("Hallo");
		}
		
		/// <summary>
		/// Copies the status-strip text and colour onto the module label and picks the circle icon
		/// by that colour: image 16 for green, image 17 for any other colour.
		/// </summary>
		void TsBgTextChanged(object sender, EventArgs e)
		{
			lblModBg.Text = tsBg.Text;
			lblModBg.ForeColor = tsBg.ForeColor;
			if (lblModBg.ForeColor == Color.Green)
			{
				pbMc.Image = imgKreis.Images[16];
			} else {
				pbMc.Image = imgKreis.Images[17];
			}
		}
		
		/// <summary>
		/// Copies the COM status text and colour. The icon is image 4 while _spMC is open and image
		/// 5 while it is closed, and is left unchanged when no port exists.
		/// </summary>
		void TsComTextChanged(object sender, EventArgs e)
		{
			lblModCom.Text = tsCom.Text;
			lblModCom.ForeColor = tsCom.ForeColor;
			if (_spMC != null)
			{
				if (_spMC.IsOpen)
				{
					pbCom.Image = imgKreis.Images[4];
				} else {
					pbCom.Image = imgKreis.Images[5];
				}					
			}
			
		}
		
		/// <summary>
		/// Hovering a status icon copies its status text and colour into lblModNewInfo.
		/// </summary>
		void PbComMouseHover(object sender, EventArgs e)
		{
			lblModNewInfo.Text = tsCom.Text;
			lblModNewInfo.ForeColor = tsCom.ForeColor;
		}
		
		/// <summary>
		/// The network message depends only on _bNetError.
		/// </summary>
		void PbNetMouseHover(object sender, EventArgs e)
		{
			if (_bNetError)
			{
				lblModNewInfo.Text = "Keine Internetverbindung!";
				lblModNewInfo.ForeColor = Color.Red;
			} else {
				lblModNewInfo.Text = "Internetverbindung!";
				lblModNewInfo.ForeColor = Color.Green;
			}
		}
		
		void PbMcMouseHover(object sender, EventArgs e)
		{
			lblModNewInfo.Text = tsBg.Text;
			lblModNewInfo.ForeColor = tsBg.ForeColor;
		}
		
		void TxtPfadUsMouseHover(object sender, EventArgs e)
		{
		}
		void TxtPfadUsMouseUp(object sender, MouseEventArgs e)
		{

		}
		/// <summary>
		/// Converts the timeout from seconds to milliseconds, e.g. 6 gives 6000; 6000 is also the
		/// fallback when the conversion throws.
		/// </summary>
		void NumEinTimeOutValueChanged(object sender, EventArgs e)
		{
			try
			{
				iTimerEinsatz = ((int)numEinTimeOut.Value) * 1000;
			} catch (Exception)
			{
				iTimerEinsatz = 6000;
			}
			
		}
		
		/// <summary>
		/// Drags pnlAktInfo while the left button is held, moving it by the screen distance since
		/// the last event. For example, a move from (100,100) to (110,95) shifts it 10 right and 5
		/// up. Button3MouseDown must set pPnlAktInfoPoint first, and each move updates it so the
		/// offsets do not add up.
		/// </summary>
		void Button3MouseMove(object sender, MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Left)
            {
                Point currentScreenPos = Control.MousePosition; 
                Point diff = new Point(pPnlAktInfoPoint.X - currentScreenPos.X, pPnlAktInfoPoint.Y - currentScreenPos.Y); 
                pnlAktInfo.Location = new Point(pnlAktInfo.Location.X - diff.X, pnlAktInfo.Location.Y - diff.Y);
                pPnlAktInfoPoint = currentScreenPos;
            }
		}
		void Button3MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) 
            {
            	pPnlAktInfoPoint = Control.MousePosition;
            }
		}
		/// <summary>
		/// Builds the report text, then prints it on the standard printer or on the one chosen in
		/// cmbSelPrinter. iPrintPage is reset before Print because the page handler uses it to pick
		/// each page's lines.
		/// </summary>
		void btnPrintEinsatzInfo_Click(object sender, EventArgs e)
		{
			SetEinsatzUebersichPrint();
			
			System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
			System.Drawing.Printing.PrinterSettings ps = new System.Drawing.Printing.PrinterSettings();

			if (cbPrintStandard.Checked) {
				ps.PrinterName = _cPrint._stdPrinter; 
			} else {
				ps.PrinterName = cmbSelPrinter.Text;
			}
			
			pd.PrinterSettings = ps;

			StringReader reader = new StringReader(rtfEinsatzInfoPrint.Text);

			stringToPrint = rtfEinsatzInfoPrint.Text;
			pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.DocumentToPrint_PrintPageEinsatzInfo);

			iPrintPage = 0;
			pd.Print();
			pd.Dispose();
			reader.Dispose();
		}
		
		/// <summary>
		/// Prints stringToPrint (the Einsatz info text) in the font of rtfEinsatzInfoPrint, as many
		/// lines per page as the margins hold; iPrintPage counts the pages.
		/// </summary>
		void DocumentToPrint_PrintPageEinsatzInfo(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Font printFont = this.rtfEinsatzInfoPrint.Font;
			float lineHeight = printFont.GetHeight(e.Graphics);
			int linesPerPage = Math.Max(1, (int)(e.MarginBounds.Height / lineHeight));
			// Trailing newlines are trimmed so that an empty last line cannot add a blank extra
			// page.
			string[] lines = stringToPrint.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
			SolidBrush myBrush = new SolidBrush(Color.Black);
			int first = iPrintPage * linesPerPage;
			for (int i = first; i < lines.Length && i < first + linesPerPage; i++)
			{
				float yPos = e.MarginBounds.Top + ((i - first) * lineHeight);
				e.Graphics.DrawString(lines[i], printFont, myBrush, e.MarginBounds.Left, yPos, new StringFormat());
			}
			// Another page is requested while lines remain after this page's range.
			e.HasMorePages = first + linesPerPage < lines.Length;
			myBrush.Dispose();
			iPrintPage++;
		}

		/// <summary>
		/// Fills rtfEinsatzInfoPrint with a fixed-width report of listEinsatz for the chosen day.
		/// It prints a header with the date, the club numbers and the day, then the entries grouped
		/// with a total per group, then a grand total of anzahl_tauben. Grouping depends on first
		/// sorting by znr, and that sort replaces listEinsatz itself, so the list stays in znr
		/// order afterwards. Errors are logged.
		/// </summary>
		void SetEinsatzUebersichPrint()
		{
			try
			{
				rtfEinsatzInfoPrint.Clear();
				
				List<clsEinsatz> SortList = new List<clsEinsatz>();
				SortList = listEinsatz.OrderBy(o => o.znr).ToList();
				listEinsatz = null;
				listEinsatz = SortList;
				SortList = null;
				
				int iRecords = listEinsatz.Count;
				
				string sVnr = "";
				string sVnrVorher = "";
				int iGesamtAnzTauben = 0;
				int iVereinsTauben = 0;

				string sPrintZeilen = "";
				string s1 = "-";
				string s2 = "=";
			
				s1 = s1.PadLeft(79, '-');
				s2 = s2.PadLeft(79, '=');
				
				string sDatum = "Datum: " + DateTime.Now.ToString("dd.MM.yy");
				
				string einsatztag = "";
				if (cboEinTag.Text != "") {
					string xsEinsTag = cboEinTag.Text;
					einsatztag = xsEinsTag;
					
					// A yyyy-mm-dd day is shown as dd.mm.yy, without the century.
					if (xsEinsTag.IndexOf('-') > 0) {
						string[] asd = xsEinsTag.Split('-');
						einsatztag = asd[2] + "." + asd[1] + "." + asd[0].Substring(2);
					}
				}

				string sPrintHeader = String.Format("{0,-55}{1,23}\n\n", "SOLROZA - CLUB-Abschlag .:: Einsatzübersicht ::.", sDatum);
				sPrintHeader += String.Format("{0,-15} {1,-64}\n", "RegV: " + sClubRegvNr, "RV: " + sClubRvNr);
				sPrintHeader += String.Format("{0,-79}\n\n\n", "Einsatztag: " + einsatztag);
				rtfEinsatzInfoPrint.AppendText(sPrintHeader);
				
				if (iRecords == 0)
				{
					sPrintZeilen = String.Format("{0,-79}\n", "Keine Einsatzinformationen für den " + einsatztag + " vorhanden!");
					rtfEinsatzInfoPrint.AppendText(sPrintZeilen);
				}
				else
				{
					for (int x=0; x < iRecords; x++)			
					{
						sPrintZeilen = "";
						string sMcTyp = "";
						if (listEinsatz[x].mctyp != "MC")
						{
							sMcTyp = " (BG)";
						}
						iGesamtAnzTauben = iGesamtAnzTauben + listEinsatz[x].anzahl_tauben;
						
						string sVname = "";
						// The two characters at index 7 of znr select the group and are looked up
						// as vnr in listVerein; a znr shorter than nine characters throws and ends
						// the report in the catch.
						sVnr = listEinsatz[x].znr.Substring(7,2);
						
						int idxA = listVerein.FindIndex(a => a.vnr == sVnr);
						if (idxA >= 0) {
							sVname = listVerein[idxA].vname;
						} else {
							// A number not found in listVerein is shown as Verein followed by the
							// number.
							sVname = "Verein " + sVnr;
						}
						
						// A new group starts with a name line and a separator, and its running
						// total restarts with this entry's count.
						if (sVnr != sVnrVorher)
						{
							iVereinsTauben = 0;
							iVereinsTauben = iVereinsTauben + listEinsatz[x].anzahl_tauben;
							
							sPrintZeilen = String.Format("{0,-79}\n", sVname);
							sPrintZeilen += String.Format("{0,-79}\n", s1);
							// The entry line holds znr from index 7 on, the serial number with
							// (BG) for any type other than MC, schlag, and the right-aligned
							// count, in columns 10, 19, 20 and 27 wide.
							sPrintZeilen += String.Format("{0,-10} {1,-19} {2,-20} {3,27}\n", listEinsatz[x].znr.Substring(7), listEinsatz[x].mcserno + sMcTyp, listEinsatz[x].schlag, listEinsatz[x].anzahl_tauben.ToString());
						} else
						{
							iVereinsTauben = iVereinsTauben + listEinsatz[x].anzahl_tauben;
							sPrintZeilen += String.Format("{0,-10} {1,-19} {2,-20} {3,27}\n", listEinsatz[x].znr.Substring(7), listEinsatz[x].mcserno + sMcTyp, listEinsatz[x].schlag, listEinsatz[x].anzahl_tauben.ToString());
						}
						
						// Looks one entry ahead: when the next number differs, or this is the last
						// entry, the group is closed with its total. Clearing sVnrVorher at a
						// group end makes the next entry open a new header.
						if (x < iRecords - 1)
						{
							sVnrVorher = listEinsatz[x + 1].znr.Substring(7,2);
							if (sVnr != sVnrVorher)
							{
								sVnrVorher = "";
								sPrintZeilen += String.Format("{0,-79}\n", s1);
								sPrintZeilen += String.Format("{0,55} {1,23}\n", "gesamt Verein:", iVereinsTauben.ToString());
								
								sPrintZeilen += "\n";								
							}
						} else
						{
							sPrintZeilen += String.Format("{0,-79}\n", s1);
							sPrintZeilen += String.Format("{0,55} {1,23}\n", "gesamt Verein:", iVereinsTauben.ToString());										
							sPrintZeilen += "\n";								
						}
						
						rtfEinsatzInfoPrint.AppendText(sPrintZeilen);
					}
					
					// The grand total adds up every entry's anzahl_tauben across all groups.
					sPrintZeilen = String.Format("{0,-79}\n", s2);
					sPrintZeilen += String.Format("{0,55} {1,23}\n", "GESAMT:", iGesamtAnzTauben.ToString());				
					rtfEinsatzInfoPrint.AppendText(sPrintZeilen);	
				}

			} catch (Exception ex)
			{
				WriteLog(ex.Message, "SetEinsatzUebersichtPrint");
			}
		} //SetEinsatzUebersicht
		
		
	}
}
