/*
 * A plain data holder: a parameterless constructor and twelve string properties with public
 * getters and setters, with no logic or validation linking them.
 */
namespace CysaZo
{
    public class clsAbschlaege
    {
        public clsAbschlaege()
        {

        }

        public string zeit { get; set; }
        public string kw { get; set; }
        public string ort { get; set; }
        public string mc { get; set; }
        public string schlag { get; set; }
        public string znr { get; set; }
        public string pfad_us { get; set; }
        public string anz_zo { get; set; }
        public string anschlag { get; set; }
        public string ab_solroza { get; set; }
        public string ab_gps { get; set; }
        public string ab_diff { get; set; }

    }
}
