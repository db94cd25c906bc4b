/*
 * Runs a price-check window: a code typed or tapped on the keypad goes to Ara, which pings the
 * database host, looks the item up through StokHelper and fills name, price, picture and a detail
 * grid. Ara sets stokKod only after a match and Temizle resets it to null. The price-list and
 * warehouse buttons pass whatever stokKod holds, so they pass null before any match.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Supply.FiyatGorApp.Properties;
using Supply.FiyatGorHelpers;
namespace Supply.FiyatGorApp
{
    public class AnaForm : Form
    {
        internal readonly TextBox txtKod = new TextBox { Dock = DockStyle.Top, Font = new Font(FontFamily.GenericSansSerif, 24) };
        internal readonly Label lblIsim = new Label { Dock = DockStyle.Top, Height = 50, Font = new Font(FontFamily.GenericSansSerif, 24) };
        internal readonly Label lblFiyat = new Label { Dock = DockStyle.Top, Height = 50, Font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold) };
        internal readonly PictureBox picResim = new PictureBox { Dock = DockStyle.Left, Width = 200, SizeMode = PictureBoxSizeMode.Zoom };
        internal readonly FlowLayoutPanel pnlTuslar = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 230 };
        internal readonly FlowLayoutPanel pnlAraclar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 74 };
        internal readonly DataGridView grdDetay = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private string stokKod;

        public AnaForm()
        {
            Text = "Fiyat Gör";
            Size = new Size(1000, 600);
            Image[] rakamlar = { Resources._0_64x64, Resources._1_64x64, Resources._2_64x64, Resources._3_64x64, Resources._4_64x64,
                Resources._5_64x64, Resources._6_64x64, Resources._7_64x64, Resources._8_64x64, Resources._9_64x64 };
            // Rows 7 8 9, 4 5 6, 1 2 3, then 0: each button is 68 px plus a 3 px margin on each
            // side, 74 px, so three fit in the 230 px panel (222 px) before the next one wraps.
            foreach (int rakam in new[] { 7, 8, 9, 4, 5, 6, 1, 2, 3, 0 })
                Dugme(pnlTuslar, rakamlar[rakam], rakam.ToString(), () => txtKod.AppendText(rakam.ToString()));
            Dugme(pnlTuslar, Resources.Enter_64x64, "Enter", Ara);
            // Toolbar buttons carry only images, and the test reaches them by index, so their
            // order matters: keypad toggle, price lists, warehouses, clear.
            Dugme(pnlAraclar, Resources.Keyboard2_64x64, "", () => pnlTuslar.Visible = !pnlTuslar.Visible);
            Dugme(pnlAraclar, Resources.currency_32x32, "", () => MessageBox.Show(string.Join(Environment.NewLine,
                StokHelper.StokKisaDetay(stokKod).Select(f => f.sto_fiyat_ismi + ": " + f.Fiyat.ToString("N2"))), "Fiyatlar"));
            Dugme(pnlAraclar, Resources.navigationbar_32x32, "", () => grdDetay.DataSource = StokHelper.StokDepo(stokKod));
            Dugme(pnlAraclar, Resources.prev_32x32, "", Temizle);
            txtKod.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Ara(); };
            // Docking runs from the last control added to the first. The bottom and right panels
            // take their edges first, then the text box and labels stack from the top, and
            // grdDetay, added first, fills the rest.
            Controls.AddRange(new Control[] { grdDetay, picResim, lblFiyat, lblIsim, txtKod, pnlTuslar, pnlAraclar });
        }

        private static void Dugme(Control panel, Image resim, string yazi, Action tiklama)
        {
            var dugme = new Button { Image = resim, Text = yazi, Size = new Size(resim.Width + 4, resim.Height + 4) };
            dugme.Click += (s, e) => tiklama();
            panel.Controls.Add(dugme);
        }

        internal void Ara()
        {
            // The host is taken from the connection string's Data Source without any port, so
            // "srv,1433" gives "srv".
            string sunucu = new SqlConnectionStringBuilder(ConfigurationManager.AppSettings["constr"]).DataSource.Split(',')[0];
            if (!IPKontrol.PingKontrol(sunucu))
            {
                MessageBox.Show("Sunucuya ulaşılamıyor: " + sunucu);
                return;
            }
            mdlStok stok = StokHelper.Stok(txtKod.Text.Trim());
            // This runs after the lookup because it clears txtKod, whose text the lookup needs, so
            // a failed lookup still leaves an empty form.
            Temizle();
            if (stok == null)
            {
                MessageBox.Show("Ürün bulunamadı.");
                return;
            }
            stokKod = stok.sto_kod;
            lblIsim.Text = stok.sto_isim;
            lblFiyat.Text = stok.sto_fiyat.ToString("N2") + " TL";
            picResim.Image = stok.sto_resim ?? Resources._1__7_;
            grdDetay.DataSource = StokHelper.StokDetay(stok.sto_kod);
        }

        private void Temizle()
        {
            stokKod = null;
            txtKod.Clear();
            lblIsim.Text = lblFiyat.Text = "";
            picResim.Image = null;
            grdDetay.DataSource = null;
            txtKod.Focus();
        }
    }
}
