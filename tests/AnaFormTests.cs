/*
 * Drives the window as a user would: it taps a barcode's digits and Enter, then checks the name,
 * picture and detail rows, then presses the warehouse toolbar button. The expected counts come
 * from the sample data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Supply.FiyatGorApp;
using Xunit;
namespace Supply.FiyatGorHelpers.Tests
{
    public class AnaFormTests
    {
        [Fact]
        public void Pencere_TuslarlaGirilenBarkoduGosterir()
        {
            using (var form = new AnaForm())
            {
                form.Show();
                // Keying by Text works because only the keypad panel's buttons are read and their
                // labels are distinct.
                var tuslar = form.pnlTuslar.Controls.Cast<Button>().ToDictionary(b => b.Text);
                foreach (char rakam in "8690000000011")
                    tuslar[rakam.ToString()].PerformClick();
                tuslar["Enter"].PerformClick();
                Assert.Equal("Çay 1 kg", form.lblIsim.Text);
                Assert.NotNull(form.picResim.Image);
                Assert.Equal(4, ((List<mdlStokDetay>)form.grdDetay.DataSource).Count);
                ((Button)form.pnlAraclar.Controls[2]).PerformClick();
                Assert.Equal(2, ((List<mdlStokDepo>)form.grdDetay.DataSource).Count);
            }
        }
    }
}
