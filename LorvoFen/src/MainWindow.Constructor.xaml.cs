/*
 * Builds the main window, reports on the base-label source, and keeps the label list and detail
 * panes in step with the user's choices. The constructor first sets the thread culture from a
 * registry value. It then builds the controls and initial state and shows the window. Only after
 * that does it load the ECU list and base labels and create _labelFile on top of _baseLabels.
 * CmbLabelType_SelectionChanged binds lvLblFileLabels, through _sortLblFileLabelSelection, to one
 * category of _labelFile, picks a sort column, re-sorts and selects the first row. That selection
 * reaches LvLblFileLabels_SelectionChanged, which shows the label's details. The about handler
 * reads only _baseLabels, to report its mode, the first error found, or per-category counts.
 */
using BaseLabelsLibrary;
using EcuListLibrary;
using LabelFileLibrary;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Tools;
using Tools.Events;
using Tools.Files;
using Tools.Strings;

namespace LorvoFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window
    {
        //*****************************************************************
        private void MniAboutBaseLabels_Click(object sender, RoutedEventArgs e)
        {
            // The report depends on how the base labels were obtained: OnLine and OffLine each
            // build a text, and every other mode gets a single error message.
            switch (_baseLabels.BaseLabelMode)
            {
                case BaseLabels.BaseLabelModes.OnLine:
                    string onLineReport = Properties.Resources.tbBaseLabelOnLine;
                    // The report opens with the mode's resource text, and an extra line break is
                    // appended through AddLineFeed. Details are added below that.
                    onLineReport = TString.Messages.AddLineFeed(onLineReport, "\n");
                    // Check if there is problem with Base labels
                    if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.LabelError))
                    {
                        // Status is a flag set, but the checks run in a fixed order: LabelError,
                        // LabelDuplicated, EcuError, then EcuDuplicated. Only the first flag found
                        // is reported. If both LabelError and EcuError are set, the user sees only
                        // the wrong labels.
                        MessageBox.Show(TString.Messages.AddLineFeed(onLineReport,_baseLabels.DisplayWrongsLabels), Properties.Resources.msbTitError);
                    }
                    else if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.LabelDuplicated))
                    {
                        // Reached only when LabelError is clear. The matching Display text from
                        // _baseLabels is appended to the mode header.
                        MessageBox.Show(TString.Messages.AddLineFeed(onLineReport,_baseLabels.DisplayDuplicatedLabels), Properties.Resources.msbTitError);
                    }
                    else if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.EcuError))
                    {
                        // ECU problems are reported only once both label flags are clear.
                        MessageBox.Show(TString.Messages.AddLineFeed(onLineReport,_baseLabels.DisplayWrongsEcus), Properties.Resources.msbTitError);
                    }
                    else if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.EcuDuplicated))
                    {
                        // Last error check. If none of the four flags is set, the branch below
                        // builds the statistics report.
                        MessageBox.Show(TString.Messages.AddLineFeed(onLineReport, _baseLabels.DisplayDuplicatedEcus), Properties.Resources.msbTitError);
                    }
                    else
                    {
                        // Load times are added only in the online report; the offline branch never
                        // shows them.
                        onLineReport += Properties.Resources.msbMsgBaseLabelsNoProblem;
                        // Both times are read from _baseLabels as stored values and inserted
                        // through the localized format strings.
                        onLineReport = TString.Messages.AddLineFeed(onLineReport,string.Format(Properties.Resources.msbMsgBaseLabelDownLoadTime, _baseLabels.LabelBaseAccessTimeMs));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgBaseEcuDownLoadTime, _baseLabels.EcuTableAccessTimeMs));
                        // Each count filters RefLabels with HasFlag on its own category. A label
                        // flagged Readable and Writable is counted in both lines, so the ten
                        // counts can add up to more than the number of labels.
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Readable", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Readable)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Writable", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Writable)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "IOControl", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.IOControl)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Routine", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Routine)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Scripts", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Scripts)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Snapshot", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Snapshot)).Count()));
                        // Same per-category count as above, for the Extended flag.
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Extended", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Extended)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Fault", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Fault)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "DCAL", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.DCAL)).Count()));
                        onLineReport = TString.Messages.AddLineFeed(onLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "DataSaving", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.DataSaving)).Count()));
                        // A clean online report is shown with the information title.
                        MessageBox.Show(onLineReport, Properties.Resources.msbTitInfo);
                    }
                    break;
                case BaseLabels.BaseLabelModes.OffLine:
                    string offLineReport = Properties.Resources.tbBaseLabelOffLine;
                    // Offline follows the same order of checks as online, but with the offline
                    // header text.
                    offLineReport = TString.Messages.AddLineFeed(offLineReport, "\n");
                    // Check if there is problem with Base labels
                    if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.LabelError))
                    {
                        // Same priority as the online branch: wrong labels first.
                        MessageBox.Show(TString.Messages.AddLineFeed(offLineReport, _baseLabels.DisplayWrongsLabels), Properties.Resources.msbTitError);
                    }
                    else if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.LabelDuplicated))
                    {
                        MessageBox.Show(TString.Messages.AddLineFeed(offLineReport, _baseLabels.DisplayDuplicatedLabels), Properties.Resources.msbTitError);
                    }
                    else if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.EcuError))
                    {
                        MessageBox.Show(TString.Messages.AddLineFeed(offLineReport, _baseLabels.DisplayWrongsEcus), Properties.Resources.msbTitError);
                    }
                    else if (_baseLabels.Status.HasFlag(BaseLabels.StatusValues.EcuDuplicated))
                    {
                        // Last error check of the offline branch.
                        MessageBox.Show(TString.Messages.AddLineFeed(offLineReport, _baseLabels.DisplayDuplicatedEcus), Properties.Resources.msbTitError);
                    }
                    else
                    {
                        // No access times here; only the no-problem line and the ten category
                        // counts follow.
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, Properties.Resources.msbMsgBaseLabelsNoProblem);
                        // The category names are passed as fixed English strings. Only the
                        // surrounding format text comes from the resources.
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Readable", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Readable)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Writable", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Writable)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "IOControl", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.IOControl)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Routine", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Routine)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Scripts", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Scripts)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Snapshot", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Snapshot)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Extended", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Extended)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "Fault", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.Fault)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "DCAL", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.DCAL)).Count()));
                        offLineReport = TString.Messages.AddLineFeed(offLineReport, string.Format(Properties.Resources.msbMsgNbLabel, "DataSaving", _baseLabels.RefLabels.Where(x => x.Category.HasFlag(RefLabel.Categories.DataSaving)).Count()));
                        // The offline report uses the warning title even when no problem was
                        // found, which sets it apart from the online report.
                        MessageBox.Show(offLineReport, Properties.Resources.msbTitWarning);
                    }
                    break;
                // Any mode other than OnLine or OffLine is treated as a disconnected central base.
                default:
                    // Any mode other than OnLine or OffLine leads here, and no counts are shown.
                    MessageBox.Show(Properties.Resources.ERR_centralBaseLabelDisconnected, Properties.Resources.msbTitError);
                    break;
            }
        }

        //*****************************************************************
        //  Constructeur de la form principale
        //*****************************************************************
        public MainWindow()
        {
            //Language setting
            string language = Registry.GetValue(@"HKEY_CURRENT_USER\Software\VB and VBA Program Settings\DDT\General", "CurrentLanguage", "en") as string ?? "en";    //Obtain language parameter

            // The registry value falls back to "en" when it is missing or not a string. An unknown
            // culture name makes the CultureInfo constructor throw. Both cultures are set before
            // InitializeComponent so that localized resources load in that language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

            // Creates the named controls, such as lvLblFileLabels, that the lines below need.
            InitializeComponent();
            //Init des dossiers
            InitFolder();

            // Fixes the window's base font size and the monospaced family used in the window.
            FontSize = 10;
            FontFamily = new FontFamily("Courier New");

            // The window starts unmodified, so UpdateTitle below shows the title without a
            // modified state.
            _isModify = false;
            // Release is not None, so from the start LvLblFileLinkServiceData_SelectionChanged
            // will display link details.
            _mouseState = MouseStates.Release;
            // The sort helper wraps lvLblFileLabels, so it must be created after
            // InitializeComponent. CmbLabelType_SelectionChanged reaches the list view only
            // through this helper.
            _sortLblFileLabelSelection = new SortInformation(lvLblFileLabels);
            _localDataBaseDisplayUpdateDate = true;
            UpdateTitle();
            // The window is made visible before the ECU list and base labels are loaded, so it is
            // already on screen while they load.
            Show();

            // The ECU list is loaded before the base labels, and _labelFile is created only after
            // _baseLabels is set, because LabelFile receives that instance. Until then,
            // _labelFile is null, so any handler that fires earlier and reads it would
            // throw.
            LoadEcuList();
            LoadBaseLabels();
            _labelFile = new LabelFile(_baseLabels);
            // Edits reported by the label file reach ModifyEventReceived through this
            // subscription. It is made right after creation, so no later change is missed.
            _labelFile.FileChange.TEventModify += ModifyEventReceived;
        }
        //*****************************************************************
        // Event pour les ComboBoxItem
        //=> Detection d'un changement de selection d'un element de la ComboBoxItem
        //*****************************************************************
        private void CmbLabelType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection handler is detached while the source and sort change. Otherwise each
            // step could run LvLblFileLabels_SelectionChanged and display details for a passing
            // selection.
            _sortLblFileLabelSelection.ListView.SelectionChanged -= LvLblFileLabels_SelectionChanged;
            // Every category switch restarts with ascending order, whatever the user chose before.
            _sortLblFileLabelSelection.Direction = ListSortDirection.Ascending;

            if (cmbItLabelAll.IsSelected)
            {
            // "All" mixes every category in one view.
            _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Alls;
                // If any label in the set is invalid, sorting by Status groups the invalid ones.
                // For a clean set, All is sorted by Type, so the categories stay grouped.
                if(_labelFile.Alls.Where(x=>!x.IsValid).Count()>0)
                {
                // Status sort for a mixed list that holds at least one invalid label.
                _sortLblFileLabelSelection.SortSelection  = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                // No invalid labels, so All falls back to the Type column.
                _sortLblFileLabelSelection.SortSelection  = ColumnsLblLabels.Tags.Type;
                }
            }
            else if (cmbItLabelRead.IsSelected)
            {
                // Each single-category branch binds that category's Labels collection.
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Readable.Labels;
                // Status sort is used only when at least one label is invalid. One invalid label
                // in ten is enough to sort by Status.
                if (_labelFile.Readable.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    // A clean single category is sorted by LabelId.
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelWrite.IsSelected)
            {
                // The branches from here on repeat the same rule for their own category: Status
                // when any label is invalid, LabelId otherwise.
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Writable.Labels;
                if (_labelFile.Writable.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelIoControl.IsSelected)
            {
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.IOControl.Labels;
                if (_labelFile.IOControl.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelRoutine.IsSelected)
            {
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Routine.Labels;
                if (_labelFile.Routine.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelScripts.IsSelected)
            {
                // Scripts labels, with the same sort rule.
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Scripts.Labels;
                if (_labelFile.Scripts.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelSnapshot.IsSelected)
            {
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Snapshot.Labels;
                if (_labelFile.Snapshot.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelExtended.IsSelected)
            {
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Extended.Labels;
                if (_labelFile.Extended.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelFault.IsSelected)
            {
                // Fault labels, with the same sort rule.
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.Fault.Labels;
                if (_labelFile.Fault.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelDcal.IsSelected)
            {
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.DCAL.Labels;
                if (_labelFile.DCAL.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            else if (cmbItLabelDataSaving.IsSelected)
            {
                // Last category. If no item matches, ItemsSource and SortSelection keep their
                // previous values.
                _sortLblFileLabelSelection.ListView.ItemsSource = _labelFile.DataSaving.Labels;
                if (_labelFile.DataSaving.Labels.Where(x => !x.IsValid).Count() > 0)
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.Status;
                }
                else
                {
                    _sortLblFileLabelSelection.SortSelection = ColumnsLblLabels.Tags.LabelId;
                }
            }
            // The handler is re-attached before the sort and the first-row selection, so selecting
            // row 0 below can show that label's details.
            _sortLblFileLabelSelection.ListView.SelectionChanged += LvLblFileLabels_SelectionChanged;
            // Actualisation de la LvLblFileLabel
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            //Pointage sur le premier lable de la liste
            if (_sortLblFileLabelSelection.ListView.Items.Count > 0)
            {
                // Scrolls to the first row, then selects it. If this changes the selection, the
                // re-attached handler displays that label.
                _sortLblFileLabelSelection.ListView.ScrollIntoView(_sortLblFileLabelSelection.ListView.Items[0]);
                // An empty list skips this block, so the detail pane keeps whatever it showed
                // before.
                _sortLblFileLabelSelection.ListView.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The sender must be a ListView. The pattern match skips the display when nothing is
        /// selected or when the item is not a LabelFileLibrary.Label.
        /// </summary>
        private void LvLblFileLabels_SelectionChanged(object sender, RoutedEventArgs e)
        {
            //Test si la selection n'est null 
            if (((sender as ListView).SelectedItem as LabelFileLibrary.Label) is LabelFileLibrary.Label lb)
            {
                // Fills the detail pane for the selected label. This also runs for the first row
                // selected by CmbLabelType_SelectionChanged.
                DisplayLabelInformation(lb);
            }
        }

        /// <summary>
        /// The sender must be a ListView, and only LinkGeneric items are considered.
        /// </summary>
        private void LvLblFileLinkServiceData_SelectionChanged(object sender, RoutedEventArgs e)
        {
            //Test si la selection n'est null 
            if (((sender as ListView).SelectedItem as LinkGeneric) is LinkGeneric lb)
            {
                // Details are shown only when _mouseState is not None. A LinkGeneric that is not a
                // LinkDataRequest reaches DisplayDataLinkInformation as null.
                if (_mouseState != MouseStates.None) DisplayDataLinkInformation(lb as LinkDataRequest);
            }
        }

    }
}
