/*
 * Collects the records of one output text file in memory and writes them out in a fixed order: one
 * header record, numbered clock records, pigeon records sorted into three lists by status, and
 * extra records. The shared field iUhrNr links the calls: AddUhrenSatz sets it to the new clock's
 * 1-based number, and AddTauben, AddTaubenSatz, AddTaubenBesonders and AddZusatz stamp that number
 * into each record they store, so a clock's record must be added before the records that belong to
 * it. While iUhrNr is 1, pigeon records are routed by status alone. From the second clock on, they
 * are merged with earlier ones by the 8-character id at offset 82, moving between lists and
 * carrying over names and the earlier time. CreateWDatei then concatenates all lists behind a
 * caption line and writes the file.
 */
namespace CysaZo {
    public class clsWDatei
    {
        /// <summary>
        /// Text body assembled by CreateWDatei. It starts null, and string concatenation treats
        /// null as empty, so the first appended record simply becomes the text.
        /// </summary>
        public string sWdatei;
        /// <summary>
        /// Number of the most recently added clock, equal to Satz2.Count after AddUhrenSatz. It is
        /// inserted with ToString in place of exactly one character, so record widths stay
        /// unchanged only while the number has one digit.
        /// </summary>
        public int iUhrNr;
        /// <summary>
        /// Serial numbers accepted by AddSerno, in arrival order.
        /// </summary>
        public System.Collections.Generic.List<string> LstSerno = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Header record. AddZuechterSatz and AddZuechterSatzSlave only ever add while it is empty,
        /// so it holds at most one entry.
        /// </summary>
        public System.Collections.Generic.List<string> Satz1 = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Clock records, each carrying its own 1-based position as the clock number at offset 6.
        /// </summary>
        public System.Collections.Generic.List<string> Satz2 = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Pigeon records with status "!" or "#", the ones that keep a clock time.
        /// </summary>
        public System.Collections.Generic.List<string> Satz3 = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Extra records, written last. The final one gets no trailing line break of its own.
        /// </summary>
        public System.Collections.Generic.List<string> Zusatz = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Paths collected by Path2Pdf. CreateWDatei does not write them.
        /// </summary>
        public System.Collections.Generic.List<string> Uhrenstreifen = new System.Collections.Generic.List<string>();
        public string UhrenStreifenSend = "";
        /// <summary>
        /// Strings collected by AddPrintHex. They are not part of the written file.
        /// </summary>
        public System.Collections.Generic.List<string> PrintHex = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Pigeon records whose status is neither "!", "#" nor "V". They are stored after
        /// ManipuliereEinTaube has zeroed their clock-number and time field.
        /// </summary>
        public System.Collections.Generic.List<string> Satz3NoKon = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Pigeon records with status "V", stored after ManipuliereVTaube has rewritten their date.
        /// </summary>
        public System.Collections.Generic.List<string> Satz3VTaube = new System.Collections.Generic.List<string>();
        public clsWDatei()
        {
            sWdatei = null;
        }
        public bool AddSerno(string sn)
        {
            // Each new serial number is stored. A repeat returns false.
            if (LstSerno.Count == 0) { LstSerno.Add(sn); }
            else {
                // The comparison is ordinal and case-sensitive, so "a1" and "A1" count as
                // different serial numbers. The scan is linear in the number stored.
                foreach (var item in LstSerno)
                {
                    if (item == sn) return false;
                }
                LstSerno.Add(sn);
            }
            return true;
        }
        public bool AddZuechterSatz(string satz)
        {
            // The first record is stored. Later calls succeed only when they repeat it exactly; a
            // differing record returns false and is not stored.
            if (Satz1.Count == 0) { Satz1.Add(satz); }
            else if (Satz1[0] != satz) return false; return true;
        }
        /// <summary>
        /// Merges a second source's header into the stored one. The two must agree everywhere
        /// except the 3-digit count at offset 6, and those counts are added. Example: stored
        /// "ABCDEF012XYZ" and incoming "ABCDEF005XYZ" become "ABCDEF017XYZ".
        /// </summary>
        public bool AddZuechterSatzSlave(string satz)
        {
            if (Satz1.Count == 0) { Satz1.Add(satz); }
            else if (Satz1[0] != satz)
            {
                // Both records need at least 9 characters; a shorter one makes Substring throw,
                // and the exception leaves the method.
                string vorne = Satz1[0].Substring(0, 6);
                string summeMaster = Satz1[0].Substring(6, 3);
                string hinten = Satz1[0].Substring(9);
                string vorneSlave = satz.Substring(0, 6);
                string summeSlave = satz.Substring(6, 3);
                string hintenSlave = satz.Substring(9);
                // If anything outside the count differs, the header is left unchanged and false is
                // returned.
                if ((vorne + hinten) !=(vorneSlave + hintenSlave))
                    return false;
                int neu = 0;
                int summemaster = 0;
                int summeslave = 0;
                // A count that does not parse as an integer contributes 0 through TryParse.
                int.TryParse(summeMaster, out summemaster);
                int.TryParse(summeSlave, out summeslave);
                neu = summemaster + summeslave;
                // PadLeft only widens, so a sum above 999 yields four digits and the stored header
                // grows by one character.
                string neuString = neu.ToString().PadLeft(3, '0');
                Satz1[0] = vorne + neuString + hinten;
            }
            return true;
        }
        public bool AddUhrenSatz(string satz)
        {
            try {
                // The number is derived from the list size before the add. Example: with two
                // clocks stored, the next becomes clock 3 and iUhrNr is 3 for all records added
                // until the next clock.
                iUhrNr = Satz2.Count + 1;
                // Character 6 of the incoming record is replaced by the clock number. The record
                // needs at least 7 characters, or Substring throws and the exception is rethrown
                // to the caller.
                Satz2.Add(satz.Substring(0, 6) + (iUhrNr).ToString() + satz.Substring(7));
                return true;
            }
            catch (System.Exception ex) {
                throw ex;
            }
        }
        /// <summary>
        /// Wie muss man die Taubenbestätigungen endpacken?
        /// das sind die Sätze * nach Startzeit. 
        /// Dannach sind die Sätze V nach Abschlagzeit gelistet.
        /// In diesen Sätzen kann die uhrennummer nicht ermittelt werden.
        /// die tauben müssen also in listen sortiert werden.
        /// sind die tauben im Zeit abschlagen, abgenommen oder wg. zeit dnf gibt es laufende nummern
        /// </summary>
        private string ManipuliereVTaube(string satz, string abschlag, string sIntVersion = "INT13")
        {
            string ret = satz;
            try {
                // For a null or empty record the input is returned unchanged.
                if (!string.IsNullOrEmpty(satz) || !string.IsNullOrWhiteSpace(satz)) {
                    if (sIntVersion.ToUpper() != "INT13") {
                        // aus xxxxxxxxxxxxxxxxxxxx 10 xxxxxxxx 
                        // soll xxxxxxxxxxxxxxxxxxxx 3 0       20xxxxxxxxxxxxxxxxxxxxYYMMDDxxxxxxxx werden
                        // xxxxxxxxxxxxxxxxxxxxxxxxxXxxxXXxxXxxxxxxXxxxxxxxXxXxXxxxxXxxXxXxxxxxxxxxxXxxxxxxxxXxxxXXynn
                        //                       24YYMMDD-hhmmss 
                        //                         ............. Gesamtflugzeit
                        //                                    . DNF
                        //                                     n laufende Nr

                        string sDateStart = abschlag.Substring(22);
                        string[] sSeparator = { " " };
                        string[] sWerte = sDateStart.Split(sSeparator, System.StringSplitOptions.None);
                        string[] sDate = sWerte[0].Split('/');
                        System.DateTime datum = new System.DateTime(System.Convert.ToInt32(sDate[2]),
                                                                    System.Convert.ToInt32(sDate[0]),
                                                                    System.Convert.ToInt32(sDate[1]));
                        // The abschlag date plus nine days supplies day and month; the year is
                        // dropped. Example: 04/28/2024 becomes 7 May, written as "0705".
                        datum = datum.AddDays(9);
                        string tag = datum.Day.ToString().PadLeft(2, '0');
                        string monat = datum.Month.ToString().PadLeft(2, '0');
                        // In this layout the four characters at offsets 27–30 receive the DDMM
                        // value.
                        ret = satz.Substring(0, 27) + tag + monat + satz.Substring(31);
                    }
                    else {
                        // INT13
                        //                        1         2         3         4         5         6         7         8         9         1         1
                        //               12345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456
                        //               MTMA219500658  DEVOH18236270*1723151002084402792720****84 0000000000000000000000000000000000000000000000 00000000 000 1
                        // VTaube        MTMA219500658  DEVOH18236270 24  604141002035402792720****84 0000000000000000000000000000000000000000000000 21040902 000 1
                        // aus           MTMA219500658  DEVOH18236270*1723151002084402792720****84 0000000000000000000000000000000000000000000000 00000000 000 1
                        // soll          MTMA219500658  DEVOH18236270 23  604141002035402792720****84 0000000000000000000000000000000000000000000000 21040902 000 1
                        if (satz.IndexOf('*').Equals(92)) {
                            // übertragung Satz3vTaube
                            string sDateStart = abschlag.Substring(22);
                            string[] sSeparator = { " " };
                            string[] sWerte = sDateStart.Split(sSeparator, System.StringSplitOptions.None);
                            // Here the abschlag date is day.month.year separated by "."; a missing
                            // part or a non-numeric part throws, and the exception reaches the
                            // caller.
                            string[] sDate = sWerte[0].Split('.');
                            System.DateTime datum = new System.DateTime(System.Convert.ToInt32(sDate[2]),
                                                                        System.Convert.ToInt32(sDate[1]),
                                                                        System.Convert.ToInt32(sDate[0]));
                            // Example: 25.12.2023 plus nine days is 3 January, so "0301" replaces
                            // offsets 20–23.
                            datum = datum.AddDays(9);
                            string tag = datum.Day.ToString().PadLeft(2, '0');
                            string monat = datum.Month.ToString().PadLeft(2, '0');
                            ret = satz.Substring(0, 20) + tag + monat + satz.Substring(24);
                        }
                        if (satz.IndexOf('*').Equals(55)) {
                            // Only the character at offset 19, where the clock number is stamped,
                            // is set to "0".
                            ret = satz.Substring(0, 19) + "0" + satz.Substring(20);
                        }
                    }
                }
            }
            catch (System.Exception) {
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Blanks out 11 characters with zeros: offsets 26–36 outside INT13, offsets 19–29 in
        /// INT13. In both layouts this covers the stamped clock number and the 10-character time
        /// that follows it.
        /// </summary>
        private string ManipuliereEinTaube(string satz, string sIntVersion = "INT13")
        {
            string ret = satz;
            try {
                // aus 44619141002094700000076004****08 0000000000000000000000000000000000000000000000 22121122 000 1
                // soll  44619141002035400000076004****08 0000000000000000000000000000000000000000000000 21040402 000 1
                if (!string.IsNullOrEmpty(satz) || !string.IsNullOrWhiteSpace(satz)) {
                    if (sIntVersion.ToUpper() != "INT13")
                        ret = satz.Substring(0, 26) + "00000000000" + satz.Substring(37);
                    else
                        ret = satz.Substring(0, 19) + "00000000000" + satz.Substring(30);
                }
            }
            catch (System.Exception) {
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Returns the index of the first Satz3 record that contains elnr anywhere, or -1. Setting
        /// i to Count ends the loop after the first hit.
        /// </summary>
        private int TaubeIsInSatz3(string elnr)
        {
            int ret = -1;

            for (int i = 0; i < Satz3.Count; i++) {
                if (Satz3[i].IndexOf(elnr) > -1) {
                    ret = i;
                    i = Satz3.Count;
                }
            }
            return ret;
        }
        /// <summary>
        /// Same first-hit search as TaubeIsInSatz3 over any list. The match is a substring search
        /// over the whole record, so the id also matches when it appears at some other offset.
        /// </summary>
        private int GetTaubenIndex(string elnr, System.Collections.Generic.List<string> wo)
        {
            int ret = -1;
            for (int i = 0; i < wo.Count; i++) {
                if (wo[i].IndexOf(elnr) > -1) {
                    ret = i;
                    i = wo.Count;
                }
            }
            return ret;
        }
        /// <summary>
        /// Stamps the current clock number at offset 19 and routes the record by status like the
        /// first-clock path of AddTaubenSatz, but with no duplicate check. The default status "'"
        /// sends it to Satz3NoKon. Any exception, for example from a record shorter than 20
        /// characters, yields false.
        /// </summary>
        public bool AddTaubenBesonders(string satz, string abschlag, string status = "'")
        {
            string nachher = "";
            string manipSatz = "";
            try {
                string vorher = satz.Substring(0, 19);
                nachher = satz.Substring(20);
                satz = vorher + (iUhrNr).ToString() + nachher;
                if (status == "!" || status == "#") {
                    Satz3.Add(satz);
                }
                else if (status != "V") {
                    manipSatz = ManipuliereEinTaube(satz);
                    Satz3NoKon.Add(manipSatz);
                }
                else {
                    manipSatz = ManipuliereVTaube(satz, abschlag);
                    Satz3VTaube.Add(manipSatz);
                }
            }
            catch (System.Exception) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Prüft, ob zeit1 (TTMMhhmmss) vor zeit2 (TTMMhhmmss) im laufenden Jahr liegt.
        /// </summary>
        /// <returns>true, wenn zeit1 kleiner als zeit2 ist</returns>
        private bool PruefeZeit1KleinerZeit2(string zeit1, string zeit2)
        {
            System.DateTime dtNow = System.DateTime.Now;
            int iJahr = dtNow.Year;
            // Wert1 einsortieren
            try {
                string sTag = zeit1.Substring(0, 2);
                string sMo = zeit1.Substring(2, 2);
                string sStd = zeit1.Substring(4, 2);
                string sMin = zeit1.Substring(6, 2);
                string sSek = zeit1.Substring(8, 2);

                int iTag = System.Convert.ToInt32(sTag);
                int iMonat = System.Convert.ToInt32(sMo);
                int iStd = System.Convert.ToInt32(sStd);
                int iMin = System.Convert.ToInt32(sMin);
                int iSek = System.Convert.ToInt32(sSek);
                // DateTime zusammenbasteln
                System.DateTime dt1 = new System.DateTime(iJahr, iMonat, iTag, iStd, iMin, iSek);
                long l1 = UnixTimestampFromDateTime(dt1);

                // Wert2 einsortieren
                sTag = zeit2.Substring(0, 2);
                sMo = zeit2.Substring(2, 2);
                sStd = zeit2.Substring(4, 2);
                sMin = zeit2.Substring(6, 2);
                sSek = zeit2.Substring(8, 2);

                iTag = System.Convert.ToInt32(sTag);
                iMonat = System.Convert.ToInt32(sMo);
                iStd = System.Convert.ToInt32(sStd);
                iMin = System.Convert.ToInt32(sMin);
                iSek = System.Convert.ToInt32(sSek);

                System.DateTime dt2 = new System.DateTime(iJahr, iMonat, iTag, iStd, iMin, iSek);
                long l2 = UnixTimestampFromDateTime(dt2);

                // Zeitvergleich zeit1 < zeit2 ?
                if (l1 < l2) return true;
                return false;
            }
            catch (System.Exception) {
                return false;
            }
        }
        public long UnixTimestampFromDateTime(System.DateTime date)
        {
            // Whole seconds since 1970-01-01, computed from ticks without regard to DateTimeKind.
            // Integer division truncates, so sub-second parts are lost.
            long unixTimestamp = (date.Ticks - new System.DateTime(1970, 1, 1).Ticks) / System.TimeSpan.TicksPerSecond;
            return unixTimestamp;
        }
        /// <summary>
        /// Reconciles the 52-character name field at offsets 30–81. A new value that equals the
        /// literal of spaces and zeros does not overwrite a stored value that differs from that
        /// literal; otherwise the new value wins. Equal values leave the record untouched. The
        /// record needs at least 82 characters.
        /// </summary>
        private string CheckBenennungen( string satz, string benannteNeu, string benannteAlt)
        {
            string ret = satz;
            if (benannteAlt != benannteNeu)
            {
                if(benannteNeu == "        00000000000000000000000000000000000000000000" && benannteAlt != "        00000000000000000000000000000000000000000000")
                {
                    ret = satz.Substring(0, 30) + benannteAlt + satz.Substring(82);
                }
                else
                {
                    ret = satz.Substring(0, 30) + benannteNeu + satz.Substring(82);
                }
                
            }

            return ret;
        
        }
        /// <summary>
        /// Older merge routine: it always stamps at offset 19 and passes no layout version, so both
        /// manipulators run with the INT13 default. Unlike AddTauben it does not carry names over.
        /// Exceptions are rethrown, and otherwise it returns true.
        /// </summary>
        public bool AddTaubenSatz(string satz, string abschlag, string status = "!")
        {
            string sTaube;
            string sNeu;
            int index;
            bool bOK;
            try {
                string vorher = satz.Substring(0, 19);
                string nachher = satz.Substring(20);
                satz = vorher + (iUhrNr).ToString() + nachher;
                // For the first clock there is nothing to merge with, so even a repeated id is
                // appended again.
                if (iUhrNr == 1) {
                    if (status == "!" || status == "#")
                        Satz3.Add(satz);
                    else if (status != "V") {
                        sNeu = ManipuliereEinTaube(satz);
                        Satz3NoKon.Add(sNeu);
                    }
                    else {
                        sNeu = ManipuliereVTaube(satz, abschlag);
                        Satz3VTaube.Add(sNeu);
                    }
                }
                // Wenn schon was drin steht
                else {
                    // Taube holen ohne laufende Nummer wg. Abschlag
                    sTaube = satz.Substring(82, 8);
                    index = -1;
                    // Wenn eine Taube im Abschlag ankommt
                    // kann sie nur noch in Sätzen 3V sein.
                    // es sei denn, sie ist als DNF aufgetreten.
                    if (status == "V") {
                        // A "V" record takes precedence: the pigeon is removed from the time list
                        // and the other-status list, and added to Satz3VTaube only if not already
                        // there.
                        index = GetTaubenIndex(sTaube, Satz3);
                        // Wenn die Taube im Zeitsatz gefunden wurde, kann sei nur noch 
                        // DNF oder Abschlag.....
                        if (index > -1)
                            Satz3.RemoveAt(index);
                        index = GetTaubenIndex(sTaube, Satz3NoKon);
                        if (index > -1)
                            Satz3NoKon.RemoveAt(index);
                        index = GetTaubenIndex(sTaube, Satz3VTaube);
                        if (index == -1) {
                            sNeu = ManipuliereVTaube(satz, abschlag);
                            Satz3VTaube.Add(sNeu);
                        }
                    }
                    // Wenn die Taube eine erwischt hat
                    else if (status == "!" || status == "#") {
                        bOK = false;
                        index = -1;
                        // An existing "V" entry wins, so a timed record for that pigeon is
                        // dropped.
                        index = GetTaubenIndex(sTaube, Satz3VTaube);
                        if (index > -1)
                            bOK = true;
                        if (!bOK) {
                            index = GetTaubenIndex(sTaube, Satz3NoKon);
                            if (index > -1)
                                Satz3NoKon.RemoveAt(index);
                            index = GetTaubenIndex(sTaube, Satz3);
                            if (index > -1) {
                                // Both times are DDMMhhmmss; the new record replaces the stored
                                // one only when its time is strictly earlier.
                                if (PruefeZeit1KleinerZeit2(satz.Substring(20, 10), Satz3[index].Substring(20, 10)))
                                    Satz3[index] = satz;
                            }
                            else {
                                Satz3.Add(satz);
                            }

                        }

                    }
                    // Taube eine ausst. Taube into NoKon
                    else // hier kann theoretisch nur ein DNF rein kommen
                    {
                        // If a "V" entry exists, the record is dropped. If a timed Satz3 entry
                        // exists, that entry is kept and any Satz3NoKon entry is removed. Only
                        // when neither exists is the record added to Satz3NoKon, at most once.
                        bOK = false;
                        index = -1;
                        index = GetTaubenIndex(sTaube, Satz3VTaube);
                        if (index > -1)
                            bOK = true;
                        if (!bOK) {
                            index = GetTaubenIndex(sTaube, Satz3);
                            // wenn Es keinen eintrag in Satz3 und Satz3Vt gibt
                            // dann kann es nur noch ein DNF sein.
                            if (index > -1) {
                                index = GetTaubenIndex(sTaube, Satz3NoKon);
                                if (index > -1)
                                    Satz3NoKon.RemoveAt(index);
                            }
                            else {
                                index = GetTaubenIndex(sTaube, Satz3NoKon);
                                if (index == -1) {
                                    sNeu = ManipuliereEinTaube(satz);
                                    Satz3NoKon.Add(sNeu);
                                }
                            }

                        }

                    }
                }
               
            }
            catch (System.Exception ex) {
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// Current merge routine. sIntVersion chooses where the clock number is stamped, offset 26
        /// outside INT13 and 19 in INT13, and is passed on to both manipulators. The id, name and
        /// time offsets used in the merge stay fixed. Any exception returns false, possibly after
        /// some lists have already been changed.
        /// </summary>
        public bool AddTauben(string satz, string abschlag, string status = "'", string sIntVersion = "INT13")
        {

            string vorher = "";
            string nachher = "";
            string manipSatz = "";
            int index = -1;
            string alteBennungen = "";
            string neuBennungen = "";

            try
            {
                if (sIntVersion.ToUpper() != "INT13")
                {
                    vorher = satz.Substring(0, 26);
                    nachher = satz.Substring(27);
                }
                else
                {
                    vorher = satz.Substring(0, 19);
                    nachher = satz.Substring(20);
                }
                satz = vorher + (iUhrNr).ToString() + nachher;
                if (iUhrNr == 1)
                {
                    if (status == "!" || status == "#")
                    {
                        Satz3.Add(satz);
                    }
                    else if (status != "V")
                    {
                        manipSatz = ManipuliereEinTaube(satz, sIntVersion);
                        Satz3NoKon.Add(manipSatz);
                    }
                    else
                    {
                        manipSatz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                        Satz3VTaube.Add(manipSatz);
                    }
                }
                // Wenn schon was drin steht
                else
                {
                    // Taube holen ohne laufende Nummer wg. Abschlag
                    string sTaube = satz.Substring(82, 8);
                    index = -1;
                    // Wenn eine Taube im Abschlag ankommt
                    // kann sie nur noch in Sätzen 3V sein.
                    // es sei denn, sie ist als DNF aufgetreten.
                    if (status == "V")
                    {
                        // For status "V" the names are carried over from every list holding the
                        // pigeon, one after another, each time through CheckBenennungen. Entries
                        // in Satz3 and Satz3NoKon are removed, and the Satz3VTaube entry is
                        // replaced or added.
                        index = GetTaubenIndex(sTaube, Satz3);
                        // Wenn die Taube im Zeitsatz gefunden wurde, kann sei nur noch 
                        // DNF oder Abschlag.....
                        if (index > -1)
                        {
                            alteBennungen = GetAlteBennungen(index, Satz3);
                            neuBennungen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                            Satz3.RemoveAt(index);
                        }
                        index = GetTaubenIndex(sTaube, Satz3NoKon);
                        if (index > -1)
                        {
                            alteBennungen = GetAlteBennungen(index, Satz3NoKon);
                            neuBennungen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                            Satz3NoKon.RemoveAt(index);
                        }
                        index = GetTaubenIndex(sTaube, Satz3VTaube);
                        if (index > -1)
                        {
                            alteBennungen = GetAlteBennungen(index, Satz3VTaube);
                            neuBennungen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                            manipSatz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube[index] = manipSatz;
                        }
                        else
                        {
                            manipSatz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube.Add(manipSatz);
                        }
                    }
                    // Wenn die Taube eine erwischt hat
                    else if (status == "!" || status == "#")
                    {
                        // A "V" entry stays in force: it is refreshed with the merged names and
                        // re-manipulated as "V" instead of being turned into a timed record.
                        index = GetTaubenIndex(sTaube, Satz3VTaube);
                        if (index > -1)
                        {
                            alteBennungen = GetAlteBennungen(index, Satz3VTaube);
                            neuBennungen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                            manipSatz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube[index] = manipSatz;
                        }
                        else
                        {
                            // A pigeon listed only as other-status moves into Satz3 with the
                            // merged names.
                            index = GetTaubenIndex(sTaube, Satz3NoKon);
                            if (index > -1)
                            {
                                alteBennungen = GetAlteBennungen(index, Satz3NoKon);
                                neuBennungen = satz.Substring(30, 52);
                                satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                                Satz3NoKon.RemoveAt(index);
                                Satz3.Add(satz);
                            }
                            else
                            {
                                index = GetTaubenIndex(sTaube, Satz3);
                                if (index > -1)
                                {
                                    alteBennungen = GetAlteBennungen(index, Satz3);
                                    neuBennungen = satz.Substring(30, 52);
                                    // die frühere Zeit behalten, falls die Zeit in satz3 
                                    // kleiner ist als die aus satz
                                    string sZeitAltTaube = Satz3[index].Substring(20, 10);
                                    string sZeitNeuTaube = satz.Substring(20, 10);
                                    // When the stored time is earlier, the record is rebuilt from
                                    // the new prefix (0–18), the stored clock digit (19), the
                                    // stored time (20–29), the new middle part (30–91) and the
                                    // stored tail from its first "*". A stored record without "*"
                                    // makes IndexOf return -1, Substring throws, and the method
                                    // returns false.
                                    if (PruefeZeit1KleinerZeit2(sZeitAltTaube, sZeitNeuTaube))
                                        // neuer Satz wird konstruiert
                                        // Vorderteil des Satzes bis zur Uhrnummer
                                        // Uhrnummer und Zeit aus der letzten Taube
                                        // Mittelteil aus satz benannte und Handzeiten
                                        // Hinterteil aus alter Satz
                                        satz = satz.Substring(0, 19) + Satz3[index].Substring(19, 1) + sZeitAltTaube + satz.Substring(30, 62) + Satz3[index].Substring(Satz3[index].IndexOf('*'));
                                    satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                                    Satz3[index] = satz;
                                }
                                else
                                {
                                    Satz3.Add(satz);
                                }
                            }
                        }
                        
                    }
                    // Taube eine ausst. Taube into NoKon
                    else // hier kann theoretisch nur ein DNF rein kommen
                    {
                        // Other statuses keep any stronger entry that already exists. A "V" entry
                        // is refreshed as "V". An other-status entry is replaced with the
                        // zero-timed merged record. A timed Satz3 entry keeps its clock number and
                        // time, takes the new middle part and keeps its own tail. Only an unknown
                        // pigeon is appended to Satz3NoKon.
                        index = GetTaubenIndex(sTaube, Satz3VTaube);
                        if (index > -1)
                        {
                            alteBennungen = GetAlteBennungen(index, Satz3VTaube);
                            neuBennungen = satz.Substring(30, 52);
                            satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                            manipSatz = ManipuliereVTaube(satz, abschlag, sIntVersion);
                            Satz3VTaube[index] = manipSatz;
                        }
                        else
                        {
                            index = GetTaubenIndex(sTaube, Satz3NoKon);
                            if (index > -1)
                            {
                                alteBennungen = GetAlteBennungen(index, Satz3NoKon);
                                neuBennungen = satz.Substring(30, 52);
                                satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                                satz = ManipuliereEinTaube(satz, sIntVersion);
                                Satz3NoKon[index] = satz;
                            }
                            else
                            {
                                index = GetTaubenIndex(sTaube, Satz3);
                                if (index > -1)
                                {
                                    alteBennungen = GetAlteBennungen(index, Satz3);
                                    neuBennungen = satz.Substring(30, 52);
                                    satz = CheckBenennungen(satz, neuBennungen, alteBennungen);
                                    satz = Satz3[index].Substring(0, 20) + Satz3[index].Substring(20, 10) + satz.Substring(30, 62) + Satz3[index].Substring(Satz3[index].IndexOf('*'));
                                    Satz3[index] = satz;
                                }
                                else
                                {
                                    manipSatz = ManipuliereEinTaube(satz, sIntVersion);
                                    Satz3NoKon.Add(manipSatz);
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the 52-character name field at offsets 30–81 of the given entry; the index must
        /// be valid.
        /// </summary>
        private string GetAlteBennungen(int idx, System.Collections.Generic.List<string> liste)
        {
            return liste[idx].Substring(30, 52);
        }

        public bool AddZusatz(string satz)
        {
            try {
                // The current clock number is inserted after the first two characters, so the
                // record grows by the number's digit count. Records shorter than 2 characters
                // throw.
                Zusatz.Add(satz.Substring(0, 2) + (iUhrNr).ToString() + satz.Substring(2));
            }
            catch (System.Exception) {
                throw;
            }
            return true;
        }
        public bool Path2Pdf(string f)
        {
            try {
                // The path is appended as given, with no existence or duplicate check.
                Uhrenstreifen.Add(f);
            }
            catch (System.Exception) {
                throw;
            }
            return true;
        }
        public bool AddPrintHex(string hexstr)
        {
            try {
                PrintHex.Add(hexstr);
            }
            catch (System.Exception) {
                throw;
            }
            return true;
        }
        /// <summary>
        /// The output order is Satz1, Satz2, Satz3, Satz3VTaube, Satz3NoKon, then Zusatz, behind
        /// createdTxt on the first line. The version parameter does not affect the output.
        /// </summary>
        public bool CreateWDatei(string fname, string version, string createdTxt = "Created with SOLROZA Remote knockoff")
        {
            string s = "";
            try {

                // Records are appended to sWdatei, so a second call on the same instance writes
                // the earlier text again followed by the lists once more.
                foreach (string item in Satz1)
                {
                    sWdatei = sWdatei + item + System.Environment.NewLine;
                }

                foreach (string item in Satz2)
                {
                    sWdatei = sWdatei + item + System.Environment.NewLine;
                }
                foreach (string item in Satz3)
                {
                    sWdatei = sWdatei + item + System.Environment.NewLine;
                }
                foreach (string item in Satz3VTaube)
                {
                    sWdatei = sWdatei + item + System.Environment.NewLine;
                }
                foreach (string item in Satz3NoKon)
                {
                    sWdatei = sWdatei + item + System.Environment.NewLine;
                }
                int i = 0;
                foreach (string item in Zusatz)
                {
                    // Every extra record but the last is followed by a line break; WriteLine then
                    // ends the file with one line break.
                    if (i < Zusatz.Count - 1)
                        sWdatei = sWdatei + item + System.Environment.NewLine;
                    else
                        sWdatei = sWdatei + item;
                    i++;
                }
                try {
                    // Deleting first ensures the file is recreated from scratch; a failed delete
                    // is passed on to the caller.
                    if (System.IO.File.Exists(fname)) System.IO.File.Delete(fname);
                }
                catch (System.Exception ex) {
                    throw ex;
                }
                // If the file still exists after the delete, s stays empty and only a single line
                // break is written.
                if (!System.IO.File.Exists(fname)) {
                    s = createdTxt + System.Environment.NewLine + sWdatei;
                }
                try {
                    // The writer is opened with append set to false, so any existing content is
                    // overwritten, using StreamWriter's default UTF-8 encoding.
                    using(System.IO.StreamWriter dateiwriter = new System.IO.StreamWriter(fname, false))
                    {
                        dateiwriter.WriteLine(s);
                        dateiwriter.Close();
                    }
                }
                catch (System.Exception) {
                    throw;
                }
            }
            catch (System.Exception) {
                throw;
            }
           
            return true;
        }
    }
}
