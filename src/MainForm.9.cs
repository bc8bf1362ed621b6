/*
 * Turns clock printouts held in the rich text boxes rtfEinsatz and rtfPrint into PDF files, one
 * page for each chunk between "0C" hex tokens. It also records what it reads in form fields such
 * as sPrintZnr, sPrintSerno, sFlugKw and sUhrenstreifen, and in listEinsatz. Each PDF builder
 * converts the printout to a hex string, trims trailing tokens, splits the string into pages,
 * converts each page back to text, stamps the program version into the title and parses fixed
 * lines for ZNr, serial number and date. The clock-strip builders read sFlugDatum, which
 * GetFlugMonat and GetFlugMonatAltesBg write, and register the saved file with solroza, whose
 * Uhrenstreifen list PdfZusammenfuegen later merges into one file. WriteLog, WriteTestLog and
 * CheckBgHeute append to or search text logs, and CopyUhrenstreifen keeps a timestamped copy of a
 * strip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using System.Drawing;

namespace CysaZo
{
    public partial class MainForm : Form
    {
        #region PDF

        /// <summary>
        /// Erstellt den Einsatz im PDF
        /// </summary>
        /// <returns></returns>
        private bool CreateEinsatzPdfAltesBg()
        {
            bool ret = false;
            string sReturnZnr = "";
            string sFileName = "";
            string sPathToFile = "";
            var cScs = new ClsChecksum();
            string sMatchTest = "";
            string sMatchTest2 = "";
            string sCheckSum = "";
            try
            {
                if (bIsAltesBg)
                {
                    sMatchTest = rtfEinsatz.Lines[0].Substring(rtfEinsatz.Lines[0].IndexOf("Datum")).Trim();
                    sMatchTest2 = rtfEinsatz.Lines[1].Substring(rtfEinsatz.Lines[1].IndexOf("Uhrzeit")).Trim();
                    cScs.CRC32OfString(sMatchTest + sMatchTest2);
                }

                string[] split = new[] { "0C" };
                sRecvPrintHex = "";
                // The text becomes bytes and then a hex string, and all later trimming and
                // splitting works on hex tokens, not characters; the 8-character comparison with
                // "0D 0A 0C" only matches if tokens are separated by single spaces.
                byte[] nBuffer = _cHelp.StringToByteArray(rtfEinsatz.Text);
                sRecvPrintHex = _cHelp.ByteArrayToHexString(nBuffer);
                sRecvPrintHex = sRecvPrintHex.Trim();

                sRecvPrintHex = sRecvPrintHex.Trim();
                // Only the last 20 hex characters lose their "3F", "0D", "0A" and "0C" tokens; the
                // rest of the printout keeps them, so inner "0C" tokens still mark page breaks.
                var sTmpStr1 = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 20);
                var sTmpStr2 = sRecvPrintHex.Substring(sRecvPrintHex.Length - 20);

                sTmpStr2 = sTmpStr2.Replace("3F", "");
                sTmpStr2 = sTmpStr2.Replace("0D", "");
                sTmpStr2 = sTmpStr2.Replace("0A", "");
                sTmpStr2 = sTmpStr2.Replace("0C", "");
                var sHexStr = sTmpStr1 + sTmpStr2;
                sRecvPrintHex = sHexStr.Trim();

                // After the tail cleanup, a remaining "0D 0A 0C" ending and then a remaining "0A
                // 0C" ending are cut off before the split; both checks run, in this order.
                if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
                {
                    sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();
                }

                if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "0A 0C")
                {
                    sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();
                }

                // Each piece between "0C" tokens becomes one page; without any "0C" the whole
                // printout is one page, and StringSplitOptions.None keeps empty pieces as empty
                // pages.
                var lstDruckHex = sRecvPrintHex.Split(split, StringSplitOptions.None);

                var lstdDruckString = new string[lstDruckHex.Length + 0];
                for (int nIndexDruck = 0, loopTo = lstDruckHex.Length - 1; nIndexDruck <= loopTo; nIndexDruck++)
                {
                    var byteDruck = new byte[0];
                    byteDruck = _cHelp.HexStringToByteArray(lstDruckHex[nIndexDruck]);
                    lstdDruckString[nIndexDruck] = _cHelp.ByteArrayToString(byteDruck);
                }

                // On each page the first "Einsatzliste" gets " - CLUB-Abschlag v", _asVersion, "."
                // and _asBuildNr inserted right after it, so "Einsatzliste Flug" becomes
                // "Einsatzliste - CLUB-Abschlag v<version>.<build> Flug"; pages without the word
                // are kept unchanged.
                for (int index = 0, loopTo1 = lstdDruckString.Length - 1; index <= loopTo1; index++)
                {
                    int startIndex = -1;
                    string str = lstdDruckString[index];
                    string search = "Einsatzliste";
                    startIndex = str.IndexOf(search);
                    if (startIndex > -1)
                    {
                        startIndex += search.Length;
                        string str1 = str.Substring(0, startIndex);
                        string str2 = str.Substring(startIndex);
                        str = str1 + " - CLUB-Abschlag v" + _cGAI._asVersion + "." + _cGAI._asBuildNr + str2;
                    }

                    lstdDruckString[index] = str;
                }

                string sAnzTauben = "";
                int iAnzTaube = 0;

                string sErsteTaube = "";

                {
                    // Scans rtfEinsatz from line index 10 to the end, so a printout with 10 lines
                    // or fewer leaves sErsteTaube empty and iAnzTaube 0. The first line starting
                    // with "001" gives sErsteTaube without its last two characters. A line with
                    // "gesetzte Tauben" after position 1 gives the count after its last colon, cut
                    // to three characters. The scan stops at the first such count above zero; a
                    // zero or unparsable count lets it go on.
                    int loopTo2 = rtfEinsatz.Lines.Length;
                    for (int z = 10, loopTo3 = loopTo2; z < loopTo3; z++)
                    {
                        string tmp = rtfEinsatz.Lines[z];
                        if (sErsteTaube == "")
                        {
                            if (tmp.IndexOf("001") == 0)
                            {
                                sErsteTaube = tmp.Substring(0, tmp.Length - 2);
                            }
                        }

                        if (tmp.IndexOf("gesetzte Tauben") > 1)
                        {
                            sAnzTauben = tmp.Substring(tmp.LastIndexOf(':') + 1).Trim();

                            if (sAnzTauben.Length > 3)
                            {
                                sAnzTauben = sAnzTauben.Substring(0, 3);
                            }

                            int.TryParse(sAnzTauben, out iAnzTaube);
                            if (iAnzTaube > 0)
                            {
                                // Pushing z past loopTo3 ends the for loop like a break.
                                z = loopTo2 + 10;
                            }
                        }
                    }
                }

                sPrintZnr = rtfEinsatz.Lines[2].Substring(rtfEinsatz.Lines[2].LastIndexOf(':') + 1).Trim();
                sReturnZnr = sPrintZnr.Substring(1);
                string sfirst = sReturnZnr.Substring(0, 5);
                sReturnZnr = sReturnZnr.Substring(5);

                string smcserno = rtfEinsatz.Lines[1].Substring(rtfEinsatz.Lines[1].IndexOf(':') + 1, 13).Trim();
                string sschlag = rtfEinsatz.Lines[2].Substring(rtfEinsatz.Lines[2].IndexOf(':') + 1, 40).Trim();

                string sZNr = sPrintZnr;
                // The ZNr used as list key is grouped 3-2-2-rest: an 11-character value skips its
                // first character, so "X1234567890" becomes "123 45 67 890", a 10-character
                // "1234567890" gives the same, and any other length is used unchanged.
                if (sPrintZnr.Length == 11)
                {
                    sZNr = string.Format("{0} {1} {2} {3}", sPrintZnr.Substring(1, 3), sPrintZnr.Substring(4, 2), sPrintZnr.Substring(6, 2), sPrintZnr.Substring(8));
                }
                else if (sPrintZnr.Length == 10)
                {
                    sZNr = string.Format("{0} {1} {2} {3}", sPrintZnr.Substring(0, 3), sPrintZnr.Substring(3, 2), sPrintZnr.Substring(5, 2), sPrintZnr.Substring(7));
                }

                // An unknown ZNr, or a known ZNr with a new first pigeon, is added as a BG entry.
                // Otherwise the entry with the same ZNr and serial number is overwritten and
                // marked BG. If no entry matches both, the list stays as it is, but the PDF is
                // still written.
                if (!listEinsatz.Exists(x => x.znr == sZNr))
                {
                    // fill List
                    var newEin = new clsEinsatz();
                    newEin.znr = sZNr;
                    newEin.schlag = sschlag;
                    newEin.mcserno = smcserno;
                    newEin.anzahl_tauben = iAnzTaube;
                    newEin.erste_taube = sErsteTaube;
                    // aort comes from the field sPrintAufOrt, which CreatePdfFile sets from
                    // rtfPrint, so it carries whatever value was last stored there.
                    newEin.aort = sPrintAufOrt;
                    newEin.mctyp = "BG";
                    // add new Einsatz
                    listEinsatz.Add(newEin);
                    // show in list (only MyClocks)
                    ShowEinsatzUebersicht();
                }
                // altes BG Serie test
                else if (!listEinsatz.Exists(x => x.erste_taube == sErsteTaube))
                {

                    var newEin = new clsEinsatz();
                    newEin.znr = sZNr;
                    newEin.schlag = sschlag;
                    newEin.mcserno = smcserno;
                    newEin.anzahl_tauben = iAnzTaube;
                    newEin.erste_taube = sErsteTaube;
                    newEin.aort = sPrintAufOrt;
                    newEin.mctyp = "BG";
                    // add new Einsatz
                    listEinsatz.Add(newEin);
                    // show in list (only MyClocks)
                    ShowEinsatzUebersicht();
                }
                else
                {
                    int posOfEin = -1;
                    for (int x = 0, loopTo4 = listEinsatz.Count - 1; x <= loopTo4; x++)
                    {
                        // The first entry matching both ZNr and serial number is taken; setting x
                        // past the count ends the loop.
                        if (listEinsatz[x].znr == sZNr && listEinsatz[x].mcserno == smcserno)
                        {
                            posOfEin = x;
                            x = listEinsatz.Count + 1;
                        }
                    }
                    if (posOfEin > -1)
                    {
                        listEinsatz[posOfEin].znr = sZNr;
                        listEinsatz[posOfEin].schlag = sschlag;
                        listEinsatz[posOfEin].mcserno = smcserno;
                        listEinsatz[posOfEin].anzahl_tauben = iAnzTaube;
                        listEinsatz[posOfEin].erste_taube = sErsteTaube;
                        listEinsatz[posOfEin].aort = sPrintAufOrt;
                        listEinsatz[posOfEin].mctyp = "BG";
                        ShowEinsatzUebersicht();
                    }
                }
                // The name is sfirst, the ZNr tail, "_", the serial number, "_" and the current
                // time as ddMMy_HHmmss, where the single y is the year without century or leading
                // zero; runs within the same second get the same name.
                sFileName = sfirst + sReturnZnr + "_" + smcserno + "_" + DateTime.Now.ToString("ddMMy_HHmmss") + ".pdf";
                sPathToFile = Path.Combine(_PATH2EL, sFileName);

                // Einsatz Liste im PDF erstellen
                var pdfEinDocument = new PdfDocument();
                // Each page chunk gets its own PDF page, drawn in 9-point Courier New with Unicode
                // encoding, in a box 80 points from the top and left edges, page width minus 100
                // wide and 600 points high.
                var py6 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
                var pfxFont = new XFont("Courier New", 9, XFontStyleEx.Regular, py6);

                for (int index = 0, loopTo5 = lstdDruckString.Length - 1; index <= loopTo5; index++)
                {
                    var pageEin = pdfEinDocument.AddPage();

                    var tfEin = new XTextFormatter(XGraphics.FromPdfPage(pageEin));
                    tfEin.Alignment = XParagraphAlignment.Left;
                    tfEin.DrawString(lstdDruckString[index], pfxFont, XBrushes.Black, new XRect(80d, 80d, pageEin.Width - 100.0d, 600.0d), XStringFormats.TopLeft);
                }

                // The file goes to _PATH2EL, and ret becomes true only after Save, Close and
                // Dispose have all returned.
                pdfEinDocument.Save(sPathToFile);
                pdfEinDocument.Close();

                pdfEinDocument.Dispose();

                ret = true;
            }
            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// Erstellt die PDF-Datei für den Uhrenstreifen
        /// </summary>
        private string CreatePdfFileAltesBG()
        {
            // Builds the clock-strip PDF for an old BG from rtfPrint and returns its path. It
            // returns "FREMD" in module mode when the first five ZNr digits differ from the module
            // arguments, "SAME" when solroza.AddSerno refuses the serial number, and "-1" when an
            // exception is shown and logged. On success the path is also handed to
            // solroza.Path2Pdf and stored in sUhrenstreifen.
            string ret = "-1";
            string sFirstHalfZnr = "";
            string sReturnZnr = "";
            string sFileName = "";
            string sPathToFile = "";
            var objSha = new ClsChecksum();
            try
            {
                string[] split = new[] { "0C" };
                sRecvPrintHex = "";
                // Same hex cleanup, page split and version stamp as in CreateEinsatzPdfAltesBg,
                // applied to rtfPrint, with "Uhrenstreifen" as the title word.
                byte[] nBuffer = _cHelp.StringToByteArray(rtfPrint.Text);
                sRecvPrintHex = _cHelp.ByteArrayToHexString(nBuffer);
                sRecvPrintHex = sRecvPrintHex.Trim();

                sRecvPrintHex = sRecvPrintHex.Trim();
                string sTmpStr1 = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 20);
                string sTmpStr2 = sRecvPrintHex.Substring(sRecvPrintHex.Length - 20);

                sTmpStr2 = sTmpStr2.Replace("3F", "");
                sTmpStr2 = sTmpStr2.Replace("0D", "");
                sTmpStr2 = sTmpStr2.Replace("0A", "");
                sTmpStr2 = sTmpStr2.Replace("0C", "");
                var sHexStr = sTmpStr1 + sTmpStr2;
                sRecvPrintHex = sHexStr.Trim();

                if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
                {
                    sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();
                }

                if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 5, 5) == "0A 0C")
                {
                    sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 5).Trim();
                }

                string[] lstDruckHex = sRecvPrintHex.Split(split, StringSplitOptions.None);

                string[] lstdDruckString = new string[lstDruckHex.Length + 0];
                for (int nIndexDruck = 0, loopTo = lstDruckHex.Length - 1; nIndexDruck <= loopTo; nIndexDruck++)
                {
                    var byteDruck = new byte[0];
                    byteDruck = _cHelp.HexStringToByteArray(lstDruckHex[nIndexDruck]);
                    lstdDruckString[nIndexDruck] = _cHelp.ByteArrayToString(byteDruck);
                }

                for (int index = 0, loopTo1 = lstdDruckString.Length - 1; index <= loopTo1; index++)
                {
                    int startIndex = -1;
                    string str = lstdDruckString[index];
                    string search = "Uhrenstreifen";
                    startIndex = str.IndexOf(search);
                    if (startIndex > -1)
                    {
                        startIndex += search.Length;
                        string str1 = str.Substring(0, startIndex);
                        string str2 = str.Substring(startIndex);
                        str = str1 + " - CLUB-Abschlag v" + _cGAI._asVersion + "." + _cGAI._asBuildNr + str2;
                    }

                    lstdDruckString[index] = str;
                }

                // Only the first ten lines are searched, and each matching line overwrites the
                // field it feeds, so the last match wins; fewer than ten lines throws.
                for (int i = 0; i < 10; i++)
                {
                    string tmp = rtfPrint.Lines[i];
                    // "Datum" must not start the line (index above 0), while "Seriennummer" may;
                    // the date is the first 10 characters after the last colon and the serial
                    // number the first 12 after the first colon, trimmed.
                    if (tmp.IndexOf("Datum") > 0)
                    {
                        sPrintDatum = tmp.Substring(tmp.LastIndexOf(':') + 1).Trim();
                        sPrintDatum = sPrintDatum.Substring(0, 10);
                    }
                    if (tmp.IndexOf("Seriennummer") >= 0)
                    {
                        sPrintSerno = tmp.Substring(tmp.IndexOf(':') + 1).Trim();
                        sPrintSerno = sPrintSerno.Substring(0, 12).Trim();
                    }
                    if (tmp.IndexOf("Uhrzeit") > 0)
                    {
                        // The time is expected after a second colon, as in "Uhrzeit: x: 12:34:56",
                        // which gives "x: 12:34:56", then "12:34:56", cut to 8 characters.
                        sPrintZeit = tmp.Substring(tmp.IndexOf(':') + 1).Trim();
                        sPrintZeit = sPrintZeit.Substring(sPrintZeit.IndexOf(':') + 1).Trim();
                        sPrintZeit = sPrintZeit.Substring(0, 8);
                    }
                    if (tmp.IndexOf("Code-Nummer") > 0)
                    {
                        // The Code-Nummer after the last colon loses its first character and is
                        // grouped 3-2-2-rest: "X1234567890" gives sReturnZnr "1234567890" and
                        // sPrintZnr "123 45 67 890". If no line has "Code-Nummer", sReturnZnr
                        // stays empty and the Substring below throws, so "-1" is returned.
                        sPrintZnr = tmp.Substring(tmp.LastIndexOf(':') + 1).Trim();
                        sPrintZnr = sPrintZnr.Substring(1);
                        sReturnZnr = sPrintZnr;
                        sPrintZnr = sReturnZnr.Substring(0, 3) + " " + sReturnZnr.Substring(3, 2) + " " + sReturnZnr.Substring(5, 2) + " " + sReturnZnr.Substring(7);
                    }
                }

                sFirstHalfZnr = sReturnZnr.Substring(0, 5);
                sReturnZnr = sReturnZnr.Substring(5);

                string sMonat = "XX";
                // FlugKW reads sFlugDatum, so that field must already hold this flight's date for
                // the month token in the file name to fit; the result is also kept in sFlugKw.
                sMonat = _cHelp.FlugKW(sFlugDatum);
                sFlugKw = sMonat;

                string sSN = sPrintSerno.Trim();
                if (_bStartAsModul)
                {
                    // Schauen ob ZÜchter & Flugnummer übereinimmt
                    string sZuCompare = aWinEltavArgs[0].PadLeft(3, '0') + aWinEltavArgs[1].PadLeft(2, '0');
                    // sZuCompare pads the first two module arguments to three and two digits, so
                    // "7" and "3" give "00703", which must equal the first five ZNr digits.
                    if (sFirstHalfZnr != sZuCompare)
                    {
                        return "FREMD";
                    }
                }

                // A false result from solroza.AddSerno stops with "SAME", and no PDF is written.
                if (!solroza.AddSerno(sSN))
                {
                    MessageBox.Show("Das angeschlossene Bediengerät wurde bereits abgeschlagen!" + "\r\n\r\n" + "Damit die W-Datei erstellt werden kann wiederholen Sie bitte den Abschlag." + "Bitte beachten: Falls Sie mehrere Geräte vom gleichen Züchter und gleichem Flug abschlagen möchten, müssen alle Geräte noch einmal abgeschlagen werden.", "WARNUNG", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return "SAME";
                }
                // Skriptname nach format: u1sk22_000_123456-1234.pdf
                if (_sSelClockLang != "HU")
                {
                    // With first half "12345", tail "67890" and serial "ABC", the name is "u12345"
                    // + month token + "_67890_ABC.pdf".
                    sFileName = "u" + sFirstHalfZnr + sMonat + "_" + sReturnZnr + "_" + sSN + ".pdf";
                }
                else
                {
                    // Aufgrund des Umbaus zur neustrukturierten ZNr am 27.04.24
                    // Format2: "U1BH25_08_21087_0151_C_00_030_372"
                    var arZnrparts = sPrintZnr.Split(' ');
                    // For HU the name uses the spaced sPrintZnr groups: "123 45 67 890" gives
                    // "u123" + month token + "_4567.pdf", so the serial number and last group are
                    // left out.
                    sFileName = "u" + arZnrparts[0] + sMonat + "_" + arZnrparts[1] + arZnrparts[2] + ".pdf";
                }
                sPathToFile = Path.Combine(_PATH2WDUS, sFileName);


                var pdfDocument = new PdfDocument();
                var py3 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
                {
                    // The font is rtfPrint's font name at 9 points; page layout matches the
                    // Einsatz PDF.
                    var withBlock1 = new XFont(rtfPrint.Font.Name, 9.0d, XFontStyleEx.Regular, py3);
                    for (int index = 0, loopTo2 = lstdDruckString.Length - 1; index <= loopTo2; index++)
                    {
                        var page = pdfDocument.AddPage();

                        var tf = new XTextFormatter(XGraphics.FromPdfPage(page));
                        tf.Alignment = XParagraphAlignment.Left;
                        tf.DrawString(lstdDruckString[index], withBlock1, XBrushes.Black, new XRect(80d, 80d, page.Width - 100.0d, 600.0d), XStringFormats.TopLeft);
                    }
                }
                pdfDocument.Save(sPathToFile);
                pdfDocument.Close();

                pdfDocument.Dispose();

                // List<T> und erstellen einer neueren PDF-Datei im Ordner TEMP/W
                solroza.Path2Pdf(sPathToFile);
                ret = sPathToFile;

                sUhrenstreifen = sPathToFile;

                // Each of iPrintCopies copies is a separate print job to _cPrint._stdPrinter when
                // cbPrintStandard is checked, otherwise to the printer named in cmbSelPrinter.
                // iPrintPage is reset to 0 before every Print, so each job starts with the counter
                // at 0.
                if (iPrintCopies > 0)
                {
                    for (int iC = 0, loopTo3 = iPrintCopies - 1; iC <= loopTo3; iC++)
                    {
                        var pd = new PrintDocument();
                        var pset = new PrinterSettings();
                        if (cbPrintStandard.Checked)
                        {
                            pset.PrinterName = _cPrint._stdPrinter;
                        }
                        else
                        {
                            pset.PrinterName = cmbSelPrinter.Text;
                        }

                        pd.PrinterSettings = pset;
                        var strreader = new StringReader(rtfPrint.Text);
                        pd.PrintPage += DocumentToPrint_PrintPage;
                        iPrintPage = 0;
                        pd.Print();
                    }
                }

                if (_bStartAsModul)
                {
                    // In module mode the PDF is also copied to an "uhrenstreifen" folder under the
                    // fourth module argument. A failed copy only shows a message, and the path is
                    // still returned.
                    string spathTo = Path.Combine(aWinEltavArgs[3], "uhrenstreifen");
                    var cFH = new clsFileHelper();
                    cFH.CheckDirectoryExists(spathTo, true);
                    // Copy PDF to myclocks-FOLDER
                    string spathToPdf = Path.Combine(spathTo, sFileName);
                    try
                    {
                        // hack to instantly refresh MyClocks
                        if (File.Exists(spathToPdf))
                        {
                            File.Delete(spathToPdf);
                        }

                        // File.Copy runs without overwrite, so the delete above is also what lets
                        // an existing copy be replaced.
                        File.Copy(sPathToFile, spathToPdf);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Die Datei: " + sPathToFile + "\r\n" + "Kann nicht in " + spathToPdf + " kopiert werden!");
                    }
                }

                return ret;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                WriteLog(exp.Message, "CREATEPDFFILE");
                return ret;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Erstellt die PDF-Datei für den Uhrenstreifen
        /// </summary>
        private string CreatePdfFile()
        {
            // Builds the clock-strip PDF for the current device format from the sRecvPrintHex
            // field as it stands, not from rtfPrint.Text, while ZNr, date, time, serial number and
            // sPrintAufOrt come from fixed lines of rtfPrint. It returns the same values as
            // CreatePdfFileAltesBG: a path, "FREMD", "SAME" or "-1".
            string ret = "-1";
            string sFirstHalfZnr = "";
            string sReturnZnr = "";
            string sFileName = "";
            string sPathToFile = "";
            try
            {
                string[] split = new[] { "0C" };

                // Trick to read special characters
                sRecvPrintHex = sRecvPrintHex.Replace("90", "");
                sRecvPrintHex = sRecvPrintHex.Replace("8F", "");
                sRecvPrintHex = sRecvPrintHex.Replace("94", "F6");

                // The replacements above run on the whole hex string; afterwards only a "0D 0A 0C"
                // ending is removed, and there is no cleanup of the last 20 hex characters.
                sRecvPrintHex = sRecvPrintHex.Trim();

                if (sRecvPrintHex.Substring(sRecvPrintHex.Length - 8, 8) == "0D 0A 0C")
                {
                    sRecvPrintHex = sRecvPrintHex.Substring(0, sRecvPrintHex.Length - 8).Trim();
                }

                // The cleaned hex text is appended to LstDruckHex before it is split, so the list
                // grows by one entry per call that gets this far.
                LstDruckHex.Add(sRecvPrintHex);

                string[] lstDruckHex = sRecvPrintHex.Split(split, StringSplitOptions.None);

                var lstdDruckString = new string[lstDruckHex.Length + 0];
                for (int nIndexDruck = 0, loopTo = lstDruckHex.Length - 1; nIndexDruck <= loopTo; nIndexDruck++)
                {
                    var byteDruck = new byte[0];
                    byteDruck = _cHelp.HexStringToByteArray(lstDruckHex[nIndexDruck]);
                    lstdDruckString[nIndexDruck] = _cHelp.ByteArrayToString(byteDruck);
                }

                for (int index = 0, loopTo1 = lstdDruckString.Length - 1; index <= loopTo1; index++)
                {
                    int startIndex = -1;
                    string str = lstdDruckString[index];
                    string search = "Uhrenstreifen";
                    startIndex = str.IndexOf(search);
                    if (startIndex > -1)
                    {
                        startIndex += search.Length;
                        string str1 = str.Substring(0, startIndex);
                        string str2 = str.Substring(startIndex);
                        str = str1 + " - CLUB-Abschlag v" + _cGAI._asVersion + "." + _cGAI._asBuildNr + str2;
                    }

                    lstdDruckString[index] = str;
                }

                // Line indexes 2, 3, 4, 6 and 7 hold date, time, ZNr, serial number and
                // sPrintAufOrt. Date and time are the 8 characters starting two after the first
                // colon, and the ZNr the 14 characters after it, trimmed; a shorter line throws.
                sPrintDatum = rtfPrint.Lines[2].Substring(rtfPrint.Lines[2].IndexOf(':') + 2, 8);
                sPrintZeit = rtfPrint.Lines[3].Substring(rtfPrint.Lines[3].IndexOf(':') + 2, 8);
                sPrintZnr = rtfPrint.Lines[4].Substring(rtfPrint.Lines[4].IndexOf(':') + 1, 14).Trim();
                if (rtfPrint.Lines[4].Length > 29)
                {
                    sPrintZnrSign = rtfPrint.Lines[4].Substring(rtfPrint.Lines[4].Length - 2).Trim();
                }
                sPrintSerno = rtfPrint.Lines[6].Substring(rtfPrint.Lines[6].IndexOf(':') + 2).Trim();
                sPrintAufOrt = rtfPrint.Lines[7].Substring(rtfPrint.Lines[7].IndexOf(':') + 1).Trim();

                string sDatum = rtfPrint.Lines[2].Substring(rtfPrint.Lines[2].IndexOf(':') + 2, 8);
                sReturnZnr = rtfPrint.Lines[4].Substring(rtfPrint.Lines[4].IndexOf(':') + 1, 14).Trim();
                string sFuellZnr = sReturnZnr;
                // Spaces are removed before the 5/rest split, so "123 45 67 890" gives "12345" and
                // "67890", while sFuellZnr keeps the spaced form for the HU name.
                sReturnZnr = sReturnZnr.Replace(" ", "");
                sFirstHalfZnr = sReturnZnr.Substring(0, 5);
                sReturnZnr = sReturnZnr.Substring(5);

                string sMonat = "XX";
                sMonat = _cHelp.FlugKW(sFlugDatum);
                sFlugKw = sMonat;
                string sSn = "";
                // The serial number used for solroza and the file name is cut to its first 10
                // characters.
                if (sPrintSerno.Length > 10)
                {
                    sSn = sPrintSerno.Substring(0, 10);
                }
                else
                {
                    sSn = sPrintSerno;
                }
                if (_bStartAsModul)
                {
                    // Schauen ob ZÜchter & Flugnummer übereinimmt
                    string sZuCompare = aWinEltavArgs[0].PadLeft(3, '0') + aWinEltavArgs[1].PadLeft(2, '0');
                    if (sFirstHalfZnr != sZuCompare)
                    {
                        return "FREMD";
                    }
                }
                if (!solroza.AddSerno(sSn))
                {
                    MessageBox.Show("Das angeschlossene Bediengerät wurde bereits abgeschlagen!" + "\r\n\r\n" + "Damit die W-Datei erstellt werden kann wiederholen Sie bitte den Abschlag." + "Bitte beachten: Falls Sie mehrere Geräte vom gleichen Züchter und gleichem Flug abschlagen möchten, müssen alle Geräte noch einmal abgeschlagen werden.", "WARNUNG", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return "SAME";
                }
                if (_sSelClockLang != "HU")
                {
                    sFileName = "u" + sFirstHalfZnr + sMonat + "_" + sReturnZnr + "_" + sSn + ".pdf";
                }
                else
                {
                    // "123 45 67 890" gives "u123" + month token + "_4567.pdf", as in the old-BG
                    // builder.
                    var arZnrparts = sFuellZnr.Split(' ');
                    sFileName = "u" + arZnrparts[0] + sMonat + "_" + arZnrparts[1] + arZnrparts[2] + ".pdf";
                }

                sPathToFile = Path.Combine(_PATH2WDUS, sFileName);


                var pdfDocument = new PdfDocument();
                var py5 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
                var pfxFont = new XFont(rtfPrint.Font.Name, 9.0d, XFontStyleEx.Regular, py5);
                for (int index = 0, loopTo2 = lstdDruckString.Length - 1; index <= loopTo2; index++)
                {
                    var _page = pdfDocument.AddPage();

                    var _tf = new XTextFormatter(XGraphics.FromPdfPage(_page));
                    _tf.Alignment = XParagraphAlignment.Left;
                    _tf.DrawString(lstdDruckString[index], pfxFont, XBrushes.Black, new XRect(80d, 80d, _page.Width - 100.0d, 600.0d), XStringFormats.TopLeft);
                }

                pdfDocument.Save(sPathToFile);
                pdfDocument.Close();

                pdfDocument.Dispose();

                // List<T> und erstellen einer neueren PDF-Datei im Ordner TEMP/W
                solroza.Path2Pdf(sPathToFile);
                ret = sPathToFile;

                sUhrenstreifen = sPathToFile;

                // Printing and the module-mode copy work as in CreatePdfFileAltesBG.
                if (iPrintCopies > 0)
                {
                    for (int iC = 0, loopTo3 = iPrintCopies - 1; iC <= loopTo3; iC++)
                    {
                        var pd = new PrintDocument();
                        var pset = new PrinterSettings();
                        if (cbPrintStandard.Checked)
                        {
                            pset.PrinterName = _cPrint._stdPrinter;
                        }
                        else
                        {
                            pset.PrinterName = cmbSelPrinter.Text;
                        }

                        pd.PrinterSettings = pset;
                        var strreader = new StringReader(rtfPrint.Text);
                        pd.PrintPage += DocumentToPrint_PrintPage;
                        iPrintPage = 0;
                        pd.Print();
                    }
                }

                if (_bStartAsModul)
                {
                    string spathTo = Path.Combine(aWinEltavArgs[3], "uhrenstreifen");
                    var cFH = new clsFileHelper();
                    cFH.CheckDirectoryExists(spathTo, true);
                    // Copy PDF to myclocks-FOLDER
                    string spathToPdf = Path.Combine(spathTo, sFileName);
                    try
                    {
                        // hack to instantly refresh MyClocks
                        if (File.Exists(spathToPdf))
                        {
                            File.Delete(spathToPdf);
                        }
                        File.Copy(sPathToFile, spathToPdf);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Die Datei: " + sPathToFile + "\r\n" + "Kann nicht in " + spathToPdf + " kopiert werden!");
                    }
                }
                return ret;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                WriteLog(exp.Message, "CREATEPDFFILE");
                return ret;
            }
        }

        /// <summary>
        /// Führt alle PDF-Dateien aus dem Tip-Objekt zusammen
        /// </summary>
        /// <param name="fn"></param>
        private bool PdfZusammenfuegen(string fn)
        {
            // Merges every file listed in solroza.Uhrenstreifen into one PDF named fn in _PATH2WD
            // and returns true. There is no catch, so a missing or unreadable file throws to the
            // caller before anything is saved. DoEvents first lets the form handle pending
            // messages before the file work.
            Application.DoEvents();
            // PdfDocuments aus solroza.lstList
            var open = new List<PdfDocument>();
            foreach (string f in solroza.Uhrenstreifen)
            {
                // Import mode is needed to copy pages into another document. Files are merged in
                // the order of solroza.Uhrenstreifen.
                open.Add(PdfReader.Open(f, PdfDocumentOpenMode.Import));
            }
            int count = 0;
            // create target PdfDocument
            var dDoc = new PdfDocument();
            // iterate through all source pdf's
            for (int idx = 0; idx <= open.Count - 1; idx++)
            {
                // All pages of each source are appended in page order after those of the previous
                // source.
                count = open[idx].PageCount;
                for (int pageCount = 0, loopTo = count - 1; pageCount <= loopTo; pageCount++)
                {
                    var source = open[idx].PageCount > pageCount
                                     ? open[idx].Pages[pageCount]
                                     : new PdfPage();
                    dDoc.AddPage(source);
                }
            }
            // dest path
            string fPath = Path.Combine(_PATH2WD, fn);
            dDoc.Save(fPath);
            dDoc.Close();
            dDoc.Dispose();
            return true;
        }

        /// <summary>
        /// Kopiert Uhrenstreifen zu Monatskopien
        /// </summary>
        /// <param name="f"></param>
        private string CopyUhrenstreifen(string f)
        {
            // Copies strip file f into the _TFADIR folder under _PATHTOMYDOCUMENTS and returns the
            // copy's path. It returns "" when CheckDirectoryExists gives false or the copy fails;
            // a failure is also logged.
            var fMan = new clsFileHelper();

            string sPath = Path.Combine(_PATHTOMYDOCUMENTS, _TFADIR);
            try
            {
                if (fMan.CheckDirectoryExists(sPath, true))
                {
                    var f2Copy = Path.GetFileNameWithoutExtension(f);
                    var fExt = Path.GetExtension(f);
                    var fLastWrite = System.IO.File.GetLastWriteTime(f);
                    // The stamp is the file's last write time as yyyyMMdd_HHmmss with zero-padded
                    // parts, placed after an "x", so "name.pdf" becomes "name" + "x" + stamp +
                    // ".pdf"; copying the same unchanged file again replaces the earlier copy,
                    // since overwrite is true.
                    string sFtime = fLastWrite.Year.ToString() + fLastWrite.Month.ToString().PadLeft(2, '0') + fLastWrite.Day.ToString().PadLeft(2, '0') + "_" + fLastWrite.Hour.ToString().PadLeft(2, '0') + fLastWrite.Minute.ToString().PadLeft(2, '0') + fLastWrite.Second.ToString().PadLeft(2, '0');
                    string fNewName = f2Copy + "x" + sFtime + fExt;
                    string pathDestTFA = Path.Combine(sPath, fNewName);
                    System.IO.File.Copy(f, pathDestTFA, true);
                    return pathDestTFA;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "COPYUHRENSTREIFEN");
                return "";
            }

            return "";
        }

        #endregion


        #region Logging

        public void WriteLog(string msg, string what)
        {
            // Appends one entry to _LOGFILE in _LOGPATH, creating the folder and file when
            // missing. Only the write is inside the try, so write failures are swallowed, while an
            // error creating the folder or file reaches the caller.
            string filename = Path.Combine(_LOGPATH, _LOGFILE);
            string strTime = "";
            if (!Directory.Exists(_LOGPATH))
            {
                Directory.CreateDirectory(_LOGPATH);
            }
            string sNow = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            // An entry is a local short date and time line, then the upper-cased tag left-aligned
            // in 12 characters followed by the message; "CHECKBGHEUTE" is exactly 12 characters,
            // so its message follows without a space, while "PDF" is padded with 9 spaces.
            strTime = string.Format("{0, -12}{1}", what.ToUpper(), msg);
            strTime = sNow + Environment.NewLine + strTime;
            if (!File.Exists(filename))
            {
                // A new file is created and released at once, and the first entry gets a header
                // with the log file name and creation time in front.
                using (File.Create(filename))
                {
                    strTime = _LOGFILE + ": Erstellt am " + DateTime.Now.ToShortDateString() + " um " + DateTime.Now.ToLongTimeString() + Environment.NewLine + Environment.NewLine + strTime;
                }
            }
            try
            {
                using (var writer = new StreamWriter(filename, true))
                {
                    writer.WriteLine(strTime);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void WriteTestLog(string msg, string what)
        {
            // Same entry format as WriteLog, written to test.txt in the folder named by the fourth
            // module argument; the header still names _LOGFILE.
            string filename = Path.Combine(aWinEltavArgs[3], "test.txt");
            string strTime = "";
            if (!Directory.Exists(aWinEltavArgs[3]))
            {
                Directory.CreateDirectory(aWinEltavArgs[3]);
            }
            string sNow = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            strTime = string.Format("{0, -12}{1}", what.ToUpper(), msg);
            strTime = sNow + Environment.NewLine + strTime;
            if (!File.Exists(filename))
            {
                using (File.Create(filename))
                {
                    strTime = _LOGFILE + ": Erstellt am " + DateTime.Now.ToShortDateString() + " um " + DateTime.Now.ToLongTimeString() + Environment.NewLine + Environment.NewLine + strTime;
                }
            }
            try
            {
                using (var writer = new StreamWriter(filename, true))
                {
                    writer.WriteLine(strTime);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private string CheckBgHeute(string sn)
        {
            // Returns "ERR_SN" for a serial number failing CheckString or not exactly 10
            // characters long, and "NEIN" when the BG log file does not exist. It returns "JA"
            // when any line contains the serial number, ";" and today's short date, and "" when
            // the file exists but has no such line.
            string ret = "";
            if (!_cHelp.CheckString(sn) || sn.Length != 10)
            {
                return "ERR_SN";
            }
            string sFile = Path.Combine(_LOGPATH, _LOGBG);
            if (!File.Exists(sFile))
            {
                return "NEIN";
            }
            // ToShortDateString follows the current culture, so only lines whose date uses that
            // same short format can match.
            string sDateToday = DateTime.Now.ToShortDateString();
            try
            {
                string line = "";
                string checkThis = sn + ";" + sDateToday;
                using (var readerB = new StreamReader(sFile))
                while ((line = readerB.ReadLine()) != null)
                {
                    if (line.IndexOf(checkThis) > -1)
                    {
                        ret = "JA";
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                // A read error is logged and rethrown, so callers get the exception instead of a
                // result.
                WriteLog(exp.Message, "CHECKBGHEUTE");
                throw;
            }

            return ret;
        }


        #endregion


        #region Functions

        private string GetFlugMonatAltesBg()
        {
            // Works out the flight month from sPrintAnschlag and the first pigeon's day, storing
            // the day in sTagErsteTaube and day, month and current year joined by dots in
            // sFlugDatum. It returns the two-digit month, "XX" when either day is missing or zero,
            // and "-1" on an exception.
            int tagErsteTaube = 0;
            int tagAnschlag = 0;
            int monatAnschlag = 0;
            string strFlugMonat = "";
            try
            {
                // The day defaults to the first two characters of sPrintAnschlag and keeps that
                // value when no usable pigeon line is found.
                sTagErsteTaube = sPrintAnschlag.Substring(0, 2);

                // With more than 11 lines, rows from index 8 are scanned for the first whose first
                // three characters parse as 1, such as "001". Its characters 25 and 26 must be a
                // day from 1 to 31, which replaces the default, zero-padded; any other value ends
                // the scan with the default kept. A trimmed row shorter than 27 characters throws
                // and gives "-1".
                if (rtfPrint.Lines.Length > 11)
                {
                    int lines = rtfPrint.Lines.Length;
                    for (int i = 8; i < lines; i++)
                    {
                        string line = rtfPrint.Lines[i].Trim();
                        if (line.Length > 3)
                        {
                            int posOfLine = -1;
                            int.TryParse(line.Substring(0, 3), out posOfLine);
                            if (posOfLine == 1)
                            {
                                int iDayOfFirstCLub;
                                if (!int.TryParse(line.Substring(25, 2), out iDayOfFirstCLub))
                                {
                                    break;
                                }
                                else if (iDayOfFirstCLub < 1 || iDayOfFirstCLub > 31)
                                {
                                    break;
                                }
                                else if (iDayOfFirstCLub < 10)
                                {
                                    sTagErsteTaube = "0" + iDayOfFirstCLub.ToString();
                                    break;
                                }
                                else
                                {
                                    sTagErsteTaube = iDayOfFirstCLub.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }

                // For "EG" the Anschlag date is read month first, otherwise day first, each as a
                // two-character field at offset 0 or 3.
                if (_sSelClockLang != "EG")
                {
                    int.TryParse(sTagErsteTaube, out tagErsteTaube);
                    int.TryParse(sPrintAnschlag.Substring(0, 2), out tagAnschlag);
                    int.TryParse(sPrintAnschlag.Substring(3, 2), out monatAnschlag);
                }
                else
                {
                    int.TryParse(sTagErsteTaube, out tagErsteTaube);
                    int.TryParse(sPrintAnschlag.Substring(3, 2), out tagAnschlag);
                    int.TryParse(sPrintAnschlag.Substring(0, 2), out monatAnschlag);
                }

                if (tagErsteTaube > 0 && tagAnschlag > 0)
                {
                    // A first-pigeon day below the Anschlag day counts as the next month: Anschlag
                    // day 28 in month 5 with first pigeon on day 2 gives month 6, returned as
                    // "06", and sFlugDatum built from "02", "06" and the current year.
                    if (tagErsteTaube < tagAnschlag)
                    {
                        monatAnschlag += 1;
                    }

                    strFlugMonat = monatAnschlag.ToString();
                    if (monatAnschlag < 10)
                    {
                        strFlugMonat = "0" + monatAnschlag.ToString();
                    }

                    if (tagErsteTaube < 10)
                    {
                        sTagErsteTaube = "0" + tagErsteTaube.ToString();
                    }
                }
                else
                {
                    return "XX";
                }

                sFlugDatum = sTagErsteTaube + "." + strFlugMonat + "." + DateTime.Now.Year;

                return strFlugMonat;
            }
            catch (Exception ex)
            {
                return "-1";
            }
        }

        private string GetFlugMonat()
        {
            // Same calculation as GetFlugMonatAltesBg without scanning the printout:
            // sTagErsteTaube must already be set, or "-1" is returned, and an exception is logged
            // and gives "XX" rather than "-1".
            if (string.IsNullOrEmpty(sTagErsteTaube) || string.IsNullOrWhiteSpace(sTagErsteTaube))
            {
                return "-1";
            }
            int tagErsteTaube = 0;
            int tagAnschlag = 0;
            int monatAnschlag = 0;
            string strFlugMonat = "";
            try
            {
                if (_sSelClockLang != "EG")
                {
                    int.TryParse(sTagErsteTaube, out tagErsteTaube);
                    int.TryParse(sPrintAnschlag.Substring(0, 2), out tagAnschlag);
                    int.TryParse(sPrintAnschlag.Substring(3, 2), out monatAnschlag);
                }
                else
                {
                    int.TryParse(sTagErsteTaube, out tagErsteTaube);
                    int.TryParse(sPrintAnschlag.Substring(3, 2), out tagAnschlag);
                    int.TryParse(sPrintAnschlag.Substring(0, 2), out monatAnschlag);
                }

                if (tagErsteTaube > 0 && tagAnschlag > 0)
                {
                    if (tagErsteTaube < tagAnschlag)
                    {
                        monatAnschlag += 1;
                    }

                    strFlugMonat = monatAnschlag.ToString();
                    if (monatAnschlag < 10)
                    {
                        strFlugMonat = "0" + monatAnschlag.ToString();
                    }

                    if (tagErsteTaube < 10)
                    {
                        sTagErsteTaube = "0" + tagErsteTaube.ToString();
                    }
                }
                else
                {
                    return "XX";
                }

                sFlugDatum = sTagErsteTaube + "." + strFlugMonat + "." + DateTime.Now.Year;

                return strFlugMonat;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "GETFLUGMONAT");
                return "XX";
            }
        }
        #endregion
    }
}
