/*
 * Holds one price definition name and its price, with captions for bound views.
 */
using System.ComponentModel;

namespace Supply.FiyatGorHelpers
{
    public class mdlKStokDetay
    {
        [DisplayName("Fiyat Tanımı")]
        public string sto_fiyat_ismi { get; set; }
        [DisplayName("Fiyat")]
        public double Fiyat { get; set; }
    }
}
