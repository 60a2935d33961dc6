/*
 * Starts the program by showing a Start_Game form as a modal dialog; Main returns once it is
 * closed.
 */
using System;
using System.Windows.Forms;
using NAudio;
using Ionic.Zip;
namespace BravaTor
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Start_Game that = new Start_Game();
            that.ShowDialog();

        }

    }
}
