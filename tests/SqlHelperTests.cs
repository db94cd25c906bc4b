/*
 * Round-trips SqlHelper's insert, scalar, reader and delete on FiyatListeleri, and expects invalid
 * SQL to surface as SqlException.
 */
using System.Data;
using System.Data.SqlClient;
using Xunit;
namespace Supply.FiyatGorHelpers.Tests
{
    public class SqlHelperTests
    {
        /// <summary>
        /// Builds a new parameter on each call, since one SqlParameter cannot sit in two commands'
        /// parameter collections.
        /// </summary>
        private static SqlParameter[] No() => new[] { new SqlParameter("@no", 9) };

        [Fact]
        public void Komut_DegerVeOkuyucuParametreyle()
        {
            Assert.Equal(1, SqlHelper.ExceuteNonQuery("INSERT INTO FiyatListeleri VALUES (@no, @ad)", CommandType.Text,
                new[] { new SqlParameter("@no", 9), new SqlParameter("@ad", "Deneme") }));
            Assert.Equal("Deneme", SqlHelper.ExecuteScalar("SELECT liste_adi FROM FiyatListeleri WHERE liste_no = @no", CommandType.Text, No()));
            using (var dr = SqlHelper.ExecuteReader("SELECT liste_no, liste_adi FROM FiyatListeleri ORDER BY liste_no", CommandType.Text, null))
            {
                int satir = 0;
                while (dr.Read())
                    satir++;
                // Includes row 9 inserted above, so this count depends on the sample data.
                Assert.Equal(3, satir);
            }
            // Deleting row 9 returns the table to its sample state for later runs and other tests.
            Assert.Equal(1, SqlHelper.ExceuteNonQuery("DELETE FROM FiyatListeleri WHERE liste_no = @no", CommandType.Text, No()));
        }

        [Fact]
        public void HataliSql_SqlException()
        {
            // Each call fails in a different place: an unknown statement, an unknown column, and
            // an unknown table with a parameter.
            Assert.Throws<SqlException>(() => SqlHelper.ExceuteNonQuery("DELET FROM Depolar", CommandType.Text, null));
            Assert.Throws<SqlException>(() => SqlHelper.ExecuteScalar("SELECT yok FROM Depolar", CommandType.Text, null));
            Assert.Throws<SqlException>(() => SqlHelper.ExecuteReader("SELECT * FROM Yok WHERE a = @no", CommandType.Text, No()));
        }
    }
}
