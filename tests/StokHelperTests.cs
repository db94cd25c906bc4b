/*
 * Checks StokHelper against known sample rows: lookup by barcode or stock code, codes that match
 * nothing, missing pictures and prices, and detail, price-list and warehouse rows, plus the ping
 * helper.
 */
using System.Linq;
using Xunit;
namespace Supply.FiyatGorHelpers.Tests
{
    // Runs against the SQL Server stand-in and its sample data (stubs/).
    public class StokHelperTests
    {
        [Fact]
        public void Stok_BarkodVeStokKoduAyniStoguBulur()
        {
            // A barcode and a stock code must resolve to the same item, ST001.
            foreach (var kod in new[] { "8690000000011", "ST001" })
            {
                mdlStok stok = StokHelper.Stok(kod);
                Assert.Equal("ST001", stok.sto_kod);
                Assert.Equal("Çay 1 kg", stok.sto_isim);
                Assert.Equal(125.5, stok.sto_fiyat);
                // A width of 4 shows the stored bytes were turned into an Image of the sample
                // picture.
                Assert.Equal(4, stok.sto_resim.Width);
            }
        }

        [Fact]
        public void Stok_BilinmeyenVeTirnakliKodBulunmaz()
        {
            Assert.Null(StokHelper.Stok("YOK"));
            // Expects no match, because if the code were pasted into the SQL text, OR '1'='1'
            // would match every row.
            Assert.Null(StokHelper.Stok("X' OR '1'='1"));
            Assert.Empty(StokHelper.StokDetay("YOK"));
            Assert.Empty(StokHelper.StokKisaDetay("YOK"));
            Assert.Empty(StokHelper.StokDepo("YOK"));
        }

        [Fact]
        public void Stok_BesBaytVeAltiResimVeDepodaFiyatYoksa()
        {
            Assert.Null(StokHelper.Stok("ST002").sto_resim);
            mdlStok seker = StokHelper.Stok("ST003");
            Assert.Null(seker.sto_resim);
            // Expects 0 as the price for ST003.
            Assert.Equal(0, seker.sto_fiyat);
        }

        [Fact]
        public void StokDetay_FiyatListesiVeDepoBasinaSatir()
        {
            var detay = StokHelper.StokDetay("ST001");
            Assert.Equal(4, detay.Count);
            // Index 1 relies on the order in which StokDetay returns its rows.
            var ilk = detay[1];
            Assert.Equal(new object[] { "ST001", "Çay 1 kg", 127.5, "Şube Depo", "Perakende", 12.5 },
                new object[] { ilk.sto_kod, ilk.sto_isim, ilk.sto_fiyat, ilk.sto_depo, ilk.sto_fiyat_ismi, ilk.sto_depomiktar });
        }

        [Fact]
        public void StokKisaDetay_FiyatListeleri()
        {
            // The invariant culture keeps the output the same on every machine: 125.5 rather than
            // 125,5, and 110 with no decimals.
            Assert.Equal(new[] { "Perakende 125.5", "Toptan 110" },
                StokHelper.StokKisaDetay("ST001").Select(f => f.sto_fiyat_ismi + " " + f.Fiyat.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void StokDepo_MiktarSatiriOlmayanDepoSifir()
        {
            // Expects one row per warehouse, with 0 where the item has no quantity row.
            Assert.Equal(new[] { "ST002 Kahve 250 g Merkez Depo 7", "ST002 Kahve 250 g Şube Depo 0" },
                StokHelper.StokDepo("ST002").Select(d => string.Join(" ", d.sto_kod, d.sto_isim, d.sto_depo, d.sto_miktar)));
        }

        [Fact]
        public void PingKontrol_YerelSunucuCevapVerir()
        {
            Assert.True(IPKontrol.PingKontrol("127.0.0.1"));
        }
    }
}
