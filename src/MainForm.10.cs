/*
 * Reads a clock printout held in rtfPrint and pulls from it the pigeon rows, the first pigeon's
 * day and the start and strike times, storing them in form fields that the flight date and later
 * code use. The same printout, or the deployment text in rtfEinsatz, is printed one page per
 * PrintPage call: each call splits the whole text again at form-feed bytes and draws the page
 * indexed by iPrintPage, so that counter must be reset before printing starts. Club names, the
 * overview list and the deployment days and lists are kept in small XML files. LoadEinsatzTage
 * fills the date combo through SetEinsatzTage, and LoadEinsatzUebersicht reads the file for the
 * chosen date and then calls ShowEinsatzUebersicht, which writes a per-club report and saves it.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Drawing;
using System.Data;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Xml.Linq;
using System.Linq;
using System.Runtime.InteropServices;
using System.Management;
using System.Windows.Forms.DataVisualization.Charting;

using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;


namespace CysaZo
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Works out the two-digit month of the flight from a row's day and month and the stored
		/// first-pigeon day, and also sets sFlugDatum using the current year. It returns "-1" when
		/// no first-pigeon day is known, and "XX" when either day is zero or unparsable or an
		/// exception occurs. If the first pigeon's day is smaller than the given day, the month is
		/// moved up by one: first day "02", anTag "30" and anMonat "06" give 2 &lt; 30, so the
		/// month becomes 7, the result is "07" and sFlugDatum is "02.07." plus the year.
		/// </summary>
		private string GetFlugMonat(string anTag, string anMonat)
		{
			if(string.IsNullOrEmpty(sTagErsteTaube) || string.IsNullOrWhiteSpace(sTagErsteTaube))
			{
				return "-1";
			}
			
			int iTageErste = 0;
			int iTage = 0;
			int iMonat = 0;
			
			string sTmpMonat = "";
			
			try
			{
				// Failed parses leave the value at 0, which sends the call to the "XX" branch
				// below.
				int.TryParse(sTagErsteTaube, out iTageErste);
				int.TryParse(anTag, out iTage);
				int.TryParse(anMonat, out iMonat);
				
				
				// Erste Taube ist am MONATSENDE
				if(iTageErste > 0 && iTage > 0)
				{
					if(iTageErste < iTage)
					{
						iMonat += 1;
					}
					
					// Pads one-digit months with a leading zero so that the result always has two
					// digits for months 1 to 9.
					if(iMonat < 10)
					{
						sTmpMonat = "0" + iMonat;
					}
					else
					{
						sTmpMonat = iMonat.ToString();
					}
				}
				else
				{
					return "XX";
				}
				
				// The date is built from sTagErsteTaube as stored, so its form (for example a
				// leading zero) carries into sFlugDatum unchanged.
				sFlugDatum = sTagErsteTaube + "." + sTmpMonat + "." + DateTime.Now.Year;
				
				return sTmpMonat;
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "GETFLUGMONAT");
				return "XX";
			}
		}

		/// <summary>
		/// Walks every line of rtfPrint and turns each numbered pigeon row into a clsTauben entry
		/// in taube, counting each one in iEinTauben. Only lines longer than 75 characters whose
		/// first four characters parse to a positive row number are used. Field columns depend on
		/// _sSelClockLang. Returns false and logs when a Substring runs past the end of a line;
		/// rows already added stay in the list.
		/// </summary>
		bool HoleSignaturDaten()
		{
			try
			{
				int iZeile = 0;
				bool bIsTEG = false;
				
				for(int x = 0 ;x < rtfPrint.Lines.Length; x++)
				{
					string sLine = rtfPrint.Lines[x];
					if(sLine.Length > 75)
					{
						iZeile = 0;
						
						
						// Zeile 1 bei den Tauben
						if(sLine.Length > 4)
						{
							// Header and text lines fail this parse and leave iZeile at 0, so they
							// are skipped.
							int.TryParse(sLine.Substring(0,4), out iZeile);
							
							if(iZeile > 0)
							{
								// The first switch sets where the day of arrival starts and the
								// full row length that marks a signed row. Languages without a
								// case here keep position 30, and iLenTaubenStr keeps whatever
								// value it already holds.
								int iPosTag = 30;
								switch(_sSelClockLang.ToUpper())
								{
									case("PT"):
										iPosTag=26;
								        iLenTaubenStr = 79;
										break;
									case("HU"):
										iPosTag=37;
								        iLenTaubenStr = 78;
										break;
									case("EG"):
										iPosTag=34;
								        iLenTaubenStr = 83;
										bIsTEG = false;
										
										// An EG row of exactly 86 characters is the wider layout;
										// bIsTEG selects its shifted columns in the second switch.
										if(sLine.Length == 86)
										{
											iLenTaubenStr = 86;
											bIsTEG = true;
										}
								        break;
								}
							   
								// Only the first row fixes the first-pigeon day, and only once:
								// later calls keep it until sTagErsteTaube is emptied again.
								// GetFlugMonat depends on this value.
								if(iZeile == 1 && sTagErsteTaube == "")
								{
									sTagErsteTaube = sLine.Substring(iPosTag,2);
								}
								
								// Je nach Modell liegen die FELDER unter-
								// schiedlich verteilt
								string sSignatur = "";
								
								string sRBE = "";	// PT 4-8 | DE 0-4
								string sRing = "";
								string sEL = "";
								string sAnkunft = "";
								string sStatus = "";
								
								// Fixed column cuts per clock language. A language with no case
								// here still adds an entry, but with empty ring, time and status
								// fields.
								switch(_sSelClockLang.ToUpper())
								{
									case("DE"):
										sRBE = sLine.Substring(0,4).Trim();
										sRing = sLine.Substring(5,16).Trim();
										sEL = sLine.Substring(21,8).Trim();
										sAnkunft = sLine.Substring(30,8).Trim();
										sStatus = sLine.Substring(62,1).Trim();
										break;
									case("PT"):
										sRBE = sLine.Substring(0,3).Trim();
										sRing = sLine.Substring(12,13).Trim();
										sEL = sLine.Substring(40,8).Trim();
										sAnkunft = sLine.Substring(30,8).Trim();
										sStatus = sLine.Substring(60,1).Trim();
										break;
									case("HU"):
										sRBE = sLine.Substring(0,3).Trim();
										sRing = sLine.Substring(13,20).Trim();
										sEL = sLine.Substring(50,8).Trim();
										sAnkunft = sLine.Substring(41,8).Trim();
										sStatus = sLine.Substring(62,1).Trim();
										break;
									case("EG"):
										if(bIsTEG)
										{
											sRBE = sLine.Substring(0,3).Trim();
								            sRing = sLine.Substring(12,20).Trim();
								            sEL = sLine.Substring(51,8).Trim();
								            sAnkunft = sLine.Substring(38,11).Trim();
								            sStatus = sLine.Substring(71,1).Trim();
										}
										else
										{
											sRBE = sLine.Substring(0,3).Trim();
								            sRing = sLine.Substring(12,20).Trim();
								            sEL = sLine.Substring(48,8).Trim();
								            sAnkunft = sLine.Substring(38,8).Trim();
								            sStatus = sLine.Substring(68,1).Trim();
									   }
								       break;
								}
								
								// A row carries a signature only when its length matches the
								// expected row length exactly; the signature is its last two
								// characters, otherwise it stays empty.
								if(sLine.Length == iLenTaubenStr)
								{
									sSignatur = sLine.Substring(sLine.Length - 2);
								}
								
								taube.Add(new clsTauben(){rfg = sRBE, ring = sRing, el = sEL, ankunft = sAnkunft, signatur = sSignatur, status = sStatus});
								
								iEinTauben++;
							}
						}
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "HOLESIGNATURDATEN");
				return false;
			}
		}
		
		bool HoleAbschlagZeit()
		{
			try
			{
				string srchAbschlag = "ABSCHLAGZEIT";
				string srchAnschlag = "ANSCHLAGZEIT";
				string sFind = "";
				
				for(int x = 14 ;x < rtfPrint.Lines.Length; x++)
				{
					string sLine = "";
	
					// ANSCHLAGZEIT
					if(rtfPrint.Lines[x].ToUpper().IndexOf(srchAnschlag.ToUpper()) > -1)
					{
						sLine = rtfPrint.Lines[x].Trim();
						// Skips the colon and the two characters after it before taking the
						// 19-character timestamp.
						sLine = sLine.Substring(sLine.IndexOf(':') + 3).Trim();
						
						// Anschlagzeit
						sPrintAnschlag = sLine.Substring(0, 19).Trim();
						
						// Only lines longer than 54 characters after trimming carry a signature,
						// taken as their last two characters.
						if(rtfPrint.Lines[x].Trim().Length > 54)
						{
							sPrintAnschlagSign = rtfPrint.Lines[x].Trim().Substring(rtfPrint.Lines[x].Trim().Length - 2);
						}
					}
					
					// ABSCHLAGZEIT
					if(rtfPrint.Lines[x].ToUpper().IndexOf(srchAbschlag.ToUpper()) > -1)
					{
						sLine = rtfPrint.Lines[x].Trim();
						sLine = sLine.Substring(sLine.IndexOf(':') + 1).Trim();
						
						// Abschlagzeit
						sFind = sLine.Substring(0, 19);
						sAbschlagDatum = sFind.Substring(0,10);
						sAbschlagZeit = sFind.Substring(11);
						sPrintAbschlag = sLine.Substring(0, 41);
						
						// Same signature rule as above, but the strike line must be longer than 70
						// characters.
						if(rtfPrint.Lines[x].Trim().Length > 70)
						{
							sPrintAbschlagSign = rtfPrint.Lines[x].Trim().Substring(rtfPrint.Lines[x].Trim().Length - 2);
						}
						
						break;
					}
				}
				
				return true;
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "HOLEABSCHLAGZEIT");
				return false;
			}
		}
		
		/// <summary>
		/// Same search as HoleAbschlagZeit for the older layout: the strike field is 18 characters
		/// with an 8-character date, a separator and the time after it. The full remainder of each
		/// line is kept for printing and no signatures are read. Errors are logged under the same
		/// tag as HoleAbschlagZeit.
		/// </summary>
		bool HoleAbschlagZeitAltesBg()
		{
			try
			{
				string srchAbschlag = "ABSCHLAGZEIT";
				string srchAnschlag = "ANSCHLAGZEIT";
				string sFind = "";
				
				for(int x = 14 ;x < rtfPrint.Lines.Length; x++)
				{
					string sLine = "";
	
					// ANSCHLAGZEIT
					if(rtfPrint.Lines[x].ToUpper().IndexOf(srchAnschlag.ToUpper()) > -1)
					{
						sLine = rtfPrint.Lines[x].Trim();
						sLine = sLine.Substring(sLine.IndexOf(':') + 1).Trim();
						
						// Anschlagzeit
						sPrintAnschlag = sLine.Substring(0).Trim();
					}
					
					// ABSCHLAGZEIT
					if(rtfPrint.Lines[x].ToUpper().IndexOf(srchAbschlag.ToUpper()) > -1)
					{
						sLine = rtfPrint.Lines[x].Trim();
						sLine = sLine.Substring(sLine.IndexOf(':') + 1).Trim();
						
						// Abschlagzeit
						sFind = sLine.Substring(0, 18).Trim();
						sAbschlagDatum = sFind.Substring(0,8);
						sAbschlagZeit = sFind.Substring(9);
						sPrintAbschlag = sLine.Trim();
						
						break;
					}
				}
				
				return true;
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "HOLEABSCHLAGZEIT");
				return false;
			}
		}
		
		
		//**********************************************
		//* Uhrenstreifen einlesen
		//**********************************************
		
		void UhrenstreifenError()
		{
			// Moves the call onto the UI thread through a delegate, because the timer must be
			// stopped from the thread that owns the form.
			if (this.InvokeRequired)
			{
				UhrenstreifenErrorCallback d = new UhrenstreifenErrorCallback(UhrenstreifenError);
				this.Invoke(d);
			}
			else
			{
				//for TFA
				if(!bIsTfa)
				{
					StopTimerUhrenstreifen();
				}
			}
		}

		// Generic MessageBox
		public void ShowMsgBox(string msg, string typ = "ERROR")
		{
			MessageBoxIcon icon;
			string caption = "";
			
			switch(typ.ToUpper())
			{
				case "ERROR":
					caption = "Fehler";
					icon = MessageBoxIcon.Error;
					break;
				case "QUESTION":
					caption = "Frage";
					icon = MessageBoxIcon.Question;
					break;
				case "EXCLAMATION":
					caption = "Achtung";
					icon = MessageBoxIcon.Warning;
					break;
				case "WARNING":
					caption = "Warnung";
					icon = MessageBoxIcon.Warning;
					break;
				default:
					caption = "Information";
					icon = MessageBoxIcon.Information;
					break;
			}
			
			MessageBox.Show(msg, caption, MessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// Prints rtfPrint after the user confirms the print dialog. Each click builds a new
		/// PrintDocument, so the page handler is attached only once per print job.
		/// </summary>
		void BtnPrintUsClick(object sender, EventArgs e)
		{
			PrintDialog prn;
			PrintDocument pdoc;
			
			prn = new PrintDialog();
			pdoc = new PrintDocument();
			
			prn.Document = pdoc;
			
			DialogResult result = prn.ShowDialog();
			if (result == DialogResult.OK)
			{
				StringReader strToDruck = new StringReader(rtfPrint.Text);
				pdoc.PrintPage += new PrintPageEventHandler(this.DocumentToPrint_PrintPage);
				// DocumentToPrint_PrintPage uses iPrintPage as the page index and increments it,
				// so it must start at 0 for every job. Print runs the page handler once per page
				// until HasMorePages is false.
				iPrintPage = 0;
				pdoc.Print();
			}
			pdoc.Dispose();
			prn.Dispose();
		}
		
		/// <summary>
		/// Draws one page of the deployment list from rtfEinsatz. Each call rebuilds all pages: the
		/// text is turned into a hex string, cleaned at its end, split at form-feed bytes (0C), and
		/// only the page at iPrintPage is drawn. The text must give at least 20 hex characters, or
		/// the first Substring throws.
		/// </summary>
		void DocumentToPrint_PrintPageEinsatz(object sender, PrintPageEventArgs e)
		{
			String[] sTmpHex = { "0C"};
			clsHelpers cclsHelpers = new clsHelpers();
			ClsChecksum clsCheck = new ClsChecksum();
			string sTmp1 = "";
			string sTmp2 = "";
			
			sRecvPrintHex = "";
			
			byte[] sRecBytes = cclsHelpers.StringToByteArray(rtfEinsatz.Text);
			sRecvPrintHex = cclsHelpers.ByteArrayToHexString(sRecBytes);
            sRecvPrintHex = sRecvPrintHex.Trim();
			sRecvPrintHex = sRecvPrintHex.Trim();
			
			// Letzte 20 Zeichen durchreichen, die sind anders!!!
			string sNonSAGOut = sRecvPrintHex.Substring(0,sRecvPrintHex.Length - 20);
			string sOut = sRecvPrintHex.Substring(sRecvPrintHex.Length - 20);
			
			sOut = sOut.Replace("3F","");
			sOut = sOut.Replace("0D","");
			sOut = sOut.Replace("0A","");
			sOut = sOut.Replace("0C","");


			string sRecvPrintHex2 = sNonSAGOut + sOut;
			sRecvPrintHex = sRecvPrintHex2.Trim();
			
            // Trailing CR LF FF or LF FF are removed so that the text does not end in an empty
            // last page. The lengths 8 and 5 are those of "0D 0A 0C" and "0A 0C" with their
            // separating spaces.
            if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();
            }

            if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "0A 0C")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();
            }
			
            // Each piece between form feeds becomes one page. With no form feed left there is just
            // one page, and HasMorePages ends the job after it.
            string[] Split = sRecvPrintHex.Split(sTmpHex, System.StringSplitOptions.None);
            string[] sPage = new string[Split.Length];

            for (int y = 0; y <= Split.Length - 1; y++)
            {
                byte[] Bytes = new byte[0];
                Bytes = cclsHelpers.HexStringToByteArray(Split[y]);
                sPage[y] = cclsHelpers.ByteArrayToString(Bytes);
            }

            StringReader strRead = new StringReader(sPage[iPrintPage]);

            float YPosHeader = 0;
            int intLineCntHeader = 0;
            float leftMargin = e.MarginBounds.Left;
            float topMargin = e.MarginBounds.Top;
			
			if(bIsAltesBg)
			{
				sTmp1 = rtfEinsatz.Lines[0].Substring(rtfEinsatz.Lines[0].IndexOf("Datum")).Trim();
				sTmp2 = rtfEinsatz.Lines[1].Substring(rtfEinsatz.Lines[1].IndexOf("Uhrzeit")).Trim();
				string sCrc = clsCheck.CRC32OfString(sTmp1 + sTmp2);
			}
			
            // The drawing uses the font of rtfPrint, even though the text comes from rtfEinsatz.
            String line = null;
            Font printFont = this.rtfPrint.Font;
            SolidBrush myBrush = new SolidBrush(Color.Black);

            line = strRead.ReadLine();
            float yPos;
            while (line != null)
            {
                String tmpString = line;
                int pos;

                // pos is the full length, so cStr2 is always empty and the version text is
                // appended at the end of the title line. In the old layout (bIsAltesBg) the branch
                // below also marks "Uhrenstreifen" lines.
                if (tmpString.IndexOf("Einsatzliste") >= 0 && !bIsAltesBg)
                {
                    pos = tmpString.Length;
                    string cStr1 = tmpString.Substring(0, pos);
                    string cStr2 = tmpString.Substring(pos);
                    String newString = cStr1 + " - CLUB-Abschlag v" + this._cGAI._asVersion + "." + this._cGAI._asBuildNr + cStr2;
                    tmpString = newString;
                    line = tmpString;
                }
				
				if(bIsAltesBg && tmpString.IndexOf("Einsatzliste") >= 0 || bIsAltesBg && tmpString.IndexOf("Uhrenstreifen") >= 0)
				{
					pos = tmpString.Length;
                    string cStr1 = tmpString.Substring(0, pos);
                    string cStr2 = tmpString.Substring(pos);
                    String newString = cStr1 + " - CLUB-Abschlag v" + this._cGAI._asVersion + "." + this._cGAI._asBuildNr + cStr2;
                    tmpString = newString;
                    line = tmpString;
				}
				
				// Each line moves down by one font height from the top margin; lines are neither
				// wrapped nor split, so the page holds exactly the lines of its piece.
				yPos = topMargin + (intLineCntHeader * printFont.GetHeight(e.Graphics));
				
                e.Graphics.DrawString(line, printFont, myBrush, leftMargin, yPos, new StringFormat());
				
                intLineCntHeader += 1;
                line = strRead.ReadLine();
            }
			
			// The job goes on while pieces remain after the current one. The index moves to the
			// next page after drawing, so the next call draws the next piece.
			if (iPrintPage < sPage.Length - 1)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			
			myBrush.Dispose();
			iPrintPage++;
		}

		/// <summary>
		/// Variant of DocumentToPrint_PrintPageEinsatz with the same hex cleaning and page split.
		/// It marks only "Einsatzliste" lines and has no separate handling for the old layout.
		/// </summary>
		void DocumentToPrint_PrintPageEinsatz_ORG(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			String[] sTmpHex = { "0C"};
			clsHelpers cclsHelpers = new clsHelpers();
			
			sRecvPrintHex = "";
			
			byte[] sRecBytes = cclsHelpers.StringToByteArray(rtfEinsatz.Text);
			sRecvPrintHex = cclsHelpers.ByteArrayToHexString(sRecBytes);
            sRecvPrintHex = sRecvPrintHex.Trim();
			sRecvPrintHex = sRecvPrintHex.Trim();
			
			// Letzte 20 Zeichen durchreichen, die sind anders!!!
			string sNonSAGOut = sRecvPrintHex.Substring(0,sRecvPrintHex.Length - 20);
			string sOut = sRecvPrintHex.Substring(sRecvPrintHex.Length - 20);
			
			sOut = sOut.Replace("3F","");
			sOut = sOut.Replace("0D","");
			sOut = sOut.Replace("0A","");
			sOut = sOut.Replace("0C","");


			string sRecvPrintHex2 = sNonSAGOut + sOut;
			sRecvPrintHex = sRecvPrintHex2.Trim();
			
            if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();
            }

            if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "0A 0C")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();
            }
			
            string[] Split = sRecvPrintHex.Split(sTmpHex, System.StringSplitOptions.None);
            string[] sPage = new string[Split.Length];

            for (int y = 0; y <= Split.Length - 1; y++)
            {
                byte[] Bytes = new byte[0];
                Bytes = cclsHelpers.HexStringToByteArray(Split[y]);
                sPage[y] = cclsHelpers.ByteArrayToString(Bytes);
            }

            StringReader strRead = new StringReader(sPage[iPrintPage]);

            float YPosHeader = 0;
            int intLineCntHeader = 0;
            float leftMargin = e.MarginBounds.Left;
            float topMargin = e.MarginBounds.Top;

            String line = null;
            Font printFont = this.rtfPrint.Font;
            SolidBrush myBrush = new SolidBrush(Color.Black);

            line = strRead.ReadLine();
            float yPos;
            while (line != null)
            {
                String tmpString = line;
                int pos;

                if (tmpString.IndexOf("Einsatzliste") >= 0)
                {
                    pos = tmpString.Length;
                    string cStr1 = tmpString.Substring(0, pos);
                    string cStr2 = tmpString.Substring(pos);
                    String newString = cStr1 + " - CLUB-Abschlag v" + this._cGAI._asVersion + "." + this._cGAI._asBuildNr + cStr2;
                    tmpString = newString;
                    line = tmpString;
                }

                yPos = topMargin + (intLineCntHeader * printFont.GetHeight(e.Graphics));
                e.Graphics.DrawString(line, printFont, myBrush, leftMargin, yPos, new StringFormat());
				
                intLineCntHeader += 1;
                line = strRead.ReadLine();
            }
			
			if (iPrintPage < sPage.Length - 1)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			
			myBrush.Dispose();
			iPrintPage++;
		}
		
		/// <summary>
		/// Page handler for the clock printout in rtfPrint, used by BtnPrintUsClick. It cleans and
		/// splits the text as the deployment handler does, and also removes a trailing "3F 3F"
		/// before the CR LF FF checks. Lines containing "Uhrenstreifen" get the version suffix.
		/// </summary>
		void DocumentToPrint_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			String[] sTmpHex = { "0C"};
			clsHelpers cclsHelpers = new clsHelpers();
			
			sRecvPrintHex = "";
			
			byte[] sRecBytes = cclsHelpers.StringToByteArray(rtfPrint.Text);
			sRecvPrintHex = cclsHelpers.ByteArrayToHexString(sRecBytes);
			sRecvPrintHex = sRecvPrintHex.Trim();
			
			
			// Letzte 20 Zeichen durchreichen, die sind anders!!!
			string sNonSAGOut = sRecvPrintHex.Substring(0,sRecvPrintHex.Length - 20);
			string sOut = sRecvPrintHex.Substring(sRecvPrintHex.Length - 20);
			
			sOut = sOut.Replace("3F","");
			sOut = sOut.Replace("0D","");
			sOut = sOut.Replace("0A","");
			sOut = sOut.Replace("0C","");


			string sRecvPrintHex2 = sNonSAGOut + sOut;
			sRecvPrintHex = sRecvPrintHex2.Trim();
			
			
			// This runs first, so a text ending in "3F 3F" followed by control bytes is trimmed
			// only in the order written: 3F pair, then CR LF FF, then LF FF.
			if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "3F 3F")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();
            }
			
            if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();
            }

            if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "0A 0C")
            {
                sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();
            }
			
            string[] Split = sRecvPrintHex.Split(sTmpHex, System.StringSplitOptions.None);
            string[] sPage = new string[Split.Length];

            for (int y = 0; y <= Split.Length - 1; y++)
            {
                byte[] Bytes = new byte[0];
                Bytes = cclsHelpers.HexStringToByteArray(Split[y]);
                sPage[y] = cclsHelpers.ByteArrayToString(Bytes);
            }
            StringReader strRead = new StringReader(sPage[iPrintPage]);

            float YPosHeader = 0;
            int intLineCntHeader = 0;
            float leftMargin = e.MarginBounds.Left;
            float topMargin = e.MarginBounds.Top;

            String line = null;
            Font printFont = this.rtfPrint.Font;
            SolidBrush myBrush = new SolidBrush(Color.Black);

            line = strRead.ReadLine();
            float yPos;
            while (line != null)
            {
                String tmpString = line;
                int pos;

                if (tmpString.IndexOf("Uhrenstreifen") >= 0)
                {
                    pos = tmpString.Length;
                    string cStr1 = tmpString.Substring(0, pos);
                    string cStr2 = tmpString.Substring(pos);
					
					// A title line that already holds "CLUB-Abschlag" after its first character is
					// left as it is, so the suffix is not added twice.
					if(tmpString.IndexOf("CLUB-Abschlag") > 0)
					{
						tmpString = tmpString;
					}
					else
					{
						tmpString = cStr1 + " - CLUB-Abschlag v" + this._cGAI._asVersion + "." + this._cGAI._asBuildNr + cStr2;
					}
                    
                    line = tmpString;
                }

                yPos = topMargin + (intLineCntHeader * printFont.GetHeight(e.Graphics));
                e.Graphics.DrawString(line, printFont, myBrush, leftMargin, yPos, new StringFormat());
				
                intLineCntHeader += 1;
                line = strRead.ReadLine();
            }
			
			if (iPrintPage < sPage.Length - 1)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			
			myBrush.Dispose();
			iPrintPage++;
		}
		
		/// <summary>
		/// Resets the current strike data and form variables and hides the clock info panel so that
		/// the next strike can be read in.
		/// </summary>
		private void BtnNextBgClick(object sender, EventArgs e)
		{
			ClearBgInfos();
            
            ClearVars();
            
            ShowPnlMcInfo(false);
		}
		
		/// <summary>
		/// Writes a new XML file at path f with a declaration, the given comment and an empty Data
		/// root, replacing any existing file. Failures are only logged, so callers that load the
		/// file afterwards must cope with it being missing.
		/// </summary>
		void createXMLFile(string f, string sComment = "")
		{
			try
			{
				XDocument xDoc = new XDocument(
			                new XDeclaration("1.0", "utf8", "yes"),
			                new XComment(sComment),
			                new XElement("Data")
		            );
				
				xDoc.Save(f);
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "CREATEXMLFILE");	
			}
		}
		
		/// <summary>
		/// Writes a fresh bgs.xml with an empty Data root next to the executable, replacing
		/// whatever it held. It loads nothing.
		/// </summary>
		void createAndLoadXML()
		{
			string sFile = "bgs.xml";
			string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sFile);
			
			try
			{
				XDocument xDoc = new XDocument(
			                new XDeclaration("1.0", "utf8", "yes"),
			                new XComment("Enthält die Übersicht der Abschläge"),
			                new XElement("Data")
		            );
				
				xDoc.Save(fileName);
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "CREATEANDLOADXML");
			}
		}
		
		/// <summary>
		/// Fills lvInfo with one row per BG element in bgs.xml, taking the columns in the fixed
		/// order zeit, kw, ort, mc, schlag, nr, us, pfad. lvInfo is not cleared here, so rows are
		/// added to those already shown. A BG element missing any of these children throws, which
		/// is logged, and the rows added before it remain.
		/// </summary>
		void LoadUebersicht()
		{
			string sFile = "bgs.xml";
			string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sFile);
			
			// listAbschlaege is reset to an empty list and is not filled by this method.
			listAbschlaege = null;
			listAbschlaege = new List<clsAbschlaege>();
			
			try
			{
				if (File.Exists(fileName))
	            {
		            XDocument xDoc = XDocument.Load(fileName);
		
		            ListViewItem lvItem = null;
		            foreach (XElement xEle in xDoc.Descendants("BG"))
		            {
	                	lvItem = new ListViewItem(
	                		new string[]
	                		{
	                			xEle.Element("zeit").Value,
			            		xEle.Element("kw").Value,
		            			xEle.Element("ort").Value,
		            			xEle.Element("mc").Value,
		            			xEle.Element("schlag").Value,
		            			xEle.Element("nr").Value,
		            			xEle.Element("us").Value,
								xEle.Element("pfad").Value
	                 });
					 
					 lvInfo.Items.Add(lvItem);
					 
                     // Lets the form handle pending messages between rows so that it stays
                     // responsive during a long load.
                     Application.DoEvents();
		            }
		        }
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "LoadUebersicht");
			}
		}
		
		/// <summary>
		/// Rebuilds listVerein from the VEREIN elements (nr, name) in vereine.xml beside the
		/// executable. With no file the list stays empty, and ShowEinsatzUebersicht then falls back
		/// to "Verein" plus the number.
		/// </summary>
		public void LoadVereine()
		{
			listVerein.Clear();
			
			string sFile = "vereine.xml";
			string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sFile);
			
			try
			{
				if (File.Exists(fileName))
	            {
		            XDocument xDoc = XDocument.Load(fileName);
		
		            foreach (XElement xEle in xDoc.Descendants("VEREIN"))
		            {
		            	clsVerein cVerein = new clsVerein();
		            	cVerein.vnr = xEle.Element("nr").Value;
		            	cVerein.vname = xEle.Element("name").Value;
		            	
		            	listVerein.Add(cVerein);
		            	cVerein = null;
		            }
	            }
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "LoadVereine");
			}
		}
		
		/// <summary>
		/// Loads the deployment list for the date chosen in cboEinTag and shows its report. The
		/// file name is einsatz_, then the two club numbers, then the date, in _PATH2EINUEBER. A
		/// missing file leaves a notice in rtfEinsatzInfo and an empty listEinsatz.
		/// </summary>
		public void LoadEinsatzUebersicht()
		{
			listEinsatz.Clear();
			
			rtfEinsatzInfo.Clear();
			rtfEinsatzInfoPrint.Clear();
			string sSelDatum = cboEinTag.Text;
			
			// CONVERT
			if(sSelDatum.IndexOf('.') > 0)
			{
				string[] sTmp = sSelDatum.Split('.');
				sSelDatum = String.Format("{0}-{1}-{2}", sTmp[2], sTmp[1], sTmp[0]);
			}
			
			
			string sFile = "einsatz_" + sClubRegvNr + "_" + sClubRvNr + "_" + sSelDatum + ".xml";
			string fileName = System.IO.Path.Combine(this._PATH2EINUEBER, sFile);
			
			try
			{
				if (File.Exists(fileName))
	            {
		            XDocument xDoc = XDocument.Load(fileName);
		
		            foreach (XElement xEle in xDoc.Descendants("EINSATZ"))
		            {
		            	clsEinsatz cEinsatz = new clsEinsatz();
		            	cEinsatz.schlag = xEle.Element("schlag").Value;
		            	cEinsatz.znr = xEle.Element("znr").Value;
		            	cEinsatz.mcserno = xEle.Element("mc").Value;
		            	cEinsatz.erste_taube = xEle.Element("erste").Value;
		            	cEinsatz.mctyp = xEle.Element("mctyp").Value;
		            	cEinsatz.aort = xEle.Element("ort").Value;
		            	
		            	int tmpTauben = 0;
		            	// A missing or non-numeric count gives 0 pigeons for that entry.
		            	int.TryParse(xEle.Element("anz").Value, out tmpTauben);
		            	cEinsatz.anzahl_tauben = tmpTauben;
		            	
		            	listEinsatz.Add(cEinsatz);
		            	cEinsatz = null;
		            }
		            
		            ShowEinsatzUebersicht();
	            }
				else
				{
					rtfEinsatzInfo.AppendText("Keine Einsatzinformationen vorhanden!");
				}
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "LoadEinsatzUebersicht");
			}
		}
		
		/// <summary>
		/// Adds to listEinsatzTage each day listed in einsatztage.xml whose deployment file exists,
		/// and then fills the combo. SetEinsatzTage is called even when the list file is missing,
		/// so today is still offered, and its exceptions are caught and logged here.
		/// </summary>
		void LoadEinsatzTage()
		{
			string sFile = "einsatztage.xml";
			string fileName = System.IO.Path.Combine(this._PATH2EINUEBER, sFile);
			
			try
			{
				if (File.Exists(fileName))
	            {
		            XDocument xDoc = XDocument.Load(fileName);
		
		            foreach (XElement xEle in xDoc.Descendants("EINSATZTAG"))
		            {
		            	clsEinsatzTage cTage = new clsEinsatzTage();
		            	cTage.datum = xEle.Element("datum").Value;
		            	
		            	string sFile2 = "einsatz_" + sClubRegvNr + "_" + sClubRvNr + "_" + cTage.datum + ".xml";
		            	string sFile3 = System.IO.Path.Combine(this._PATH2EINUEBER, sFile2);
		            	
		            	if (File.Exists(sFile3))
			            {
		            		listEinsatzTage.Add(cTage);
			            }
		            	
		            	cTage = null;
		            }
	            }
				
				SetEinsatzTage();
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "LoadEinsatzTage");
			}
		}
		
		/// <summary>
		/// Sorts the days newest first, converts them to day.month.year for display, adds them to
		/// cboEinTag, makes sure today is present and selects it. Sorting runs on the stored
		/// strings before conversion, so "yyyy-MM-dd" values sort by date, while values already in
		/// dotted form sort by day first.
		/// </summary>
		void SetEinsatzTage()
		{
			try
			{
				List<clsEinsatzTage> l = listEinsatzTage.OrderByDescending(o => o.datum).ToList<clsEinsatzTage>();
			    listEinsatzTage = l;
			
			    l = null;
			
			    int iTage = listEinsatzTage.Count;
			    string sHeute = DateTime.Now.ToString("dd.MM.yyyy");
			    
			    // With no known days, today is the only entry, so a new list can still be started.
			    if(iTage == 0)
			    {
			    	cboEinTag.Items.Add(sHeute);
			    	
			    	clsEinsatzTage cTagNull = new clsEinsatzTage();
					cTagNull.datum = sHeute;
					listEinsatzTage.Add(cTagNull);
					
					cTagNull = null;
			    }
			    else
			    {
			    	// Converter
					for(int x = 0; x < iTage; x++)
					{
						// CONVERT
						if(listEinsatzTage[x].datum.IndexOf('-') > 0)
						{
							string[] sTmp = listEinsatzTage[x].datum.Split('-');
							listEinsatzTage[x].datum = String.Format("{0}.{1}.{2}", sTmp[2], sTmp[1], sTmp[0]);
						}
						
						cboEinTag.Items.Add(listEinsatzTage[x].datum);
					}
			    
			    	// Liste Einsatztage enthält HEUTE nicht??
				    if(!listEinsatzTage.Exists(x => x.datum == sHeute))
				    {
				    	cboEinTag.Items.Add(sHeute);
				    	
				    	clsEinsatzTage cTagNew = new clsEinsatzTage();
						cTagNew.datum = sHeute;
						listEinsatzTage.Add(cTagNew);
						
						cTagNew = null;
				    }
			    }
				
				// Heutigen Tag selektieren
				int index = cboEinTag.FindString(sHeute);
				cboEinTag.SelectedIndex = index;
			}
			catch(Exception)
			{
				throw;
			}
		}
		
		/// <summary>
		/// Builds the text report of the current deployment list: entries are sorted by znr,
		/// grouped by the club number taken from characters 7 and 8 of znr, and each group gets a
		/// header, one line per entry and a club total, followed by a grand total. Every znr must
		/// have at least nine characters, or Substring throws and the report stops with a log
		/// entry. The finished report is saved through SaveEinsatzUebersicht.
		/// </summary>
		void ShowEinsatzUebersicht()
		{
			try
			{
				int iAnzahlTauben = 0;
				
				rtfEinsatzInfo.Clear();
				
				// sortieren nach Verein
				List<clsEinsatz> l = listEinsatz.OrderBy(o => o.znr).ToList<clsEinsatz>();
			    listEinsatz = l;
			
			    l = null;
			
			    int iEin = listEinsatz.Count;
			    
			    // An empty list still goes on to print the grand total of 0 and to save.
			    if(iEin == 0)
			    {
			    	rtfEinsatzInfo.AppendText("Keine Einsatzinformationen vorhanden!");
			    }
				
				// pro Verein zählen
			    string sVnr = "";
			    string sVnrTmp = "";
			    
			    int iAnzahlProVerein = 0;
			    
			    string sOut = "";
			    
			    for(int x = 0; x < iEin; x++)
			    {
			    	// Clear
			    	sOut = "";
			    	
			    	// Anzahl: alle Schlagnummern werden gezählt
			    	iAnzahlTauben = iAnzahlTauben + listEinsatz[x].anzahl_tauben;
			    	
			        // Example: a znr whose characters 7 and 8 are "05" belongs to club "05"; its
			        // name comes from listVerein, or "Verein 05" when that number is not listed.
			        sVnr = listEinsatz[x].znr.Substring(7,2);
			        string sVname2 = "";

		            int i = listVerein.FindIndex(a => a.vnr == sVnr);
		            if (i >= 0)
		            {
		            	sVname2 = listVerein[i].vname;
		            }
		            else
		            {
		            	sVname2 = "Verein " + sVnr;
		            }

				    // sVnrTmp holds the club of the entry looked at ahead of time and is cleared
				    // when a group ends, so a new header is written exactly when the club changes.
				    // For clubs 01, 01, 02: entry 0 starts 01, entry 1 matches the lookahead and
				    // then closes 01, entry 2 starts and, being last, closes 02.
				    if(sVnr != sVnrTmp)
				    {
				    	iAnzahlProVerein = 0;
				    	
				    	iAnzahlProVerein += listEinsatz[x].anzahl_tauben;
				    	
				    	sOut = string.Format("{0,-25} {1,16}\n", sVname2, "");
						sOut = sOut + "------------------------------------------\n";
					    // Each entry line shows znr from character 7 on, the loft and the count in
					    // fixed-width columns that match the 42-character rules.
					    sOut = sOut + string.Format("{0,-10} {1,-23} {2,7}\n", listEinsatz[x].znr.Substring(7), listEinsatz[x].schlag, listEinsatz[x].anzahl_tauben.ToString());
				    }
				    else
				    {
				    	iAnzahlProVerein += listEinsatz[x].anzahl_tauben;
				    	
				    	sOut = sOut + string.Format("{0,-10} {1,-23} {2,7}\n", listEinsatz[x].znr.Substring(7), listEinsatz[x].schlag, listEinsatz[x].anzahl_tauben.ToString());
				    }
				    
				    // Looks one entry ahead: when the next club differs, or this is the last
				    // entry, the current group is closed with its total.
				    if(x < iEin - 1)
				    {
				    	sVnrTmp = listEinsatz[x+1].znr.Substring(7,2);
			        
				        if(sVnr != sVnrTmp)
				        {
				        	sVnrTmp = "";
				        	
						    sOut = sOut + "------------------------------------------\n";
						    sOut = sOut + string.Format("{0,25} {1,16}\n", "gesamt Verein:", iAnzahlProVerein.ToString());
						    sOut = sOut + "\n";
				        }
				    }
				    else
				    {
				    	sOut = sOut + "------------------------------------------\n";
						sOut = sOut + string.Format("{0,25} {1,16}\n", "gesamt Verein:", iAnzahlProVerein.ToString());
						sOut = sOut + "\n";
				    }
				    
				    rtfEinsatzInfo.AppendText(sOut);
			    }
			    
			    // The grand total adds the counts of all entries, not just those of known clubs.
			    sOut = "\n\n==========================================\n";
				sOut = sOut + string.Format("{0,25} {1,16}\n", "GESAMT:", iAnzahlTauben.ToString());
				
			    rtfEinsatzInfo.AppendText(sOut);
			    
			    // Speichern
			    SaveEinsatzUebersicht();
		    }
		    catch(Exception ex)
		    {
		    	WriteLog(ex.Message, "ShowEinsatzUebersicht");
		    }
		}
		
		/// <summary>
		/// Writes listVerein to vereine.xml beside the executable. The old file is deleted first,
		/// so an empty list leaves no file at all, and LoadVereine then reads nothing. Otherwise a
		/// new file with an empty root is created, the VEREIN elements are added, and it is saved;
		/// errors are logged.
		/// </summary>
		public void SaveVereine()
		{
			string sFile = "vereine.xml";
			string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sFile);
			
			try
			{
				if (File.Exists(fileName))
	            {
					File.Delete(fileName);
	            }
				
				// Keine Werte!
				if(listVerein.Count < 1)
				{
					return;
				}
				
				// After the delete above this test is always true, so the file is always written
				// again from the list.
				if(!File.Exists(fileName))
				{
					createXMLFile(fileName, "Enthält die Vereine der RV");
				}
	            
	            XDocument xDoc = XDocument.Load(fileName);
	            
	             for(int x = 0; x < listVerein.Count; x++)
                {
                    xDoc.Root.Add(
                        new XElement("VEREIN", 
                               new XElement("nr", listVerein[x].vnr),
                               new XElement("name", listVerein[x].vname)
                            )
                        );
                }

                xDoc.Save(fileName);
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, "SAVEVEREINE");
			}
		}
	}
}
