/*
 * Implements click-to-sort for the window's list views: the label-file labels list, the label-file
 * link lists and the DDT file link lists. Three shared selection objects carry state between
 * clicks: the list view being sorted, the last sorted column tag and the current direction. Each
 * entry point first toggles the direction against the remembered tag. A per-list method then
 * clears the criteria, resets every header to plain text, marks the chosen header bold with an
 * arrow, adds a primary criterion and usually fixed tie-breakers, stores the tag and calls
 * Refresh. Finally the first row is scrolled into view and selected.
 */
using LorvoFen.Properties;
using EcuListLibrary;
using LabelFileLibrary;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace LorvoFen
{
    public partial class MainWindow : Window
    {

        #region Sorting of the Ddt file link listviews event

        /// <summary>
        /// SortLvDdtFileLinksEvent
        /// </summary>
        /// <param name="columnHeaderTag">columnHeaderTag</param>
        /// <param name="listView">listview selected/clicked</param>
        private void SortLvDdtFileLinksEvent(string columnHeaderTag, ListViewsDdt listView)
        {

            // The count check guards the Items[0] access at the end of this method. An empty list
            // is left alone, so its direction and remembered column stay as they were.
            if (_sortDdtFileLinkSelection.ListView.Items.Count > 0)
            {
                // Direction toggle: a column other than the remembered one always starts
                // ascending, and a repeat click flips the direction. Example: click Data
                // (ascending), Data again (descending), Data again (ascending), then Service
                // (ascending).
                if (_sortDdtFileLinkSelection.SortSelection != columnHeaderTag)
                {
                    _sortDdtFileLinkSelection.Direction = ListSortDirection.Ascending;
                }
                else if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Ascending)
                {
                    _sortDdtFileLinkSelection.Direction = ListSortDirection.Descending;
                }
                else
                {
                    _sortDdtFileLinkSelection.Direction = ListSortDirection.Ascending;
                }

                // Each case hands off to the sorter for that list view's column layout. The sorter
                // reads the Direction set above, so the toggle must run before this switch.
                switch (listView)
                {
                    //Did-Value - ServiceData
                    case ListViewsDdt.DidValueServiceData:
                        // This sorter has three columns: LidDidValue, Service and Data.
                        SortLvDdtFileLinkDidValueServiceData(columnHeaderTag);
                        break;

                    //Did-Value - Did
                    case ListViewsDdt.DidValueDidName:
                        // This sorter has two columns, DidValue and DidName, each sorted on a
                        // single key.
                        SortLvDdtFileLinkDidValueDidName(columnHeaderTag);
                        break;

                    //Frame - ServiceData
                    case ListViewsDdt.FrameServiceData:
                        // This sorter has three columns: Frame, Data and Service. Each adds a
                        // second, ascending key.
                        SortLvDdtFileLinkFrameServiceData(columnHeaderTag);
                        break;

                    //Frame - Service
                    case ListViewsDdt.FrameService:
                        // This sorter has two columns, Frame and Service, each sorted on a single
                        // key.
                        SortLvDdtFileLinkFrameService(columnHeaderTag);
                        break;

                    // Fault - Device
                    case ListViewsDdt.Device:
                        //No longer a DDT element
                        break;

                    // As with the Device case, an unlisted view reaches no sorter. Only its
                    // direction is toggled and its first row selected; its headers and criteria
                    // stay as they were.
                    default:
                        break;
                }
                // This runs after the sorter's Refresh, so Items[0] is the first row in the new
                // order. Scrolling to it and selecting index 0 brings the user back to the top of
                // the list.
                _sortDdtFileLinkSelection.ListView.ScrollIntoView(_sortDdtFileLinkSelection.ListView.Items[0]);
                _sortDdtFileLinkSelection.ListView.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sort the Ddt file link Did Value - Service & Data listviews
        /// </summary>
        /// <param name="columnHeaderTag">Column header tag selected</param>
        private void SortLvDdtFileLinkDidValueServiceData(string columnHeaderTag)
        {
            //Clear the list of sort criteria
            _sortDdtFileLinkSelection.Clear();

            //Reset column header text
            hdtbDdtFileLinkDidValueServiceData_DidValue.Text = Properties.Resources.hdLidDid;
            // All headers go back to their resource text before one is marked, so an old arrow is
            // never carried over. Without this reset a header that reads Data▲ would become Data▲▼
            // on the next click.
            hdtbDdtFileLinkDidValueServiceData_DataName.Text = Properties.Resources.hdData;
            hdtbDdtFileLinkDidValueServiceData_ServiceName.Text = Properties.Resources.hdService;

            //Reset font weight
            hdtbDdtFileLinkDidValueServiceData_DidValue.FontWeight = FontWeights.Normal;
            // Normal weight on every header means at most one header, the sorted one, is bold
            // afterwards.
            hdtbDdtFileLinkDidValueServiceData_DataName.FontWeight = FontWeights.Normal;
            hdtbDdtFileLinkDidValueServiceData_ServiceName.FontWeight = FontWeights.Normal;

            //When only one item do not sort
            if (_sortDdtFileLinkSelection.ListView.Items.Count > 1)
            {
                // With one or no items the criteria stay cleared and the headers stay plain.
                // SortSelection is also left unchanged, so the next toggle still compares against
                // the older tag.
                switch (columnHeaderTag)
                {
                    //Did/Value
                    case ColumnsDdtLinks.Tags.DidValueServiceData.LidDidValue:
                        // The marker pattern is bold weight plus ▼ for descending or ▲ for
                        // ascending. It always matches the direction stored in the selection
                        // object.
                        hdtbDdtFileLinkDidValueServiceData_DidValue.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDidValueServiceData_DidValue.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDidValueServiceData_DidValue.Text += "▲";
                        }
                        // LidDidValue is the only key here, because this column is itself the
                        // tie-breaker that the other two columns use.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.LidDidValue, _sortDdtFileLinkSelection.Direction);
                        break;

                    //Service
                    case ColumnsDdtLinks.Tags.DidValueServiceData.Service:
                        // The Service header is marked like the others, although its criteria are
                        // added after the Data branch's layout.
                        hdtbDdtFileLinkDidValueServiceData_ServiceName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDidValueServiceData_ServiceName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDidValueServiceData_ServiceName.Text += "▲";
                        }
                        // The primary key follows the toggled direction, while the LidDidValue key
                        // added next is always ascending. In a descending Service sort, rows that
                        // share a service still run from the lowest value to the highest.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Service, _sortDdtFileLinkSelection.Direction);

                        //IF Descending = selecting two Service columns are sorted normally;
                        //     does not become descending inside the same groep any longer
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.LidDidValue, ListSortDirection.Ascending);
                        break;

                    //Data
                    case ColumnsDdtLinks.Tags.DidValueServiceData.Data:
                        // The Data column is marked the same way; its tie-breaker matches the
                        // Service branch.
                        hdtbDdtFileLinkDidValueServiceData_DataName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDidValueServiceData_DataName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDidValueServiceData_DataName.Text += "▲";
                        }
                        // Data is sorted in the chosen direction, and the LidDidValue key added
                        // next is always ascending. Example: for a descending sort, Data Z rows
                        // come before Data A rows, and within each, values rise.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Data, _sortDdtFileLinkSelection.Direction);

                        //IF Descending = selecting two Data columns are sorted normally;
                        //     does not become descending inside the same groep any longer
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.LidDidValue, ListSortDirection.Ascending);
                        break;

                    // An unknown tag adds no criteria but is still stored as SortSelection below.
                    // Refresh then shows the list with no sort criteria at all.
                    default:
                        break;
                }
                //Save the selected column header
                _sortDdtFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh runs on every path, including the one-item path, so the cleared criteria
            // take effect even when nothing new was added.
            _sortDdtFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Sort the Ddt file link Did Value - Did listviews
        /// </summary>
        /// <param name="columnHeaderTag">Column header tag selected</param>
        private void SortLvDdtFileLinkDidValueDidName(string columnHeaderTag)
        {
            //Clear the list of sort criteria
            _sortDdtFileLinkSelection.Clear();

            //Reset column header text
            hdtbDdtFileLinkDidValueDidName_DidValue.Text = Properties.Resources.hdDidValue;
            // This resets both headers to their resource text and drops any old arrow.
            hdtbDdtFileLinkDidValueDidName_DidName.Text = Properties.Resources.hdDidName;

            //Reset font weight
            hdtbDdtFileLinkDidValueDidName_DidValue.FontWeight = FontWeights.Normal;
            // Both headers go back to normal weight before the chosen one is marked bold.
            hdtbDdtFileLinkDidValueDidName_DidName.FontWeight = FontWeights.Normal;

            //When only one item do not sort
            if (_sortDdtFileLinkSelection.ListView.Items.Count > 1)
            {
                // With one or no items the switch is skipped: no criteria, no arrow, and
                // SortSelection is left unchanged.
                switch (columnHeaderTag)
                {
                    //Did/Value
                    case ColumnsDdtLinks.Tags.DidValueDidName.DidValue:
                        // DidValue is marked bold with the arrow for the current direction.
                        hdtbDdtFileLinkDidValueDidName_DidValue.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDidValueDidName_DidValue.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDidValueDidName_DidValue.Text += "▲";
                        }
                        // This is a single key with no tie-breaker. Rows with equal DidValue get
                        // no further ordering from these criteria.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.DidValue, _sortDdtFileLinkSelection.Direction);
                        break;

                    //Did
                    case ColumnsDdtLinks.Tags.DidValueDidName.DidName:
                        // DidName is marked bold with the arrow for the current direction.
                        hdtbDdtFileLinkDidValueDidName_DidName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDidValueDidName_DidName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDidValueDidName_DidName.Text += "▲";
                        }
                        // DidName is also a single key in the chosen direction.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.DidName, _sortDdtFileLinkSelection.Direction);
                        break;

                    // An unknown tag leaves the criteria empty but is still remembered as the
                    // selected column.
                    default:
                        break;
                }
                //Save the selected column header
                _sortDdtFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh applies whatever criteria were added, or none.
            _sortDdtFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Sort the Ddt file link Frame - Service & Data listviews
        /// </summary>
        /// <param name="columnHeaderTag">Column header tag selected</param>
        private void SortLvDdtFileLinkFrameServiceData(string columnHeaderTag)
        {
            //Clear the list of sort criteria
            _sortDdtFileLinkSelection.Clear();

            // Reset column header text
            hdtbDdtFileLinkFrameServiceData_Template.Text  = Properties.Resources.hdFrame;
            // This resets all three headers to their resource texts. The frame header control's
            // name ends in Template but shows the frame text.
            hdtbDdtFileLinkFrameServiceData_DataName.Text  = Properties.Resources.hdData;
            hdtbDdtFileLinkFrameServiceData_ServiceName.Text = Properties.Resources.hdService;

            //Reset font weight
            hdtbDdtFileLinkFrameServiceData_Template.FontWeight  = FontWeights.Normal;
            // All three headers go back to normal weight before one is marked.
            hdtbDdtFileLinkFrameServiceData_DataName.FontWeight  = FontWeights.Normal;
            hdtbDdtFileLinkFrameServiceData_ServiceName.FontWeight = FontWeights.Normal;

            //When only one item do not sort
            if (_sortDdtFileLinkSelection.ListView.Items.Count > 1)
            {
                // With one or no items the switch is skipped and SortSelection is left unchanged.
                switch (columnHeaderTag)
                {
                    //Frame
                    case ColumnsDdtLinks.Tags.FrameServiceData.Frame:
                        // The Frame header is marked with bold weight and the direction arrow.
                        hdtbDdtFileLinkFrameServiceData_Template.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkFrameServiceData_Template.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkFrameServiceData_Template.Text += "▲";
                        }
                        // Frame is sorted in the toggled direction. The Data key on the next line
                        // is always ascending, so within one frame the data names rise even when
                        // frames are descending.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Frame, _sortDdtFileLinkSelection.Direction);
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Data, ListSortDirection.Ascending);
                        break;

                    //Data
                    case ColumnsDdtLinks.Tags.FrameServiceData.Data:
                        // The Data header is marked with bold weight and the direction arrow.
                        hdtbDdtFileLinkFrameServiceData_DataName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkFrameServiceData_DataName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkFrameServiceData_DataName.Text += "▲";
                        }
                        // Data is the primary key here, and Frame becomes the ascending
                        // tie-breaker. This is the reverse of the Frame branch above.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Data, _sortDdtFileLinkSelection.Direction);
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Frame, ListSortDirection.Ascending);
                        break;

                    //Service
                    case ColumnsDdtLinks.Tags.FrameServiceData.Service:
                        // The Service header is marked with bold weight and the direction arrow.
                        hdtbDdtFileLinkFrameServiceData_ServiceName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkFrameServiceData_ServiceName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkFrameServiceData_ServiceName.Text += "▲";
                        }
                        // Service follows the toggled direction, and Data breaks ties in ascending
                        // order.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Service, _sortDdtFileLinkSelection.Direction);
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Data, ListSortDirection.Ascending);
                        break;

                    // An unknown tag adds nothing but is still remembered below.
                    default:
                        break;
                }
                //Save the selected column header
                _sortDdtFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh is called on every path so the cleared or new criteria take effect.
            _sortDdtFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Sort the Ddt file link Frame - Service listviews
        /// </summary>
        /// <param name="columnHeaderTag">Column header tag selected</param>
        private void SortLvDdtFileLinkFrameService(string columnHeaderTag)
        {
            //Clear the list of sort criteria
            _sortDdtFileLinkSelection.Clear();

            // Reset column header text
            hdtbDdtFileLinkFrameService_Template.Text  = Properties.Resources.hdFrame;
            // This resets both headers of the Frame - Service list to their resource text.
            hdtbDdtFileLinkFrameService_ServiceName.Text = Properties.Resources.hdService;

            //Reset font weight
            hdtbDdtFileLinkFrameService_Template.FontWeight  = FontWeights.Normal;
            // Both headers go back to normal weight before the chosen one is marked.
            hdtbDdtFileLinkFrameService_ServiceName.FontWeight = FontWeights.Normal;

            //When only one item do not sort
            if (_sortDdtFileLinkSelection.ListView.Items.Count > 1)
            {
                // With one or no items nothing is marked and SortSelection is left unchanged.
                switch (columnHeaderTag)
                {
                    //Frame
                    case ColumnsDdtLinks.Tags.FrameService.Frame:
                        // The Frame header is marked with bold weight and the direction arrow.
                        hdtbDdtFileLinkFrameService_Template.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkFrameService_Template.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkFrameService_Template.Text += "▲";
                        }
                        // Frame is a single key with no tie-breaker in this list.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Frame, _sortDdtFileLinkSelection.Direction);
                        break;

                    //Service
                    case ColumnsDdtLinks.Tags.FrameService.Service:
                        // The Service header is marked with bold weight and the direction arrow.
                        hdtbDdtFileLinkFrameService_ServiceName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkFrameService_ServiceName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkFrameService_ServiceName.Text += "▲";
                        }
                        // Service is a single key in the chosen direction.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.Service, _sortDdtFileLinkSelection.Direction);
                        break;

                    default:
                        break;
                }
                //Save the selected column header
                _sortDdtFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh applies the new criteria, or none for an unknown tag or a short list.
            _sortDdtFileLinkSelection.Refresh();
        }

        /// <summary>
        /// Sort the Ddt file link Device listview (Fault)
        /// </summary>
        /// <param name="columnHeaderTag">Column header tag selected</param>
        private void SortLvDdtFileLinkDevice(string columnHeaderTag)
        {
            //Clear the list of sort criteria
            _sortDdtFileLinkSelection.Clear();

            //Reset column header text
            hdtbDdtFileLinkDevice_FaultCode.Text   = Properties.Resources.hdFaultCode;
            // This resets the fault code, failure type and device name headers to their resource
            // text.
            hdtbDdtFileLinkDevice_FailureType.Text = Properties.Resources.hdFailureType;
            hdtbDdtFileLinkDevice_DeviceName.Text  = Properties.Resources.hdDeviceName;

            //Reset font weight
            hdtbDdtFileLinkDevice_FaultCode.FontWeight   = FontWeights.Normal;
            // All three headers go back to normal weight before one is marked.
            hdtbDdtFileLinkDevice_FailureType.FontWeight = FontWeights.Normal;
            hdtbDdtFileLinkDevice_DeviceName.FontWeight  = FontWeights.Normal;

            //When only one item do not sort
            if (_sortDdtFileLinkSelection.ListView.Items.Count > 1)
            {
                // With one or no items the switch is skipped and SortSelection is left unchanged.
                switch (columnHeaderTag)
                {
                    //Fault
                    case ColumnsDdtLinks.Tags.DdtDevice.DeviceValue:
                        // The FaultCode header belongs to the DeviceValue tag and property.
                        hdtbDdtFileLinkDevice_FaultCode.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDevice_FaultCode.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDevice_FaultCode.Text += "▲";
                        }
                        //Not a DDT element
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.DeviceValue, _sortDdtFileLinkSelection.Direction);
                        // Unlike the other lists, the second key here takes the same direction as
                        // the first. In a descending sort, both DeviceValue and FailureType run
                        // from high to low.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.FailureType, _sortDdtFileLinkSelection.Direction);
                        break;

                    //Failure type
                    case ColumnsDdtLinks.Tags.DdtDevice.FailureType:
                        // The FailureType header is marked with bold weight and the direction
                        // arrow.
                        hdtbDdtFileLinkDevice_FailureType.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDevice_FailureType.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDevice_FailureType.Text += "▲";
                        }
                        //Not a DDT element
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.FailureType, _sortDdtFileLinkSelection.Direction);
                        // FailureType is the primary key, and DeviceValue follows in the same
                        // direction, not a fixed ascending one.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.DeviceValue, _sortDdtFileLinkSelection.Direction);
                        break;

                    //Device  
                    case ColumnsDdtLinks.Tags.DdtDevice.DeviceName:
                        // The DeviceName header is marked with bold weight and the direction
                        // arrow.
                        hdtbDdtFileLinkDevice_DeviceName.FontWeight = FontWeights.Bold;
                        if (_sortDdtFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbDdtFileLinkDevice_DeviceName.Text += "▼";
                        }
                        else
                        {
                            hdtbDdtFileLinkDevice_DeviceName.Text += "▲";
                        }
                        //Not a DDT element
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.DeviceName, _sortDdtFileLinkSelection.Direction);
                        // DeviceName is the primary key, with FailureType second, both in the
                        // chosen direction.
                        _sortDdtFileLinkSelection.Add(ColumnsDdtLinks.Properties.FailureType, _sortDdtFileLinkSelection.Direction);
                        break;

                    // An unknown tag adds no criteria but is still stored as the selected column.
                    default:
                        break;
                }
                //Save the selected column header
                _sortDdtFileLinkSelection.SortSelection = columnHeaderTag;
            }

            // Refresh runs on every path, so the criteria cleared at the start always take effect.
            _sortDdtFileLinkSelection.Refresh();
        }

        #endregion

        #region Sorting of the label file labels listview event

        /// <summary>
        /// lvLblFileLabelsColumnHeader listview lblfile labels column header sort event by column href
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">eventargs</param> 
        private void LvLblFileLabelsColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            // An empty labels list ignores header clicks completely, which also protects the
            // Items[0] access below.
            if (_sortLblFileLabelSelection.ListView.Items.Count > 0)
            {
                //Verify if the column header is clicked
                //  Otherwise all kind of clicking on the column header skiping back to all
                //  the data is shown
                if (e.OriginalSource is GridViewColumnHeader headerClicked &&
                    headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    // The tag is read from sender, the header that owns the handler, rather than
                    // from OriginalSource. It is the key that the switch in SortLblFileLabels
                    // matches on.
                    string sortSelectionTag = (sender as GridViewColumnHeader).Tag.ToString();

                    // This is the same toggle as the DDT and link lists: a new column starts
                    // ascending, and a repeat click on the same column flips the direction.
                    if (_sortLblFileLabelSelection.SortSelection != sortSelectionTag)
                    {
                        _sortLblFileLabelSelection.Direction = ListSortDirection.Ascending;
                    }
                    else if (_sortLblFileLabelSelection.Direction == ListSortDirection.Ascending)
                    {
                        _sortLblFileLabelSelection.Direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        _sortLblFileLabelSelection.Direction = ListSortDirection.Ascending;
                    }

                    //Sort the listview
                    SortLblFileLabels(sortSelectionTag);
                    // This runs after SortLblFileLabels has called Refresh, so the first row of
                    // the new order is shown and selected.
                    _sortLblFileLabelSelection.ListView.ScrollIntoView(_sortLblFileLabelSelection.ListView.Items[0]);
                    _sortLblFileLabelSelection.ListView.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Sort the LblFile label listview
        /// </summary>
        /// <param name="sortSelectionTag">Column header tag selected</param>
        private void SortLblFileLabels(string sortSelectionTag)
        {
            //Clear the list of sort criteria
            _sortLblFileLabelSelection.Clear();

            //Reset column header text
            hdtbLblFileLabels_LabelType.Text   = Properties.Resources.tbLabelListType;
            // All three label headers go back to their resource text, dropping any old arrow.
            hdtbLblFileLabels_LabelId.Text     = Properties.Resources.tbLabelListId;
            hdtbLblFileLabels_LabelStatus.Text = Properties.Resources.tbLabelListStatus;

            //Reset font weight to normal
            hdtbLblFileLabels_LabelType.FontWeight   = FontWeights.Normal;
            // Normal weight is restored on every label header before the chosen one becomes bold.
            hdtbLblFileLabels_LabelId.FontWeight     = FontWeights.Normal;
            hdtbLblFileLabels_LabelStatus.FontWeight = FontWeights.Normal;

            //When only one item do not sort
            if (_sortLblFileLabelSelection.ListView.Items.Count > 1)
            {
                // With one or no items the switch is skipped: criteria stay cleared and
                // SortSelection is left unchanged.
                switch (sortSelectionTag)
                {
                    //Type
                    case ColumnsLblLabels.Tags.Type:
                        // The Type header is marked with bold weight and the direction arrow.
                        hdtbLblFileLabels_LabelType.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLabelSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileLabels_LabelType.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileLabels_LabelType.Text += "▲";
                        }
                        // Type follows the toggled direction, then Status and LabelId break ties,
                        // both ascending. Example: a descending Type sort puts the last type
                        // first, and inside each type the statuses and then the ids rise.
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.Type, _sortLblFileLabelSelection.Direction);
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.LabelId, ListSortDirection.Ascending);
                        break;
                    //Id
                    case ColumnsLblLabels.Tags.LabelId:
                        // The Id header is marked with bold weight and the direction arrow.
                        hdtbLblFileLabels_LabelId.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLabelSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileLabels_LabelId.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileLabels_LabelId.Text += "▲";
                        }
                        // LabelId is the primary key, with Status and then Type as ascending
                        // tie-breakers.
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.LabelId, _sortLblFileLabelSelection.Direction);
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.Type, ListSortDirection.Ascending);
                        break;
                    //Status
                    case ColumnsLblLabels.Tags.Status:
                        // The Status header is marked with bold weight and the direction arrow.
                        hdtbLblFileLabels_LabelStatus.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLabelSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileLabels_LabelStatus.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileLabels_LabelStatus.Text += "▲";
                        }
                        // Status is the primary key, then Type and LabelId, both ascending. This
                        // gives each branch all three keys in a different order.
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.Status, _sortLblFileLabelSelection.Direction);
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.Type, ListSortDirection.Ascending);
                        _sortLblFileLabelSelection.Add(ColumnsLblLabels.Properties.LabelId, ListSortDirection.Ascending);
                        break;

                    // An unknown tag adds no criteria but is still stored as the selected column.
                    default:
                        break;
                }
                //Save the selected column header
                _sortLblFileLabelSelection.SortSelection = sortSelectionTag;
            }
            // Refresh runs even when no criteria were added, so the cleared state is applied.
            _sortLblFileLabelSelection.Refresh();
        }

        #endregion

        #region Sorting of the label file links listview events

        /// <summary>
        /// Reset the LblFileLink listviews
        /// </summary>
        private void ResetListViewLblFileLinks()
        {
            // Each of the five link lists is hidden and detached from its data. Setting
            // ItemsSource to null empties the list, so a later header click on it fails the count
            // check and does nothing.
            lvLblFileLinkServiceData.Visibility = Visibility.Hidden;
            // Clearing the source drops the previous rows, so nothing stale shows when the list is
            // made visible again.
            lvLblFileLinkServiceData.ItemsSource = null;

            // The Fault list is reset the same way as the Service/Data list.
            lvLblFileLinkFault.Visibility = Visibility.Hidden;
            lvLblFileLinkFault.ItemsSource = null;

            // The Scripts list is hidden and its rows dropped.
            lvLblFileLinkScripts.Visibility = Visibility.Hidden;
            lvLblFileLinkScripts.ItemsSource = null;

            // The Dcal list is hidden and its rows dropped.
            lvLblFileLinkDcal.Visibility = Visibility.Hidden;
            lvLblFileLinkDcal.ItemsSource = null;

            // The DataSaving list is hidden and its rows dropped.
            lvLblFileLinkDataSaving.Visibility = Visibility.Hidden;
            lvLblFileLinkDataSaving.ItemsSource = null;
        }

        /// <summary>
        /// lvLblFileLinkServiceDataColumnHeader listview lblfile links column header sort event by column href (Service/Data)
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">eventargs</param> 
        private void LvLblFileLinkServiceDataColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            //Verify if the column header is clicked
            //  Otherwise all kind of clicking on the column header skiping back to all
            //  the data is shown
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // A null source or the Padding role is skipped. The Padding header is the filler area
            // to the right of the last real column and is not a sortable column.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                // The tag comes from sender, and the enum value tells the shared handler which
                // column layout to use.
                SortLvLblFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewLbl.ServiceData);
            }
        }

        /// <summary>
        /// lvLblFileLinkFaultColumnHeader listview lblfile links column header sort event by column href (Fault)
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">eventargs</param> 
        private void LvLblFileLinkFaultColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            //Verify if the column header is clicked
            //  Otherwise all kind of clicking on the column header skiping back to all
            //  the data is shown
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Only real column headers are passed on; the Padding filler header is ignored.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                // The Fault list is dispatched with the Device enum value, which
                // SortLvLblFileLinksEvent maps to SortLvLblFileLinkFault.
                SortLvLblFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewLbl.Device);
            }
        }

        /// <summary>
        /// lvLblFileLinkScriptsColumnHeader listview lblfile links column header sort event by column href (Scripts)
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">eventargs</param> 
        private void LvLblFileLinkScriptsColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            //Verify if the column header is clicked
            //  Otherwise all kind of clicking on the column header skiping back to all
            //  the data is shown
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Only real column headers are passed on; the Padding filler header is ignored.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                // The Scripts list passes its header tag with the Scripts enum value.
                SortLvLblFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewLbl.Scripts);
            }
        }

        /// <summary>
        /// lvLblFileLinkDcalColumnHeader listview lblfile links column header sort event by column href (Dcal)
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">eventargs</param> 
        private void LvLblFileLinkDcalColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            //Verify if the column header is clicked
            //  Otherwise all kind of clicking on the column header skiping back to all
            //  the data is shown
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Only real column headers are passed on; the Padding filler header is ignored.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                // The Dcal list passes its header tag with the Dcal enum value.
                SortLvLblFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewLbl.Dcal);
            }
        }

        /// <summary>
        /// lvLblFileLinkDataSavingColumnHeader listview lblfile links column header sort event by column href (DataSaving)
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">eventargs</param> 
        private void LvLblFileLinkDataSavingColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            //Verify if the column header is clicked
            //  Otherwise all kind of clicking on the column header skiping back to all
            //  the data is shown
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Only real column headers are passed on; the Padding filler header is ignored.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                // The DataSaving list passes its header tag with the DataSaving enum value.
                SortLvLblFileLinksEvent((sender as GridViewColumnHeader).Tag.ToString(), ListViewLbl.DataSaving);
            }
        }

        /// <summary>
        /// SortLvLblFileLinksEvent
        /// </summary>
        /// <param name="columnHeaderTag">columnHeaderTag</param>
        /// <param name="listView">listview selected/clicked</param>
        private void SortLvLblFileLinksEvent(string columnHeaderTag, ListViewLbl listView)
        {

            // One selection object serves all five link lists. The count is checked on whichever
            // ListView it currently holds, and an empty list is left unchanged.
            if (_sortLblFileLinkSelection.ListView.Items.Count > 0)
            {
                // A new tag starts ascending, and a repeat tag flips the direction. Tags are
                // compared as strings, so two lists that share a tag such as the common Order tag
                // count as the same column.
                if (_sortLblFileLinkSelection.SortSelection != columnHeaderTag)
                {
                    _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                }
                else if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                {
                    _sortLblFileLinkSelection.Direction = ListSortDirection.Descending;
                }
                else
                {
                    _sortLblFileLinkSelection.Direction = ListSortDirection.Ascending;
                }

                // Each list view has its own sorter. All of them read the Direction set above and
                // write into the same selection object.
                switch (listView)
                {
                    //Service/Data
                    case ListViewLbl.ServiceData:
                        SortLvLblFileLinkServiceData(columnHeaderTag);
                        break;

                    //Fault
                    case ListViewLbl.Device:
                        // The Device enum value selects the Fault list's sorter.
                        SortLvLblFileLinkFault(columnHeaderTag);
                        break;

                    //Scripts
                    case ListViewLbl.Scripts:
                        SortLvLblFileLinkScripts(columnHeaderTag);
                        break;

                    //Dcal
                    case ListViewLbl.Dcal:
                        SortLvLblFileLinkDcal(columnHeaderTag);
                        break;

                    //DataSaving
                    case ListViewLbl.DataSaving:
                        SortLvLblFileLinkDataSaving(columnHeaderTag);
                        break;

                    // An unlisted value reaches no sorter. Only its direction is toggled and its
                    // first row selected.
                    default:
                        break;
                }
                // This runs after the sorter's Refresh, so the top row of the new order is
                // scrolled to and selected.
                _sortLblFileLinkSelection.ListView.ScrollIntoView(_sortLblFileLinkSelection.ListView.Items[0]);
                _sortLblFileLinkSelection.ListView.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sort the LblFile links listviews Service & Data (ServiceData)
        /// </summary>
        /// <param name="columnHeaderTag">Column header tag selected</param>
        private void SortLvLblFileLinkServiceData(string columnHeaderTag)
        {
            //Clear the list of sort criteria
            _sortLblFileLinkSelection.Clear();

            //Reset column header text
            hdtbLblFileLinkServiceData_Order.Text        = Properties.Resources.hdOrder;
            // This resets the Order, Status, Service and Data headers to their resource text. The
            // Status header control is named hdtbLblFileServiceData_Status.
            hdtbLblFileServiceData_Status.Text           = Properties.Resources.hdLinkListStatus;
            hdtbLblFileLinkServiceData_ServiceName.Text  = Properties.Resources.hdListLinkService;
            hdtbLblFileLinkServiceData_DataName.Text     = Properties.Resources.hdListLinkData;

            //Reset font weight
            hdtbLblFileLinkServiceData_Order.FontWeight         = FontWeights.Normal;
            hdtbLblFileServiceData_Status.FontWeight            = FontWeights.Normal;
            // All four headers go back to normal weight before the chosen one is marked.
            hdtbLblFileLinkServiceData_ServiceName.FontWeight   = FontWeights.Normal;
            hdtbLblFileLinkServiceData_DataName.FontWeight      = FontWeights.Normal;

            //Reset button status
            btnUp.IsEnabled = false;
            // The up and down buttons are disabled before the switch. Only the ascending Order
            // branch turns them back on, so any other column, a descending Order sort or a list of
            // one or no items leaves them off.
            btnDown.IsEnabled = false;

            //When only one item do not sort
            if (_sortLblFileLinkSelection.ListView.Items.Count > 1)
            {
                // With one or no items the switch is skipped and SortSelection is left unchanged.
                switch (columnHeaderTag)
                {
                    //Order
                    case ColumnsLblLinks.Tags.Common.Order:
                        // The Order header is marked with bold weight and the direction arrow.
                        hdtbLblFileLinkServiceData_Order.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileLinkServiceData_Order.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileLinkServiceData_Order.Text += "▲";
                        }
                        // The Order column sorts on the SubName property, with no tie-breaker.
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, _sortLblFileLinkSelection.Direction);
                        // Only enable buttons when sorted on this column as lowest number to be sorted
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Ascending)
                        {
                            // The buttons are enabled only for ascending Order, so the visible row
                            // order matches rising SubName while rows are being moved.
                            btnUp.IsEnabled = true;
                            btnDown.IsEnabled = true;
                        }
                        break;

                    //Status
                    case ColumnsLblLinks.Tags.Common.Status:
                        // The Status header is marked with bold weight and the direction arrow.
                        hdtbLblFileServiceData_Status.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileServiceData_Status.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileServiceData_Status.Text += "▲";
                        }
                        // Status follows the toggled direction, and SubName breaks ties in
                        // ascending order.
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;

                    //Service
                    case ColumnsLblLinks.Tags.LinkServiceData.DdtRqLink:
                        // The Service header belongs to the DdtRqLink tag and property.
                        hdtbLblFileLinkServiceData_ServiceName.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileLinkServiceData_ServiceName.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileLinkServiceData_ServiceName.Text += "▲";
                        }
                        // DdtRqLink is the primary key, followed by Status and then SubName, both
                        // ascending.
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtRqLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;

                    //Data
                    case ColumnsLblLinks.Tags.LinkServiceData.DdtLink:
                        // The Data header belongs to the DdtLink tag and property.
                        hdtbLblFileLinkServiceData_DataName.FontWeight = FontWeights.Bold;
                        if (_sortLblFileLinkSelection.Direction == ListSortDirection.Descending)
                        {
                            hdtbLblFileLinkServiceData_DataName.Text += "▼";
                        }
                        else
                        {
                            hdtbLblFileLinkServiceData_DataName.Text += "▲";
                        }
                        // DdtLink is the primary key, followed by Status and then SubName, both
                        // ascending. Rows with the same data link are grouped by status and then
                        // ordered by SubName.
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.DdtLink, _sortLblFileLinkSelection.Direction);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.Status, ListSortDirection.Ascending);
                        _sortLblFileLinkSelection.Add(ColumnsLblLinks.Properties.SubName, ListSortDirection.Ascending);
                        break;

                    // An unknown tag adds no criteria, leaves the buttons disabled and is still
                    // stored as SortSelection.
                    default:
                        break;
                }
                //Save the selected column header
                _sortLblFileLinkSelection.SortSelection = columnHeaderTag;
            }
            // Refresh runs on every path, so the cleared criteria apply even when none were added.
            _sortLblFileLinkSelection.Refresh();
        }
        #endregion

    }
}
