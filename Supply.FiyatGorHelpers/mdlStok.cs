/*
 * Carries one stock item's code, name, price and optional picture, as filled by StokHelper.Stok.
 */
using System.Drawing;

namespace Supply.FiyatGorHelpers
{
    public class mdlStok
    {
        public string sto_kod { get; set; }
        public string sto_isim { get; set; }
        public double sto_fiyat { get; set; }
        public Image sto_resim { get; set; }
    }
}
