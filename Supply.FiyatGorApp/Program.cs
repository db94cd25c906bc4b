/*
 * Starts the price-check window on a single-threaded apartment UI thread.
 */
using System;
using System.Windows.Forms;
namespace Supply.FiyatGorApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new AnaForm());
        }
    }
}
