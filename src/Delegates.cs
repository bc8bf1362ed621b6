using System;
using System.Windows.Forms;

namespace CysaZo
{
    // Delegates through which the serial, timer and TCP threads hand work to the UI thread.
    public delegate void SetDoWithData(byte[] buffer);
    public delegate void SetDoWithDataFU(string data);
    public delegate void EinsatzInitCallback();
    public delegate void AbschlagAltBgInitCallback();
    public delegate void TfaInitCallback();
    public delegate void DoPrintCallback();
    public delegate void DoPrintBgCallback();
    public delegate void DoPrintEinsatzCallback();
    public delegate void UhrenstreifenErrorCallback();
    public delegate void ClientSendCallback(string msg);
    public delegate void DoWineltavActionCallback();

    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's UI thread, directly when already there.
        /// </summary>
        public static void InvokeEx<T>(this T control, Action<T> action) where T : Control
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action, control);
            }
            else
            {
                action(control);
            }
        }
    }
}
