/*
 * Rebuilds the two link list views for the label selected in the label list. For each label
 * category, it copies the matching candidates from the loaded DDT file into a new list, removes
 * the ones the label already links, and binds what is left as the pick list. It then re-sorts the
 * label's own link list, shows or hides each list's context menu, and selects the first rows.
 * Last, it enables btnAdd and btnDel where the category allows. It reads
 * _sortLblFileLabelSelection and _labelFile and writes _mouseState, both sort wrappers and both
 * buttons, so _labelFile and its DdtFile must be loaded before it runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using DdtLibrary;
using EcuListLibrary;
using LabelFileLibrary;
using Brushes = System.Windows.Media.Brushes;
using Application = System.Windows.Application;
using TextBox = System.Windows.Controls.TextBox;
using Label = LabelFileLibrary.Label;

// ReSharper disable InvertIf
// ReSharper disable InconsistentNaming

namespace LorvoFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Methods

        /// <summary>
        /// Every handled category follows the same pattern: disable both buttons, copy and filter
        /// candidates, bind, then sort and select in each list. Add is enabled only in Read,
        /// Scripts, Snapshot, Fault, DataCalibration and DataSaving, and only when candidates
        /// remain. Delete is enabled only in those same categories, and only when the link list has
        /// two or more rows.
        /// </summary>
        private void RefreshListviews()
        {
            // Start clean
            _mouseState = MouseStates.Release;

            // Point on LblFile selection
            var selectedLabel = (Label)_sortLblFileLabelSelection.SelectedItem;
            // The cast above needs a Label to be selected: a null SelectedItem makes this Category
            // read throw a NullReferenceException.
            switch (selectedLabel.Category)
            {
                // Categories not listed return at once, so the buttons, list sources and menus
                // keep whatever the last refresh left.
                default:
                    return;

                case Labels.Categories.Read:
                {
                    // Both buttons start disabled in every case, so a switch between categories
                    // never keeps the previous label's button state.
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    List<DDT_DisplayServiceData> unlinkedItems;
                    // The label type narrows the candidates: Parameter labels see only parameter
                    // reads, State labels only state reads, and any other type sees every read
                    // data item.
                    switch (selectedLabel.LabelType)
                    {
                        case Labels.Types.Parameter:
                            // Each source is copied into a new list, so removing linked items
                            // below changes only this copy and not the DDT file's collection.
                            unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataReadParams);
                            break;

                        case Labels.Types.State:
                            unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataReadStates);
                            break;

                        default:
                            unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataReadAll);
                            break;
                    }
                    // The explicit DataLink_Rd loop type casts each link, so a link of another
                    // type throws InvalidCastException.
                    foreach (DataLink_Rd dataLink in selectedLabel.DataLinks)
                    {
                        // Each link removes at most one candidate: the first whose data name and
                        // service name both match. Example: candidates A(S1, D1) and B(S1, D2)
                        // with one link (DDTLink D1, DDTRQLink S1) leave only B.
                        var foundItem = unlinkedItems.Find(x => x.DataName == dataLink.DDTLink && x.ServiceName == dataLink.DDTRQLink);
                        if(foundItem != null)
                        {
                            unlinkedItems.Remove(foundItem);
                        }
                    }
                    // The items that are not yet linked become the source from which new links are
                    // picked.
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    // Add is offered only when at least one unlinked candidate is left; the first
                    // row is then selected.
                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        btnAdd.IsEnabled = true;
                        // The copied list keeps the DDT file's order, so the column the user last
                        // sorted by is applied again.
                        SortLvDdtFileLinkDidValueServiceData(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        // With nothing left to link, the pick list's context menu is hidden.
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    // Count is never negative, so this tests for no invalid links. Only then is
                    // the link list reset to Order ascending; while any link is invalid, the
                    // user's current sort column and direction stay as they are.
                    if(0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    // The link list's items are not reassigned in this method; here they are only
                    // re-sorted, given a menu and a first-row selection.
                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkServiceData(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;

                        // Delete needs at least two rows, so a single remaining link leaves Delete
                        // disabled and the label can't drop its last link through this button.
                        if (1 < _sortLblFileLinkSelection.ListView.Items.Count)
                        {
                            btnDel.IsEnabled = true;
                        }
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                case Labels.Categories.Write:
                {
                    // Links are only updated here, so both buttons stay disabled.
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    // All write data items are candidates, with no narrowing by label type as in
                    // Read and Snapshot.
                    var unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataWriteAll);
                    // Removal is one for one as in Read, matching data name and service name, but
                    // each link is cast to DataLink_Wt.
                    foreach (DataLink_Wt dataLink in selectedLabel.DataLinks)
                    {
                        var foundItem = unlinkedItems.Find(x => x.DataName == dataLink.DDTLink && x.ServiceName == dataLink.DDTRQLink);
                        if (foundItem != null)
                        {
                            unlinkedItems.Remove(foundItem);
                        }
                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvDdtFileLinkDidValueServiceData(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    // No row count in this case enables Delete.
                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkServiceData(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Io candidates are whole services rather than data items, so they are matched by
                // service name alone, and neither button is enabled.
                case Labels.Categories.Io:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    var unlinkedItems = new List<DDT_DisplayService>(_labelFile.DdtFile.Services.DisplayServiceIo);
                    foreach (DataLink_Io dataLink in selectedLabel.DataLinks)
                    {
                        // Only links whose DDTLink is exactly the empty string remove a service; a
                        // link naming a data item, or with a null DDTLink, removes nothing.
                        // Example: links ("", S1) and (D2, S2) remove only S1.
                        if (string.Empty == dataLink.DDTLink)
                        {
                            var foundItem = unlinkedItems.Find(x => x.ServiceName == dataLink.DDTRQLink);
                            if (foundItem != null)
                            {
                                unlinkedItems.Remove(foundItem);
                            }
                        }

                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        // Service lists use the frame-service sorter rather than the data sorter
                        // used for Read, Write and Snapshot.
                        SortLvDdtFileLinkFrameService(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkServiceData(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Mirrors Io, using routine services, DataLink_Rt links and the same empty-DDTLink
                // rule; neither button is enabled.
                case Labels.Categories.Routine:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    var unlinkedItems = new List<DDT_DisplayService>(_labelFile.DdtFile.Services.DisplayServiceRoutine);
                    foreach (DataLink_Rt dataLink in selectedLabel.DataLinks)
                    {
                        if (string.Empty == dataLink.DDTLink)
                        {
                            var foundItem = unlinkedItems.Find(x => x.ServiceName == dataLink.DDTRQLink);
                            if (foundItem != null)
                            {
                                unlinkedItems.Remove(foundItem);
                            }
                        }

                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvDdtFileLinkFrameService(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkServiceData(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Scripts are never subtracted: every script service stays selectable however many
                // the label already links, so a script that was added is offered again.
                case Labels.Categories.Scripts:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    var unlinkedItems = new List<DDT_DisplayService>(_labelFile.DdtFile.Services.DisplayServiceScripts);
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        btnAdd.IsEnabled = true;
                        SortLvDdtFileLinkFrameService(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        // The link list uses the scripts sorter, and Delete again requires two or
                        // more rows.
                        SortLvLblFileLinkScripts(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;

                        if (1 < _sortLblFileLinkSelection.ListView.Items.Count)
                        {
                            btnDel.IsEnabled = true;
                        }
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // The candidate choice by label type and the matching are the same as in Read,
                // with links cast to DataLink_Sr, and Add and Delete are enabled under the same
                // conditions.
                case Labels.Categories.Snapshot:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    List<DDT_DisplayServiceData> unlinkedItems;
                    switch (selectedLabel.LabelType)
                    {
                        case Labels.Types.Parameter:
                            unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataReadParams);
                            break;

                        case Labels.Types.State:
                            unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataReadStates);
                            break;

                        default:
                            unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataReadAll);
                            break;
                    }
                    foreach (DataLink_Sr dataLink in selectedLabel.DataLinks)
                    {
                        var foundItem = unlinkedItems.Find(x => x.DataName == dataLink.DDTLink && x.ServiceName == dataLink.DDTRQLink);
                        if (foundItem != null)
                        {
                            unlinkedItems.Remove(foundItem);
                        }
                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        btnAdd.IsEnabled = true;
                        SortLvDdtFileLinkDidValueServiceData(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkServiceData(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;

                        if (1 < _sortLblFileLinkSelection.ListView.Items.Count)
                        {
                            btnDel.IsEnabled = true;
                        }
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Extended data items use their own source and DataLink_Ex links, matched by data
                // name and service name; neither button is enabled.
                case Labels.Categories.Extended:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    var unlinkedItems = new List<DDT_DisplayServiceData>(_labelFile.DdtFile.Services.DisplayServiceDataExtendeds);
                    foreach (DataLink_Ex dataLink in selectedLabel.DataLinks)
                    {
                        var foundItem = unlinkedItems.Find(x => x.DataName == dataLink.DDTLink && x.ServiceName == dataLink.DDTRQLink);
                        if (foundItem != null)
                        {
                            unlinkedItems.Remove(foundItem);
                        }
                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        // The pick list is sorted with the frame-service-data sorter, which
                        // differs from the one Read uses.
                        SortLvDdtFileLinkFrameServiceData(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkServiceData(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Fault candidates are DTC devices from the DDT file's device set instead of
                // services.
                case Labels.Categories.Fault:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    var unlinkedItems = new List<DDT_DisplayDevice>(_labelFile.DdtFile.Devices.DTCs);
                    // Linked entries come from _labelFile.Fault.LinkedDTC rather than
                    // selectedLabel.DataLinks, while the invalid-link test below still reads
                    // DataLinks. A device is removed when its device value and failure type both
                    // match a linked DTC's ID and failure type, one device for each linked DTC.
                    foreach (DTC_Info dtcInfo in _labelFile.Fault.LinkedDTC)
                    {
                        var foundItem = unlinkedItems.Find(x => x.DeviceValue == dtcInfo.DTC_ID && x.FailureTypeValue == dtcInfo.DTC_FT);
                        if (foundItem != null)
                        {
                            unlinkedItems.Remove(foundItem);
                        }
                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        btnAdd.IsEnabled = true;
                        // Devices have their own pick-list sorter, and the link list below uses
                        // the fault sorter.
                        SortLvDdtFileLinkDevice(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkFault(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;

                        if (1 < _sortLblFileLinkSelection.ListView.Items.Count)
                        {
                            btnDel.IsEnabled = true;
                        }
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Calibration candidates are DIDs chosen by label type: DcalComplex labels get the
                // complex set, and every other type gets the simple set.
                case Labels.Categories.DataCalibration:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    List<DDT_DID> unlinkedItems;
                    if (Labels.Types.DcalComplex == selectedLabel.LabelType)
                    {
                        unlinkedItems = new List<DDT_DID>(_labelFile.DdtFile.Services.DisplatDidDCALComplexe);
                    }
                    else
                    {
                        unlinkedItems = new List<DDT_DID>(_labelFile.DdtFile.Services.DisplayDidDCALSimple);
                    }
                    // The loop walks backwards so RemoveAt never shifts an index still to be
                    // visited. Unlike the other cases, every DID whose value equals any link's
                    // LbdValue is removed, duplicates included. Example: values [V1, V2, V1] with
                    // one link LbdValue V1: index 2 is removed, index 1 kept, index 0 removed,
                    // leaving [V2].
                    for (var index = unlinkedItems.Count() - 1; 0 <= index; index--)
                    {
                        // Cast<DataLink_Dc> throws InvalidCastException if any link is of another
                        // type. Each index scans all links again, so the work grows with the
                        // number of candidates times the number of links.
                        if (0 < selectedLabel.DataLinks.Cast<DataLink_Dc>().Where(x => x.LbdValue == unlinkedItems.ElementAt(index).Value).Count())
                        {
                            unlinkedItems.RemoveAt(index);
                        }
                    }

                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        btnAdd.IsEnabled = true;
                        // DIDs are sorted by the DID value/name sorter, which DataSaving shares.
                        SortLvDdtFileLinkDidValueDidName(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        SortLvLblFileLinkDcal(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;

                        if (1 < _sortLblFileLinkSelection.ListView.Items.Count)
                        {
                            btnDel.IsEnabled = true;
                        }
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;

                // Data-saving DIDs come from one source with no split by label type.
                case Labels.Categories.DataSaving:
                {
                    btnAdd.IsEnabled = false;
                    btnDel.IsEnabled = false;

                    var unlinkedItems = new List<DDT_DID>(_labelFile.DdtFile.Services.DisplayDidDataSaving);
                    foreach (DataLink_Ds dataLink in selectedLabel.DataLinks)
                    {
                        // A DID matches when its value equals the link's DIDValue or its name
                        // equals the link's DDTRQLink, and only the first match in list order is
                        // removed per link. Example: link (DIDValue X, DDTRQLink N) with
                        // candidates [(X, A), (Y, N)] removes (X, A) and leaves (Y, N).
                        var foundItem = unlinkedItems.Find(x => x.Value == dataLink.DIDValue || x.Name == dataLink.DDTRQLink);
                        if (foundItem != null)
                        {
                            unlinkedItems.Remove(foundItem);
                        }
                    }
                    _sortDdtFileLinkSelection.ItemsSource = unlinkedItems;

                    if (0 < _sortDdtFileLinkSelection.ListView.Items.Count)
                    {
                        btnAdd.IsEnabled = true;
                        SortLvDdtFileLinkDidValueDidName(_sortDdtFileLinkSelection.SortSelection);
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
                    }
                    else
                    {
                        _sortDdtFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }

                    if (0 >= selectedLabel.DataLinks.Where(x => false == x.IsValid).Count())
                    {
                        _sortLblFileLinkSelection.SortSelection = ColumnsLblLinks.Tags.Common.Order;
                        _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                    }

                    if (0 < _sortLblFileLinkSelection.ListView.Items.Count)
                    {
                        // Data-saving links use their own sorter, and Delete follows the same
                        // two-row rule as the other categories that enable it.
                        SortLvLblFileLinkDataSaving(_sortLblFileLinkSelection.SortSelection);
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Visible;
                        _sortLblFileLinkSelection.ListView.SelectedIndex = 0;

                        if (1 < _sortLblFileLinkSelection.ListView.Items.Count)
                        {
                            btnDel.IsEnabled = true;
                        }
                    }
                    else
                    {
                        _sortLblFileLinkSelection.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                } break;
            }
        }

        #endregion
    }
}
