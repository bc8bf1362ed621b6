/*
 * Holds a single public string field, datum, which starts out empty.
 */
namespace CysaZo
{
    internal class clsEinsatzTage
    {
        public string datum = "";
    }
}
