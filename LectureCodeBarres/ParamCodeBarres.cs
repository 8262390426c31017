/*
 * Holds barcode reading options in one static instance, filled by the settings plugin.
 */
namespace LectureCodeBarres
{
    public class ParamCodeBarres
    {
        public bool VerifeCle = true;
        public bool VerifeAlpha = false;
        public bool Partiel = false;

        public static ParamCodeBarres OptionCodeBarres = new ParamCodeBarres();

    }
}
