/*
 * Entry point: enables visual styles, makes GDI text rendering the default, then runs Form1 on an
 * STA thread until that form closes.
 */
using System;
using System.Windows.Forms;

namespace RSGD45MM_Monitor_Software
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
