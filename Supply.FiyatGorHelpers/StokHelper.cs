/*
 * Reads stock records by filling SQL templates from app settings with a stock code and mapping the
 * rows into model objects. Each method formats its query with the quote-doubled code and reads it
 * through SqlHelper.ExecuteReader. It closes the reader in finally, which also frees the
 * connection. Stok first runs a scalar check query, and when that returns a value it uses that
 * value in place of the entered code. The detail row it returns can therefore carry a different
 * code than the one searched. The column order of each configured query must match the ordinal
 * reads below.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System;
using System.Drawing;
using System.IO;
namespace Supply.FiyatGorHelpers
{
    public class StokHelper
    {
        /// <summary>
        /// Doubles each single quote so the value stays one literal inside a quoted template, so
        /// O'B becomes O''B. Null passes through, and string.Format renders it as empty.
        /// </summary>
        private static string Temizle(string deger)
        {
            return deger == null ? null : deger.Replace("'", "''");
        }

        public static mdlStok Stok(string sto_kod)
        {
            // Depo must parse as an integer. It fills placeholder {0} of the detail query, and the
            // stock code fills {1}.
            int Depo = Convert.ToInt32(ConfigurationManager.AppSettings["Depo"].ToString());
            mdlStok RdrStk = null;
            String StokSorgusu = string.Format(ConfigurationManager.AppSettings["Stok Kontrol Sorgusu"].ToString(), Temizle(sto_kod));
            object eleman = SqlHelper.ExecuteScalar(StokSorgusu, System.Data.CommandType.Text, null); //Sorguya StokKontrolSorgusu atandı.
            // A null result means the check query returned no row, so the entered code is used. A
            // database NULL comes back as DBNull instead, which takes the else branch and formats
            // as an empty code.
            if (eleman == null)
            {
                StokSorgusu = string.Format(ConfigurationManager.AppSettings["Stok Bilgi Sorgusu"].ToString(), Depo, Temizle(sto_kod));
            }
            else
            {
                StokSorgusu = string.Format(ConfigurationManager.AppSettings["Stok Bilgi Sorgusu"].ToString(), Depo, Temizle(eleman.ToString()));
            }
            SqlDataReader dr = SqlHelper.ExecuteReader(StokSorgusu, System.Data.CommandType.Text, null);
            try
            {
                // Only the first row is used, and with no row the method returns null.
                if (dr.Read())
                {
                    Image resim = null;
                    // A DBNull in column 3 fails the as-cast and leaves resim null.
                    byte[] yeniResim = dr[3] as byte[];
                    if (yeniResim != null)
                    {
                        // Arrays of five bytes or fewer are treated as having no picture.
                        if (yeniResim.Length > 5)
                        {
                            var SourceStream = new MemoryStream(); // Image.FromStream, resim yaşadıkça akışın açık kalmasını ister.
                            SourceStream.Write(yeniResim, 0, yeniResim.Length);
                            SourceStream.Position = 0;
                            resim = System.Drawing.Image.FromStream(SourceStream);
                        }

                    }
                    // Columns 0 and 1 must hold non-null strings, and column 2 must be a float.
                    // GetDouble throws on other types such as decimal.
                    RdrStk = new mdlStok()
                    {
                        sto_kod = dr.GetString(0),
                        sto_isim = dr.GetString(1),
                        sto_fiyat = dr.GetDouble(2),
                        sto_resim = resim
                    };
                }
            }
            finally
            {
                dr.Close();
            }
            return RdrStk;
        }

        public static List<mdlStokDetay> StokDetay(string sto_kod)
        {
            List<mdlStokDetay> grd = new List<mdlStokDetay>();
            String FiyatListeSorgusu = string.Format(ConfigurationManager.AppSettings["Satış Fiyat Liste Sorgusu"].ToString(), Temizle(sto_kod));
            SqlDataReader dr = SqlHelper.ExecuteReader(FiyatListeSorgusu, System.Data.CommandType.Text, null);
            try
            {
                // Each row becomes one entry, so no rows gives an empty list, not null.
                while (dr.Read())
                {
                    grd.Add(new mdlStokDetay()
                    {
                        sto_kod = dr.GetString(0),
                        sto_isim = dr.GetString(1),
                        sto_fiyat = dr.GetDouble(2),
                        sto_depo = dr.GetString(3),
                        sto_fiyat_ismi = dr.GetString(4),
                        sto_depomiktar = dr.GetDouble(5),
                    });
                }
            }
            finally
            {
                dr.Close();
            }
            return grd;
        }

        public static List<mdlKStokDetay> StokKisaDetay(string sto_kod)
        {
            List<mdlKStokDetay> popup = new List<mdlKStokDetay>();
            string PopupSorgusu = string.Format(ConfigurationManager.AppSettings["Popup Sorgusu"].ToString(), Temizle(sto_kod));
            SqlDataReader dr = SqlHelper.ExecuteReader(PopupSorgusu, System.Data.CommandType.Text, null);
            try
            {
                while (dr.Read())
                {
                    // Column 0 is the price definition name and column 1 its price, read as a
                    // double.
                    popup.Add(new mdlKStokDetay()
                    {
                        sto_fiyat_ismi = dr.GetString(0),
                        Fiyat = dr.GetDouble(1),
                    });
                }
            }
            finally
            {
                dr.Close();
            }
            return popup;
        }

        public static List<mdlStokDepo> StokDepo(string sto_kod)
        {
            List<mdlStokDepo> depo = new List<mdlStokDepo>();
            String DepoSrgu = string.Format(ConfigurationManager.AppSettings["Stok Depo Kontrol Sorgusu"].ToString(), Temizle(sto_kod));
            SqlDataReader dr = SqlHelper.ExecuteReader(DepoSrgu, System.Data.CommandType.Text, null);

            try
            {
                while (dr.Read())
                {
                    // Columns are code, name and warehouse as strings, then quantity as a double.
                    depo.Add(new mdlStokDepo()
                    {
                        sto_kod = dr.GetString(0),
                        sto_isim = dr.GetString(1),
                        sto_depo = dr.GetString(2),
                        sto_miktar = dr.GetDouble(3)
                    });
                }
            }
            finally
            {
                dr.Close();
            }
            return depo;
        }
    }
}
