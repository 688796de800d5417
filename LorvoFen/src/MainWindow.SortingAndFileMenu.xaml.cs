/*
 * Sorts the four link list views (fault, scripts, DCAL, data saving) by a clicked column header,
 * and handles the File and About menu commands of the main window. Each sort method first puts its
 * headers back to plain text and normal weight, then marks the clicked column in bold with an
 * arrow and adds ordered keys to the shared _sortLblFileLinkSelection helper. All four sort
 * methods share that helper and the btnUp/btnDown buttons. The menu handlers ask before discarding
 * unsaved edits tracked by _isModify, remember the last used folders in _appConfig, and pass
 * loading, saving and exporting to _labelFile and the dialog helpers.
 */
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.Deployment.Application;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Tools;
using Tools.Config;
using Tools.Files;
using System.ComponentModel;

using EcuListLibrary;
using LabelFileLibrary;
using BaseLabelsLibrary;
using LorvoFen.Properties;

namespace LorvoFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Main Constants ############################################

        /// <summary>
        /// Rebuilds the sort of the fault link list for the column whose tag is given. Every call
        /// starts from scratch: the helper is cleared, all five headers get back their resource
        /// text and normal weight, and both move buttons are disabled. Only then is the clicked
        /// column marked and given its keys. Direction is only read here, never changed, so the
        /// arrow and the key directions always agree with whatever the helper already holds.
        /// </summary>
        private void SortLvLblFileLinkFault(string columnHeaderTag)
        {
            // Cleared before anything is added, so the keys added below are the only ones for this
            // sort; without it, keys from an earlier click would still apply.
            _sortLblFileLinkSelection.Clear();

            // Setting the plain resource text removes the ▲ or ▼ that an earlier sort appended, so
            // only one header ever shows an arrow.
            this.hdtbLblFileLinkFault_Order.Text = Properties.Resources.hdOrder;
            this.hdtbLblFileLinkFault_Status.Text = Properties.Resources.hdLinkListStatus;
            this.hdtbLblFileLinkFault_DtcCode.Text = Properties.Resources.hdFaultCode;
            this.hdtbLblFileLinkFault_DtcFt.Text = Properties.Resources.hdFailureType;
            this.hdTbLblFileLinkFault_DtcName.Text = Properties.Resources.hdDeviceName;

            // Every header goes back to normal weight here; the switch below makes only the
            // clicked one bold.
            hdtbLblFileLinkFault_Order.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkFault_Status.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkFault_DtcCode.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkFault_DtcFt.FontWeight = FontWeights.Normal;
            hdTbLblFileLinkFault_DtcName.FontWeight = FontWeights.Normal;

            // Disabled by default; only an ascending sort on the order column turns them back on,
            // because moving rows up or down only makes sense when the view shows the stored
            // order.
            btnUp.IsEnabled = false;
            btnDown.IsEnabled = false;

            // With zero or one item there is nothing to reorder, so no header is marked, no key is
            // added and the buttons stay disabled. The refresh below still runs.
            if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
            {
                // A tag that matches no case adds no key but is still stored in SortSelection
                // below.
                switch (columnHeaderTag)
                {
                    // The order column sorts on SubName alone, with no secondary key.
                    case ColumnsLblLinks.Tags.Common.Order:
                        hdtbLblFileLinkFault_Order.FontWeight = FontWeights.Bold;
                        // The arrow follows the helper's current direction: ▲ for ascending and ▼
                        // for descending.
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkFault_Order.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkFault_Order.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, _sortLblFileLinkSelection.Direction);
                        // Example: three rows sorted by order ascending enable both move buttons;
                        // the same rows sorted descending leave them disabled.
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            btnUp.IsEnabled = true;
                            btnDown.IsEnabled = true;
                        }
                        break;
                    // Status is the first key, in the clicked direction. Rows with equal status
                    // are then ordered by base DTC and failure type, both always ascending.
                    case ColumnsLblLinks.Tags.Common.Status:
                        hdtbLblFileLinkFault_Status.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkFault_Status.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkFault_Status.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.BaseDTC, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.FailureType, ListSortDirection.Ascending);

                        break;
                    // The DTC code goes first, in the clicked direction, then status ascending.
                    // Failure type uses the clicked direction again, so a descending click
                    // reverses both code and failure type but not status.
                    case ColumnsLblLinks.Tags.LinkFault.IdDtc:
                        hdtbLblFileLinkFault_DtcCode.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkFault_DtcCode.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkFault_DtcCode.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.BaseDTC, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.FailureType, _sortLblFileLinkSelection.Direction);

                        break;
                    // Failure type goes first, in the clicked direction, then status ascending,
                    // then base DTC in the clicked direction as well.
                    case ColumnsLblLinks.Tags.LinkFault.DtcFt:
                        hdtbLblFileLinkFault_DtcFt.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkFault_DtcFt.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkFault_DtcFt.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.FailureType, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.BaseDTC, _sortLblFileLinkSelection.Direction);

                        break;
                    // The header named for the device is bolded here, while the key added is
                    // DdtLink, followed by status ascending and failure type in the clicked
                    // direction.
                    case ColumnsLblLinks.Tags.LinkFault.DdtLink:
                        hdTbLblFileLinkFault_DtcName.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdTbLblFileLinkFault_DtcName.Text += "▲";
                        }
                        else
                        {
                            this.hdTbLblFileLinkFault_DtcName.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.FailureType, _sortLblFileLinkSelection.Direction);

                        break;
                }

                // Stores the tag of the column now used for sorting, but only when the list had
                // more than one item; otherwise the earlier value is kept.
                _sortLblFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh ListView
            _sortLblFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Same pattern as the fault list sort, for the scripts view and its five headers. It
        /// shares _sortLblFileLinkSelection and the move buttons with the other list sorts, so
        /// whichever view that helper points at is the one that gets refreshed.
        /// </summary>
        private void SortLvLblFileLinkScripts(string columnHeaderTag)
        {
            // Cleared first so only the keys for this click apply.
            _sortLblFileLinkSelection.Clear();

            // Resource texts replace any arrow left from an earlier sort.
            this.hdtbLblFileLinkScripts_Order.Text = Properties.Resources.hdOrder;
            this.hdtbLblFileLinkScripts_Status.Text = Properties.Resources.hdLinkListStatus;
            this.hdtbLblFileLinkScripts_Template.Text = Properties.Resources.hdListLinkTemplate;
            this.hdtbLblFileLinkScripts_ServiceName.Text = Properties.Resources.hdListLinkService;
            this.hdtbLblFileLinkScripts_Time.Text = Properties.Resources.hdListLinkTime;

            hdtbLblFileLinkScripts_Order.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkScripts_Status.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkScripts_Template.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkScripts_ServiceName.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkScripts_Time.FontWeight = FontWeights.Normal;

            // Move buttons start disabled and are turned back on only for an ascending order sort.
            btnUp.IsEnabled = false;
            btnDown.IsEnabled = false;

            // Lists with fewer than two items skip marking and keys, but the refresh below still
            // runs.
            if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
            {
                switch (columnHeaderTag)
                {
                    // As in the other views, the order column uses SubName as its only key, and
                    // only the ascending direction lets the user move rows.
                    case ColumnsLblLinks.Tags.Common.Order:
                        hdtbLblFileLinkScripts_Order.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkScripts_Order.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkScripts_Order.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, _sortLblFileLinkSelection.Direction);
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            btnUp.IsEnabled = true;
                            btnDown.IsEnabled = true;
                        }
                        break;
                    // Status in the clicked direction, then SubName ascending as the tie-breaker.
                    case ColumnsLblLinks.Tags.Common.Status:
                        hdtbLblFileLinkScripts_Status.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkScripts_Status.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkScripts_Status.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The template header sorts on SendingFrame in the clicked direction, then
                    // status and SubName, both ascending.
                    case ColumnsLblLinks.Tags.LinkScripts.Template:
                        hdtbLblFileLinkScripts_Template.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkScripts_Template.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkScripts_Template.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SendingFrame, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The service name header sorts on DdtRqLink in the clicked direction, then
                    // status and SubName ascending.
                    case ColumnsLblLinks.Tags.LinkScripts.DdtRqLink:
                        hdtbLblFileLinkScripts_ServiceName.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkScripts_ServiceName.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkScripts_ServiceName.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtRqLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // Time goes first in the clicked direction. Rows with equal time are ordered
                    // by status, then SubName, always ascending.
                    case ColumnsLblLinks.Tags.LinkScripts.Time:
                        hdtbLblFileLinkScripts_Time.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkScripts_Time.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkScripts_Time.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Time, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                }

                // Stored only when the list has more than one item.
                _sortLblFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh ListView
            _sortLblFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Same pattern for the DCAL link view: reset five headers, disable the move buttons, then
        /// bold the clicked header and add its keys when there is more than one item. The view is
        /// refreshed in every case.
        /// </summary>
        private void SortLvLblFileLinkDcal(string columnHeaderTag)
        {
            // Cleared first so the keys below replace those of any earlier click.
            _sortLblFileLinkSelection.Clear();

            // Plain resource texts remove any arrow from a previous sort.
            this.hdtbLblFileLinkDcal_Order.Text = Properties.Resources.hdOrder;
            this.hdtbLblFileLinkDcal_Status.Text = Properties.Resources.hdLinkListStatus;
            this.hdtbLblFileLinkDcal_DidValue.Text = Properties.Resources.hdDidValue;
            this.hdtbLblFileLinkDcal_DidName.Text = Properties.Resources.hdDidName;
            this.hdtbLblFileLinkDcal_Data.Text = Properties.Resources.hdData;

            hdtbLblFileLinkDcal_Order.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDcal_Status.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDcal_DidValue.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDcal_DidName.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDcal_Data.FontWeight = FontWeights.Normal;

            // Disabled until an ascending order sort enables them again.
            btnUp.IsEnabled = false;
            btnDown.IsEnabled = false;

            // With zero or one item no column is marked and no key is added, but the refresh still
            // runs.
            if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
            {
                switch (columnHeaderTag)
                {
                    // Order sorts on SubName alone, and enables the move buttons only when
                    // ascending.
                    case ColumnsLblLinks.Tags.Common.Order:
                        hdtbLblFileLinkDcal_Order.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDcal_Order.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDcal_Order.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, _sortLblFileLinkSelection.Direction);
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            btnUp.IsEnabled = true;
                            btnDown.IsEnabled = true;
                        }
                        break;
                    // Status in the clicked direction, then SubName ascending.
                    case ColumnsLblLinks.Tags.Common.Status:
                        hdtbLblFileLinkDcal_Status.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDcal_Status.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDcal_Status.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The DID value goes first in the clicked direction, then status and SubName
                    // ascending.
                    case ColumnsLblLinks.Tags.LinkDcal.DidValue:
                        hdtbLblFileLinkDcal_DidValue.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDcal_DidValue.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDcal_DidValue.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DidValue, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The DID name header is bolded, while the first key added is DdtRqLink in the
                    // clicked direction, followed by status and SubName ascending.
                    case ColumnsLblLinks.Tags.LinkDcal.DidName:
                        hdtbLblFileLinkDcal_DidName.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDcal_DidName.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDcal_DidName.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtRqLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The data header is bolded, and its rows sort on DdtLink in the clicked
                    // direction, then status and SubName ascending.
                    case ColumnsLblLinks.Tags.LinkDcal.DdtLink:
                        hdtbLblFileLinkDcal_Data.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDcal_Data.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDcal_Data.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                }

                // Remembers the tag of the sorted column when the list has more than one item.
                _sortLblFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh ListView
            _sortLblFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Same pattern for the data saving link view with its four headers. Here the refresh sits
        /// inside the item-count branch, so a list of zero or one item has its headers reset and
        /// buttons disabled but its view is not refreshed.
        /// </summary>
        private void SortLvLblFileLinkDataSaving(string columnHeaderTag)
        {
            // Cleared first so only this click's keys apply.
            _sortLblFileLinkSelection.Clear();

            // Resource texts drop any arrow appended by an earlier sort.
            this.hdtbLblFileLinkDataSaving_Order.Text = Properties.Resources.hdOrder;
            this.hdtbLblFileLinkDataSaving_Status.Text = Properties.Resources.hdLinkListStatus;
            this.hdtbLblFileLinkDataSaving_DidValue.Text = Properties.Resources.hdDidValue;
            this.hdtbLblFileLinkDataSaving_DidName.Text = Properties.Resources.hdDidName;

            hdtbLblFileLinkDataSaving_Order.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDataSaving_Status.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDataSaving_DidValue.FontWeight = FontWeights.Normal;
            hdtbLblFileLinkDataSaving_DidName.FontWeight = FontWeights.Normal;

            // Move buttons stay off unless the order column is sorted ascending.
            btnUp.IsEnabled = false;
            btnDown.IsEnabled = false;

            // Both the keys and the refresh depend on the list holding more than one item.
            if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
            {
                switch (columnHeaderTag)
                {
                    // SubName is the only key for the order column; ascending enables the move
                    // buttons.
                    case ColumnsLblLinks.Tags.Common.Order:
                        hdtbLblFileLinkDataSaving_Order.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDataSaving_Order.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDataSaving_Order.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, _sortLblFileLinkSelection.Direction);
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            btnUp.IsEnabled = true;
                            btnDown.IsEnabled = true;
                        }
                        break;
                    // Status in the clicked direction, then SubName ascending.
                    case ColumnsLblLinks.Tags.Common.Status:
                        hdtbLblFileLinkDataSaving_Status.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDataSaving_Status.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDataSaving_Status.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The DID value goes first in the clicked direction, then status and SubName
                    // ascending.
                    case ColumnsLblLinks.Tags.LinkDataSaving.DidValue:
                        hdtbLblFileLinkDataSaving_DidValue.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDataSaving_DidValue.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDataSaving_DidValue.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DidValue, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                    // The DID name header is bolded and its rows sort on DdtRqLink in the clicked
                    // direction, then status and SubName ascending.
                    case ColumnsLblLinks.Tags.LinkDataSaving.DdtRqLink:
                        hdtbLblFileLinkDataSaving_DidName.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            this.hdtbLblFileLinkDataSaving_DidName.Text += "▲";
                        }
                        else
                        {
                            this.hdtbLblFileLinkDataSaving_DidName.Text += "▼";
                        }
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtRqLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;
                }

                // Stored here, inside the branch, just as in the other sort methods.
                _sortLblFileLinkSelection.SortSelection = columnHeaderTag;

                // Refresh ListView
                _sortLblFileLinkSelection.Refresh();
            }
        }

        /// <summary>
        /// MniLoadLabelFile_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MniLoadLabelFile_Click(object sender,
                                        RoutedEventArgs e)
        {
            // Set on every path below, so the compiler accepts its later read.
            Boolean bProceed; // Flag which indicates to proceed; the user may have to save the label file before

            // Check if modification has been carried out in the current label file
            if (!_isModify)
            {
                // With no pending edits, the file dialog opens at once without a prompt.
                bProceed = true;
            }
            else
            {
                // Open confirmation message box to save the file
                MessageBoxResult dialogResult = MessageBox.Show(Properties.Resources.msbMsgQuitWithoutSaving,
                                                                Properties.Resources.msbTitWarning,
                                                                MessageBoxButton.YesNoCancel);

                // Yes saves the current label file first and then continues; No continues and
                // drops the edits. Cancel, or closing the box, reaches the default branch and
                // stops, so no file dialog opens.
                switch (dialogResult)
                {
                    case MessageBoxResult.Yes:
                        // The save runs before the dialog opens, so the edits are written before
                        // another file can replace the one in memory.
                        _labelFile.Save();
                        bProceed = true;
                        break;
                    case MessageBoxResult.No:
                        bProceed = true;
                        break;
                    default:
                        bProceed = false;
                        break;
                }
            }

            // Proceed if necessary
            if (bProceed)
            {
                // Load the file
                OpenLblFileDialog();
            }
        }

        /// <summary>
        /// Opens the DDT file dialog for the current label file, first asking whether to save when
        /// there are edits. The prompt is skipped when no DDT file is linked yet, even if _isModify
        /// is set.
        /// </summary>
        private void MniLinkDdtFile_Click(object sender,
                                        RoutedEventArgs e)
        {
            // Assigned on every path of the branch below before it is read.
            Boolean bProceed; // Flag which indicates to proceed; the user may have to save the label file before

            // Check if modification has been carried out in the current label file
            if (null == _labelFile.DdtFile || !_isModify)
            {
                // No prompt is shown when no DDT file is linked or when nothing has been changed.
                bProceed = true;
            }
            else
            {
                // Open confirmation message box to save the file
                MessageBoxResult dialogResult = MessageBox.Show(Properties.Resources.msbMsgQuitWithoutSaving,
                                                                Properties.Resources.msbTitWarning,
                                                                MessageBoxButton.YesNoCancel);

                // Yes saves and continues, No continues without saving, and Cancel or closing the
                // box stops before the dialog.
                switch (dialogResult)
                {
                    case MessageBoxResult.Yes:
                        _labelFile.Save();
                        bProceed = true;
                        break;
                    case MessageBoxResult.No:
                        bProceed = true;
                        break;
                    default:
                        bProceed = false;
                        break;
                }
            }

            // Proceed if necessary
            if (bProceed)
            {
                // Reached only when the user did not cancel.
                OpenDdtFileDialog();
            }
        }

        /// <summary>
        /// Reports success only when LoadBaseLabels returns true; on false nothing is shown here.
        /// </summary>
        private void MniLoadBaseLabels_Click(object sender,
                                        RoutedEventArgs e)
        {
            if (LoadBaseLabels())
            {
                // The information box is the only feedback this handler gives.
                MessageBox.Show(Properties.Resources.msbMsgLoadBaseLabelSuccessfull,
                                Properties.Resources.msbTitInfo,
                                MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Save keeps the current file name and path, leaving all the work to SaveLabelFile.
        /// </summary>
        private void MniSave_Click(object sender,
                                        RoutedEventArgs e)
        {
            // SaveLabelFile is used directly, with no unsaved-changes prompt and no file dialog.
            SaveLabelFile();
        }

        /// <summary>
        /// Lets the user pick a new path for the label file, writes the file there, updates the
        /// shown name and tooltip, and then checks that the new name still contains the DDT
        /// variant.
        /// </summary>
        private void MniSaveAs_Click(object sender,
                                      RoutedEventArgs e)
        {
            // A new dialog on each click; its start folder comes from configuration, not from the
            // dialog itself.
            SaveFileDialog dialog = new SaveFileDialog();

            // Config: remember latest path
            if (string.Empty != _appConfig.Get(CONFIG.KEYS.FOLDER_LBL))
            {
                // Applied only when a folder was stored earlier; with an empty value the dialog
                // keeps its own default start folder.
                dialog.InitialDirectory = _appConfig.Get(CONFIG.KEYS.FOLDER_LBL);
            }

            // Propose a file name to the user
            dialog.FileName = "Label_" + _labelFile.DdtVariant + ".xml";
            // The filter lists only files whose names start with Label_ and end in .xml. Example:
            // with variant "ABC" the proposed name is Label_ABC.xml.
            dialog.Filter = "Labels files (*.xml)|Label_*.xml";

            // ShowDialog returns a nullable bool, so comparing with true treats both Cancel
            // (false) and null as no choice.
            if (true == dialog.ShowDialog())
            {
                // Built from the chosen path, which the user may have typed in freely, so it need
                // not follow the proposed pattern.
                FileInfo fileinfo = new FileInfo(dialog.FileName);

                // Config: remember latest path
                _appConfig.Set(CONFIG.KEYS.FOLDER_LBL, fileinfo.DirectoryName);

                // Update the admin data concerning the tool version
                _labelFile.AdminData.DocRevisions.First().Tool = TOOL_REF;

                // The tool reference on the first document revision is set just before this call,
                // so the saved file records this tool; First throws if the revision list is empty.
                _labelFile.SaveAs(fileinfo);

                // Reads the name back from _labelFile after SaveAs, so the window shows the file
                // that was just written.
                tbLabelFileName.Text = _labelFile.LabelFileInfo.Name;
                // Keeps the tooltip in step with the new file name.
                UpdateLabelFileNameToolTip();

                // Verify that the label file name matches the expected name
                if (false == _labelFile.LabelFileInfo.Name.Contains(_labelFile.DdtVariant))
                {
                    // The check is an ordinal, case-sensitive substring test. Example:
                    // Label_ABC.xml with variant ABC passes, while Labels.xml fails and the error
                    // shows both expected names, Label_ABC.xml and Src_Label_ABC.xml. The file has
                    // already been saved at this point; the message only warns.
                    string msg = string.Format(Properties.Resources.ERR_DdtVariantNotMatchLabelFileName, _labelFile.LabelFileInfo.Name, _labelFile.DdtVariant, "Label_" + _labelFile.DdtVariant + ".xml", "Src_Label_" + _labelFile.DdtVariant + ".xml");
                    // The dialog shows an OK button only and leaves the file that was just written
                    // as it is.
                    MessageBox.Show(msg, Properties.Resources.msbTitError, MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Exports the label file to an .xlsx workbook when IsExportAllowed agrees, and then offers
        /// to open it when Excel is registered on the machine.
        /// </summary>
        private void MniExport2Excel_Click(object sender,
                                            RoutedEventArgs e)
        {
            // Without this check, the handler does nothing at all, not even open the dialog.
            if (this.IsExportAllowed())
            {
                // The start folder for Excel exports is kept apart from the label and CSV folders.
                SaveFileDialog dialog = new SaveFileDialog();

                // Config: remember latest path
                if (string.Empty != _appConfig.Get(CONFIG.KEYS.FOLDER_XLS))
                {
                    // Used only when a folder was stored before.
                    dialog.InitialDirectory = _appConfig.Get(CONFIG.KEYS.FOLDER_XLS);
                }

                // Right name for these files
                dialog.FileName = Path.GetFileNameWithoutExtension(_labelFile.LabelFileInfo.Name) + "_Export";
                // Example: a label file named Label_ABC.xml gives the proposed name
                // Label_ABC_Export.
                dialog.Filter = "Excel file (*.xlsx)|*.xlsx";

                // Compared with true because ShowDialog returns a nullable bool.
                if (true == dialog.ShowDialog())
                {
                    // The folder is saved as the start folder for the next export, even if the
                    // export below is refused.
                    FileInfo fileinfo = new FileInfo(dialog.FileName);

                    // Config: remember latest path
                    _appConfig.Set(CONFIG.KEYS.FOLDER_XLS, fileinfo.DirectoryName);

                    // A file that exists and is held open elsewhere is reported and not written; a
                    // new or unlocked file goes on to the export.
                    if ((true == fileinfo.Exists) && (true == TFiles.IsFileLocked(fileinfo)))
                    {
                        // The message names the locked file, and the export is skipped.
                        MessageBox.Show(string.Format(Properties.Resources.msbMsgFileIsUsed, fileinfo.Name),
                                     Properties.Resources.msbTitError);
                    }
                    else
                    {
                        // The tool version is passed along with the target file.
                        _labelFile.ExportToExcel(fileinfo, TOOL_VERSION);


                        // GetTypeFromProgID returns null when the ProgID is not registered, which
                        // is taken here to mean Excel is not installed; only the done message is
                        // shown then.
                        if (null == Type.GetTypeFromProgID("Excel.Application"))
                        {
                            // Excel not installed
                            MessageBox.Show(Properties.Resources.msbMsgExportDone,
                                         Properties.Resources.msbTitInfo,
                                         MessageBoxButton.OK);
                        }
                        else
                        {
                            // Excel is registered, so the user is asked whether to open the
                            // result; only Yes opens it.
                            if (MessageBoxResult.Yes == MessageBox.Show(Properties.Resources.msbMsgExportDone + System.Environment.NewLine + Properties.Resources.msbMsgOpenFile,
                                                                     Properties.Resources.msbTitInfo,
                                                                     MessageBoxButton.YesNo))
                            {
                                // Open the file
                                Process.Start(fileinfo.FullName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports the label file to CSV, with the same guard, folder memory and lock check as the
        /// Excel export.
        /// </summary>
        private void MniExport2Csv_Click(object sender,
                                            RoutedEventArgs e)
        {
            // Nothing happens when export is not allowed.
            if (this.IsExportAllowed())
            {
                // CSV exports keep their own start folder key, apart from the Excel and label
                // folders.
                SaveFileDialog dialog = new SaveFileDialog();

                // Config: remember latest path
                if (string.Empty != _appConfig.Get(CONFIG.KEYS.FOLDER_CSV))
                {
                    // Applied only when the stored value is not empty.
                    dialog.InitialDirectory = _appConfig.Get(CONFIG.KEYS.FOLDER_CSV);
                }

                // Right name for these files
                dialog.FileName = "Export_" + Path.GetFileNameWithoutExtension(_labelFile.LabelFileInfo.Name);
                // Example: Label_ABC.xml gives the proposed name Export_Label_ABC; the prefix
                // comes first here, where the Excel export puts its suffix last.
                dialog.Filter = "CSV file (*.csv)|*.csv";


                // Cancel or null from the nullable result ends the handler.
                if (true == dialog.ShowDialog())
                {
                    // The folder of this file becomes the next CSV start folder.
                    FileInfo fileinfo = new FileInfo(dialog.FileName);

                    // Config: remember latest path
                    _appConfig.Set(CONFIG.KEYS.FOLDER_CSV, fileinfo.DirectoryName);

                    // Existing files that are locked are refused with a message; all other paths
                    // are written.
                    if ((fileinfo.Exists == true) && (true == TFiles.IsFileLocked(fileinfo)))
                    {
                        // The message names the file that is in use, and nothing is written.
                        MessageBox.Show(string.Format(Properties.Resources.msbMsgFileIsUsed, fileinfo.Name),
                                     Properties.Resources.msbTitError);
                    }
                    else
                    {
                        // Unlike the Excel export, no tool version is passed.
                        _labelFile.ExportToCsv(fileinfo);

                        // The open prompt for the CSV also depends on Excel being registered;
                        // without it only the done message appears.
                        if (null == Type.GetTypeFromProgID("Excel.Application"))
                        {
                            // Excel not installed
                            MessageBox.Show(Properties.Resources.msbMsgExportDone,
                                         Properties.Resources.msbTitInfo,
                                         MessageBoxButton.OK);
                        }
                        else
                        {
                            // Opens the CSV with the shell's associated program, and only when the
                            // user answers Yes.
                            if (MessageBoxResult.Yes == MessageBox.Show(Properties.Resources.msbMsgExportDone + System.Environment.NewLine + Properties.Resources.msbMsgOpenFile,
                                                                     Properties.Resources.msbTitInfo,
                                                                     MessageBoxButton.YesNo))
                            {
                                // Open the file
                                Process.Start(fileinfo.FullName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the admin data of the loaded label file, or a no-file message when none is loaded.
        /// </summary>
        private void MniAboutLabelFile_Click(object sender,
                                             RoutedEventArgs e)
        {
            // Set in both branches below before it is shown.
            string msg;
            // The null check comes first, so IsLabelFileLoaded is read only on an existing object.
            if ((null == _labelFile) || (!_labelFile.IsLabelFileLoaded))
            {
                // A missing label file object and a file that is not loaded both give the same
                // message.
                msg = Properties.Resources.msbMsgNoLabelFileLoaded;
            }
            else
            {
                // The admin data's own text form is what the box shows.
                msg = _labelFile.AdminData.ToString();
            }
            // The box title is a fixed English string, unlike the resource titles used elsewhere.
            MessageBox.Show(msg, "Label File Information");
        }

        /// <summary>
        /// Shows the collected ECU list messages under a title that matches the list status.
        /// </summary>
        private void MniAboutEcuListFile_Click(object sender,
                                        RoutedEventArgs e)
        {
            // Only Warning and Error show a box; any other status makes the menu item do nothing.
            switch (_eculist.Status)
            {
                // Both cases show the same message text; only the title changes.
                case EcuList.StatusValues.Warning:
                    MessageBox.Show(_ecuListMessages, Properties.Resources.msbTitEcuListWarnings);
                    break;
                // Errors use their own resource title, with the same stored message text.
                case EcuList.StatusValues.Error:
                    MessageBox.Show(_ecuListMessages, Properties.Resources.msbTitEcuListErrors);
                    break;
            }
        }

        #endregion Main Constants

    } // class MainWindow
} // namespace
