/*
 * Holds one row of StokHelper.StokDetay: a stock item's price under one price definition, with a
 * warehouse and its quantity. The attributes name the columns and ask for the price with no
 * decimals (N0) and the quantity with two (N2).
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
namespace Supply.FiyatGorHelpers
{
    public class mdlStokDetay
    {
        [DisplayName("Stok Kod")]
        public string sto_kod { get; set; }
        [DisplayName("Stok İsmi")]
        public string sto_isim { get; set; }
        [DisplayName("Stok Fiyatı")]
        [DisplayFormat(DataFormatString = "N0")]
        public double sto_fiyat { get; set; }
        [DisplayName("Fiyat Deposu")]
        public string sto_depo { get; set; }
        [DisplayName("Fiyat Tanımı")]
        public string sto_fiyat_ismi { get; set; }
        [DisplayName("Depo Miktarı")]
        [DisplayFormat(DataFormatString = "N2")]
        public double sto_depomiktar { get; set; }
    }
}
