/*
 * Reads a BG over the serial port _spMC, shows its data on the form, and builds a PDF of the
 * Einsatzliste. LeseBgDaten runs the readout in a fixed order: clock, version, serial, breeder
 * name and number, time, flight records, then the allocation table. Each step uses the same
 * send-and-poll pattern: clear sBgDaten, start the read timer, send a hex command, then spin
 * Application.DoEvents until the reply contains "04", a close is requested or bReadBgTimeOut is
 * set. Parsed values land in form fields such as sBgSn, sBgZuechterNr, lstFlugDaten and
 * lstZuordnung, which UpdateLvInfo writes into lvInfo. CreateEinsatzPdf works separately on the
 * text in rtfEinsatz, turning it into PDF pages and updating listEinsatz.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Management;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;
using System.Windows.Forms.DataVisualization.Charting;

namespace CysaZo
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region METHODEN

		/// <summary>
		/// Runs the whole readout step by step and returns true only if every step succeeded; the
		/// first failing step hides the info panel and stops the readout, so later fields keep
		/// their earlier values. GetBgUhr must come first, because in module mode it creates
		/// LstOrgBgDaten, which the flight and allocation reads append to.
		/// </summary>
		private bool LeseBgDaten()
		{
			#region auslesen der BG-Daten

			#region CHECK BG-UHR
			// sShowInfo is set before each step so the info panel state matches the step that is
			// running.
			sShowInfo = "CHECKKNOCKOFF";
			ShowInfoPanel("Prüfe ob BG bereits abgeschlagen wurde...", true, false);
			// versuch die aktuelle BG-Uhr abzufragen
			// wenn die abfrage nicht klappt, war es ein abschlagsversuch und dann stop beim einlesen.
			if (!GetBgUhr())
			{
				HideInfoPanel();
				return false;
			}
			#endregion

			#region BG Version ab XXXXX
			sShowInfo = "READBGVER";
			ShowInfoPanel("BG-Version wird ausgelesen...", true, false);
			if (!GetBgDaten(_GETBGVERSION, "BGVERSION", 5000))
			{
				HideInfoPanel();
				return false;
			}

			// The trimmed version text must appear in lstGueltigeBGs, otherwise the readout stops
			// with a message.
			if (!CheckBgVersionOk(sBgVersion))
			{
				MessageBox.Show("Das angeschlossene BG wird nicht unterstützt.");
				this.Cursor = Cursors.Default;
				HideInfoPanel();
				return false;
			}

			lblMcVersion.Text = sBgVersion;
			#endregion

			#region BG Seriennummer ab XXXXX
			sShowInfo = "READBGSN";
			ShowInfoPanel("BG-Seriennummer wird ausgelesen...", true, false);
			// For PT, EG and HU the serial is not requested from the device but taken from the
			// seventh line (index 6) of rtfPrint: 11 characters after the first ':', trimmed and
			// cut at the first '-'. Example: "SerNr:12345-678901" gives "12345-67890" and then
			// "12345". If rtfPrint has 6 lines or fewer, sBgSn keeps whatever it held before.
			if (_sSelClockLang == "PT" || _sSelClockLang == "EG" || _sSelClockLang == "HU")
			{
				if (rtfPrint.Lines.Length > 6)
				{
					string _sLine = "";
					_sLine = rtfPrint.Lines[6];
					sBgSn = _sLine.Substring(_sLine.IndexOf(':') + 1, 11).Trim();
					if (sBgSn.IndexOf('-') > -1)
						sBgSn = sBgSn.Substring(0, sBgSn.IndexOf('-')).Trim();
				}
			}
			else
			{
				if (!GetBgDaten(_GETBGSERNO, "BGSERNO", 5000))
				{
					HideInfoPanel();
					return false;
				}
			}
			lblMcSerNo.Text = sBgSn;
			#endregion

			#region BG Züchtername ab XXXXX
			sShowInfo = "READBGBREEDER";
			ShowInfoPanel("Züchtername wird ausgelesen...", true, false);
			if (!GetBgDaten(_GETBGZUECHTER, "BGZUECHTER", 5000))
			{
				HideInfoPanel();
				return false;
			}

			lblMcZName.Text = sBgZuechter;
			#endregion

			#region BG Züchternummer ab XXXXX
			sShowInfo = "READBGBREEDERNO";
			ShowInfoPanel("Züchternummer wird ausgelesen...", true, false);
			if (!GetBgDaten(_GETBGZUECHTERNR, "BGZUECHTERNR", 5000))
			{
				HideInfoPanel();
				return false;
			}

			// Splits the breeder number into groups, skipping its first character. Example:
			// "A0123456789" becomes "012 34 56 789". The number needs at least 9 characters,
			// otherwise Substring throws here, outside any try.
			string _sVer = string.Empty;
			_sVer = String.Format("{0} {1} {2} {3}", sBgZuechterNr.Substring(1, 3), sBgZuechterNr.Substring(4, 2), sBgZuechterNr.Substring(6, 2), sBgZuechterNr.Substring(8));
			lblMcZNr.Text = _sVer;
			#endregion

			#region BG Uhrzeit ab XXXXX
			sShowInfo = "READBGBTIME";
			ShowInfoPanel("BG-Zeit wird ausgelesen...", true, false);
			if (!GetBgDaten(_GETBGZEIT, "BGZEIT", 5000))
			{
				HideInfoPanel();
				return false;
			}
			#endregion

			#region FLUGDATEN ab XXXXX
			sShowInfo = "READBGBFLIGHT";
			ShowInfoPanel("Flugdaten werden ausgelesen...", true, false);
			if (!GetBgFlugDaten())
			{
				HideInfoPanel();
				return false;
			}
			#endregion

			#region ZUORDNUNG ab XXXXX
			sShowInfo = "READALLOCATETBL";
			ShowInfoPanel("Zuordnungstabelle wird ausgelesen...", true, false);
			if (!GetBgZuordnung())
			{
				HideInfoPanel();
				return false;
			}
			#endregion

			// Runs only after every read succeeded, so lvInfo is updated only for a complete
			// readout.
			UpdateLvInfo();

			#endregion BG-Auslesung

			HideInfoPanel();
			return true;
		}

		/// <summary>
		/// Looks for an lvInfo row that matches the current week (column 1), release site (column
		/// 2, case-insensitive), BG serial (column 3) and formatted breeder number (column 5). A
		/// match gets all eight columns rewritten with a fresh timestamp; otherwise a new row with
		/// the same layout is added.
		/// </summary>
		private void UpdateLvInfo()
		{
			var listEAbschlag = new List<clsAbschlaege>();

			int iSelItem = -1;
			string _sZNr = string.Empty;
			// Same grouping as in LeseBgDaten, so the text compares equal to what column 5 holds.
			_sZNr = String.Format("{0} {1} {2} {3}", sBgZuechterNr.Substring(1, 3), sBgZuechterNr.Substring(4, 2), sBgZuechterNr.Substring(6, 2), sBgZuechterNr.Substring(8));

			#region check for existent item
			for (int i = 0; i < lvInfo.Items.Count; i++)
			{
				iSelItem = -1;

				var sPrintKw = lvInfo.Items[i].SubItems[1].Text;
				var sAbschlagsort = lvInfo.Items[i].SubItems[2].Text;
				var sBgNo = lvInfo.Items[i].SubItems[3].Text;
				var sZüNr = lvInfo.Items[i].SubItems[5].Text;

				if (sPrintKw == sFlugKw
					&& sAbschlagsort.ToUpper() == sPrintAufOrt.ToUpper()
					&& sBgNo == sBgSn
					&& sZüNr == _sZNr)
				{
					iSelItem = i;
					// Pushing i past the end leaves the loop at the first match, so iSelItem still
					// holds that row's index.
					i = lvInfo.Items.Count + 1;
				}
			}
			#endregion

			DateTime dt = DateTime.Now;

			// schon vorhanden, nur update von der zeit
			if (iSelItem > -1)
			{
				lvInfo.Items[iSelItem].SubItems[0].Text = dt.ToString("dd.MM.yy HH:mm:ss");
				lvInfo.Items[iSelItem].SubItems[1].Text = sFlugKw;
				lvInfo.Items[iSelItem].SubItems[2].Text = sPrintAufOrt;
				lvInfo.Items[iSelItem].SubItems[3].Text = sBgSn;
				lvInfo.Items[iSelItem].SubItems[4].Text = sBgZuechter;
				lvInfo.Items[iSelItem].SubItems[5].Text = _sZNr;
				lvInfo.Items[iSelItem].SubItems[6].Text = Path.GetFileName(sUhrenstreifen);
				lvInfo.Items[iSelItem].SubItems[7].Text = _PATH2WDUS;
			}
			else
			{
				ListViewItem item = new ListViewItem(dt.ToString("dd.MM.yy HH:mm:ss"));
				item.SubItems.Add(sFlugKw);
				item.SubItems.Add(sPrintAufOrt);
				item.SubItems.Add(sBgSn);
				item.SubItems.Add(sBgZuechter);
				item.SubItems.Add(_sZNr);
				item.SubItems.Add(Path.GetFileName(sUhrenstreifen));
				item.SubItems.Add(_PATH2WDUS);
				lvInfo.Items.Add(item);
			}
		}

		private bool CheckBgVersionOk(string ver)
		{
			if (lstGueltigeBGs.Contains(ver.Trim()))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Sends cmd and waits at most iTimeOut ms for a reply ending in "04", then decodes it with
		/// Encoding.Default and cuts fixed-width fields according to what, skipping the first
		/// character. An unknown what stores nothing but still returns true. A reply too short for
		/// its Substring throws and is logged, giving false; for BGSERNO the inner catch returns
		/// false without a log entry.
		/// </summary>
		private bool GetBgDaten(string cmd, string what, int iTimeOut = 5000)
		{
			try
			{
				// Cleared first so the end check only sees the reply to this command; sBgDaten is
				// filled outside this method while DoEvents runs.
				sBgDaten = "";

				// timer zum abbruch wenn falscher Port oder falsches Bediengerät
				StartReadBgTimer(iTimeOut);

				SendHexData(_spMC, cmd);

				while (sBgDaten.IndexOf("04") == -1 && _bWantClose == false && bReadBgTimeOut == false)
				{
					Application.DoEvents();
				} // while

				#region abbruch da _bWantClose=true
				// A close request aborts silently, without a message.
				if (_bWantClose == true)
				{
					return false;
				}
				#endregion

				#region timeout
				if (bReadBgTimeOut == true)
				{
					MessageBox.Show("Zeitüberschreitung beim Auslesen!" + Environment.NewLine + "Prüfen Sie die Verbindung zum Bediengerät.", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				#endregion

				StopReadBgTimer();

				#region aufbereiten der BG-Daten
				byte[] ba = _cHelp.HexStringToByteArray(sBgDaten);
				string rxString = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);

				switch (what.ToUpper())
				{
					case "BGVERSION":
						// Characters 1–14 hold the version with every space removed; characters
						// 15–22 hold the transponder text.
						sBgVersion = rxString.Substring(1, 14).Trim();
						sBgVersion = sBgVersion.Replace(" ", "");
						sBgTransponder = rxString.Substring(15, 8);
						break;
					case "BGSERNO":
						try
						{
							sBgSn = rxString.Substring(1, 10);
						}
						catch (Exception ex)
						{
							return false;
						}
						break;
					case "BGZUECHTER":
						sBgZuechter = rxString.Substring(1, 20).Trim();
						break;
					case "BGZUECHTERNR":
						sBgZuechterNr = rxString.Substring(1, 11).Trim();
						break;
					case "BGZEIT":
						sBgZeit = rxString.Substring(1, 18).Trim();
						break;
				}
				#endregion

				return true;
			}
			catch (Exception _EX)
			{
				WriteLog(_EX.Message, "GETBGDATEN");
				return false;
			}
		}

		/// <summary>
		/// das BG-Muster:
		/// 0001.BG 25    14.07.154079050266<CR>08:06:33  60990913550<CR>8000<END>
		/// 0004           1527435028110         2096926050266    8000
		/// sn.übertragung                        gps<CR>solroza     z-nr<CR>-
		/// 
		///  0004 15 27 43 50 28 11       01 05 20 96 92 60 50 21     02 0C
		///  --- 15.27.43 50.28.11        01.05.20 96.92.60 50.21     VSW
		/// </summary>
		/// <returns></returns>
		private bool GetBgUhr()
		{
			try
			{
				sBgDaten = "";

				StartReadBgTimer(iBgTimeOut);

				// 04790506955935 01 05 20 06 23 37 18 0C
				SendHexData(_spMC, _GETBGUHR);

				while (sBgDaten.IndexOf("04") == -1 && _bWantClose == false && bReadBgTimeOut == false)
				{
					Application.DoEvents();
				} // while

				#region abbruch da _bWantClose=true
				if (_bWantClose == true)
				{
					return false;
				}
				#endregion

				#region timeout
				if (bReadBgTimeOut == true)
				{
					MessageBox.Show("Zeitüberschreitung beim Auslesen!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				#endregion

				StopReadBgTimer();

				#region Aufbereiten der sBgDaten
				// The echoed command and the "04" and "8F" codes are removed from the hex text
				// before decoding.
				sBgDaten = sBgDaten.Replace(_GETBGUHR, string.Empty);
				sBgDaten = sBgDaten.Replace("04", string.Empty);
				sBgDaten = sBgDaten.Replace("8F", string.Empty);
				sBgDaten.Trim();
				#endregion
				byte[] ba = _cHelp.HexStringToByteArray(sBgDaten);
				string rxString = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);

				rxString = rxString.Trim();

				if (_bStartAsModul)
				{
					// In module mode the list is created anew here, so each readout starts with
					// the clock reply as its first entry.
					LstOrgBgDaten = new List<string>();
					LstOrgBgDaten.Add(rxString);
				}

				#region auswertung BG-Uhrenstand
				if (_sSelClockLang == "DE")
					rxString = _cHelp.DeleteOtherThanAscii(rxString);

				int li = rxString.Length;

				string sCheckTestflug = "";
				// A reply shorter than 26 characters throws here, which the catch logs and turns
				// into false.
				sCheckTestflug = rxString.Substring(rxString.Length - 26);

				if (sCheckTestflug == "00200000000000002000000000" || sCheckTestflug == "00000000000000000000000000")
				{
					ShowMsgBox("Das Bediengerät ist noch nicht abgeschlagen!" + Environment.NewLine + "Sie müssen erst abschlagen.", "EXCLAMATION");
					return false;
				}


				#region alt
				// Outside DE the reply is split on tab: field 1 gives characters 0–3 and 8–13;
				// field 0 gives 0–3, 8–13 and 22–27 (4+6+4+6+6 = 26). Without a tab after position
				// 0, sBgUhrensatz is left as it was and true is still returned.
				if (_sSelClockLang != "DE")
				{
					if (rxString.IndexOf('\t') > 0)
					{
						var arrUhrenstand = rxString.Split('\t');
						sBgUhrensatz = "";
						sBgUhrensatz = arrUhrenstand[1].Substring(0, 4);
						sBgUhrensatz += arrUhrenstand[1].Substring(8, 6);
						sBgUhrensatz += arrUhrenstand[0].Substring(0, 4);
						sBgUhrensatz += arrUhrenstand[0].Substring(8, 6);
						sBgUhrensatz += arrUhrenstand[0].Substring(22, 6);
					}
				}
				#endregion
				#region neu
				else
				{
					bIsTestflug = false;

					// A 41-character DE reply starting with 13 zeros is padded to 42 with a
					// leading "0" and marked as a test flight; any length other than 42 then
					// fails.
					if (li == 41)
					{
						if (rxString.Substring(0, 13) == "0000000000000")
						{
							rxString = "0" + rxString;
							bIsTestflug = true;
						}
					}

					if (rxString.Length != 42)
						return false;

					// Takes positions 0–3, 8–13, 14–17, 36–41 and 22–27, in that order, for 26
					// characters.
					sBgUhrensatz = rxString.Substring(0, 4);
					sBgUhrensatz += rxString.Substring(8, 6);
					sBgUhrensatz += rxString.Substring(14, 4);
					sBgUhrensatz += rxString.Substring(36, 6);
					sBgUhrensatz += rxString.Substring(22, 6);
				}

				#endregion
				#endregion

				return true;
			}
			catch (Exception _EX)
			{
				WriteLog(_EX.Message, "GETBGUHR");
				return false;
			}
		}

		/// <summary>
		/// Fetches the flight records: the hex reply is stripped of the command and "04", "09"
		/// becomes ";" as the record separator, and each piece is decoded, trimmed and cleared of
		/// non-ASCII characters. Records are appended to lstFlugDaten, which is not cleared here.
		/// </summary>
		private bool GetBgFlugDaten()
		{
			try
			{
				sBgDaten = "";

				StartReadBgTimer(iBgTimeOut);

				SendHexData(_spMC, _GETBGFLUGDATEN);

				while (sBgDaten.IndexOf("04") == -1 && _bWantClose == false && bReadBgTimeOut == false)
				{
					Application.DoEvents();
				} // while

				#region abbruch da _bWantClose=true
				if (_bWantClose == true)
				{
					return false;
				}
				#endregion

				#region timeout
				if (bReadBgTimeOut == true)
				{
					MessageBox.Show("Zeitüberschreitung beim Auslesen!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				#endregion

				StopReadBgTimer();

				byte[] ba = _cHelp.HexStringToByteArray(sBgDaten);
				string rxString = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);

				if (_bStartAsModul)
				{
					LstOrgBgDaten.Add(rxString);
				}

				#region aufbereitung der Flugdaten
				sBgDaten = sBgDaten.Replace(_GETBGFLUGDATEN, "");
				#region alt2 und neu
				sBgDaten = sBgDaten.Replace("04", "");
				sBgDaten = sBgDaten.Replace("09", ";");
				#endregion
				#endregion

				#region Umwandeln der HEX in ASCII

				var arrFlugdaten = sBgDaten.Split(';');
				var arrFlugdatenAscii = new string[arrFlugdaten.Length];

				for (int i = 0; i < arrFlugdaten.Length; i++)
				{
					ba = _cHelp.HexStringToByteArray(arrFlugdaten[i]);
					string sBgDatenAscii = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);
					sBgDatenAscii = sBgDatenAscii.Trim();

					#region neu
					sBgDatenAscii = _cHelp.DeleteOtherThanAscii(sBgDatenAscii);

					arrFlugdatenAscii[i] = sBgDatenAscii;

					int li = arrFlugdatenAscii[i].Length;

					if (_sSelClockLang != "EG")
					{
						// Only records of exactly _BGFLUGDATEN_LEN characters are kept, and for EG
						// also those of _BGFLUGDATEN_LEN_INT100; a record ending in '=' is dropped
						// either way.
						if (arrFlugdatenAscii[i].Length == _BGFLUGDATEN_LEN)
						{
							if ((arrFlugdatenAscii[i].Substring(arrFlugdatenAscii[i].Length - 1)) != "=")
								lstFlugDaten.Add(arrFlugdatenAscii[i]);

						}
					}
					else
					{
						if (arrFlugdatenAscii[i].Length == _BGFLUGDATEN_LEN ||
							arrFlugdatenAscii[i].Length == _BGFLUGDATEN_LEN_INT100)
						{
							if ((arrFlugdatenAscii[i].Substring(arrFlugdatenAscii[i].Length - 1)) != "=")
								lstFlugDaten.Add(arrFlugdatenAscii[i]);
						}
					}
					#endregion
				}
				#endregion

				sEinTauben = lstFlugDaten.Count.ToString();
				sEinTauben = iEinTauben.ToString();
				return true;
			}
			catch (Exception _EX)
			{
				WriteLog(_EX.Message, "GETBGFLUGDATEN");
				HideInfoPanel();
				return false;
			}
		}

		/// <summary>
		/// Fetches the allocation table with three times the normal timeout. The reply is split
		/// into records the same way as the flight data, but every record is appended to
		/// lstZuordnung whatever its length, empty ones included.
		/// </summary>
		private bool GetBgZuordnung()
		{
			try
			{
				sBgDaten = "";

				StartReadBgTimer(iBgTimeOut * 3);

				SendHexData(_spMC, _GETBGZUORDNUNG);


				if (sBgDaten.Length > 0)
				{
					byte[] ba = _cHelp.HexStringToByteArray(sBgDaten);
					string gg = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);
				}

				while (sBgDaten.IndexOf("04") == -1 && _bWantClose == false && bReadBgTimeOut == false)
				{
					if (bReadBgTimeOut == false)
					{
						byte[] ba = _cHelp.HexStringToByteArray(sBgDaten);
						string rxString = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);
						int idummy = rxString.Length / 21;

						Application.DoEvents();
					}
				} // while

				#region abbruch da _bWantClose=true
				if (_bWantClose == true)
				{
					return false;
				}
				#endregion

				#region timeout
				if (bReadBgTimeOut == true)
				{
					MessageBox.Show("Zeitüberschreitung beim Auslesen!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				#endregion

				StopReadBgTimer();

				#region aufbereiten der sBgDaten
				byte[] ba2 = _cHelp.HexStringToByteArray(sBgDaten);
				string rxString2 = System.Text.Encoding.Default.GetString(ba2, 0, ba2.Length);

				if (_bStartAsModul)
				{
					LstOrgBgDaten.Add(rxString2);
				}

				sBgDaten = sBgDaten.Replace(_GETBGZUORDNUNG, "");
				#region alt2 und neu
				sBgDaten = sBgDaten.Replace("04", "");
				sBgDaten = sBgDaten.Replace("09", ";");
				#endregion 
				#endregion

				#region aufbereiten der Tauben-Zuordnunna
				var arrZuordnung = sBgDaten.Split(';');
				var arrZuordnungAscii = new string[arrZuordnung.Length];

				string _sNews = "";
				for (int i = 0; i < arrZuordnung.Length; i++)
				{
					byte[] ba = _cHelp.HexStringToByteArray(arrZuordnung[i]);
					string sBgZuordAscii = System.Text.Encoding.Default.GetString(ba, 0, ba.Length);
					sBgZuordAscii = sBgZuordAscii.Trim();

					sBgZuordAscii = _cHelp.DeleteOtherThanAscii(sBgZuordAscii);
					arrZuordnungAscii[i] = sBgZuordAscii;
					lstZuordnung.Add(arrZuordnungAscii[i]);
					_sNews = _sNews + arrZuordnungAscii[i] + Environment.NewLine;
				}

				// The count comes from total text length, not from the number of records: each
				// record adds its length plus Environment.NewLine. On Windows, three 19-character
				// records give (19+2)*3 = 63 characters, and 63 / 21 = 3.
				int iAnzZo = _sNews.Length / 21;

				lblMcAnzZo.Text = iAnzZo.ToString();
				#endregion
				return true;
			}
			catch (Exception _EX)
			{
				HideInfoPanel();
				WriteLog(_EX.Message, "GETBGZUORDNUNG");
				return false;
			}
		}

		#region sonstige Methoden

		/// <summary>
		/// Shows the release time of the BG (first 20 characters of sPrintAbschlag) and the GPS
		/// time (from index 21 on), and labels their difference from _cHelp.TimeDiff. "0" shows
		/// KEINE, "ERR" clears the label, and a number takes "Sekunde" for ±1 and "Sekunden"
		/// otherwise. Any other text leaves the label unchanged. A sPrintAbschlag shorter than 21
		/// characters throws, and the error is logged.
		/// </summary>
		private void ShowAbschlagInfo()
		{
			try
			{
				lblMcAnschlag.Text = sPrintAnschlag;

				string sAbschlagBg = sPrintAbschlag.Substring(0, 20).Trim();
				string sAbschlagGps = sPrintAbschlag.Substring(21).Trim();
				lblMcAbschlagSolroza.Text = sAbschlagBg;
				lblMcAbschlagGps.Text = sAbschlagGps;

				string sDiff = _cHelp.TimeDiff(sAbschlagBg, sAbschlagGps);

				if (sDiff == "0")
				{
					lblMcUhrDiff.Text = "KEINE";
				}
				else if (sDiff == "ERR")
				{
					lblMcUhrDiff.Text = "";
				}
				else
				{
					long lDiff = 0;
					if (long.TryParse(sDiff, out lDiff))
					{
						if (lDiff == 1 || lDiff == -1)
							lblMcUhrDiff.Text = sDiff + " Sekunde";
						else
							lblMcUhrDiff.Text = sDiff + " Sekunden";
					}
				}
			}
			catch (Exception _EX)
			{
				WriteLog(_EX.Message, "SHOWABSCHLAGINFO");
			}
		}

		#region CREATEMERGEDPDF
		/// <summary>
		/// Erstellt ein Pdf der Einsatzliste
		/// im PDF kommen alle Seiten der Einsatzliste zusammen in eine Datei
		/// </summary>
		/// <returns></returns>
		private bool CreateEinsatzPdf()
		{
			// seitenumbruch \x001f schriftart Courier New Font: 8.25, Style=Regular, GdiCharSet=0, GdiVerticalFont=False, Unit=Point
			Boolean bReturn = false;
			string sBgNoTmp = "";
			string sCreatedPdf = "";
			string sPdfPath = "";

			try
			{
				string[] sSepChars = { "0C" };
				sRecvPrintHex = "";

				byte[] baPrint = _cHelp.StringToByteArray(rtfEinsatz.Text);
				sRecvPrintHex = _cHelp.ByteArrayToHexString(baPrint);
				sRecvPrintHex = sRecvPrintHex.Trim();

				// Only the last 20 hex characters are cleaned of "3F", "0D", "0A" and "0C", and a
				// trailing "0D 0A 0C" or "0A 0C" is cut off, so codes at the very end don't split
				// off an extra page.
				string x0 = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 20);
				string x1 = sRecvPrintHex.Substring(sRecvPrintHex.Length - 20);
				x1 = x1.Replace("3F", "");
				x1 = x1.Replace("0D", "");
				x1 = x1.Replace("0A", "");
				x1 = x1.Replace("0C", "");
				string y = x0 + x1;
				sRecvPrintHex = y.Trim();
				if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
					sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();

				if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "0A 0C")
					sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();


				string[] sRecvSplit = sRecvPrintHex.Split(sSepChars, StringSplitOptions.None);
				string[] sRecvPrintText = new string[sRecvSplit.Length];

				for (int II = 0; II <= sRecvSplit.Length - 1; II++)
				{
					byte[] ba = new byte[0];
					ba = _cHelp.HexStringToByteArray(sRecvSplit[II]);
					sRecvPrintText[II] = _cHelp.ByteArrayToString(ba);
				}

				for (int II = 0; II < sRecvPrintText.Length; II++)
				{
					int xx = -1;
					string sPrintText = sRecvPrintText[II];
					string sTestzeile = "Einsatzliste";
					xx = sPrintText.IndexOf(sTestzeile);
					if (xx > -1)
					{
						// The program name and version are inserted right after the first
						// "Einsatzliste" on each page that contains it.
						xx = xx + sTestzeile.Length;
						string x11 = sPrintText.Substring(0, xx);
						string x12 = sPrintText.Substring(xx);
						sPrintText = x11 + " - CLUB-Abschlag v" + _cGAI._asVersion + "." + _cGAI._asBuildNr + x12;
					}

					sRecvPrintText[II] = sPrintText;
				}

				#region read current rtb-Text
				// Local count, separate from the field of the same name. It is taken from the
				// first line with "eingesetzter Tauben:" past position 1, using the number after
				// the last ':', and the scan stops once that number is above zero.
				int iEinTauben = 0;
				string sErsteTaube = "";
				int j = this.rtfEinsatz.Lines.Length;
				for (int i = 0; i < j; i++)
				{
					string sLn = rtfEinsatz.Lines[i];
					#region ERSTE KLAMMER
					// The first pigeon is the first line starting with "0001", minus its last two
					// characters.
					if (sErsteTaube == "" && sLn.IndexOf("0001") == 0)
					{
						sErsteTaube = sLn.Substring(0, sLn.Length - 2).Trim();
					}
					#endregion

					string sINDEXUT = "eingesetzter Tauben:";

					if (sLn.IndexOf(sINDEXUT) > 1)
					{
						int.TryParse(sLn.Substring(sLn.LastIndexOf(':') + 1).Trim(), out iEinTauben);
						if (iEinTauben > 0)
						{
							i = j + 1;
						}
					}
				}
				#endregion

				#region content of infolist for database!!!!!!
				int iLn = rtfEinsatz.Lines[0].Length;
				sPrintDatum = rtfEinsatz.Lines[2].Substring(rtfEinsatz.Lines[2].IndexOf(':') + 2, 8);
				sPrintZeit = rtfEinsatz.Lines[3].Substring(rtfEinsatz.Lines[3].IndexOf(':') + 2, 8);
				sPrintZnr = rtfEinsatz.Lines[4].Substring(rtfEinsatz.Lines[4].IndexOf(':') + 1, 14).Trim();

				if (rtfEinsatz.Lines[4].Length > 29)
					sPrintZnrSign = rtfEinsatz.Lines[4].Substring(rtfEinsatz.Lines[4].Length - 2).Trim();

				string sPrintAnschlagTemp = "";
				sPrintAnschlagTemp = rtfEinsatz.Lines[5].Substring(rtfEinsatz.Lines[5].IndexOf(':') + 1).Trim();
				sPrintSerno = rtfEinsatz.Lines[6].Substring(rtfEinsatz.Lines[6].IndexOf(':') + 2).Trim();
				sPrintAufOrt = rtfEinsatz.Lines[7].Substring(rtfEinsatz.Lines[7].IndexOf(':') + 1).Trim();
				#endregion content of infolist for database!!!!!!

				#region PDF-BEZEICHNUNG ZUSAMMENSETZEN
				#region tippdatum
				var sTippDatum = rtfEinsatz.Lines[2].Substring(rtfEinsatz.Lines[2].IndexOf(':') + 2, 8);
				#endregion
				#region tagnummer
				// Spaces are removed and the number is split after 5 characters; the two parts are
				// joined again in the file name. Example: "0123456789" gives "01234" and "56789".
				sBgNoTmp = rtfEinsatz.Lines[4].Substring(rtfEinsatz.Lines[4].IndexOf(':') + 1, 14).Trim();
				sBgNoTmp = sBgNoTmp.Replace(" ", "");
				var sDay = sBgNoTmp.Substring(0, 5);
				sBgNoTmp = sBgNoTmp.Substring(5);
				#endregion
				#region einsatznr
				string sEinSchlag = "";
				if (sPrintSerno.Length > 10)
				{
					sEinSchlag = sPrintSerno.Substring(0, 10);
				}
				else
					sEinSchlag = sPrintSerno;
				#endregion
				#region ABSCHLAGPRÜFUNG


				// A new entry is added when the breeder number is unknown, or when it is known but
				// the first pigeon is not. Otherwise the entry with the same breeder number and
				// serial is overwritten; if none matches, nothing changes.
				if (!listEinsatz.Exists(x => x.znr == sPrintZnr))
				{
					clsEinsatz ein = new clsEinsatz();
					ein.znr = sPrintZnr;
					ein.schlag = sPrintAnschlagTemp;
					ein.mcserno = sEinSchlag;
					ein.anzahl_tauben = iEinTauben;
					ein.erste_taube = sErsteTaube;
					ein.aort = sPrintAufOrt;
					ein.mctyp = "MC";
					listEinsatz.Add(ein);
					ShowEinsatzUebersicht();
				}
				else
				{
					if (!listEinsatz.Exists(x => x.erste_taube == sErsteTaube))
					{
						clsEinsatz ein = new clsEinsatz();
						ein.znr = sPrintZnr;
						ein.schlag = sPrintAnschlagTemp;
						ein.mcserno = sEinSchlag;
						ein.anzahl_tauben = iEinTauben;
						ein.erste_taube = sErsteTaube;
						ein.aort = sPrintAufOrt;
						ein.mctyp = "MC";
						listEinsatz.Add(ein);
						ShowEinsatzUebersicht();
					}
					else // update
					{
						int iItem = -1;
						for (int i = 0; i < listEinsatz.Count; i++)
						{
							if (listEinsatz[i].znr == sPrintZnr && listEinsatz[i].mcserno == sEinSchlag)
							{
								iItem = i;
								i = listEinsatz.Count + 1;
							}
						}

						if (iItem > -1)
						{
							listEinsatz[iItem].znr = sPrintZnr;
							listEinsatz[iItem].schlag = sPrintAnschlagTemp;
							listEinsatz[iItem].mcserno = sEinSchlag;
							listEinsatz[iItem].anzahl_tauben = iEinTauben;
							listEinsatz[iItem].erste_taube = sErsteTaube;
							listEinsatz[iItem].aort = sPrintAufOrt;
							listEinsatz[iItem].mctyp = "MC";
							ShowEinsatzUebersicht(); 
						}
					}
				}
				#endregion ABSCHLAGPRÜFUNG


				// The file name is breeder number without spaces, "_", the first 10 characters of
				// the serial, "_", and a timestamp made with format ddMMy_HHmmss.
				sCreatedPdf = sDay + sBgNoTmp + "_" + sEinSchlag + "_" + DateTime.Now.ToString("ddMMy_HHmmss") + ".pdf";
				sPdfPath = Path.Combine(_PATH2EL, sCreatedPdf);
				#endregion

				#region hier wird das neue PDF erstellt
				// To create PDF.
				var document = new PdfDocument();
				var pdfFontOptions = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
				var font = new XFont("Courier New", 9, XFontStyleEx.Regular, pdfFontOptions);

				for (int i = 0; i < sRecvPrintText.Length; i++)
				{
					// Each page is drawn into a box starting at 80,80, 600 points high and 100
					// points narrower than the page, using 9 pt Courier New with Unicode encoding.
					PdfPage page = document.AddPage();
					XGraphics gfx = XGraphics.FromPdfPage(page);
					var p = new XTextFormatter(gfx); p.Alignment = XParagraphAlignment.Left;
					p.DrawString(sRecvPrintText[i], font, XBrushes.Black, new XRect(80, 80, page.Width - 100, 600), XStringFormats.TopLeft);
				}

				document.Save(sPdfPath);
				document.Close();
				document.Dispose();

				bReturn = true;
				#endregion
			}
			catch (Exception _EX)
			{
				WriteLog(_EX.Message, "CREATEEINSATZPDF");
			}

			return bReturn;
		}
		#endregion CREATEMERGEDPDF

		#endregion

		#endregion
	}
}
