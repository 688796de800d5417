/*
 * Code-behind for the main window that turns the label base and label file state into on-screen
 * indicators, and handles window closing and list mouse input. UpdateConnectionStatus reads
 * _baseLabels and sets the connection ellipse and text, one problem state with its button, and the
 * local sync indicator. UpdateTitle and Window_Closing both depend on the shared _isModify flag.
 * DisableAllLinkUpdate and EnableAllLinkUpdate detach and reattach the same five SelectionChanged
 * handlers, so callers must use them as a balanced pair.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace LorvoFen
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Data management

        private void UpdateConnectionStatus()                                                               // Update all status from LabelBase
        {
            // Any mode other than OnLine or OffLine, including values added to the enum later,
            // falls to the default branch and shows red with the not-available text.
            switch (_baseLabels.BaseLabelMode)
            {
                case BaseLabelsLibrary.BaseLabels.BaseLabelModes.OnLine:
                    elBaseLabelConnection.Fill = Brushes.Green;
                    tbBaseLabelConnection.Text = Properties.Resources.tbBaseLabelOnLine;
                    break;

                case BaseLabelsLibrary.BaseLabels.BaseLabelModes.OffLine:
                    elBaseLabelConnection.Fill = Brushes.Orange;
                    tbBaseLabelConnection.Text = Properties.Resources.tbBaseLabelOffLine;
                    break;

                default:
                    elBaseLabelConnection.Fill = Brushes.Red;
                    tbBaseLabelConnection.Text = Properties.Resources.tbBaseLabelNotAvailable;
                    break;
            }

            // Every problem button is hidden first, so only the one of the branch below shows.
            btBaseLabelState.Visibility = Visibility.Hidden;
            btBaseLabelWrongLabel.Visibility = Visibility.Hidden;
            btBaseLabelDuplicatedLabel.Visibility = Visibility.Hidden;
            btBaseLabelWrongEcu.Visibility = Visibility.Hidden;
            btBaseLabelDuplicatedEcu.Visibility = Visibility.Hidden;

            // The bitwise mask tests Disconnected and OnLineFileError in one comparison. The chain
            // sets a fixed priority: online errors, wrong labels, duplicated labels, wrong ECUs,
            // duplicated ECUs, offline errors, then no error. For example, a Status holding both
            // LabelDuplicated and EcuError shows OrangeRed, the duplicated-labels text and only
            // the duplicated-label button.
            if (0 != (_baseLabels.Status & (BaseLabelsLibrary.BaseLabels.StatusValues.Disconnected | BaseLabelsLibrary.BaseLabels.StatusValues.OnLineFileError)))
            {
                elBaseLabelState.Fill = Brushes.Red;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateOnlineError;
                btBaseLabelState.Visibility = Visibility.Visible;
            }
            else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.LabelError))
            {
                elBaseLabelState.Fill = Brushes.Red;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateWrongLabels;
                btBaseLabelWrongLabel.Visibility = Visibility.Visible;
            }
            else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.LabelDuplicated))
            {
                // Duplicate states use OrangeRed, while invalid-data states use Red, so the two
                // kinds look different.
                elBaseLabelState.Fill = Brushes.OrangeRed;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateDuplicatedLabels;
                btBaseLabelDuplicatedLabel.Visibility = Visibility.Visible;
            }
            else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.EcuError))
            {
                elBaseLabelState.Fill = Brushes.Red;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateWrongEcus;
                btBaseLabelWrongEcu.Visibility = Visibility.Visible;
            }
            else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.EcuDuplicated))
            {
                elBaseLabelState.Fill = Brushes.OrangeRed;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateDuplicatedEcus;
                btBaseLabelDuplicatedEcu.Visibility = Visibility.Visible;
            }
            else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.OffLineFolderError)
                                || _baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.OffLineFileError)
                                || _baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.OffLineFileNotExists))
            {
                elBaseLabelState.Fill = Brushes.Red;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateOffLineError;
                btBaseLabelState.Visibility = Visibility.Visible;
            }
            else
            {
                elBaseLabelState.Fill = Brushes.Green;
                tbBaseLabelState.Text = Properties.Resources.tbBaseLabelStateNoError;
                btBaseLabelState.Visibility = Visibility.Hidden;
            }

            DisplayLocalLabelBaseInfo();

            // The sync indicator is set apart from the state chain above, so an unsynchronized
            // local file shows red even when the state shows no error.
            if (_baseLabels.IsOffLineFileSynchronized)
            {
                elLocalBaseLabelSyncStatus.Fill = Brushes.Green;
                tbLocalBaseLabelSyncStatus.Text = Properties.Resources.tbLocalBaseSyncYes;
            }
            else
            {
                elLocalBaseLabelSyncStatus.Fill = Brushes.Red;
                tbLocalBaseLabelSyncStatus.Text = Properties.Resources.tbLocalBaseSyncNo;
            }
        }

        /// <summary>
        /// Adds " *" to DEFAULT_TITLE while _isModify is true, which marks unsaved changes. It must
        /// be called again after _isModify changes, or the title stays stale.
        /// </summary>
        private void UpdateTitle()
        {
            if (_isModify)
            {
                Title = DEFAULT_TITLE + " *";
            }
            else
            {
                Title = DEFAULT_TITLE;
            }
        }

        private void UpdateLabelFileNameToolTip()
        {
            // The tooltip, font weight and colour are reset first, so a warning from a previously
            // loaded file does not stay when the new name matches or no file is loaded.
            tbTTLabelFileName.Text = String.Empty;
            ttLabelFileName.Visibility = Visibility.Hidden;
            tbLabelFileName.FontWeight = FontWeights.Normal;
            tbLabelFileName.Foreground = Brushes.Green;

            if (_labelFile.IsLabelFileLoaded)
            {
                // The expected names are built from the DDT variant. For example, variant X1 gives
                // Label_X1.xml and Src_Label_X1.xml. The check is a case-insensitive substring
                // test, so a file named old_label_x1.xml.bak also passes.
                string labelFileName = "Label_" + _labelFile.DdtVariant + ".xml";
                string sourceFileName = "Src_" + labelFileName;

                if (!_labelFile.LabelFileInfo.Name.ToLower().Contains(labelFileName.ToLower()) && !_labelFile.LabelFileInfo.Name.ToLower().Contains(sourceFileName.ToLower()))
                {
                    // The format string receives the actual name, the variant and both expected
                    // names as arguments 0 to 3, in that order.
                    tbTTLabelFileName.Text = String.Format(Properties.Resources.ERR_DdtVariantNotMatchLabelFileName, _labelFile.LabelFileInfo.Name, _labelFile.DdtVariant, labelFileName, sourceFileName);
                    tbLabelFileName.FontWeight = FontWeights.Bold;
                    tbLabelFileName.Foreground = Brushes.Red;
                    ttLabelFileName.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Between this call and EnableAllLinkUpdate, selection changes made in code on these five
        /// lists reach none of their handlers. Removing a handler that is not attached does
        /// nothing, but calling Enable twice in a row attaches each handler twice, so it would run
        /// twice for each change.
        /// </summary>
        private void DisableAllLinkUpdate()
        {
            lvLblFileLinkServiceData.SelectionChanged     -= new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkServiceData_SelectionChanged);
            lvLblFileLinkFault.SelectionChanged           -= new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkFault_SelectionChanged);
            lvLblFileLinkScripts.SelectionChanged         -= new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkScripts_SelectionChanged);
            lvLblFileLinkDcal.SelectionChanged            -= new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkDcal_SelectionChanged);
            lvLblFileLinkDataSaving.SelectionChanged      -= new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkDataSaving_SelectionChanged);
        }

        private void EnableAllLinkUpdate()
        {
            lvLblFileLinkServiceData.SelectionChanged     += new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkServiceData_SelectionChanged);
            lvLblFileLinkFault.SelectionChanged           += new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkFault_SelectionChanged);
            lvLblFileLinkScripts.SelectionChanged         += new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkScripts_SelectionChanged);
            lvLblFileLinkDcal.SelectionChanged            += new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkDcal_SelectionChanged);
            lvLblFileLinkDataSaving.SelectionChanged      += new System.Windows.Controls.SelectionChangedEventHandler(LvLblFileLinkDataSaving_SelectionChanged);
        }

        #endregion Data management

        #region Interface events management

        /// <summary>
        /// Asks the user only when there are unsaved changes. Yes calls Save and leaves e.Cancel
        /// untouched, No lets the close go on, and Cancel or dismissing the dialog falls to default
        /// and cancels the close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_isModify)
            {
                MessageBoxResult res = MessageBox.Show(Properties.Resources.msbMsgQuitWithoutSaving, Properties.Resources.msbTitWarning, MessageBoxButton.YesNoCancel);

                switch (res)
                {
                    case MessageBoxResult.Yes:
                        _labelFile.Save();
                        break;

                    case MessageBoxResult.No:
                        e.Cancel = false;
                        break;

                    default:
                        e.Cancel = true;
                        break;
                }
            }

            // A cancelled close keeps the information window for the rest of the session.
            if (e.Cancel)
            {
                return;
            }

            // This runs once the close goes on. IsClosingAllow is set before Close so the
            // information window accepts being closed, and any exception from that window is
            // swallowed so it cannot stop the main window's closing path.
            try
            {
                _information.IsClosingAllow = true;
                _information.Close();
            } catch {}
        }

        /// <summary>
        /// As a WPF preview (tunneling) event, this runs before the list itself handles the click.
        /// If both buttons are down, the left button wins. Any other button, such as the middle
        /// one, is recorded as Release.
        /// </summary>
        private void LvAllFilesLinks_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Input.MouseButtonState.Pressed == e.LeftButton)
            {
                _mouseState = MouseStates.PressLeft;
            }
            else if (System.Windows.Input.MouseButtonState.Pressed == e.RightButton)
            {
                _mouseState = MouseStates.PressRight;
            }
            else
            {
                _mouseState = MouseStates.Release;
            }
        }
        #endregion Interface events management
    }
}
