using System;
using System.Windows;

namespace LorvoFen
{
    /// <summary>
    /// Start: creates the application and runs the main window (its constructor shows itself).
    /// </summary>
    static class App
    {
        [STAThread]
        static void Main()
        {
            new Application().Run(new MainWindow());
        }
    }
}
