/*
 * Sends one ping to the given address and returns true only when the reply status is Success. A
 * timeout or any other status leaves the result false.
 */
using System.Net.NetworkInformation;
namespace Supply.FiyatGorHelpers
{
    public class IPKontrol
    {
        public static bool PingKontrol(string ipAdresi)
        {
            bool sonuc = false;

            PingReply pingDonen;
            // The Ping is disposed right after Send, and only its reply is kept for the status
            // check.
            using (Ping pingAtici = new Ping())
            {
                pingDonen = pingAtici.Send(ipAdresi);
            }

            if (pingDonen.Status == IPStatus.Success)
            {
                sonuc = true;
            }
            else if (pingDonen.Status == IPStatus.TimedOut)
            {
                sonuc = false;
                // Ipye ulasamadı ise burası Execute edilecek.
            }
            return sonuc;
        }
    }
}
