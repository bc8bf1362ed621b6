namespace CysaZo
{
    /// <summary>
    /// One bird row of a signed clock strip (HoleSignaturDaten): running number, ring, chip key,
    /// arrival, the row's signature and its status character.
    /// </summary>
    public class clsTauben
    {
        public string rfg = "";
        public string ring = "";
        public string el = "";
        public string ankunft = "";
        public string signatur = "";
        public string status = "";
    }
}
