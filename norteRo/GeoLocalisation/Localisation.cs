/*
 * Holds a latitude and longitude, both 0 when none was found.
 */
namespace norteRo.GeoLocalisation
{
    public class Localisation
    {
        public decimal lat = 0;
        public decimal lng = 0;
    }
}
