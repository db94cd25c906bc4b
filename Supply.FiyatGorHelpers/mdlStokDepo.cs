/*
 * Holds one row of StokHelper.StokDepo: a stock code, its name, a warehouse and the quantity
 * there. The attributes give bound views their captions and ask for the quantity with two
 * decimals.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
namespace Supply.FiyatGorHelpers
{
    public class mdlStokDepo
    {
        [DisplayName("Stok Kod")]
        public string sto_kod { get; set; }
        [DisplayName("Stok İsmi")]
        public string sto_isim { get; set; }
        [DisplayName("Stok Depo")]
        public string sto_depo { get; set; }
        [DisplayName("Depo Miktar")]
        [DisplayFormat(DataFormatString = "N2")]
        public double sto_miktar { get; set; }
    }
}
