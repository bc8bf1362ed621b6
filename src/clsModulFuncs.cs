using System;

namespace CysaZo
{
    /// <summary>
    /// Prüfung der Lizenzdatei
    /// </summary>
    public class clsModulFuncs : IDisposable
    {
        // Flag: Has Dispose already been called?
        bool disposed = false;

        // Constants for error-codes
        private const string ERR_REGV = "ERR_REGV";
        private const string ERR_RV = "ERR_RV";
        private const string ERR_REGVRV = "ERR_REGVRV";

        public clsModulFuncs()
        {
            
        }

        /// <summary>
        /// The class holds no resources. Dispose only sets the flag and stops the finalizer.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // Note disposing has been done.
                disposed = true;
            }
        }

        // This finalizer will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide finalize methods in types derived from this class.
        ~clsModulFuncs()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }


        /// <summary>
        /// Prüfung der Programmargumente auf Übereinstimmung mit
        /// den RegV- und RV-Nummern
        /// </summary>
        /// <param name="aWinArgs"></param>
        /// <param name="sClubRegvNr"></param>
        /// <param name="sClubRvNr"></param>
        /// <param name="aStatus"></param>
        /// <returns></returns>
        public bool PruefeWinEltavArgs(string[] aWinArgs, string sClubRegvNr, string sClubRvNr, out string[] aStatus)
        {
            bool result = false;

            // init output array
            aStatus = new string[3];
            // "ERR" in both slots means the argument count was wrong. aStatus[2] always stays
            // null.
            aStatus[0] = "ERR";
            aStatus[1] = "ERR";

            if (aWinArgs == null || aWinArgs.Length != 3)
            {
                return result;
            }

            // init output array
            aStatus[0] = "";
            aStatus[1] = "";

            // Both sides are left-padded with zeros, so "7" matches "007" for RegV and "3" matches
            // "03" for RV. Longer values are not cut, and a null element throws.
            if (aWinArgs[0].PadLeft(3, '0') == sClubRegvNr.PadLeft(3, '0') && aWinArgs[1].PadLeft(2, '0') == sClubRvNr.PadLeft(2, '0'))
            {
                result = true;
            }
            else
            {
                // Each mismatch is flagged separately so the caller can report both at once.
                if (aWinArgs[0].PadLeft(3, '0') != sClubRegvNr.PadLeft(3, '0'))
                {
                    aStatus[0] = "REGV";
                }
                if (aWinArgs[1].PadLeft(2, '0') != sClubRvNr.PadLeft(2, '0'))
                {
                    aStatus[1] = "RV";
                }
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Prüft die Lizenz auf Verfallsdatum und Übereinstimmung der RegV, RV
        /// </summary>
        /// <param name="regv">RegV.-Nr. des Clubs</param>
        /// <param name="rv">RV-Nr. des Clubs</param>
        /// <param name="lizenz">Lizenz als String aus Datei ausgelesen</param>
        /// <param name="key">Lizenz-Key</param>
        /// <param name="aStatus">Rückgabe für Status</param>
        /// <returns></returns>
        public bool PruefeLizenz(string regv, string rv, string lizenz, string key, out string[] aStatus)
        {
            bool result = false;
            clsLizenz csLicense = new clsLizenz();

            aStatus = new string[5];
            // aStatus[0] stays "ERROR" on every path. The return value is the success signal. Only
            // [3], the expiry date, and [4], the remaining days, are ever filled, and only when
            // the date check passes.
            aStatus[0] = "ERROR";
            aStatus[1] = "";
            aStatus[2] = "";
            aStatus[3] = "";
            aStatus[4] = "";

            try
            {
                if (!string.IsNullOrEmpty(regv) || !string.IsNullOrWhiteSpace(regv))
                {
                    if (!string.IsNullOrEmpty(rv) || !string.IsNullOrWhiteSpace(rv))
                    {
                        if (!string.IsNullOrEmpty(lizenz) || !string.IsNullOrWhiteSpace(lizenz))
                        {
                            // lizenz unverschlüsseln
                            string temp = csLicense.DeCrypt(key, lizenz);
                            // prüfen, ob regv und rv übereinstimmen
                            if (temp.Substring(0, 3) == regv && temp.Substring(3, 2) == rv)
                            {
                                string[] aDatum = null;
                                // Reaching here means the decrypted text begins with the
                                // 3-character RegV and the 2-character RV, compared exactly
                                // without zero padding.
                                if (PruefeLizenzDatum(temp, out aDatum))
                                {
                                    result = true;
                                    if (aDatum.Length == 2)
                                    {
                                        int restTage = 0;
                                        // A value that does not parse leaves 0 days.
                                        Int32.TryParse(aDatum[1], out restTage);
                                        aStatus[4] = restTage.ToString();
                                        aStatus[3] = aDatum[0];
                                    }
                                }
                                else
                                {
                                    result = false;
                                }
                                

                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                // Any exception, such as malformed hex or decrypted text too short for Substring,
                // counts as an invalid licence.
                return false;
            }
            finally
            {
                csLicense = null;
            }
        }

        /// <summary>
        /// Check Lizenz-Verfallsdatum und eventuell noch verbleibende Tage
        /// </summary>
        /// <param name="str">Lizenz-String, der nach dem '_' das Verfallsdatum (ttmmjj) enthält</param>
        /// <param name="aDatum">Rückgabe des Datums</param>
        /// <returns>true|false</returns>
        private bool PruefeLizenzDatum(string str, out string[] aDatum)
        {
            clsHelpers cs_hlp = new clsHelpers();
            aDatum = new string[2];
            aDatum[0] = "ERR";
            try
            {
                // The date follows the first '_' as ddmmyy. Without '_', IndexOf gives -1 and the
                // whole string is read as the date.
                string datum = str.Substring(str.IndexOf('_')+1);
                string tag = datum.Substring(0, 2);
                string monat = datum.Substring(2, 2);
                string jahr = "20" + datum.Substring(4, 2);

                DateTime today = DateTime.UtcNow;
                // Built as UTC, so ToUnixTimeStamp does not shift it by the local offset.
                DateTime mind = new DateTime(Convert.ToInt32(jahr), Convert.ToInt32(monat), Convert.ToInt32(tag), 0, 0, 0, DateTimeKind.Utc);

                double nowTicks = cs_hlp.ToUnixTimeStamp(today, "d");
                // Both day counts are cut to whole days before subtracting. Expiry today gives 0
                // and stays valid through that UTC day. The day after gives -1.
                int diffTage = (int)cs_hlp.ToUnixTimeStamp(mind, "d") - (int)nowTicks;

                aDatum[0] = String.Format("{0}.{1}.{2}", tag, monat, jahr);
                aDatum[1] = diffTage.ToString();

                return diffTage >= 0;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                cs_hlp = null;
            }
        }
    }
}
