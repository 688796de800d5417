/*
 * Fills and clears the detail panes of the main window for a selected label and for a selected
 * link of that label. A label is shown through DisplayLabelInformation, which wipes the previous
 * label with ClearLabelInformation and picks the list views, sort columns and sections that fit
 * its category. A link chosen in one of those lists reaches a Display…LinkInformation method
 * through a selection handler, and each of these methods first empties the shared link pane with
 * ClearDataLinkInformation. The reset methods are nested: ResetAllDisplay calls ClearDisplay,
 * which calls ClearLabelInformation, which calls ClearDataLinkInformation. The same file also
 * tracks the modified flag that drives the Save menu item and the Ctrl+S shortcut.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Tools.Strings;

namespace LorvoFen
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    //********************************
    //** Link list selection
    //********************************
    /// <summary>
    /// Display information about the selected fault link
    /// </summary>
    private void LvLblFileLinkFault_SelectionChanged(object sender, RoutedEventArgs e)
    {
      // The handler shows a link only when the list holds a fault link and _mouseState is not
      // None. A null SelectedItem, such as when the list is emptied, is skipped. So is a selection
      // made while the mouse state is None. Both cases leave the link pane as it is.
      LabelFileLibrary.DataLink_Ft selectedValue =
        (sender as ListView).SelectedItem as LabelFileLibrary.DataLink_Ft;

      // Avoid two displays for each selection
      if ((selectedValue != null) && (_mouseState != MouseStates.None))
        DisplayFaultLinkInformation(selectedValue);
    }

    /// <summary>
    /// This uses the same guard as the fault handler, applied to the scripts link list. Only an
    /// RqLink_Sc item passes the cast, and it is shown only when _mouseState is not None.
    /// </summary>
    private void LvLblFileLinkScripts_SelectionChanged(object sender, RoutedEventArgs e)
    {
      LabelFileLibrary.RqLink_Sc selectedValue =
        (sender as ListView).SelectedItem as LabelFileLibrary.RqLink_Sc;

      // Avoid two displays for each selection
      if ((selectedValue != null) && (_mouseState != MouseStates.None))
        DisplayRqLinkScriptsInformation(selectedValue);
    }

    /// <summary>
    /// This uses the same guard for the data calibration link list. The item must be a DataLink_Dc,
    /// and the mouse state must not be None, before the calibration pane and its confirm buttons
    /// are rebuilt.
    /// </summary>
    private void LvLblFileLinkDcal_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      LabelFileLibrary.DataLink_Dc selectedValue =
        (sender as ListView).SelectedItem as LabelFileLibrary.DataLink_Dc;

      // Avoid two displays for each selection
      if ((selectedValue != null) && (_mouseState != MouseStates.None))
        DisplayDcalLinkInformation(selectedValue);
    }

    /// <summary>
    /// This uses the same guard for the data saving link list. The item must be a DataLink_Ds, and
    /// _mouseState must not be None.
    /// </summary>
    private void LvLblFileLinkDataSaving_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      LabelFileLibrary.DataLink_Ds selectedValue =
       (sender as ListView).SelectedItem as LabelFileLibrary.DataLink_Ds;

      // Avoid two displays for each selection
      if ((selectedValue != null) && (_mouseState != MouseStates.None))
        DisplayDataSavingLinkInformation(selectedValue);
    }

    /// <summary>
    /// Reset to initial state the display
    /// </summary>
    private void ResetAllDisplay()
    {
      //** Avoid when labels selected
      cmbLabelType.IsEnabled = false;
      // Every entry of the label type combo box is disabled as well as the combo itself. The
      // entries stay unavailable until code elsewhere turns them back on for a loaded file.
      cmbItLabelAll.IsEnabled = false;
      cmbItLabelRead.IsEnabled = false;
      cmbItLabelWrite.IsEnabled = false;
      cmbItLabelIoControl.IsEnabled = false;
      cmbItLabelRoutine.IsEnabled = false;
      cmbItLabelScripts.IsEnabled = false;
      cmbItLabelSnapshot.IsEnabled = false;
      cmbItLabelExtended.IsEnabled = false;
      cmbItLabelFault.IsEnabled = false;
      cmbItLabelDcal.IsEnabled = false;
      cmbItLabelDataSaving.IsEnabled = false;

      //** Unselect previously selected elements
      cmbLabelType.SelectionChanged -= CmbLabelType_SelectionChanged;

      // The combo's SelectionChanged handler is detached above, so clearing these IsSelected flags
      // does not run CmbLabelType_SelectionChanged for each entry that gets unselected.
      cmbItLabelAll.IsSelected = false;
      cmbItLabelAll.IsSelected = false;
      cmbItLabelRead.IsSelected = false;
      cmbItLabelWrite.IsSelected = false;
      cmbItLabelIoControl.IsSelected = false;
      cmbItLabelRoutine.IsSelected = false;
      cmbItLabelScripts.IsSelected = false;
      cmbItLabelSnapshot.IsSelected = false;
      cmbItLabelExtended.IsSelected = false;
      cmbItLabelFault.IsSelected = false;
      cmbItLabelDcal.IsSelected = false;
      cmbItLabelDataSaving.IsSelected = false;

      // The handler must be attached again after the unselect block. If this line is dropped or
      // moved before the block, the combo either stops reacting to the user or fires during the
      // reset.
      cmbLabelType.SelectionChanged += CmbLabelType_SelectionChanged;

      // Clearing the panes comes last, so the combo is already in its neutral state when the lists
      // and text boxes are emptied.
      ClearDisplay();
    }

    /// <summary>
    /// Restore display in default format
    /// </summary>
    private void ClearDisplay()
    {
      //** ListView
      _sortLblFileLabelSelection.ItemsSource = null;

      //** Label file information
      tbLabelFileName.Text = string.Empty;
      // The variant name is cleared before the tooltip refresh, so UpdateLabelFileNameToolTip sees
      // both the file name and the variant name as empty.
      tbVariantName.Text = string.Empty;
      UpdateLabelFileNameToolTip();
      tbEcuName.Text = string.Empty;
      tbDdtFileName.Text = string.Empty;
      // The DDT file name box gets its white background and black text back. This undoes any
      // highlight colors set while a file was loaded.
      tbDdtFileName.Background = Brushes.White;
      tbDdtFileName.Foreground = Brushes.Black;

      //** Selected label information
      ClearLabelInformation();
    }

    /// <summary>
    /// Clear label information present in selected label section
    /// </summary>
    private void ClearLabelInformation()
    {
      // Every label section is cleared here, so DisplayLabelInformation can start from a blank
      // pane on each call.
      tbLabelSelected.Text = string.Empty;
      tbLabelDescription.Text = string.Empty;

      // The status box falls back to black, normal weight. DisplayLabelInformation only raises the
      // weight to bold for the red and orange cases, so this reset keeps a green status from
      // inheriting bold from an earlier label.
      tbBaseLabelStatus.Text = string.Empty;
      tbBaseLabelStatus.Foreground = Brushes.Black;
      tbBaseLabelStatus.FontWeight = FontWeights.Normal;

      //** Clear size and value of label requirement name (columns) unlimited
      gdLabelRequirements.Visibility = Visibility.Collapsed;
      tbLabelRequirementName.Text = string.Empty;
      tbLabelRequirementComment.Text = string.Empty;
      // Both columns go back to one star each, so a 1* : 1* split shares the row equally whatever
      // widths an earlier display used.
      cdLabelRequirementName.Width = new GridLength(1, GridUnitType.Star);
      cdLabelRequirementComment.Width = new GridLength(1, GridUnitType.Star);

      //** Clear size and value of label requirement constraint and conformity (columns) unlimited
      gdLabelRequirementConstraintsConformity.Visibility = Visibility.Collapsed;
      tbLabelRequirementConstraints.Text = string.Empty;
      tbLabelRequirementConformity.Text = string.Empty;
      // The constraint and conformity columns are reset to an equal 1* split, like the name and
      // comment row above.
      cdLabelRequirementConstraint.Width = new GridLength(1, GridUnitType.Star);
      cdLabelRequirementConformity.Width = new GridLength(1, GridUnitType.Star);

      //** Clear size and value of label requirement publication and mandatory (columns) unlimited
      gdLabelRequirementGroupMandatory.Visibility = Visibility.Collapsed;
      tbLabelRequirementGroup.Text = string.Empty;
      tbLabelRequirementMandatory.Text = string.Empty;
      // The group and mandatory columns also get an equal 1* split. Their grid stays collapsed
      // unless a data saving label is shown.
      cdLabelRequirementGroup.Width = new GridLength(1, GridUnitType.Star);
      cdLabelRequirementMandatory.Width = new GridLength(1, GridUnitType.Star);

      //** DID
      ResetListViewDdtFileLinks();
      //** Reset links
      DisableAllLinkUpdate();
      // The label file link list is reset between DisableAllLinkUpdate and EnableAllLinkUpdate.
      // Keep the three calls together and in this order, so the reset runs while link updates are
      // off and updates are on again afterwards.
      ResetListViewLblFileLinks();
      EnableAllLinkUpdate();

      //** Label information update buttons
      gdButtons.Visibility = Visibility.Collapsed;

      //** Common for alli file link
      ClearDataLinkInformation();
    }

    /// <summary>
    /// Clear link for alliance information
    /// </summary>
    private void ClearDataLinkInformation()
    {
      //** Link information
      tbSelectedDataLink.Text = string.Empty;
      tbSelectedDataLinkStatus.Text = string.Empty;
      // Green is the default status color. Each Display…LinkInformation method changes it to red
      // only when the link status is not Ok.
      tbSelectedDataLinkStatus.Foreground = Brushes.Green;

      tbLinkDataRequestDefaultValue.Text = string.Empty;
      tbLinkDataRequestOperator.Text = string.Empty;
      tbLinkDataRequestConstraints.Text = string.Empty;
      tbLinkDataRequestConformity.Text = string.Empty;
      tbLinkDataRequestShortName.Text = string.Empty;
      tbLinkFaultConstraints.Text = string.Empty;
      tbLinkFaultConformity.Text = string.Empty;
      tbLinkFaultShortName.Text = string.Empty;
      tbLinkDataCalDefaultValue.Text = string.Empty;
      tbLinkDataCalForcedValue.Text = string.Empty;
      tbLinkDataCalSnRead.Text = string.Empty;
      tbLinkDataCalSnWrite.Text = string.Empty;
      // The data calibration confirm buttons start hidden on each display; only
      // DisplayDcalLinkInformation shows them again.
      btDcalDataLinkConfirmAdd.Visibility = Visibility.Collapsed;
      // The update confirm button is hidden here too. It only comes back for a calibration link
      // flagged with DidValueError and not with MissingDidValue.
      btDcalDataLinkConfirmUpd.Visibility = Visibility.Collapsed;
      // DCAL Remove DID functionality
      btDcalDataLinkConfirmDid.Visibility = Visibility.Collapsed;
      // IsEnabled is set back to true because DisplayDcalLinkInformation turns it off when the DID
      // has one data name or fewer.
      btDcalDataLinkConfirmDid.IsEnabled = true;
      // The data saving short name is cleared along with the other per-link text boxes, so
      // switching from one link kind to another leaves no old value behind.
      tbLinkDataSavingShortName.Text = string.Empty;

      // All five link grids are collapsed. Each Display…LinkInformation method then makes exactly
      // one of them visible, after this clear.
      gdDataLinkInfo.Visibility = Visibility.Collapsed;
      gdLinkFault.Visibility = Visibility.Collapsed;
      gdLinkScripts.Visibility = Visibility.Collapsed;
      gdLinkDataCal.Visibility = Visibility.Collapsed;
      gdLinkDataSaving.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Display all information about a label
    /// </summary>
    /// <param name="label">Label object to be displayed</param>
    private void DisplayLabelInformation(LabelFileLibrary.Label label)
    {
      // The previous label is wiped first. This collapses the requirement grids, resets the column
      // widths and hides gdButtons, so each category case only turns on what it needs.
      ClearLabelInformation();
      //** Information
      tbLabelSelected.Text = label.LabelId;
      tbLabelDescription.Text = label.LabelName;

      // The status text always comes from the label. Only its color and weight depend on the
      // ReferenceLabelStatus flags checked below.
      tbBaseLabelStatus.Text = label.BaseLabelStatusMessage;
      //** Obsolete if present, if not superseded if present, if not nothing or status with message
      if (label.ReferenceLabelStatus.HasFlag(BaseLabelsLibrary.BaseLabels.ReferenceLabelStatusValues.LabelIdNotExists))
      {
        tbBaseLabelStatus.FontWeight = FontWeights.Bold;
        tbBaseLabelStatus.Foreground = Brushes.Red;
      }
      else if (label.ReferenceLabelStatus.HasFlag(BaseLabelsLibrary.BaseLabels.ReferenceLabelStatusValues.LabelNameNotMatch) || label.ReferenceLabelStatus.HasFlag(BaseLabelsLibrary.BaseLabels.ReferenceLabelStatusValues.LabelCategoryNotMatch))
      {
        tbBaseLabelStatus.FontWeight = FontWeights.Bold;
        tbBaseLabelStatus.Foreground = Brushes.Orange;
      }
      else
      {
        tbBaseLabelStatus.Foreground = Brushes.Green;
      }

      // The cases are checked in order of severity. If LabelIdNotExists is set, the text is bold
      // red even when a mismatch flag is also set. A name or category mismatch alone gives bold
      // orange. Any other flag set gives green at normal weight.
      switch (label.Category)
      {
        case LabelFileLibrary.Labels.Categories.Read:
          // Each case casts with "as" to the subclass that matches the category. The requirement
          // fields are then read from that subclass, so a category must always come with its
          // matching Label_ type.
          LabelFileLibrary.Label_Rd labelRd = label as LabelFileLibrary.Label_Rd;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelRd.Requirement.Name;
          tbLabelRequirementComment.Text = labelRd.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelRd.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelRd.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkDidValueServiceData, lvDdtFileLinkDidValueServiceData,
            ColumnsDdtLinks.Tags.DidValueServiceData.LidDidValue);

          // Each case pairs a context menu and list view for the DDT file links with a default
          // sort column. A second pair is built for the label file links, with Status as the
          // default sort column and the label's DataLinks as items. Only the label file pair
          // receives an ItemsSource here.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkServiceData, lvLblFileLinkServiceData,
              ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelRd.DataLinks };
          // The lists are refreshed only after both sort objects have been replaced. This way
          // RefreshListviews works with the lists of the current category and not those of the
          // previous label.
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          // Read labels show the update buttons. Write, Io, Routine and Extended labels do not,
          // and their gdButtons stays collapsed from ClearLabelInformation.
          gdButtons.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.Write:
          LabelFileLibrary.Label_Wt labelWt = label as LabelFileLibrary.Label_Wt;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelWt.Requirement.Name;
          tbLabelRequirementComment.Text = labelWt.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelWt.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelWt.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
           new ContextMenuSortInformation(cmDdtFileLinkDidValueServiceData, lvDdtFileLinkDidValueServiceData,
           ColumnsDdtLinks.Tags.DidValueServiceData.LidDidValue);

          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkServiceData, lvLblFileLinkServiceData,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelWt.DataLinks };

          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;

          // Write labels use the same DDT list and sort column as Read labels, but they leave
          // gdButtons hidden.
          break;
        case LabelFileLibrary.Labels.Categories.Io:
          LabelFileLibrary.Label_Io labelIo = label as LabelFileLibrary.Label_Io;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelIo.Requirement.Name;
          tbLabelRequirementComment.Text = labelIo.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelIo.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelIo.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkFrameService, lvDdtFileLinkFrameService,
            ColumnsDdtLinks.Tags.FrameService.Frame);

          // Io labels pair the frame service DDT list, sorted by Frame, with the generic service
          // data link list. No buttons are shown.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkServiceData, lvLblFileLinkServiceData,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelIo.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.Routine:
          LabelFileLibrary.Label_Rt labelRt = label as LabelFileLibrary.Label_Rt;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelRt.Requirement.Name;
          tbLabelRequirementComment.Text = labelRt.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelRt.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelRt.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkFrameService, lvDdtFileLinkFrameService,
            ColumnsDdtLinks.Tags.FrameService.Frame);

          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkServiceData, lvLblFileLinkServiceData,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelRt.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.Scripts:
          LabelFileLibrary.Label_Sc labelSc = label as LabelFileLibrary.Label_Sc;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelSc.Requirement.Name;
          tbLabelRequirementComment.Text = labelSc.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelSc.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelSc.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkFrameService, lvDdtFileLinkFrameService,
            ColumnsDdtLinks.Tags.FrameService.Frame);

          // Scripts labels use their own link list, and selections in it go through
          // LvLblFileLinkScripts_SelectionChanged. Unlike Io and Routine labels, they also show
          // the update buttons.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkScripts, lvLblFileLinkScripts,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelSc.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          gdButtons.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.Snapshot:
          LabelFileLibrary.Label_Sr labelSr = label as LabelFileLibrary.Label_Sr;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelSr.Requirement.Name;
          tbLabelRequirementComment.Text = labelSr.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelSr.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelSr.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkDidValueServiceData, lvDdtFileLinkDidValueServiceData,
            ColumnsDdtLinks.Tags.DidValueServiceData.LidDidValue);

          // Snapshot labels use the same pair of lists as Read labels, and like Read labels they
          // show the buttons.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkServiceData, lvLblFileLinkServiceData,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelSr.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          gdButtons.Visibility = Visibility.Visible;

          break;
        case LabelFileLibrary.Labels.Categories.Extended:
          LabelFileLibrary.Label_Ex labelEx = label as LabelFileLibrary.Label_Ex;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelEx.Requirement.Name;
          tbLabelRequirementComment.Text = labelEx.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelEx.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelEx.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkFrameServiceData, lvDdtFileLinkFrameServiceData,
            ColumnsDdtLinks.Tags.FrameServiceData.Frame);

          // Extended labels are the only category that uses the frame service data DDT list. Their
          // buttons stay hidden.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkServiceData, lvLblFileLinkServiceData,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelEx.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.Fault:
          LabelFileLibrary.Label_Ft labelFt = label as LabelFileLibrary.Label_Ft;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelFt.Requirement.Name;
          tbLabelRequirementComment.Text = labelFt.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelFt.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelFt.Requirement.Conformity;

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkDevice, lvDdtFileLinkDevice,
            ColumnsDdtLinks.Tags.DdtDevice.DeviceValue);

          // Fault labels use the device DDT list, sorted by device value, and the fault link list
          // whose selections reach DisplayFaultLinkInformation.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkFault, lvLblFileLinkFault,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelFt.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          gdButtons.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.DataCalibration:
          // Data calibration labels fill no requirement fields. All three requirement grids
          // therefore stay collapsed from ClearLabelInformation, and only the link lists and
          // buttons appear.
          LabelFileLibrary.Label_Dc labelDcal = label as LabelFileLibrary.Label_Dc;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkDidValueDidName, lvDdtFileLinkDidValueDidName,
            ColumnsDdtLinks.Tags.DidValueDidName.DidValue);

          // This list's selections reach DisplayDcalLinkInformation, which can show the Add,
          // Update and DID confirm buttons.
          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkDcal, lvLblFileLinkDcal,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelDcal.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          gdButtons.Visibility = Visibility.Visible;
          break;
        case LabelFileLibrary.Labels.Categories.DataSaving:
          LabelFileLibrary.Label_Ds labelDs = label as LabelFileLibrary.Label_Ds;

          //** Requirement section is in one part
          tbLabelRequirementName.Text = labelDs.Requirement.Name;
          tbLabelRequirementComment.Text = labelDs.Requirement.Comment;
          tbLabelRequirementConstraints.Text = labelDs.Requirement.Constraints;
          tbLabelRequirementConformity.Text = labelDs.Requirement.Conformity;

          tbLabelRequirementGroup.Text = labelDs.Requirement.Group;

          // The comparison ignores case, so "true" and "True" both show the localized
          // cmbItMandatoryTrue text, and "false" shows cmbItMandatoryFalse.
          if ("TRUE" == labelDs.Requirement.Mandatory.ToUpper())
          {
            tbLabelRequirementMandatory.Text = Properties.Resources.cmbItMandatoryTrue;
          }
          else
            if ("FALSE" == labelDs.Requirement.Mandatory.ToUpper())
          {
            tbLabelRequirementMandatory.Text = Properties.Resources.cmbItMandatoryFalse;
          }
          else
          {
            // Any other value, for example "yes", is shown exactly as stored.
            tbLabelRequirementMandatory.Text = labelDs.Requirement.Mandatory;
          }

          gdLabelRequirementConstraintsConformity.Visibility = Visibility.Visible;
          gdLabelRequirementGroupMandatory.Visibility = Visibility.Visible;
          // Only data saving labels open the group and mandatory grid in addition to the two
          // requirement grids.
          gdLabelRequirements.Visibility = Visibility.Visible;

          //** Comparer for sorting
          _sortDdtFileLinkSelection =
            new ContextMenuSortInformation(cmDdtFileLinkDidValueDidName, lvDdtFileLinkDidValueDidName,
            ColumnsDdtLinks.Tags.DidValueDidName.DidValue);


          _sortLblFileLinkSelection =
            new ContextMenuSortInformation(cmLblFileLinkDataSaving, lvLblFileLinkDataSaving,
            ColumnsLblLinks.Tags.Common.Status)
          { ItemsSource = labelDs.DataLinks };
          RefreshListviews();

          _sortDdtFileLinkSelection.ListView.Visibility = Visibility.Visible;
          _sortLblFileLinkSelection.ListView.Visibility = Visibility.Visible;
          gdButtons.Visibility = Visibility.Visible;
          break;
      }
    }

    /// <summary>
    /// Show Information about selected data link on the refernce table
    /// </summary>
    private void DisplayDataLinkInformation(LabelFileLibrary.LinkDataRequest dataLink)
    {
      //** Clear old display
      ClearDataLinkInformation();

      // The old link pane is emptied first, so fields that this link kind does not use stay blank
      // and the status starts out green.
      tbSelectedDataLink.Text = dataLink.LinkReference;
      tbLinkDataRequestDefaultValue.Text = dataLink.DefaultValue;
      tbLinkDataRequestOperator.Text = dataLink.Operator;
      tbLinkDataRequestConstraints.Text = dataLink.Constraints;
      tbLinkDataRequestConformity.Text = dataLink.Conformity;
      tbLinkDataRequestShortName.Text = dataLink.ShortName;
      // Line feeds are removed so that a multi-line status message fits in the one-line status
      // box.
      tbSelectedDataLinkStatus.Text = Tools.Strings.TString.Messages.RemoveLineFeed(dataLink.StatusMessage);
      // The status is a single comparison with Ok, so any other value, including one with extra
      // flags, turns the text red.
      if (dataLink.Status != LabelFileLibrary.LinkDataRequest.StatusValues.Ok)
      {
        tbSelectedDataLinkStatus.Foreground = Brushes.Red;
      }

      gdDataLinkInfo.Visibility = Visibility.Visible;
    }

    private void DisplayRqLinkScriptsInformation(LabelFileLibrary.RqLink_Sc rqLink)
    {
      //** Clear old display
      ClearDataLinkInformation();

      tbSelectedDataLink.Text = rqLink.LinkReference;
      tbLinkScriptShortName.Text = rqLink.ShortName;
      tbSelectedDataLinkStatus.Text = Tools.Strings.TString.Messages.RemoveLineFeed(rqLink.StatusMessage);

      // The same rule applies here: any status other than Ok makes the text red, otherwise the
      // green from the clear stays.
      if (rqLink.Status != LabelFileLibrary.RqLink_Sc.StatusValues.Ok)
      {
        tbSelectedDataLinkStatus.Foreground = Brushes.Red;
      }

      //** Update displayed time in the timer tab
      _selectedTimeValue = rqLink.Time;

      // Only the scripts grid is shown. The time value stored above is the only state this method
      // leaves outside the pane.
      gdLinkScripts.Visibility = Visibility.Visible;
    }

    private void DisplayFaultLinkInformation(LabelFileLibrary.DataLink_Ft faultLink)
    {
      //** Clear old display
      ClearDataLinkInformation();

      tbSelectedDataLink.Text = faultLink.LinkReference;
      tbLinkFaultConstraints.Text = faultLink.Constraints;
      tbLinkFaultConformity.Text = faultLink.Conformity;
      tbLinkFaultShortName.Text = faultLink.ShortName;
      tbSelectedDataLinkStatus.Text = Tools.Strings.TString.Messages.RemoveLineFeed(faultLink.StatusMessage);
      // Fault links follow the same rule: a status other than Ok turns the text red.
      if (faultLink.Status != LabelFileLibrary.DataLink_Ft.StatusValues.Ok)
      {
        tbSelectedDataLinkStatus.Foreground = Brushes.Red;
      }
      gdLinkFault.Visibility = Visibility.Visible;
    }

    private void DisplayDcalLinkInformation(LabelFileLibrary.DataLink_Dc dcalLink)
    {
      //** Clear old display
      ClearDataLinkInformation();

      tbSelectedDataLink.Text = dcalLink.LinkReference;
      tbLinkDataCalSnRead.Text = dcalLink.ShortNameRead;
      tbLinkDataCalSnWrite.Text = dcalLink.ShortNameWrite;
      tbLinkDataCalDefaultValue.Text = dcalLink.DefaultValue;
      tbLinkDataCalForcedValue.Text = dcalLink.ForcedValue;
      tbSelectedDataLinkStatus.Text = Tools.Strings.TString.Messages.RemoveLineFeed(dcalLink.StatusMessage);

      // StatusValues is a flag set. A non-Ok value makes the text red, and the two flag checks
      // below then decide which confirm buttons appear.
      if (dcalLink.Status != LabelFileLibrary.LinkDid.StatusValues.Ok)
      {
        tbSelectedDataLinkStatus.Foreground = Brushes.Red;
      }

      // for DCAL Remove DID
      if (dcalLink.Status.HasFlag(LabelFileLibrary.LinkDid.StatusValues.MissingDidValue))
      {
        // MissingDidValue is checked first, so a link with both MissingDidValue and DidValueError
        // shows Add and DID but not Update.
        btDcalDataLinkConfirmAdd.Visibility = Visibility.Visible;
        btDcalDataLinkConfirmDid.Visibility = Visibility.Visible;

        // The DID button stays visible but is disabled when the linked DID has one data name or
        // none. For example, a DID with a single data name cannot use it. ClearDataLinkInformation
        // enables it again before the next link is shown.
        if (dcalLink.LinkedDid.DataNames.Count <= 1)
        {
          btDcalDataLinkConfirmDid.IsEnabled = false;
        }
      }
      else
      {
        // This branch is reached only without MissingDidValue. It shows Update instead of Add,
        // together with the DID button, which follows the same rule of one data name or fewer.
        if (dcalLink.Status.HasFlag(LabelFileLibrary.LinkDid.StatusValues.DidValueError))
        {
          btDcalDataLinkConfirmUpd.Visibility = Visibility.Visible;
          btDcalDataLinkConfirmDid.Visibility = Visibility.Visible;

          if (dcalLink.LinkedDid.DataNames.Count <= 1)
          {
            btDcalDataLinkConfirmDid.IsEnabled = false;
          }
        }
      }

      gdLinkDataCal.Visibility = Visibility.Visible;
    }

    private void DisplayDataSavingLinkInformation(LabelFileLibrary.DataLink_Ds dataSavingLink)
    {
      //** Clear old display
      ClearDataLinkInformation();

      tbSelectedDataLink.Text = dataSavingLink.LinkReference;
      tbLinkDataSavingShortName.Text = dataSavingLink.ShortName;
      tbSelectedDataLinkStatus.Text = Tools.Strings.TString.Messages.RemoveLineFeed(dataSavingLink.StatusMessage);

      // Data saving links use the same LinkDid status type as calibration links, but they show no
      // confirm buttons whatever the flags are.
      if (dataSavingLink.Status != LabelFileLibrary.LinkDid.StatusValues.Ok)
      {
        tbSelectedDataLinkStatus.Foreground = Brushes.Red;
      }

      gdLinkDataSaving.Visibility = Visibility.Visible;
    }

    #region ------- Global Modification Event

    /// <summary>
    /// Allow to catch event of label modification
    /// </summary>
    private void ModifyEventReceived(object sender, Tools.Events.TEventsModifyArgs e)
    {
      // The flag is stored before the Save item and the title are updated. Window_KeyDown reads
      // it, so Ctrl+S saves only while a change is pending.
      _isModify = e.IsModify;

      //** Save menu item
      if (e.IsModify)
      {
        mniSave.IsEnabled = true;
      }
      else
      {
        mniSave.IsEnabled = false;
        // When the label file is no longer modified, the variant name goes back to normal weight.
        tbVariantName.FontWeight = FontWeights.Normal;
      }

      // The title is rebuilt last, so it already reflects the new _isModify value.
      UpdateTitle();
    }
    #endregion

    #region -------- Function (advanced)
    /// <summary>
    /// Capture key down in keyboard to save
    /// </summary>
    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
      // The modifiers must equal Control exactly, so Ctrl+Shift+S or Ctrl+Alt+S does not save.
      // Nothing happens while _isModify is false.
      if ((e.Key == Key.S) && (Keyboard.Modifiers == ModifierKeys.Control) && (this._isModify))
        SaveLabelFile();
    }
    #endregion
  }
}
