/*
 * Shows a message window at a given screen position whose closing handler cancels every close
 * until IsClosingAllow is set true.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorvoFen
{
    /// <summary>
    /// Interaction logic for Information.xaml
    /// </summary>
    public partial class Information : Window
    {
        public bool IsClosingAllow { get; set; }

        public Information(string message, double topPosition, double leftPosition)
        {
            InitializeComponent();

            Top = topPosition;
            Left = leftPosition;
            IsClosingAllow = false;
            tbInformationMessage.Text = message;
            // Topmost is raised only around Show, so the window first appears above the others and
            // can later be covered by them.
            Topmost = true;
            Show();
            Topmost = false;
        }

        private void Information_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!IsClosingAllow)
            {
                e.Cancel = true;
            }
        }
    }
}
