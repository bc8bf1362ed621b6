/*
 * A data holder with six string properties and one integer count, and no behaviour of its own.
 */
namespace CysaZo
{
    internal class clsEinsatz
    {
        public string schlag { get; set; }
        public string znr { get; set; }
        public string mcserno { get; set; }
        public int anzahl_tauben { get; set; }
        public string erste_taube { get; set; }
        public string mctyp { get; set; }
        public string aort { get; set; }
    }
}
