/*
 * Holds two string properties, vnr and vname, with a parameterless constructor.
 */
namespace CysaZo
{
    public class clsVerein
    {
        public string vnr { get; set; }
        public string vname { get; set; }    

        public clsVerein()
        { }

    }
}
