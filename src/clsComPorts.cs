/*
 * Lists the machine's serial port names, sorted by their numeric suffix, and keeps them in shared
 * public fields. GetAvailablePorts must therefore run before GetPortsOhneFunkuhr, which removes
 * one name from that kept list and returns the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;

namespace CysaZo
{
    public class clsComPorts
    {
        public string[] _aAvailablePorts;
        public List<string> _lComPorts;
        /// <summary>
        /// Set only by GetAvailablePorts; while it is false, GetPortsOhneFunkuhr returns null.
        /// </summary>
        public bool __bHasComPorts = false;

        public clsComPorts()
        {

        }

        public bool GetAvailablePorts()
        {
            __bHasComPorts = false;
            try
            {
                _aAvailablePorts = OrderedPortNames();
                if (_aAvailablePorts.Length > 0)
                {
                    __bHasComPorts = true;
                    _lComPorts = _aAvailablePorts.ToList();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public string[] GetPortsOhneFunkuhr(string com)
        {
            if (!__bHasComPorts) return null;
            // Removes from the shared list itself, so the name stays gone in later calls until
            // GetAvailablePorts rebuilds the list.
            _lComPorts.Remove(com);
            return _lComPorts.ToArray();
        }


        private string[] OrderedPortNames()
        {
            int i;
            // Names longer than three characters with a numeric tail sort by that number, so COM2
            // comes before COM10; every other name sorts as 0 and comes first.
            return SerialPort.GetPortNames().OrderBy(a => a.Length > 3 && int.TryParse(a.Substring(3), out i) ? i : 0).ToArray();
        }


    }
}
