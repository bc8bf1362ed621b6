/*
 * Collects fixed-width text records in memory and writes them in a fixed order to one file. One
 * header record goes to Satz1, and each clock record goes to Satz2, stamped with its position. The
 * latest position is kept in iUhrNr and written into every record later passed to AddTauben,
 * AddTaubenSatz, AddTaubenBesonders or AddZusatz, so each clock record must be added before the
 * records that belong to it. Those records are sorted by a status character into Satz3,
 * Satz3VTaube and Satz3NoKon. From the second clock on, a record whose eight-character key at
 * index 82 is already stored is merged with, moved from or skipped in favour of the stored entry.
 * CreateWDatei then joins the lists and replaces the target file, so it is called once all records
 * are in.
 */
namespace CysaZo
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    public class clsSolroza
    {
        /// <summary>
        /// Accumulated output text; it stays null until CreateWDatei appends to it, and each call
        /// of that method extends what earlier calls left here.
        /// </summary>
        public string sWdatei;
        /// <summary>
        /// Position of the most recent record passed to AddUhrenSatz, one for the first; it is zero
        /// before any such call and is written into the records of the Tauben and Zusatz methods.
        /// </summary>
        public int iUhrNr;

        /// <summary>
        /// Distinct strings collected by AddSerno, in insertion order.
        /// </summary>
        public List<string> LstSerno = new List<string>();
        /// <summary>
        /// Holds at most one record: the first one accepted by AddZuechterSatz or
        /// AddZuechterSatzSlave.
        /// </summary>
        public List<String> Satz1 = new List<String>();
        /// <summary>
        /// Records from AddUhrenSatz, each carrying its own one-based position at index 6.
        /// </summary>
        public List<String> Satz2 = new List<String>();
        /// <summary>
        /// Records with status "!" or "#"; this list and the two Satz3 lists below are searched by
        /// the eight-character key at index 82.
        /// </summary>
        public List<String> Satz3 = new List<String>();
        /// <summary>
        /// Records from AddZusatz; CreateWDatei writes them last.
        /// </summary>
        public List<String> Zusatz = new List<String>();
        public List<string> Uhrenstreifen = new List<string>();
        public string UhrenStreifenSend = "";
        public List<string> PrintHex = new List<string>();
        /// <summary>
        /// Records with any status other than "!", "#" or "V", stored after ManipuliereEinTaube has
        /// zeroed an eleven-character span.
        /// </summary>
        public List<String> Satz3NoKon = new List<String>();
        /// <summary>
        /// Records with status "V", stored after ManipuliereVTaube has rewritten their day and
        /// month.
        /// </summary>
        public List<String> Satz3VTaube = new List<String>();

        public clsSolroza()
        {
            sWdatei = null;
        }

        /// <summary>
        /// Appends sn unless an equal string is already listed, comparing ordinally; returns false
        /// for a duplicate and true otherwise.
        /// </summary>
        public Boolean AddSerno(string sn)
        {
            if (LstSerno.Count == 0)
            {
                LstSerno.Add(sn);
            }
            else
            {
                foreach (String s in LstSerno)
                {
                    if (s == sn)
                    {
                        return false;
                    }
                }
                LstSerno.Add(sn);
            }

            return true;
        }


        /// <summary>
        /// The first record becomes the only Satz1 entry; later calls never change it and only
        /// report whether they match it exactly.
        /// </summary>
        public Boolean AddZuechterSatz(String satz)
        {
            if (Satz1.Count == 0)
            {
                Satz1.Add(satz);
            }
            else
            {
                if (Satz1[0] != satz)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Works like AddZuechterSatz, except that a later record differing only in the three
        /// characters at index 6 is merged by adding the two counts.
        /// </summary>
        public Boolean AddZuechterSatzSlave(String satz)
        {
            if (Satz1.Count == 0)
            {
                Satz1.Add(satz);
            }
            else
            {
                // Records shorter than nine characters throw here, and a count that does not parse
                // adds as 0. Example: stored "ABCDEF005XYZ" and new "ABCDEF012XYZ" give
                // "ABCDEF017XYZ". A different prefix or tail returns false and leaves Satz1
                // unchanged.
                if (Satz1[0] != satz)
                {
                    // Anzahl addieren:
                    string oldSatz1 = Satz1[0].Substring(0,6);
                    string oldAnzahl = Satz1[0].Substring(6, 3);
                    string oldSatz1Rest = Satz1[0].Substring(9);
                    string newSatz1 = satz.Substring(0, 6);
                    string newAnzahl = satz.Substring(6, 3);
                    string newSatz1Rest = satz.Substring(9);
                    if ((oldSatz1 + oldSatz1Rest) != (newSatz1 + newSatz1Rest)) { return false; }

                    int anzahl = 0;
                    int intOldAnzahl = 0;
                    int intNewAnzahl = 0;
                    int.TryParse(oldAnzahl, out intOldAnzahl);
                    int.TryParse(newAnzahl, out intNewAnzahl);
                    anzahl = intOldAnzahl + intNewAnzahl;
                    // A sum above 999 gives four digits, which PadLeft keeps, so the merged record
                    // grows by one character.
                    string strAnzahl = anzahl.ToString().PadLeft(3, '0');
                    Satz1[0] = oldSatz1 + strAnzahl + oldSatz1Rest;

                }
            }

            return true;
        }
        /// <summary>
        /// Numbers the record by its position in Satz2 and replaces the character at index 6 with
        /// that number, so the third clock record gets "3" there. From the tenth record on the
        /// number has two digits, and the rest of the record shifts right by one. A record shorter
        /// than seven characters throws after iUhrNr has already advanced.
        /// </summary>
        public Boolean AddUhrenSatz(String satz)
        {
            try
            {
                iUhrNr = Satz2.Count + 1;
                Satz2.Add(satz.Substring(0, 6) + iUhrNr.ToString() + satz.Substring(7));
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Rewrites a day-and-month field with a date read from abschlag plus nine days. The date
        /// is the first space-separated word from index 22 of abschlag. For any version other than
        /// INT13 it is month/day/year and is written as DDMM over indices 27 to 30. Null or empty
        /// satz comes back unchanged, and parse errors reach the caller.
        /// </summary>
        private string ManipuliereVTaube(string satz, string abschlag, string sIntVersion = "INT13")
        {
            string newsatz = satz;
            try
            {
                if (!String.IsNullOrEmpty(satz) || !String.IsNullOrWhiteSpace(satz))
                {
                    if (sIntVersion.ToUpper() != "INT13")
                    {
                        string s = abschlag.Substring(22);
                        string[] words = s.Split(' ');
                        string[] words1 = words[0].Split('/');
                        DateTime datum = new DateTime(Convert.ToInt32(words1[2]), Convert.ToInt32(words1[0]), Convert.ToInt32(words1[1]));
                        // Adding days rolls over months and years: day 28 of a 31-day month
                        // becomes day 6 of the next month, written as "06" followed by that month.
                        datum = datum.AddDays(9);
                        string d = datum.Day.ToString().PadLeft(2, '0');
                        string m = datum.Month.ToString().PadLeft(2, '0');
                        newsatz = satz.Substring(0, 27) + d + m + satz.Substring(31);
                    }
                    else
                    {
                        // 9 Tage addieren:
                        if (satz.IndexOf('*') == 92)
                        {
                            // For INT13 with the first '*' at index 92, the date is
                            // day.month.year, and DDMM goes over indices 20 to 23, the start of
                            // the time field.
                            string s = abschlag.Substring(22);
                            string[] words = s.Split(' ');
                            string[] words1 = words[0].Split('.');
                            DateTime datum = new DateTime(Convert.ToInt32(words1[2]), Convert.ToInt32(words1[1]), Convert.ToInt32(words1[0]));
                            datum = datum.AddDays(9);
                            string d = datum.Day.ToString().PadLeft(2, '0');
                            string m = datum.Month.ToString().PadLeft(2, '0');
                            newsatz = satz.Substring(0, 20) + d + m + satz.Substring(24);
                        }
                        // With the first '*' at index 55, only the character at index 19 becomes
                        // "0". At any other '*' position, or with no '*', the record comes back as
                        // it was.
                        if (satz.IndexOf('*') == 55)
                        {
                            newsatz = satz.Substring(0, 19) + "0" + satz.Substring(20);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return newsatz;
        }

        /// <summary>
        /// Overwrites eleven characters with zeros: indices 26 to 36 outside INT13 and 19 to 29 for
        /// INT13, where that span covers the clock digit at 19 and the ten-character time after it.
        /// Null or empty input comes back unchanged, and a record too short for the span throws.
        /// </summary>
        private string ManipuliereEinTaube(string satz, string sIntVersion = "INT13")
        {
            string newsatz = satz;
            try
            {
                if (!String.IsNullOrEmpty(satz) || !String.IsNullOrWhiteSpace(satz))
                {
                   //0020000006A0205100000000000
                    if (sIntVersion.ToUpper() != "INT13")
                    {
                        newsatz = satz.Substring(0, 26) + "00000000000" + satz.Substring(37);
                    }
                    else
                    {
                        newsatz = satz.Substring(0, 19) + "00000000000" + satz.Substring(30);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return newsatz;
        }

        /// <summary>
        /// Same first-match search as GetTaubenIndex, fixed to Satz3.
        /// </summary>
        private int TaubeIsInSatz3(string elnr)
        {
            int ret = -1; // Not Found

            for (int i = 0; i < Satz3.Count; i++)
            {
                if (Satz3[i].IndexOf(elnr) > -1)
                {
                    ret = i;
                    i = Satz3.Count; // End of For!
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the index of the first entry that contains elnr anywhere, not only at index 82,
        /// or -1 when none does or the list is empty; setting i to the count ends the loop at the
        /// first hit.
        /// </summary>
        private int GetTaubenIndex(string elnr, List<string> wo)
        {
            int ret = -1; // Not Found

            for (int i = 0; i < wo.Count; i++)
            {
                if (wo[i].IndexOf(elnr) > -1)
                {
                    ret = i;
                    i = wo.Count; // End of For!
                }
            }

            return ret;
        }
        /// <summary>
        /// Writes iUhrNr over index 19 and files the record by status with INT13 offsets, without
        /// looking for an entry with the same key, so repeated calls add repeated entries. Any
        /// exception, including one from a record under twenty characters, returns false with
        /// nothing added.
        /// </summary>
        public Boolean AddTaubenBesonders(String satz, String abschlag, String status = "'")
        {
            string newSatz = "";
            string newSatzNoKon = "";
            try
            {
                string sVorne = satz.Substring(0, 19);
                string sHinten = satz.Substring(20);
                satz = sVorne + iUhrNr.ToString() + sHinten;

                if (status == "!" || status == "#")
                {
                    Satz3.Add(satz);
                }
                else
                {
                    if (status != "V")
                    {
                        newSatzNoKon = ManipuliereEinTaube(satz, "INT13");
                        Satz3NoKon.Add(newSatzNoKon);
                    }
                    else
                    {
                        newSatz = ManipuliereVTaube(satz, abschlag,"INT13");
                        Satz3VTaube.Add(newSatz);
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For a later clock, AddTauben looks up the key in the three lists and carries labels at
        /// indices 30 to 81 over with CheckBenennungen. The record then ends up in one list, as the
        /// branches below describe. Any exception returns false, and list changes made before it
        /// stay in place.
        /// </summary>
        public Boolean AddTauben(String satz, String abschlag, String status = "'", string sIntVersion = "INT13")
        {
            string sVorne,sHinten, newSatz = "";
            int iidx = -1;
            string newSatzNoKon = "";
            string elNr = "", sAltBen,sUnDefBen;


            try
            {
                // The clock number goes over index 26 in non-INT13 records and over index 19 in
                // INT13 records. The helpers that blank or re-date a record get the version; the
                // ring number, names and time are read at the INT13 offsets.
                if (sIntVersion.ToUpper() != "INT13")
                {
                    sVorne = satz.Substring(0, 26);
                    sHinten = satz.Substring(27);

                }
                else
                {
                    sVorne = satz.Substring(0, 19);
                    sHinten = satz.Substring(20);
                }


                // The clock number replaces one character; a two-digit number shifts the rest of
                // the record right and moves every later offset.
                satz = sVorne + iUhrNr.ToString() + sHinten;


                // Records of the first clock are never compared: "!" and "#" go to Satz3, "V" goes
                // re-dated to Satz3VTaube, and any other status goes blanked to Satz3NoKon.
                if (iUhrNr == 1)
                {
                    if (status == "!" || status == "#")
                    {
                        Satz3.Add(satz);
                    }
                    else
                    {
                        if (status != "V")
                        {
                            newSatzNoKon = ManipuliereEinTaube(satz, sIntVersion);
                            Satz3NoKon.Add(newSatzNoKon);
                        }
                        else
                        {
                            newSatz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube.Add(newSatz);
                        }
                    }
                }
                else
                { // Bereits Uhr 1 vorhanden
                    // The lookups below use this key, read after the clock stamp; a record shorter
                    // than 90 characters fails here and the method returns false.
                    elNr = satz.Substring(82, 8);

                    iidx = -1;
                    // Status "V": a stored record with this key in Satz3 or Satz3NoKon is removed
                    // after its labels are merged in. The result is re-dated and either replaces
                    // the Satz3VTaube entry or is appended there.
                    if (status == "V")
                    {
                        iidx = GetTaubenIndex(elNr, Satz3);
                        if (iidx > -1)
                        {
                            sAltBen = GetAlteBennungen(iidx, Satz3);
                            sUnDefBen = satz.Substring(30, 52);
                            // sUnDefBen is reread from the current satz for each list, so labels
                            // taken from an earlier list count as the new ones in the next
                            // comparison.
                            satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                            Satz3.RemoveAt(iidx);
                        }

                        iidx = GetTaubenIndex(elNr, Satz3NoKon);
                        if (iidx > -1)
                        {
                            sAltBen = GetAlteBennungen(iidx, Satz3NoKon);
                            sUnDefBen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                            Satz3NoKon.RemoveAt(iidx);
                        }

                        iidx = GetTaubenIndex(elNr, Satz3VTaube);
                        if (iidx > -1)
                        {
                            sAltBen = GetAlteBennungen(iidx, Satz3VTaube); ;
                            sUnDefBen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                            satz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube[iidx] = satz;
                        }
                        else
                        {
                            satz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube.Add(satz);
                        }
                    }
                    else
                    {
                        // A record already in Satz3VTaube stays there, updated and re-dated. One
                        // found in Satz3NoKon moves to Satz3 without a time comparison.
                        if (status == "!" || status == "#")
                        {
                            iidx = GetTaubenIndex(elNr, Satz3VTaube);
                            if (iidx > -1)
                            {
                                sAltBen = GetAlteBennungen(iidx, Satz3VTaube);
                                sUnDefBen = satz.Substring(30, 52);
                                satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                                satz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                                Satz3VTaube[iidx] = satz;
                            }
                            else
                            {
                                iidx = GetTaubenIndex(elNr, Satz3NoKon);
                                if (iidx > -1)
                                {
                                    sAltBen = GetAlteBennungen(iidx, Satz3NoKon);
                                    sUnDefBen = satz.Substring(30, 52);
                                    satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                                    Satz3NoKon.RemoveAt(iidx);
                                    Satz3.Add(satz);
                                }
                                else
                                {
                                    iidx = GetTaubenIndex(elNr, Satz3);
                                    if (iidx > -1)
                                    {
                                        sAltBen = GetAlteBennungen(iidx, Satz3);
                                        sUnDefBen = satz.Substring(30, 52);

                                        //Wenn Zeitraum zu kurz ist meldet Steffello 
                                        //ZEITRAUM ZU KURZ                                            
                                        string sZeit1 = Satz3[iidx].Substring(20, 10);
                                        string sZeit2 = satz.Substring(20, 10);
                                        // True only when the stored time is strictly earlier than
                                        // the new one. The stored clock digit and time are then
                                        // kept, so Satz3 holds the earliest time seen for the key.
                                        if (PruefeZeit1KleinerZeit2(sZeit1, sZeit2) == true)
                                        {
                                            string sTmp1 = satz.Substring(0, 19);
                                            string sTmp2 = Satz3[iidx].Substring(19, 1);
                                            string sTmp3 = Satz3[iidx].Substring(Satz3[iidx].IndexOf('*'));
                                            // The new record supplies indices 0 to 18 and 30 to
                                            // 91; the stored one supplies its clock digit, its
                                            // time and everything from its first '*'. Example:
                                            // stored 0104120000 and new 0104120130 keep
                                            // 0104120000.
                                            string sTmp4 = satz.Substring(30, 62);
                                            //Letzen Teil wieder von Satz3 an Klassifikation
                                            satz = sTmp1 + sTmp2 + sZeit1 + sTmp4 + sTmp3;
                                        }


                                        satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                                        Satz3[iidx] = satz;

                                    }
                                    else
                                    {
                                        Satz3.Add(satz);
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Any other status updates the entry with this key in the first list
                            // that holds it, checking Satz3VTaube, then Satz3NoKon, then Satz3.
                            // Without a match, the record joins Satz3NoKon blanked.
                            iidx = GetTaubenIndex(elNr, Satz3VTaube);
                            if (iidx > -1)
                            {
                                sAltBen = GetAlteBennungen(iidx, Satz3VTaube);
                                sUnDefBen = satz.Substring(30, 52);
                                satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                                satz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                                Satz3VTaube[iidx] = satz;
                            }
                            else
                            {
                                iidx = GetTaubenIndex(elNr, Satz3NoKon);
                                if (iidx > -1)
                                {
                                    sAltBen = GetAlteBennungen(iidx, Satz3NoKon);
                                    sUnDefBen = satz.Substring(30, 52);
                                    satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                                    satz = ManipuliereEinTaube(satz, sIntVersion);
                                    Satz3NoKon[iidx] = satz;
                                }
                                else
                                {
                                    iidx = GetTaubenIndex(elNr, Satz3);
                                    if (iidx > -1)
                                    {
                                        sAltBen = GetAlteBennungen(iidx, Satz3);
                                        sUnDefBen = satz.Substring(30, 52);
                                        satz = CheckBenennungen(satz, sUnDefBen, sAltBen);
                                        // The stored Satz3 entry keeps indices 0 to 29, including
                                        // its clock digit and time, and its tail from the first
                                        // '*'; only indices 30 to 91 come from the new record.
                                        string sTmp1 = Satz3[iidx].Substring(20, 10);
                                        string sTmp2 = Satz3[iidx].Substring(0, 20);
                                        string sTmp3 = Satz3[iidx].Substring(Satz3[iidx].IndexOf('*'));
                                        string sTmp4 = satz.Substring(30, 62);
                                        satz = sTmp2 + sTmp1 + sTmp4 + sTmp3;
                                        Satz3[iidx] = satz;
                                    }
                                    else
                                    {
                                        newSatzNoKon = ManipuliereEinTaube(satz, sIntVersion);
                                        Satz3NoKon.Add(newSatzNoKon);
                                    }
                                }

                            }
                        }
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads both arguments as DDMMhhmmss in the current year and returns true only when zeit1
        /// is strictly earlier. For example, "0104120000" against "0104120130" gives true, and
        /// equal times give false. A string that is too short, not numeric or not a valid date this
        /// year, such as day 29 of month 02 outside a leap year, gives false. Because both times
        /// share one year, month 12 counts as later than month 01.
        /// </summary>
        private Boolean PruefeZeit1KleinerZeit2(string zeit1, string zeit2)
        {
            DateTime startTime = DateTime.Now;
            int year = startTime.Year;

            try
            {
                string sTD = zeit1.Substring(0, 2);
                string sTM = zeit1.Substring(2, 2);
                string sTH = zeit1.Substring(4, 2);
                string sTMM = zeit1.Substring(6, 2);
                string sTS = zeit1.Substring(8, 2);
                int iTD = Convert.ToInt32(sTD);
                int iTM = Convert.ToInt32(sTM);
                int iTH = Convert.ToInt32(sTH);
                int iTMM = Convert.ToInt32(sTMM);
                int iTS = Convert.ToInt32(sTS);

                DateTime time1 = new DateTime(year, iTM, iTD, iTH, iTMM, iTS);
                long lTime1 = UnixTimestampFromDateTime(time1);

                sTD = zeit2.Substring(0, 2);
                sTM = zeit2.Substring(2, 2);
                sTH = zeit2.Substring(4, 2);
                sTMM = zeit2.Substring(6, 2);
                sTS = zeit2.Substring(8, 2);
                int iTD2 = Convert.ToInt32(sTD);
                int iTM2 = Convert.ToInt32(sTM);
                int iTH2 = Convert.ToInt32(sTH);
                int iTMM2 = Convert.ToInt32(sTMM);
                int iTS2 = Convert.ToInt32(sTS);

                DateTime time2 = new DateTime(year, iTM2, iTD2, iTH2, iTMM2, iTS2);
                long lTime2 = UnixTimestampFromDateTime(time2);
                if(lTime1<lTime2)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }    
        }

        /// <summary>
        /// Counts seconds from the start of 1970 to date by the tick difference, ignoring
        /// date.Kind, so a local time is counted as if it were UTC. One day after the epoch gives
        /// 86400, and the integer division truncates toward zero.
        /// </summary>
        public long UnixTimestampFromDateTime(DateTime date)
        {
            long unixTimestamp = (date.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerSecond;

            return unixTimestamp;
        }
        /// <summary>
        /// Writes one of two 52-character label blocks over indices 30 to 81 of satz. The old block
        /// wins only when the new one is the blank pattern of eight spaces and zeros and the old
        /// one is not. Otherwise the new block is written, which leaves satz as it is when callers
        /// pass its own indices 30 to 81 as benannteNeu. A satz shorter than 82 characters throws.
        /// </summary>
        private string CheckBenennungen(string satz, string benannteNeu, string benannteAlt)
        {
            if (benannteAlt != benannteNeu)
            {
                if ((benannteNeu == "        00000000000000000000000000000000000000000000") &&
                    (benannteAlt != "        00000000000000000000000000000000000000000000"))
                {
                    //Nimm die alte Benennung
                    satz = satz.Substring(0, 30) + benannteAlt + satz.Substring(82);
                }
                else
                {
                    //nimm die neue
                    satz = satz.Substring(0, 30) + benannteNeu + satz.Substring(82);
                }
            }
            return satz;
        }
        /// <summary>
        /// Files records by status and key the same way as AddTauben, with INT13 offsets only, but
        /// never merges them. Entries are removed or added whole, labels are not carried over, and
        /// an existing Satz3VTaube entry is never rewritten. Exceptions are rethrown instead of
        /// returning false.
        /// </summary>
        public Boolean AddTaubenSatz(String satz, String abschlag, String status = "!")
        {
            string sVorne, sHinten, elNr, newSatz, sAltBen, sUnDefBen = "";
            int idx = -1;

            try
            {
                //INT13: 0020000006A0205100000500000200100000000000000000000000000!002100 000000000000000 0000000               000003
                sVorne = satz.Substring(0, 19);
                // Replaces the character at index 19 with iUhrNr, giving the layout of the sample
                // above.
                sHinten = satz.Substring(20);
                satz = sVorne + iUhrNr.ToString() + sHinten;

                if (iUhrNr == 1)
                {
                    if (status == "!" || status == "#")
                    {
                        Satz3.Add(satz);
                    }
                    else
                    {
                        if (status != "V")
                        {
                            newSatz = ManipuliereEinTaube(satz,"INT13");
                            Satz3NoKon.Add(newSatz);
                        }
                        else
                        {
                            newSatz = ManipuliereVTaube(satz, abschlag,"INT13");
                            Satz3VTaube.Add(newSatz);
                        }
                    }
                }
                else
                { // Bereits Uhr 1 vorhanden
                    elNr = satz.Substring(82, 8);

                    idx = -1;
                    // A later "V" record removes the key from Satz3 and Satz3NoKon, and it is
                    // appended to Satz3VTaube only if that list lacks the key.
                    if (status == "V")
                    {
                        idx = GetTaubenIndex(elNr, Satz3);
                        if (idx > -1)
                        {
                            Satz3.RemoveAt(idx);
                        }

                        idx = GetTaubenIndex(elNr, Satz3NoKon);
                        if (idx > -1)
                        {
                            Satz3NoKon.RemoveAt(idx);
                        }

                        idx = GetTaubenIndex(elNr, Satz3VTaube);
                        if (idx == -1)
                        {
                            newSatz = ManipuliereVTaube(satz, abschlag,"INT13");
                            Satz3VTaube.Add(newSatz);
                        }
                    }
                    else
                    {
                        // Nothing happens when the bird is already late. Otherwise it leaves the
                        // unconfirmed list, and a stored valid record is replaced only when its
                        // time is later than the new one.
                        if (status == "!" || status == "#")
                        {
                            bool foundAlreadyVTaube = false;
                            idx = -1;
                            idx = GetTaubenIndex(elNr, Satz3VTaube);
                            if (idx > -1)
                            {
                                foundAlreadyVTaube = true;
                            }
                            if (foundAlreadyVTaube == false)
                            {
                                idx = GetTaubenIndex(elNr, Satz3NoKon);
                                if (idx > -1)
                                {
                                    Satz3NoKon.RemoveAt(idx);
                                }
                                idx = GetTaubenIndex(elNr, Satz3);
                                if (idx > -1)
                                {
                                    // Both times are DDMMhhmmss; the new record replaces the
                                    // stored one only when its time is strictly earlier.
                                    if(PruefeZeit1KleinerZeit2(satz.Substring(20, 10), Satz3[idx].Substring(20, 10)))
                                    {
                                        Satz3[idx] = satz;
                                    }
                                }
                                else
                                {
                                    Satz3.Add(satz);
                                }
                            }


                        }
                        else
                        {
                            // Other statuses change nothing when the key is in Satz3VTaube. If the
                            // key is in Satz3, only a Satz3NoKon copy is dropped; otherwise a
                            // blanked record is added to Satz3NoKon unless one is already there.
                            bool foundAlreadyVTaube = false;
                            idx = -1;
                            idx = GetTaubenIndex(elNr, Satz3VTaube);
                            if (idx > -1)
                            {
                                foundAlreadyVTaube = true;
                            }
                            if (foundAlreadyVTaube == false)
                            {
                                idx = GetTaubenIndex(elNr, Satz3);
                                if (idx > -1)
                                {
                                    idx = GetTaubenIndex(elNr, Satz3NoKon);
                                    if (idx > -1)
                                    {
                                        Satz3NoKon.RemoveAt(idx);
                                    }
                                }
                                else
                                {
                                    idx = GetTaubenIndex(elNr, Satz3NoKon);
                                    if (idx == -1)
                                    {
                                        newSatz = ManipuliereEinTaube(satz,"INT13");
                                        Satz3NoKon.Add(newSatz);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// Returns the 52-character label block at indices 30 to 81 of the entry at idx; an index
        /// outside the list throws.
        /// </summary>
        private string GetAlteBennungen(int idx, List<string> liste)
        {
            return liste[idx].Substring(30, 52);
        }
        /// <summary>
        /// Inserts iUhrNr after the first two characters without replacing any, so with iUhrNr 3,
        /// "AB..." becomes "AB3...". Records shorter than two characters throw.
        /// </summary>
        public Boolean AddZusatz(String satz)
        {
            try
            {
                Zusatz.Add(satz.Substring(0, 2) + iUhrNr.ToString() + satz.Substring(2));
            }
            catch (Exception ex)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Only adds f to Uhrenstreifen; nothing is read or converted here.
        /// </summary>
        public Boolean Path2Pdf(String f)
        {
            try
            {
                Uhrenstreifen.Add(f);
            }
            catch (Exception ex)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Appends hexstr unchanged to PrintHex.
        /// </summary>
        public Boolean AddPrintHex(String hexstr)
        {
            try
            {
                PrintHex.Add(hexstr);
            }
            catch (Exception ex)
            {
                throw;
            }
            return true;
        }
        /// <summary>
        /// Builds the output text from the lists, then replaces fname with createdTxt as the first
        /// line, followed by that text. Exceptions from deleting or writing reach the caller.
        /// </summary>
        public Boolean CreateWDatei(String fname,string version, string createdTxt = "Created with SOLROZA Remote knockoff")
        {

            string sRet = "";
           int iTest = 0;

            // Reihenfolge beachten!!
            try
            {
                // The order Satz1, Satz2, Satz3, Satz3VTaube, Satz3NoKon, Zusatz is the file
                // layout. Every record ends with a newline except the last Zusatz record, if there
                // is one.
                foreach (string s in Satz1)
                {
                    sWdatei = sWdatei + s + Environment.NewLine;
                }
                foreach (string s in Satz2)
                {
                    sWdatei = sWdatei + s + Environment.NewLine;
                }
                foreach (string s in Satz3)
                {
                    sWdatei = sWdatei + s + Environment.NewLine;
                }
                foreach (string s in Satz3VTaube)
                {
                    sWdatei = sWdatei + s + Environment.NewLine;
                }
                foreach (string s in Satz3NoKon)
                {
                    sWdatei = sWdatei + s + Environment.NewLine;
                }
                // iTest counts Zusatz records so that the last one gets no newline here; WriteLine
                // below adds the final one.
                iTest = 0;
                foreach (string s in Zusatz)
                {
                    if (iTest < (Zusatz.Count - 1))
                    {
                        sWdatei = sWdatei + s + Environment.NewLine;
                    }
                    else
                    {
                        sWdatei = sWdatei + s;
                    }
                    iTest = iTest + 1;
                }

                try
                {
                    // File.Delete throws if the file is locked or read-only, which ends the method
                    // before anything is written.
                    if (File.Exists(fname))
                    {
                        File.Delete(fname);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // After a successful delete this is true. If all lists are empty, sWdatei is still
                // null and the file holds only the createdTxt line.
                if (File.Exists(fname) == false)
                {
                    sRet = createdTxt + Environment.NewLine + sWdatei;
                }

                try
                {
                    // With append set to false, any existing file is truncated; StreamWriter
                    // writes UTF-8 without a byte-order mark by default.
                    using (StreamWriter writer = new StreamWriter(fname, false))
                    {

                        writer.WriteLine(sRet);
                        writer.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }

            }
            catch (Exception ex)
            {
                throw;
            }
            return true;

        }
    }
}
