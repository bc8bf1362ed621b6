using System;
using System.Windows.Forms;

namespace CysaZo
{
    internal static class Program
    {
        /// <summary>
        /// Without arguments the program starts standalone; any argument starts it as a module of
        /// the calling club program (see MainForm.PruefeWinEltavArgs).
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.Run(new MainForm(args));
        }
    }
}
