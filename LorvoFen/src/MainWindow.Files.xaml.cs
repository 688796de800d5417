using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using TFStrings = Tools.Strings.TString;

namespace LorvoFen
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// Programme permettant de générer et maintenir les fichiers *_Label.xml nécessaires à l'outil GO4 pour indexer les labels.
    /// Ce fichier sera une extraction du fichier ddt présent sur le serveur.
    /// Le programme a également la capacité de rapatrier localement un fichier ddt présent sur le serveur.
    /// Pour simplifier les tests, il possède également la capacité de rapatrier les fichiers légèrement modifiés présents sur le serveur vers les repertoires locaux.
    /// Il permet aussi de génerer des fichiers XLS ou CSV pour éditions papiers.
    /// </summary>
    public partial class MainWindow : Window
    {

        #region Buttons events

        /// <summary>
        /// Cet événement sert à gérer l'ordonnancement de la liste de liens.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            bool moved;
            // Data calibration links are moved as a whole DID group; any other label moves the
            // single link.
            if (LabelFileLibrary.Labels.Categories.DataCalibration == (_sortLblFileLabelSelection.SelectedItem as LabelFileLibrary.Label).Category)
            {
                moved = (_sortLblFileLinkSelection.SelectedItem as LabelFileLibrary.DataLink_Dc).MoveDidDown();
            }
            else
            {
                moved = (_sortLblFileLinkSelection.SelectedItem as LabelFileLibrary.LinkGeneric).MoveDown();
            }

            // A false result means the item is already last, so nothing moved and no re-sort is
            // needed.
            if (!moved)
            {
                MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitWarning);
            }
            else
            {
                // on re-trie
                _sortLblFileLinkSelection.ListView.Items.SortDescriptions.Clear();
                // Sort descriptions are cleared first so SubName is the only key and the new order
                // shows immediately.
                _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Cet événement sert à supprimer un lien de la liste précédente.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLeft_Click(object sender, RoutedEventArgs e)
        {
            RemoveItem();
        }

        /// <summary>
        /// Cet événement sert à ajouter un lien à la liste précédente.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRight_Click(object sender, RoutedEventArgs e)
        {
            AddItem();
        }

        /// <summary>
        /// Cet événement permet d'ajouter un nouveau lien avant la sélection en cours.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mni_AddItem(object sender, RoutedEventArgs e)
        {
            AddItem();
        }

        /// <summary>
        /// Cet événement permet de mettre à jour un lien sélectionné (après avoir mis à jour l'affichage du lien via le dernier élément de la liste).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mni_UpdateItem(object sender, RoutedEventArgs e)
        {
            UpdateItem();
        }

        /// <summary>
        /// Cet événement permet d'insérer un nouveau lien avant la sélection en cours.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mni_InsertItem(object sender, RoutedEventArgs e)
        {
            InsertItem();
        }

        /// <summary>
        /// Cet événement permet de supprimer un lien sélectionné.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mni_RemoveItem(object sender, RoutedEventArgs e)
        {
            RemoveItem();
        }

        #endregion

        #region Events filtering

        /// <summary>
        /// Ce source event permet de vérifier la saisie du timer des scripts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbLblFileLinkScriptsTimeValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any typed chunk holding a non-digit is rejected: "12" passes, "1a" or "-" is
            // blocked.
            var rgx = new Regex("[^0-9]+");
            e.Handled = rgx.IsMatch(e.Text);
        }

        /// <summary>
        /// Ce source event gère les touches du timer des scripts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbLblFileLinkScriptsTimeValue_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // An empty or pasted non-numeric text is not taken; the last known value is
                    // shown again, as with Escape.
                    int time;
                    if (int.TryParse((e.OriginalSource as TextBox).Text, out time))
                    {
                        (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.RqLink_Sc).Time = time;
                    }
                    else
                    {
                        (e.OriginalSource as TextBox).Text = _selectedTimeValue.ToString();
                    }
                    Keyboard.ClearFocus();
                    break;
                case Key.Escape:
                    (e.OriginalSource as TextBox).Text = _selectedTimeValue.ToString();
                    Keyboard.ClearFocus();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ce source event gère les touches du textbox des valeurs par défaut des dcals.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbLinkDataCalDefaultValue_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Exact type comparison: only DataLink_Dc itself takes the value, other link
                    // types just lose focus.
                    if (typeof(LabelFileLibrary.DataLink_Dc) == _sortLblFileLinkSelection.SelectedItem.GetType())
                    {
                        // on accepte la valeur saisie
                        (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc).DefaultValue = tbLinkDataCalDefaultValue.Text;
                    }
                    Keyboard.ClearFocus();
                    break;
                case Key.Escape:
                    // Escape restores the value held by the link, discarding the edit.
                    if (typeof(LabelFileLibrary.DataLink_Dc) == _sortLblFileLinkSelection.SelectedItem.GetType())
                    {
                        // on restore la dernière valeur connue
                        tbLinkDataCalDefaultValue.Text = (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc).DefaultValue;
                    }
                    Keyboard.ClearFocus();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ce source event gère les touches du textbox des valeurs forcées des dcals.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbLinkDataCalForcedValue_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Same rule as the default value: only an exact DataLink_Dc receives the
                    // forced value.
                    if (typeof(LabelFileLibrary.DataLink_Dc) == _sortLblFileLinkSelection.SelectedItem.GetType())
                    {
                        // on accepte la valeur saisie
                        (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc).ForcedValue = tbLinkDataCalForcedValue.Text;
                    }
                    Keyboard.ClearFocus();
                    break;
                case Key.Escape:
                    // Escape restores the forced value held by the link, discarding the edit.
                    if (typeof(LabelFileLibrary.DataLink_Dc) == _sortLblFileLinkSelection.SelectedItem.GetType())
                    {
                        // on restore la dernière valeur connue
                        tbLinkDataCalForcedValue.Text = (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc).ForcedValue;
                    }
                    Keyboard.ClearFocus();
                    break;
                default:
                    break;
            }
        }
        
        #endregion

        /// <summary>
        /// Valide l'ajout du nouveau lien.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtDcalDataLinkConfirmAdd_Click(object sender, RoutedEventArgs e)
        {
            // on change le statut de la ligne précédement mise en attente
            (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc).ConfirmAdding();

            // on re-trie
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            RefreshListviews();
        }

        /// <summary>
        /// Valide l'update du lien.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtDcalDataLinkConfirmUpd_Click(object sender, RoutedEventArgs e)
        {
            // on change le statut de la ligne précédement mise en attente
            (_sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc).ConfirmUpdating();

            // on re-trie
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            RefreshListviews();
        }

        /// <summary>
        /// Valide l'ensemble des liens Did concernés.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtDcalDataLinkConfirmDid_Click(object sender, RoutedEventArgs e)
        {
            var didHighlighted = _sortLblFileLinkSelection.ListView.SelectedItem as LabelFileLibrary.DataLink_Dc;
            // Every link of the selected DCAL label that shares the highlighted link's DID request
            // is confirmed at once, not just the highlighted one.
            foreach (LabelFileLibrary.DataLink_Dc link in (_sortLblFileLabelSelection.ListView.SelectedItem as LabelFileLibrary.Label_Dc).DataLinks.Cast<LabelFileLibrary.DataLink_Dc>().Where(x => x.DDTRQLink == didHighlighted.DDTRQLink))
            {
                // The two staging flags are tested separately, so a link carrying both gets both
                // confirmations, adding first.
                if (link.Status.HasFlag(LabelFileLibrary.LinkDid.StatusValues.StagingForAdding)) link.ConfirmAdding();
                if (link.Status.HasFlag(LabelFileLibrary.LinkDid.StatusValues.StagingForUpdating)) link.ConfirmUpdating();
            }

            // on re-trie
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            RefreshListviews();
        }

        /// <summary>
        /// Associe les méthodes permettant de gérer les répertoires de travail de l'application.
        /// </summary>
        private void InitFolder()
        {
            if (Tools.Config.TConfigFile.IsExeConfigFileExists())
            {
                _appConfig = Tools.Config.TConfigFile.LoadExeConfigFile();
            }
            else
            {
                //création du fichier de configuration
                _appConfig = Tools.Config.TConfigFile.CreateExeConfigFile();
            }
            // Missing folder keys are created empty so later reads return an empty string, which
            // the dialogs treat as "no remembered folder".
            if (_appConfig.Get(CONFIG.KEYS.FOLDER_LBL) == null) _appConfig.Add(CONFIG.KEYS.FOLDER_LBL, string.Empty);
            if (_appConfig.Get(CONFIG.KEYS.FOLDER_DDT) == null) _appConfig.Add(CONFIG.KEYS.FOLDER_DDT, string.Empty);
            if (_appConfig.Get(CONFIG.KEYS.FOLDER_XLS) == null) _appConfig.Add(CONFIG.KEYS.FOLDER_XLS, string.Empty);
            if (_appConfig.Get(CONFIG.KEYS.FOLDER_CSV) == null) _appConfig.Add(CONFIG.KEYS.FOLDER_CSV, string.Empty);
        }

        /// <summary>
        /// Ce source event initialise le fichier des Ecu
        /// </summary>
        private bool LoadEcuList()
        {
            // The progress window is placed relative to the main window, 200 down and 100 right.
            _information = new Information(Properties.Resources.INF_loadingEcuList, Top + INFORMATION_OFFSET.Top, Left + INFORMATION_OFFSET.Left);

            _eculist = null;
            _ecuListMessages = string.Empty;

            bool isEcuListAvailable;
            try
            {
                _eculist = EcuListLibrary.EcuList.Load();
                // All loader messages are kept, one per line, whether or not the status is an
                // error; they are shown only on error.
                foreach (string msg in _eculist.Messages)
                {
                    _ecuListMessages += msg;
                    _ecuListMessages += Environment.NewLine;
                }
                // Only StatusError makes the list unavailable; other statuses count as usable.
                if (EcuListLibrary.EcuList.StatusValues.Error == _eculist.Status)
                {
                    MessageBox.Show(_ecuListMessages, Properties.Resources.msbTitEcuListErrors);
                    isEcuListAvailable = false;
                }
                else
                {
                    isEcuListAvailable = true;
                }
            }
            catch (Exception ex)
            {
                isEcuListAvailable = false;
                MessageBox.Show(ex.Message, Properties.Resources.msbTitEcuListErrors);
            }

            _information.IsClosingAllow = true;
            _information.Close();
            return isEcuListAvailable;
        }

        /// <summary>
        /// Ce source event initialise la base de labels (en mode automatique)
        /// </summary>
        private bool LoadBaseLabels()
        {
            bool isBaseLabelAvailable = false;

            _information = new Information(Properties.Resources.INF_loadingLabelBase, Top + INFORMATION_OFFSET.Top, Left + INFORMATION_OFFSET.Left);

            _baseLabels = new BaseLabelsLibrary.BaseLabels();
            isBaseLabelAvailable = BaseLabelsLibrary.BaseLabels.BaseLabelModes.NotAvailable != _baseLabels.BaseLabelMode;
            // The label file checks the labels it loads next against the base just loaded.
            if (_labelFile != null)
            {
                _labelFile.BaseLabels = _baseLabels;
            }

            _information.IsClosingAllow = true;
            _information.Close();

            #region Remonte les informations sur les erreurs de base labels

            // Without a loaded label file the base's own read status is reported; with one, the
            // label file's checking mode is reported instead.
            if (_labelFile == null || !_labelFile.IsLabelFileLoaded)
            {
                switch (_baseLabels.BaseLabelMode)
                {
                    case BaseLabelsLibrary.BaseLabels.BaseLabelModes.OnLine:
                        // Flags are checked in priority order and only the first match is shown,
                        // so a read error hides any duplicate warning.
                        if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.LabelError))
                        {
                            MessageBox.Show(Properties.Resources.ERR_labelError, Properties.Resources.msbTitError);
                        }
                        else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.LabelDuplicated))
                        {
                            MessageBox.Show(Properties.Resources.WAR_labelDuplicated, Properties.Resources.msbTitWarning);
                        }
                        else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.EcuError))
                        {
                            MessageBox.Show(Properties.Resources.ERR_ecuError, Properties.Resources.msbTitError);
                        }
                        else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.EcuDuplicated))
                        {
                            MessageBox.Show(Properties.Resources.WAR_ecuDuplicated, Properties.Resources.msbTitWarning);
                        }
                        else
                        {
                            // No flag set in unknown mode means the base was loaded on line.
                            MessageBox.Show(Properties.Resources.INF_baseLabelLoadInLine, Properties.Resources.msbTitInfo);
                        }
                        break;
                    case BaseLabelsLibrary.BaseLabels.BaseLabelModes.OffLine:
                        if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.LabelError))
                        {
                            MessageBox.Show(Properties.Resources.ERR_labelError, Properties.Resources.msbTitError);
                        }
                        else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.LabelDuplicated))
                        {
                            MessageBox.Show(Properties.Resources.WAR_labelDuplicated, Properties.Resources.msbTitWarning);
                        }
                        else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.EcuError))
                        {
                            MessageBox.Show(Properties.Resources.ERR_ecuError, Properties.Resources.msbTitError);
                        }
                        else if (_baseLabels.Status.HasFlag(BaseLabelsLibrary.BaseLabels.StatusValues.EcuDuplicated))
                        {
                            MessageBox.Show(Properties.Resources.WAR_ecuDuplicated, Properties.Resources.msbTitWarning);
                        }
                        else
                        {
                            // No flag set in internal mode means the base is working off line.
                            MessageBox.Show(Properties.Resources.WAR_baseLabelLoadOffLine, Properties.Resources.msbTitWarning);
                        }
                        break;
                    case BaseLabelsLibrary.BaseLabels.BaseLabelModes.NotAvailable:
                    default:
                        MessageBox.Show(Properties.Resources.ERR_centralBaseLabelDisconnected, Properties.Resources.msbTitError);
                        break;
                }
            }
            #endregion

            #region Remonte les informations sur les anomalies de la base de label

            else
            {
                switch (_baseLabels.BaseLabelMode)
                {
                    case BaseLabelsLibrary.BaseLabels.BaseLabelModes.OnLine:
                        // Checking modes other than these two produce no message.
                        switch (_labelFile.BaseLabelCheckingMode)
                        {
                            case LabelFileLibrary.LabelFile.BaseLabelCheckingModes.NoCheck:
                                MessageBox.Show(Properties.Resources.ERR_centralBaseLabelWasError, Properties.Resources.msbTitError);
                                break;
                            case LabelFileLibrary.LabelFile.BaseLabelCheckingModes.UnknowChecking:
                                MessageBox.Show(Properties.Resources.WAR_centralBaseLabelWasOffLine, Properties.Resources.msbTitError);
                                break;
                        }
                        break;
                    case BaseLabelsLibrary.BaseLabels.BaseLabelModes.OffLine:
                        switch (_labelFile.BaseLabelCheckingMode)
                        {
                            case LabelFileLibrary.LabelFile.BaseLabelCheckingModes.NoCheck:
                                MessageBox.Show(Properties.Resources.ERR_centralBaseLabelWasError, Properties.Resources.msbTitError);
                                break;
                            case LabelFileLibrary.LabelFile.BaseLabelCheckingModes.UnknowChecking:
                                MessageBox.Show(Properties.Resources.WAR_centralBaseLabelOffLine, Properties.Resources.msbTitWarning);
                                break;
                        }
                        break;
                    case BaseLabelsLibrary.BaseLabels.BaseLabelModes.NotAvailable:
                    default:
                        MessageBox.Show(Properties.Resources.ERR_centralBaseLabelDisconnected, Properties.Resources.msbTitError);
                        break;
                }
            }
            #endregion

            // The connection indicator is refreshed whatever was reported above.
            UpdateConnectionStatus();

            return isBaseLabelAvailable;
        }

        /// <summary>
        /// Ouvre la boite de dialogues Windows des fichiers de labels.
        /// </summary>
        private void OpenLblFileDialog()
        {
            var openFileDialog = new OpenFileDialog();
            // An empty remembered folder leaves the dialog on its own default directory.
            if (string.Empty != _appConfig.Get(CONFIG.KEYS.FOLDER_LBL)) openFileDialog.InitialDirectory = _appConfig.Get(CONFIG.KEYS.FOLDER_LBL);
            // Two filter entries: index files "Label_*.xml" and source files "Src_Label_*.xml".
            openFileDialog.Filter = "Labels files (*.xml)|Label_*.xml|Source labels files (*.xml)|Src_Label_*.xml";
            openFileDialog.Multiselect = false;
            if (true == openFileDialog.ShowDialog())
            {
                var lblFileinfo = new FileInfo(openFileDialog.FileName);

                // The chosen folder is remembered for the next opening.
                _appConfig.Set(CONFIG.KEYS.FOLDER_LBL, lblFileinfo.DirectoryName);

                // Opening through the dialog always tries to link the DDT file automatically.
                LoadLabelFile(lblFileinfo, true);
            }
        }

        /// <summary>
        /// Charge le fichier de libelle et lance une vérification si paramétré
        /// </summary>
        /// <param name="lblFileInfo">Le fichier de labels</param>
        /// <param name="autoLinkDdtFile">Charge le fichier de validation</param>
        private void LoadLabelFile(FileInfo lblFileInfo, bool autoLinkDdtFile)
        {
            // Export stays disabled until a DDT file is linked successfully again.
            mniExport.IsEnabled = false;

            ResetAllDisplay();
            Title = String.Format(Properties.Resources.mainTitleLoadLabelFile, lblFileInfo.Name);

            Mouse.OverrideCursor = Cursors.Wait;
            ClearDisplay();
            // ré-init l'affichage
            spDdtFileChecked.Visibility = Visibility.Hidden;
            elDdtFileChecked.Fill = Brushes.Green;
            tbDdtFileChecked.Text = string.Empty;
            tbDdtFileChecked.FontWeight = FontWeights.Normal;
            ttDdtFileName.Visibility = Visibility.Hidden;

            try
            {
                // Load errors are reported but not rethrown; IsLabelFileLoaded below decides
                // whether the rest runs.
                _labelFile.Load(lblFileInfo);
            }
            catch (System.Xml.XmlException ex)
            {
                MessageBox.Show(Properties.Resources.msbMsgInvalidLabelFile + Environment.NewLine + ex.Message, Properties.Resources.msbTitError);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.msbTitError);
            }

            Mouse.OverrideCursor = null;
            UpdateTitle();

            if (_labelFile.IsLabelFileLoaded)
            {
                string path = string.Empty;
                UpdateConnectionStatus();

                mniLoadDdt.IsEnabled = true;
                tbVariantName.Text = _labelFile.DdtVariant;
                tbLabelFileName.Text = _labelFile.LabelFileInfo.Name;
                UpdateLabelFileNameToolTip();

                //LorvoFen.update-dev-ddt, ajout clause if(!_labelFile.LabelFileInfo.Name.Contains(_labelFile.DdtVariant)) suite à une opération rename-dev en l'absence de re-export de labels 
                if (!_labelFile.LabelFileInfo.Name.Contains(_labelFile.DdtVariant))
                {
                    MessageBox.Show(string.Format(Properties.Resources.ERR_DdtVariantNotMatchLabelFileName, _labelFile.LabelFileInfo.Name, _labelFile.DdtVariant, "Label_" + _labelFile.DdtVariant + ".xml", "Src_Label_" + _labelFile.DdtVariant + ".xml"), Properties.Resources.msbTitError);
                }

                // Only categories holding labels are enabled in the type selector.
                if (_labelFile.Alls.Count > 0) cmbItLabelAll.IsEnabled = true;
                if (_labelFile.Readable.Labels.Count > 0) cmbItLabelRead.IsEnabled = true;
                if (_labelFile.Writable.Labels.Count > 0) cmbItLabelWrite.IsEnabled = true;
                if (_labelFile.IOControl.Labels.Count > 0) cmbItLabelIoControl.IsEnabled = true;
                if (_labelFile.Routine.Labels.Count > 0) cmbItLabelRoutine.IsEnabled = true;
                if (_labelFile.Scripts.Labels.Count > 0) cmbItLabelScripts.IsEnabled = true;
                if (_labelFile.Snapshot.Labels.Count > 0) cmbItLabelSnapshot.IsEnabled = true;
                if (_labelFile.Extended.Labels.Count > 0) cmbItLabelExtended.IsEnabled = true;
                if (_labelFile.Fault.Labels.Count > 0) cmbItLabelFault.IsEnabled = true;
                if (_labelFile.DCAL.Labels.Count > 0) cmbItLabelDcal.IsEnabled = true;
                if (_labelFile.DataSaving.Labels.Count > 0) cmbItLabelDataSaving.IsEnabled = true;

                // LorvoFen.update-13-02 ; Proposer d'ouvrir le fichier de validation correspondant s'il existe dans le dossier du fichier labels
                if (autoLinkDdtFile)
                {
                    // The ECU list is consulted only if it loaded and is not in error; otherwise
                    // path stays empty and the local lookup is used.
                    if (_eculist != null && EcuListLibrary.EcuList.StatusValues.Error != _eculist.Status)
                    {
                        path = _eculist.GetFileName(_labelFile.DdtVariant);
                    }
                    // A non-empty path means the ECU list knows this variant; that path is
                    // relative, so it is appended to the local DDT2000 folder, which is why the
                    // constant ends with a backslash.
                    if (string.Empty != path)
                    {
                        //le chemin n'est pas complet, on utilise le chemin de la devtools2k qui est supposé coorespondre à celui du serveur
                        LinkDDTFile(new FileInfo(DDT2000_LOCAL_DIRECTORY + path));
                        // Returning here skips the neighbour-file lookup and the manual dialog,
                        // even if linking fails.
                        return;
                    }
                    // Fallback: look for "<variant>.xml" in the same folder as the label file.
                    path = Path.Combine(lblFileInfo.DirectoryName, _labelFile.DdtVariant + ".xml");
                    if (File.Exists(path))
                    {
                        LinkDDTFile(new FileInfo(path));
                        return;
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Properties.Resources.msbMsgDdtNotFoundAuto, _labelFile.DdtVariant), Properties.Resources.msbTitWarning);
                    }
                    //le fichier de validation n'a pas été trouvé, on relance l'ouverture d'un fichier de validation
                    OpenDdtFileDialog();
                }
            }
        }

        /// <summary>
        /// S'occupe de sauver le fichier de labels actuel.
        /// </summary>
        private void SaveLabelFile()
        {
            _labelFile.Save();
            // mise à jour de l'affichage!
            tbLabelFileName.Text = _labelFile.LabelFileInfo.Name;
            UpdateLabelFileNameToolTip();
        }

        /// <summary>
        /// Ouvre la boite de dialogues Windows des fichiers ddt.
        /// </summary>
        private void OpenDdtFileDialog()
        {
            var openFileDialog = new OpenFileDialog();
            // Same rule as labels: an empty remembered folder keeps the dialog default.
            if (string.Empty != _appConfig.Get(CONFIG.KEYS.FOLDER_DDT)) openFileDialog.InitialDirectory = _appConfig.Get(CONFIG.KEYS.FOLDER_DDT);
            openFileDialog.FileName = _labelFile.DdtVariant + ".xml";
            // The filter only lists files whose name starts with the label file's variant.
            openFileDialog.Filter = "DDT files (*.xml)|" + _labelFile.DdtVariant + "*.xml";
            openFileDialog.Multiselect = false;
            if (true == openFileDialog.ShowDialog())
            {
                FileInfo ddtFileInfo = new FileInfo(openFileDialog.FileName);

                // The chosen DDT folder is remembered for the next opening.
                _appConfig.Set(CONFIG.KEYS.FOLDER_DDT, ddtFileInfo.DirectoryName);

                LinkDDTFile(ddtFileInfo);

            }
        }

        /// <summary>
        /// Lie un fichier DDT au fichier de labels actuel.
        /// </summary>
        /// <param name="ddtFileInfo">Le fichier à lier</param>
        private bool LinkDDTFile(FileInfo ddtFileInfo)
        {
            bool isDdtLinked = false;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Title = TFStrings.Messages.Files.Load(ddtFileInfo.FullName);
                var ddtFile = DdtLibrary.DDT_File.Load(ddtFileInfo);
                // The wait cursor is cleared before any confirmation dialog below can appear; it
                // is set again only once the file is accepted and checked.
                Mouse.OverrideCursor = null; // important !!!
                UpdateTitle();
                // A variant mismatch is not fatal: answering Yes keeps the DDT file and marks the
                // label file as modified, answering No drops it and leaves Save As disabled.
                if (ddtFile.EcuInfos.Name != _labelFile.DdtVariant)
                {
                    if (MessageBoxResult.Yes == MessageBox.Show(String.Format(Properties.Resources.msbMsgVariantNotMatch, ddtFile.EcuInfos.Name, _labelFile.DdtVariant), Properties.Resources.msbTitInfo, MessageBoxButton.YesNo))
                    {
                        _isModify = true;
                        tbVariantName.FontWeight = FontWeights.Bold;
                    }
                    else
                    {
                        ddtFile = null;
                    }
                }
                if (ddtFile == null)
                {
                    mniSaveAs.IsEnabled = false;
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Title = string.Format(Properties.Resources.mwTitCheckingfile, ddtFileInfo.Name);

                    // Linking runs the consistency check whose result is read just below.
                    _labelFile.LinkDdtFile(ddtFile);

                    UpdateTitle();

                    // rapatriement des information du résulatat de la vérification
                    tbDdtFileChecked.Text = _labelFile.DdtFile.CheckerResult.ResultMessage;
                    // Red covers both a check that never completed and one that found errors;
                    // warnings alone give orange; otherwise the green set when the label file was
                    // loaded stays.
                    if (!_labelFile.DdtFile.CheckerResult.IsDone || _labelFile.DdtFile.CheckerResult.HasError)
                    {
                        elDdtFileChecked.Fill = Brushes.Red;
                        tbDdtFileChecked.FontWeight = FontWeights.Bold;
                    }
                    else if (_labelFile.DdtFile.CheckerResult.HasWarning)
                    {
                        elDdtFileChecked.Fill = Brushes.Orange;
                        tbDdtFileChecked.FontWeight = FontWeights.Bold;
                    }
                    spDdtFileChecked.Visibility = Visibility.Visible;

                    Mouse.OverrideCursor = null;

                    // Save As is allowed only once a DDT file is linked.
                    mniSaveAs.IsEnabled = true;
                    tbVariantName.Text = _labelFile.DdtVariant;
                    tbLabelFileName.Text = _labelFile.LabelFileInfo.Name;
                    UpdateLabelFileNameToolTip();
                    tbDdtFileName.Text = ddtFileInfo.Name;
                    tbDdtFileName.Foreground = Brushes.White;
                    ttDdtFileName.Visibility = Visibility.Visible;
                    // The prefix test is ordinal on case as written, so only files under this
                    // exact local folder spelling get the green "server" marking; any other
                    // location, including a copy elsewhere, is flagged red as a local file.
                    if (ddtFileInfo.FullName.StartsWith(DDT2000_LOCAL_DIRECTORY))
                    {
                        tbDdtFileName.Background = Brushes.Green;
                        tbTTDdtFileName.Text = Properties.Resources.INF_ddtServer;
                    }
                    else
                    {
                        tbDdtFileName.Background = Brushes.Red;
                        tbTTDdtFileName.Text = Properties.Resources.ERR_ddtLocal;
                    }
                    tbEcuName.Text = ddtFile.EcuInfos.Name;

                    // on force l'activation du radiobouton
                    cmbLabelType.IsEnabled = true;
                    // Selecting false then true forces a selection change even when "All" was
                    // already selected, so the label list is rebuilt against the newly linked DDT
                    // file.
                    cmbItLabelAll.IsSelected = false;
                    cmbItLabelAll.IsSelected = true;

                    // permet l'export des labels!
                    mniExport.IsEnabled = true;

                    MessageBox.Show(string.Format(Properties.Resources.msbMsgDdtLoadOk, ddtFileInfo.FullName));

                    isDdtLinked = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the wait cursor and leaves the method returning false.
                MessageBox.Show(ex.Message, Properties.Resources.msbTitError);
                Mouse.OverrideCursor = null;
            }
            return isDdtLinked;
        }

        /// <summary>
        /// Vérifie si on peut exporter.
        /// </summary>
        /// <returns></returns>
        private bool IsExportAllowed()
        {
            bool isAllowed = true;

            // Export needs a completed check; unsaved changes must be saved first or export is
            // refused.
            if (!_labelFile.DdtFile.CheckerResult.IsDone)
            {
                isAllowed = false;
                MessageBox.Show(Properties.Resources.ERR_exportDdtFileNotChecked, Properties.Resources.msbTitError);
            }
            else
            {
                if (_isModify)
                {
                    if (MessageBoxResult.Yes == MessageBox.Show(Properties.Resources.ERR_exportLabelFileNotSaved, Properties.Resources.msbTitError, MessageBoxButton.YesNo))
                    {
                        // Saving here lets the export go on with the saved state.
                        _labelFile.Save();
                    }
                    else
                    {
                        isAllowed = false;
                    }
                }
            }

            return isAllowed;
        }

        /// <summary>
        /// Masque et vide toutes les listes des liens du fichier DDT.
        /// </summary>
        private void ResetListViewDdtFileLinks()
        {
            // Each list is hidden and unbound so no stale links from a previous selection remain.
            lvDdtFileLinkDidValueServiceData.Visibility = Visibility.Hidden;
            lvDdtFileLinkDidValueServiceData.ItemsSource = null;
            lvDdtFileLinkDidValueDidName.Visibility = Visibility.Hidden;
            lvDdtFileLinkDidValueDidName.ItemsSource = null;
            lvDdtFileLinkFrameServiceData.Visibility = Visibility.Hidden;
            lvDdtFileLinkFrameServiceData.ItemsSource = null;
            lvDdtFileLinkFrameService.Visibility = Visibility.Hidden;
            lvDdtFileLinkFrameService.ItemsSource = null;
            lvDdtFileLinkDevice.Visibility = Visibility.Hidden;
            lvDdtFileLinkDevice.ItemsSource = null;
        }

        /// <summary>
        /// Ce source event permet de trier les RequestData d'une requete did.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDdtFileLinkDidValueRequestDataColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // The padding header is the filler column after the last one and is ignored; a real
            // header carries in its Tag the name of the property to sort on.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding) SortLvDdtFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewsDdt.DidValueServiceData);
        }

        /// <summary>
        /// Ce source event permet de trier les DidName d'une requete did.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDdtFileLinkDidValueDidNameColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding) SortLvDdtFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewsDdt.DidValueDidName);
        }

        /// <summary>
        /// Ce source event permet de trier les RequestData d'une requete trame.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDdtFileFrameServiceDataColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding) SortLvDdtFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewsDdt.FrameServiceData);
        }

        /// <summary>
        /// Ce source event permet de trier les request service d'une requete trame.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDdtFileLinkFrameServiceColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding) SortLvDdtFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewsDdt.FrameService);
        }

        /// <summary>
        /// Ce source event permet de trier les DeviceControlStep d'une requete trame.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDdtFileLinkDeviceColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding) SortLvDdtFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewsDdt.Device);
        }

    }
}
