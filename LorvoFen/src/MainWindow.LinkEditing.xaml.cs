using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using Tools;
using Tools.Strings;

using BaseLabelsLibrary;

using DdtLibrary;

using LabelFileLibrary;


using Label = LabelFileLibrary.Label;

namespace LorvoFen
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// The text block and the button always show opposite things. When the text shows the local
        /// base update date, the button offers the file name, and the reverse. The button caption
        /// is therefore the view a click will switch to.
        /// </summary>
        private void DisplayLocalLabelBaseInfo()
        {
            if (_localDataBaseDisplayUpdateDate == true)
            {
                tbToogleLocalBaseInfo.Text = String.Format(Properties.Resources.tbLocalBaseLabelUpdateDate, _baseLabels.OffLineFileUpdatedDate);
                btToogleLocalBaseInfo.Content = Properties.Resources.btLocalBaseLabelFileName;
            }
            else
            {
                tbToogleLocalBaseInfo.Text = String.Format(Properties.Resources.tbLocalBaseLabelFileName, _baseLabels.OffLineFullPathName);
                btToogleLocalBaseInfo.Content = Properties.Resources.btLocalBaseLabelUpdateDate;
            }
        }

        /// <summary>
        /// Shows the error message held by the local label base as it is, with no formatting or
        /// filtering.
        /// </summary>
        private void BtBaseLabelState_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(_baseLabels.ErrorMessage, Properties.Resources.msbTitInfo);
        }

        /// <summary>
        /// Lists the labels the local base reports as wrong, one line each in the form "Id --&gt;
        /// FullName". If the list is empty, the box shows only the heading text.
        /// </summary>
        private void BtBaseLabelWrongLabel_Click(object sender, RoutedEventArgs e)
        {
            string Message = Properties.Resources.msbMsgWrongLabelsList;
            foreach (RefLabel Ecu in _baseLabels.WrongLabels)
            {
                Message = TString.Messages.AddLineFeed(Message, Ecu.Id + " --> " + Ecu.FullName);
            }
            MessageBox.Show(Message, Properties.Resources.msbTitInfo);
        }

        /// <summary>
        /// Same layout as the wrong-label list, but for labels the local base reports as
        /// duplicated. If there are none, only the heading is shown.
        /// </summary>
        private void BtBaseLabelDuplicatedLabel_Click(object sender, RoutedEventArgs e)
        {
            string Message = Properties.Resources.msbMsgDuplicateLabelsList;
            foreach (RefLabel Ecu in _baseLabels.DuplicatedLabels)
            {
                Message = TString.Messages.AddLineFeed(Message, Ecu.Id + " --> " + Ecu.FullName);
            }
            MessageBox.Show(Message, Properties.Resources.msbTitInfo);
        }

        /// <summary>
        /// Lists ECU names the local base reports as wrong, one name per line under the heading.
        /// </summary>
        private void BtBaseLabelWrongEcu_Click(object sender, RoutedEventArgs e)
        {
            string Message = Properties.Resources.msbMsgWrongEcusList;
            foreach (string Name in _baseLabels.WrongEcusNames)
            {
                Message = TString.Messages.AddLineFeed(Message, Name);
            }
            MessageBox.Show(Message, Properties.Resources.msbTitInfo);
        }

        /// <summary>
        /// Lists ECU names the local base reports as duplicated, one name per line under the
        /// heading.
        /// </summary>
        private void BtBaseLabelDuplicatedEcu_Click(object sender, RoutedEventArgs e)
        {
            string Message = Properties.Resources.msbMsgDuplicateEcusList;
            foreach (string Name in _baseLabels.DuplicatedEcusNames)
            {
                Message = TString.Messages.AddLineFeed(Message, Name);
            }
            MessageBox.Show(Message, Properties.Resources.msbTitInfo);
        }

        /// <summary>
        /// Flips between showing the update date and showing the full path of the local base. The
        /// display is then redrawn so the text and the button caption stay in step with the flag.
        /// </summary>
        private void BtToogleLocalBaseInfo_Click(object sender, RoutedEventArgs e)
        {
            if (_localDataBaseDisplayUpdateDate == true)
            {
                _localDataBaseDisplayUpdateDate = false;
            }
            else
            {
                _localDataBaseDisplayUpdateDate = true;
            }
            DisplayLocalLabelBaseInfo();
        }

        /// <summary>
        /// Rebuilds the DDT-side context menu every time it opens, because the entries depend on
        /// the category of the selected label. A label must be selected in the label grid, since it
        /// is cast without a check. Categories not listed here leave the menu as it was.
        /// </summary>
        private void CmDdtFileLinks_Opened(object sender, RoutedEventArgs e)
        {
            switch (((Label)_sortLblFileLabelSelection.SelectedItem).Category)
            {

                // These categories offer Update only. Update replaces an existing link, so it
                // needs a selection in both the DDT grid and the link grid.
                case Labels.Categories.Write:
                case Labels.Categories.Io:
                case Labels.Categories.Routine:
                case Labels.Categories.Extended:
                    // Clearing first stops entries from an earlier opening, or another category,
                    // from piling up.
                    _sortDdtFileLinkSelection.ContextMenu.Items.Clear();
                    MenuItem msLblDdtUpdate = new MenuItem() { Header = Properties.Resources.mnihdUpdate, Tag = MenuItems.Tags.Update };
                    msLblDdtUpdate.Click += new RoutedEventHandler(Mni_UpdateItem);
                    msLblDdtUpdate.IsEnabled = false;
                    _sortDdtFileLinkSelection.ContextMenu.Items.Add(msLblDdtUpdate);
                    // Check secondary grid selection
                    if (_sortDdtFileLinkSelection.SelectedItem != null
                    && _sortLblFileLinkSelection.SelectedItem != null)
                    {
                        msLblDdtUpdate.IsEnabled = true;
                    }
                    break;
                // These categories also allow Add and Insert. Add needs only a DDT item. Update
                // needs a link as well. Insert also needs the link grid ordered by its common
                // order ascending.
                case Labels.Categories.Read:
                case Labels.Categories.Scripts:
                case Labels.Categories.Snapshot:
                case Labels.Categories.Fault:
                case Labels.Categories.DataSaving:
                    _sortDdtFileLinkSelection.ContextMenu.Items.Clear();
                    MenuItem msLblDdtAddNew = new MenuItem() { Header = Properties.Resources.mnihdAdd, Tag = MenuItems.Tags.Add };
                    msLblDdtAddNew.Click += new RoutedEventHandler(Mni_AddItem);
                    msLblDdtAddNew.IsEnabled = false;
                    _sortDdtFileLinkSelection.ContextMenu.Items.Add(msLblDdtAddNew);
                    MenuItem msLblDdtRefresh = new MenuItem() { Header = Properties.Resources.mnihdUpdate, Tag = MenuItems.Tags.Update };
                    msLblDdtRefresh.Click += new RoutedEventHandler(Mni_UpdateItem);
                    msLblDdtRefresh.IsEnabled = false;
                    _sortDdtFileLinkSelection.ContextMenu.Items.Add(msLblDdtRefresh);
                    MenuItem msLblDdtIns = new MenuItem() { Header = Properties.Resources.mnihdInsert, Tag = MenuItems.Tags.Insert };
                    msLblDdtIns.Click += new RoutedEventHandler(Mni_InsertItem);
                    msLblDdtIns.IsEnabled = false;
                    _sortDdtFileLinkSelection.ContextMenu.Items.Add(msLblDdtIns);

                    // Check secondary grid selection
                    if (_sortDdtFileLinkSelection.SelectedItem != null)
                    {
                        msLblDdtAddNew.IsEnabled = true;
                        if (_sortLblFileLinkSelection.SelectedItem != null)
                        {
                            msLblDdtRefresh.IsEnabled = true;
                            // Insert places the new link at the selected link's position. That
                            // position is only meaningful when the grid is shown in link order,
                            // ascending. With any other sort, the row the user picked would not
                            // match where the link lands.
                            if (_sortLblFileLinkSelection.SortSelection == ColumnsLblLinks.Tags.Common.Order
                            && _sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                            {
                                msLblDdtIns.IsEnabled = true;
                            }
                        }
                    }
                    break;
                // Dynamic diagnostic sessions offer Add and Insert but no Update here. Insert
                // follows the same order rule as above.
                case Labels.Categories.DataCalibration:
                    _sortDdtFileLinkSelection.ContextMenu.Items.Clear();
                    MenuItem msLblDynIdAdd = new MenuItem() { Header = Properties.Resources.mnihdAdd, Tag = MenuItems.Tags.Add };
                    msLblDynIdAdd.Click += new RoutedEventHandler(Mni_AddItem);
                    msLblDynIdAdd.IsEnabled = false;
                    _sortDdtFileLinkSelection.ContextMenu.Items.Add(msLblDynIdAdd);
                    MenuItem msLblDynIdIns = new MenuItem() { Header = Properties.Resources.mnihdInsert, Tag = MenuItems.Tags.Insert };
                    msLblDynIdIns.Click += new RoutedEventHandler(Mni_InsertItem);
                    msLblDynIdIns.IsEnabled = false;
                    _sortDdtFileLinkSelection.ContextMenu.Items.Add(msLblDynIdIns);
                    // Check secondary grid selection
                    if (_sortDdtFileLinkSelection.SelectedItem != null)
                    {
                        msLblDynIdAdd.IsEnabled = true;
                        if (_sortLblFileLinkSelection.SelectedItem != null
                        && _sortLblFileLinkSelection.SortSelection == ColumnsLblLinks.Tags.Common.Order
                        && _sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            msLblDynIdIns.IsEnabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Counterpart of the DDT menu for the link grid. It is rebuilt on each opening for the
        /// same reason, and it adds Remove for categories that support it.
        /// </summary>
        private void CmLblFileLinks_Opened(object sender, RoutedEventArgs e)
        {
            Labels.Categories category = ((Label)_sortLblFileLabelSelection.SelectedItem).Category;
            switch (category)
            {
                case Labels.Categories.Write:
                case Labels.Categories.Io:
                case Labels.Categories.Routine:
                case Labels.Categories.Extended:
                    _sortLblFileLinkSelection.ContextMenu.Items.Clear();
                    MenuItem msLblDataUpdate = new MenuItem() { Header = Properties.Resources.mnihdUpdate, Tag = MenuItems.Tags.Update };
                    msLblDataUpdate.Click += new RoutedEventHandler(Mni_UpdateItem);
                    msLblDataUpdate.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDataUpdate);
                    // Check secondary grid selection
                    if (_sortDdtFileLinkSelection.SelectedItem != null
                    && _sortLblFileLinkSelection.SelectedItem != null)
                    {
                        msLblDataUpdate.IsEnabled = true;
                    }
                    break;
                case Labels.Categories.Read:
                case Labels.Categories.Scripts:
                case Labels.Categories.Snapshot:
                case Labels.Categories.Fault:
                case Labels.Categories.DataSaving:
                    _sortLblFileLinkSelection.ContextMenu.Items.Clear();
                    MenuItem msLblDataAddNew = new MenuItem() { Header = Properties.Resources.mnihdAdd, Tag = MenuItems.Tags.Add };
                    msLblDataAddNew.Click += new RoutedEventHandler(Mni_AddItem);
                    msLblDataAddNew.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDataAddNew);

                    MenuItem msLblDataRefresh = new MenuItem() { Header = Properties.Resources.mnihdUpdate, Tag = MenuItems.Tags.Update };
                    msLblDataRefresh.Click += new RoutedEventHandler(Mni_UpdateItem);
                    msLblDataRefresh.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDataRefresh);
                    MenuItem msLblDataIns = new MenuItem() { Header = Properties.Resources.mnihdInsert, Tag = MenuItems.Tags.Insert };
                    msLblDataIns.Click += new RoutedEventHandler(Mni_InsertItem);
                    msLblDataIns.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDataIns);
                    MenuItem msLblDataRemove = new MenuItem() { Header = Properties.Resources.mnihdDel, Tag = MenuItems.Tags.Del };
                    msLblDataRemove.Click += new RoutedEventHandler(Mni_RemoveItem);
                    msLblDataRemove.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDataRemove);
                    // Check secondary grid selection
                    if (_sortDdtFileLinkSelection.SelectedItem != null)
                    {
                        msLblDataAddNew.IsEnabled = true;
                        // Remove is offered only while the list holds more than one link. The last
                        // remaining link can never be removed from this menu.
                        if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
                        {
                            msLblDataRemove.IsEnabled = true;
                        }
                        if (_sortLblFileLinkSelection.SelectedItem != null)
                        {
                            msLblDataRefresh.IsEnabled = true;
                            // Insert is allowed only in common order ascending, so the selected
                            // row's position matches the stored order.
                            if (_sortLblFileLinkSelection.SortSelection == ColumnsLblLinks.Tags.Common.Order
                            && _sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                            {
                                msLblDataIns.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case Labels.Categories.DataCalibration:
                    _sortLblFileLinkSelection.ContextMenu.Items.Clear();
                    MenuItem msLblDynIdAdd = new MenuItem() { Header = Properties.Resources.mnihdAdd, Tag = MenuItems.Tags.Add };
                    msLblDynIdAdd.Click += new RoutedEventHandler(Mni_AddItem);
                    msLblDynIdAdd.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDynIdAdd);
                    MenuItem msLblDynIdIns = new MenuItem() { Header = Properties.Resources.mnihdInsert, Tag = MenuItems.Tags.Insert };
                    msLblDynIdIns.Click += new RoutedEventHandler(Mni_InsertItem);
                    msLblDynIdIns.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDynIdIns);
                    MenuItem msLblDynIdRemove = new MenuItem() { Header = Properties.Resources.mnihdDel, Tag = MenuItems.Tags.Del };
                    msLblDynIdRemove.Click += new RoutedEventHandler(Mni_RemoveItem);
                    msLblDynIdRemove.IsEnabled = false;
                    _sortLblFileLinkSelection.ContextMenu.Items.Add(msLblDynIdRemove);
                    // Check secondary grid selection
                    if (_sortDdtFileLinkSelection.SelectedItem != null)
                    {
                        msLblDynIdAdd.IsEnabled = true;
                        // The more-than-one rule applies to session links too.
                        if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
                        {
                            msLblDynIdRemove.IsEnabled = true;
                        }
                        if (_sortLblFileLinkSelection.SelectedItem != null
                        && _sortLblFileLinkSelection.SortSelection == ColumnsLblLinks.Tags.Common.Order
                        && _sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            msLblDynIdIns.IsEnabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds a link built from the selected DDT item to the selected label. The DDT item's type
        /// must match the label category, because each "as" cast is used without a null check.
        /// Categories without a case add nothing but still refresh the views.
        /// </summary>
        private void AddItem()
        {
            Label lblItem = (Label)_sortLblFileLabelSelection.SelectedItem;
            // A wait cursor covers the edit and refresh. It is cleared only at the end of the
            // method.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            switch (lblItem.Category)
            {
                case Labels.Categories.Read:
                    DDT_DisplayServiceData ddtDatSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    ((Label_Rd)_sortLblFileLabelSelection.SelectedItem).AddNewDataLink(ddtDatSrv.Service, ddtDatSrv.Data);
                    break;
                case Labels.Categories.Scripts:
                    DDT_DisplayService ddtSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayService;
                    ((Label_Sc)_sortLblFileLabelSelection.SelectedItem).AddNewRqLink(ddtSrv.Service);
                    break;
                case Labels.Categories.Snapshot:
                    DDT_DisplayServiceData ddtResSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    ((Label_Sr)_sortLblFileLabelSelection.SelectedItem).AddNewDataLink(ddtResSrv.Service, ddtResSrv.Data);
                    break;
                case Labels.Categories.Fault:
                    DDT_DisplayDevice ddtDevFt = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayDevice;
                    ((Label_Ft)_sortLblFileLabelSelection.SelectedItem).AddNewDataLink(ddtDevFt.Device, ddtDevFt.FailureType);
                    break;
                case Labels.Categories.DataCalibration:
                    DDT_DID ddtDid = _sortDdtFileLinkSelection.SelectedItem as DDT_DID;
                    ((Label_Dc)_sortLblFileLabelSelection.SelectedItem).AddNewDid(ddtDid);
                    break;
                case Labels.Categories.DataSaving:
                    DDT_DID ddtDat = _sortDdtFileLinkSelection.SelectedItem as DDT_DID;
                    ((Label_Ds)_sortLblFileLabelSelection.SelectedItem).AddNewDataLink(ddtDat);
                    break;
            }
            // The labels are re-sorted with their current sort key, because the edit can change
            // values they are sorted by. The link list and the other views are then refreshed to
            // show the changed collection.
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            _sortLblFileLinkSelection.ListView.Items.Refresh();
            RefreshListviews();
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Replaces the selected link with one built from the selected DDT item. This is done as an
        /// insert followed by a remove rather than an in-place change.
        /// </summary>
        private void UpdateItem()
        {
            Label lblItem = (Label)_sortLblFileLabelSelection.SelectedItem;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            switch (lblItem.Category)
            {
                case Labels.Categories.Read:
                    DDT_DisplayServiceData ddtDatSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    DataLink_Rd lblDatLnkR = _sortLblFileLinkSelection.SelectedItem as DataLink_Rd;
                    ((Label_Rd)lblItem).InsertNewDataLink(ddtDatSrv.Service, ddtDatSrv.Data, lblDatLnkR.SubName);
                    lblItem.RemoveLink(lblDatLnkR);
                    break;
                case Labels.Categories.Write:
                    DDT_DisplayServiceData ddtDatSrvW = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    DataLink_Wt lblDatLnkW = _sortLblFileLinkSelection.SelectedItem as DataLink_Wt;
                    ((Label_Wt)lblItem).InsertNewDataLink(ddtDatSrvW.Service, ddtDatSrvW.Data, lblDatLnkW.SubName);
                    lblItem.RemoveLink(lblDatLnkW);
                    break;
                case Labels.Categories.Io:
                    DDT_DisplayService ddtSrvIo = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayService;
                    DataLink_Io lblDatLnkIo = _sortLblFileLinkSelection.SelectedItem as DataLink_Io;
                    ((Label_Io)lblItem).InsertNewDataLink(ddtSrvIo.Service, lblDatLnkIo.SubName);
                    lblItem.RemoveLink(lblDatLnkIo);
                    break;
                case Labels.Categories.Routine:
                    DDT_DisplayService ddtSrvRt = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayService;
                    DataLink_Rt lblDatLnkRt = _sortLblFileLinkSelection.SelectedItem as DataLink_Rt;
                    ((Label_Rt)lblItem).InsertNewDataLink(ddtSrvRt.Service, lblDatLnkRt.SubName);
                    lblItem.RemoveLink(lblDatLnkRt);
                    break;
                case Labels.Categories.Scripts:
                    DDT_DisplayService ddtSrvSc = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayService;
                    RqLink_Sc lblDatLnkSc = _sortLblFileLinkSelection.SelectedItem as RqLink_Sc;
                    ((Label_Sc)lblItem).InsertNewRqLink(ddtSrvSc.Service, lblDatLnkSc.SubName);
                    lblItem.RemoveLink(lblDatLnkSc);
                    break;
                case Labels.Categories.Snapshot:
                    DDT_DisplayServiceData ddtSrvRoSr = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    DataLink_Sr lblDatLnkSr = _sortLblFileLinkSelection.SelectedItem as DataLink_Sr;
                    ((Label_Sr)lblItem).InsertNewDataLink(ddtSrvRoSr.Service, ddtSrvRoSr.Data, lblDatLnkSr.SubName);
                    lblItem.RemoveLink(lblDatLnkSr);
                    break;
                case Labels.Categories.Extended:
                    DDT_DisplayServiceData ddtSrvRoEx = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    DataLink_Ex lblDatLnkEx = _sortLblFileLinkSelection.SelectedItem as DataLink_Ex;
                    ((Label_Ex)lblItem).InsertNewDataLink(ddtSrvRoEx.Service, ddtSrvRoEx.Data, lblDatLnkEx.SubName);
                    lblItem.RemoveLink(lblDatLnkEx);
                    break;
                case Labels.Categories.Fault:
                    DDT_DisplayDevice ddtDevFt = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayDevice;
                    DataLink_Ft lblDatLnkFt = _sortLblFileLinkSelection.SelectedItem as DataLink_Ft;
                    ((Label_Ft)lblItem).InsertNewDataLink(ddtDevFt.Device, ddtDevFt.FailureType, lblDatLnkFt.SubName);
                    lblItem.RemoveLink(lblDatLnkFt);
                    break;
                case Labels.Categories.DataSaving:
                    DDT_DID ddtDat = _sortDdtFileLinkSelection.SelectedItem as DDT_DID;
                    DataLink_Ds lblDatLnkDs = _sortLblFileLinkSelection.SelectedItem as DataLink_Ds;
                    ((Label_Ds)lblItem).InsertNewDataLink(ddtDat, lblDatLnkDs.SubName);
                    lblItem.RemoveLink(lblDatLnkDs);
                    break;
            }
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            _sortLblFileLinkSelection.ListView.Items.Refresh();
            RefreshListviews();
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Inserts a link built from the selected DDT item at the position named by the selected
        /// link's SubName. The existing link is kept. The menus allow this only when the link grid
        /// is in common order ascending.
        /// </summary>
        private void InsertItem()
        {
            Label lblItem = (Label)_sortLblFileLabelSelection.SelectedItem;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            switch (lblItem.Category)
            {
                case Labels.Categories.Read:
                    DDT_DisplayServiceData ddtDatSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    ((Label_Rd)lblItem).InsertNewDataLink(ddtDatSrv.Service, ddtDatSrv.Data, ((LinkGeneric)_sortLblFileLinkSelection.SelectedItem).SubName);
                    break;
                case Labels.Categories.Scripts:
                    DDT_DisplayService ddtSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayService;
                    ((Label_Sc)lblItem).InsertNewRqLink(ddtSrv.Service, ((LinkGeneric)_sortLblFileLinkSelection.SelectedItem).SubName);
                    break;
                case Labels.Categories.Snapshot:
                    DDT_DisplayServiceData ddtResSrv = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayServiceData;
                    ((Label_Sr)lblItem).InsertNewDataLink(ddtResSrv.Service, ddtResSrv.Data, ((LinkGeneric)_sortLblFileLinkSelection.SelectedItem).SubName);
                    break;
                case Labels.Categories.Fault:
                    DDT_DisplayDevice ddtDevFt = _sortDdtFileLinkSelection.SelectedItem as DDT_DisplayDevice;
                    ((Label_Ft)lblItem).InsertNewDataLink(ddtDevFt.Device, ddtDevFt.FailureType, ((LinkGeneric)_sortLblFileLinkSelection.SelectedItem).SubName);
                    break;
                case Labels.Categories.DataCalibration:
                    // Session labels insert a whole DID relative to the selected link object,
                    // rather than by SubName.
                    DDT_DID ddtDid = _sortDdtFileLinkSelection.SelectedItem as DDT_DID;
                    ((Label_Dc)lblItem).InsertNewDid(ddtDid, ((DataLink_Dc)_sortLblFileLinkSelection.SelectedItem));
                    break;
                case Labels.Categories.DataSaving:
                    DDT_DID ddtDat = _sortDdtFileLinkSelection.SelectedItem as DDT_DID;
                    ((Label_Ds)lblItem).InsertNewDataLink(ddtDat, ((LinkGeneric)_sortLblFileLinkSelection.SelectedItem).SubName);
                    break;
            }
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            _sortLblFileLinkSelection.ListView.Items.Refresh();
            RefreshListviews();
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Removes the selected link. For dynamic diagnostic sessions, the user may instead remove
        /// the whole DID group. A false result from a removal is reported with the bottom-of-list
        /// message.
        /// </summary>
        private void RemoveItem()
        {
            Label lblItem = (Label)_sortLblFileLabelSelection.SelectedItem;
            LinkGeneric linkGen = (LinkGeneric)_sortLblFileLinkSelection.SelectedItem;
            // The menu and the button stay enabled when the user clears the link selection;
            // with no link selected there is nothing to remove.
            if (null == linkGen)
            {
                return;
            }
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            if (Labels.Categories.DataCalibration != lblItem.Category)
            {
                if (false == lblItem.RemoveLink(linkGen))
                {
                    MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitError);
                }
            }
            else
            {
                Label_Dc lblDynIdGrp = lblItem as Label_Dc;
                DataLink_Dc dlkDynIdGrp = linkGen as DataLink_Dc;
                IEnumerable<DataLink_Dc> lstDatLnkGrp = null;
                // The group of links sharing the DDTRQLink is looked up only when that link is
                // non-empty. With an empty link the group stays null, and only the single link can
                // be removed.
                if (!String.Empty.Equals(dlkDynIdGrp.DDTRQLink))
                {
                    lstDatLnkGrp = lblDynIdGrp.GetDidDataLinks(dlkDynIdGrp.DDTRQLink);
                }

                // Links with an Undefined status get a Yes/No question. Yes removes the whole DID.
                // No removes nothing, even though the user asked to remove a link.
                if (LinkDid.StatusValues.Undefined == dlkDynIdGrp.Status)
                {
                    // A group of only one link is removed as a plain link, without asking.
                    if (null != lstDatLnkGrp && lstDatLnkGrp.Count() > 1)
                    {
                        if (MessageBoxResult.Yes == MessageBox.Show(Properties.Resources.msbMsgRemoveDid, Properties.Resources.msbTitInfo, MessageBoxButton.YesNo))
                        {
                            if (!lblDynIdGrp.RemoveDid(dlkDynIdGrp))
                            {
                                MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitError);
                            }
                        }
                    }
                    else
                    {
                        if (false == lblItem.RemoveLink(linkGen))
                        {
                            MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitError);
                        }
                    }
                }
                else
                {
                    // For other statuses the user can choose. Yes removes the whole DID, No
                    // removes only the selected link, and Cancel, or closing the box, removes
                    // nothing.
                    if (null != lstDatLnkGrp && lstDatLnkGrp.Count() > 1)
                    {
                        switch (MessageBox.Show(Properties.Resources.msbMsgSeveralDataLinkToRemove, Properties.Resources.msbTitInfo, MessageBoxButton.YesNoCancel))
                        {
                            case MessageBoxResult.Yes:
                                if (!lblDynIdGrp.RemoveDid(dlkDynIdGrp))
                                {
                                    MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitError);
                                }
                                break;
                            case MessageBoxResult.No:
                                if (false == lblItem.RemoveLink(linkGen))
                                {
                                    MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitError);
                                }
                                break;
                        }
                    }
                    else
                    {
                        if (false == lblItem.RemoveLink(linkGen))
                        {
                            MessageBox.Show(Properties.Resources.msbMsgInfBottomOfList, Properties.Resources.msbTitError);
                        }
                    }
                }
            }
            // The refresh runs after every branch, including when the user declined, so the views
            // always match the label state.
            SortLblFileLabels(_sortLblFileLabelSelection.SortSelection);
            _sortLblFileLinkSelection.ListView.Items.Refresh();
            RefreshListviews();
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Moves the selected link one place up. Session links move their whole DID. A false result
        /// is taken to mean the link is already at the top.
        /// </summary>
        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            bool retVal = false;
            if (Labels.Categories.DataCalibration == ((Label)_sortLblFileLabelSelection.SelectedItem).Category)
            {
                retVal = ((DataLink_Dc)_sortLblFileLinkSelection.SelectedItem).MoveDidUp();
            }
            else
            {
                retVal = ((LinkGeneric)_sortLblFileLinkSelection.SelectedItem).MoveUp();
            }
            if (!retVal)
            {
                MessageBox.Show(Properties.Resources.msbMsgInfTopOfList, Properties.Resources.msbTitWarning);
            }
            else
            {
                // After a successful move, the link grid sort is reset to SubName ascending, so
                // the moved link appears in its new place.
                _sortLblFileLinkSelection.Clear();
                _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
            }
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

    }
}
