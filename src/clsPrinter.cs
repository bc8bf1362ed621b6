using System;
using System.Drawing.Printing;

namespace CysaZo
{
    /// <summary>
    /// Druckerinformationen sammeln
    /// </summary>
    public class clsPrinter
    {
        /// <summary>
        /// alle Druckernamen aus dem System
        /// </summary>
        public System.Collections.Generic.List<string> _aPrinters;

        /// <summary>
        /// gibt an, ob überhaupt Drucker im System vorhanden sind
        /// </summary>
        public bool _bHasPrinters;

        /// <summary>
        /// der Standarddrucker
        /// </summary>
        public string _stdPrinter;

        public clsPrinter()
        {
            // A new PrintDocument starts on the system default printer, which is read as the
            // standard printer below.
            PrintDocument pd = new PrintDocument();
            _bHasPrinters = false;

            try
            {
                _aPrinters = new System.Collections.Generic.List<string>();
                foreach (string printer in PrinterSettings.InstalledPrinters)
                {
                    _aPrinters.Add(printer);
                }
                // With no printers installed, _stdPrinter stays null and _bHasPrinters stays
                // false.
                if (_aPrinters.Count > 0)
                {
                    _bHasPrinters = true;

                    // der Standarddrucker:
                    _stdPrinter = pd.PrinterSettings.PrinterName;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs even when the enumeration throws. The exception still reaches the caller.
                pd.Dispose();
                pd = null;
            }
        }
    }
}
