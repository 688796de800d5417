/*
 * Builds the whole main window in code: InitializeComponent creates every control, stores it in
 * the fields below and subscribes handlers defined elsewhere in the class. Each top-level section
 * is stacked into its own auto-height row of gdMainWindow, in the order the sections are passed.
 * The static helpers below do the repeated layout work: horizontal rows, grids of rows, two-column
 * grids, and list views with sortable header columns. Controls that depend on a loaded file (the
 * DDT load, save and export menu items, the label type box and the link buttons) are created
 * disabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

using Microsoft.Win32;
using EcuListLibrary;
using LabelFileLibrary;
using Tools;
using System.Windows.Shapes;
using System.ComponentModel.Design.Serialization;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace LorvoFen
{
    /// <summary>
    /// Classe MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Set as the window's Content. Every top-level section gets one Auto row, so no section
        /// stretches to fill spare height.
        /// </summary>
        internal Grid gdMainWindow;
        internal MenuItem mniFile;
        internal MenuItem mniLoadLabel;
        internal MenuItem mniLoadDdt;
        internal MenuItem mniSave;
        internal MenuItem mniSaveAs;
        /// <summary>
        /// Created disabled. A disabled parent menu item also keeps its Excel and CSV submenu items
        /// out of reach.
        /// </summary>
        internal MenuItem mniExport;
        internal MenuItem mniExport2Excel;
        internal MenuItem mniExport2Csv;
        internal MenuItem mniLoadBaseLabels;
        internal MenuItem mniAbout;
        internal MenuItem mniAboutLabelFile;
        internal MenuItem mniAboutEcuList;
        internal MenuItem mniAboutBaseLabels;
        /// <summary>
        /// All three status ellipses come from CreateIndicator, which sets only the size. No fill
        /// is set here, so the colour has to be assigned elsewhere.
        /// </summary>
        internal Ellipse elBaseLabelConnection;
        internal TextBlock tbBaseLabelConnection;
        internal Ellipse elBaseLabelState;
        internal TextBlock tbBaseLabelState;
        internal Button btBaseLabelState;
        internal Button btBaseLabelWrongLabel;
        internal Button btBaseLabelWrongEcu;
        internal Button btBaseLabelDuplicatedLabel;
        internal Button btBaseLabelDuplicatedEcu;
        internal Ellipse elLocalBaseLabelSyncStatus;
        internal TextBlock tbLocalBaseLabelSyncStatus;
        internal TextBlock tbToogleLocalBaseInfo;
        internal Button btToogleLocalBaseInfo;
        internal TextBox tbLabelFileName;
        /// <summary>
        /// Its content is tbTTLabelFileName, so the tooltip text is changed through that TextBlock
        /// rather than through the ToolTip itself.
        /// </summary>
        internal ToolTip ttLabelFileName;
        internal TextBlock tbTTLabelFileName;
        internal TextBox tbVariantName;
        internal TextBox tbDdtFileName;
        internal ToolTip ttDdtFileName;
        internal TextBlock tbTTDdtFileName;
        internal StackPanel spDdtFileChecked;
        internal Ellipse elDdtFileChecked;
        internal TextBlock tbDdtFileChecked;
        internal TextBox tbEcuName;
        /// <summary>
        /// Items are added in a fixed order: the "all" item is index 0, followed by read, write, IO
        /// control, routine, scripts, snapshot, extended, fault, DCAL and data saving.
        /// </summary>
        internal ComboBox cmbLabelType;
        internal ComboBoxItem cmbItLabelAll;
        internal ComboBoxItem cmbItLabelRead;
        internal ComboBoxItem cmbItLabelWrite;
        internal ComboBoxItem cmbItLabelIoControl;
        internal ComboBoxItem cmbItLabelRoutine;
        internal ComboBoxItem cmbItLabelScripts;
        internal ComboBoxItem cmbItLabelSnapshot;
        internal ComboBoxItem cmbItLabelExtended;
        internal ComboBoxItem cmbItLabelFault;
        internal ComboBoxItem cmbItLabelDcal;
        internal ComboBoxItem cmbItLabelDataSaving;
        /// <summary>
        /// This is the only list created with a null context menu. Its three header clicks share
        /// LvLblFileLabelsColumnHeader_Click.
        /// </summary>
        internal ListView lvLblFileLabels;
        internal TextBlock hdtbLblFileLabels_LabelType;
        internal TextBlock hdtbLblFileLabels_LabelId;
        internal TextBlock hdtbLblFileLabels_LabelStatus;
        internal Grid gdLabelInfo;
        internal Grid gdLabelCommonInfo;
        internal TextBox tbLabelSelected;
        internal TextBox tbLabelDescription;
        internal TextBox tbBaseLabelStatus;
        internal Grid gdLabelRequirements;
        internal Grid gdLabelRequirementNameComment;
        /// <summary>
        /// The requirement ColumnDefinitions are kept as fields. Each pair is placed as columns 0
        /// and 1 of its own grid by AddColumnPair.
        /// </summary>
        internal ColumnDefinition cdLabelRequirementName;
        internal ColumnDefinition cdLabelRequirementComment;
        internal TextBox tbLabelRequirementName;
        internal TextBox tbLabelRequirementComment;
        internal Grid gdLabelRequirementConstraintsConformity;
        internal ColumnDefinition cdLabelRequirementConstraint;
        internal ColumnDefinition cdLabelRequirementConformity;
        internal TextBox tbLabelRequirementConstraints;
        internal TextBox tbLabelRequirementConformity;
        internal Grid gdLabelRequirementGroupMandatory;
        internal ColumnDefinition cdLabelRequirementGroup;
        internal ColumnDefinition cdLabelRequirementMandatory;
        internal TextBox tbLabelRequirementGroup;
        internal TextBox tbLabelRequirementMandatory;
        internal Grid gdButtons;
        /// <summary>
        /// All four link buttons start disabled. btnAdd ("▶") is wired to BtnRight_Click and btnDel
        /// ("◀") to BtnLeft_Click.
        /// </summary>
        internal Button btnUp;
        internal Button btnDown;
        internal Button btnAdd;
        internal Button btnDel;
        internal Border bdDdtFileInfo;
        /// <summary>
        /// All five DDT link lists share CmDdtFileLinks_Opened for their context menus. Each list
        /// has its own header-click handler, which tells columns apart by their Tag.
        /// </summary>
        internal ListView lvDdtFileLinkDidValueServiceData;
        internal ContextMenu cmDdtFileLinkDidValueServiceData;
        internal TextBlock hdtbDdtFileLinkDidValueServiceData_DidValue;
        internal TextBlock hdtbDdtFileLinkDidValueServiceData_ServiceName;
        internal TextBlock hdtbDdtFileLinkDidValueServiceData_DataName;
        internal ListView lvDdtFileLinkDidValueDidName;
        internal ContextMenu cmDdtFileLinkDidValueDidName;
        internal TextBlock hdtbDdtFileLinkDidValueDidName_DidValue;
        internal TextBlock hdtbDdtFileLinkDidValueDidName_DidName;
        internal ListView lvDdtFileLinkFrameServiceData;
        internal ContextMenu cmDdtFileLinkFrameServiceData;
        internal TextBlock hdtbDdtFileLinkFrameServiceData_Template;
        internal TextBlock hdtbDdtFileLinkFrameServiceData_ServiceName;
        internal TextBlock hdtbDdtFileLinkFrameServiceData_DataName;
        internal ListView lvDdtFileLinkFrameService;
        internal ContextMenu cmDdtFileLinkFrameService;
        internal TextBlock hdtbDdtFileLinkFrameService_Template;
        internal TextBlock hdtbDdtFileLinkFrameService_ServiceName;
        internal ListView lvDdtFileLinkDevice;
        internal ContextMenu cmDdtFileLinkDevice;
        internal TextBlock hdtbDdtFileLinkDevice_FaultCode;
        internal TextBlock hdtbDdtFileLinkDevice_FailureType;
        internal TextBlock hdtbDdtFileLinkDevice_DeviceName;
        internal Border bdLabelFileInfo;
        /// <summary>
        /// All five label-file link lists share CmLblFileLinks_Opened and
        /// LvAllFilesLinks_PreviewMouseDown. Their Order column binds SubName, not an order
        /// property.
        /// </summary>
        internal ListView lvLblFileLinkServiceData;
        internal ContextMenu cmLblFileLinkServiceData;
        internal TextBlock hdtbLblFileLinkServiceData_Order;
        internal TextBlock hdtbLblFileServiceData_Status;
        internal TextBlock hdtbLblFileLinkServiceData_ServiceName;
        internal TextBlock hdtbLblFileLinkServiceData_DataName;
        internal ListView lvLblFileLinkFault;
        internal ContextMenu cmLblFileLinkFault;
        internal TextBlock hdtbLblFileLinkFault_Order;
        internal TextBlock hdtbLblFileLinkFault_Status;
        internal TextBlock hdtbLblFileLinkFault_DtcCode;
        internal TextBlock hdtbLblFileLinkFault_DtcFt;
        internal TextBlock hdTbLblFileLinkFault_DtcName;
        /// <summary>
        /// The Time column is the only column created with a null property, so it is drawn by
        /// ScriptsTimeCell instead of a bound text cell.
        /// </summary>
        internal ListView lvLblFileLinkScripts;
        internal ContextMenu cmLblFileLinkScripts;
        internal TextBlock hdtbLblFileLinkScripts_Order;
        internal TextBlock hdtbLblFileLinkScripts_Status;
        internal TextBlock hdtbLblFileLinkScripts_Template;
        internal TextBlock hdtbLblFileLinkScripts_ServiceName;
        internal TextBlock hdtbLblFileLinkScripts_Time;
        internal ListView lvLblFileLinkDcal;
        internal ContextMenu cmLblFileLinkDcal;
        internal TextBlock hdtbLblFileLinkDcal_Order;
        internal TextBlock hdtbLblFileLinkDcal_Status;
        internal TextBlock hdtbLblFileLinkDcal_DidValue;
        internal TextBlock hdtbLblFileLinkDcal_DidName;
        internal TextBlock hdtbLblFileLinkDcal_Data;
        internal ListView lvLblFileLinkDataSaving;
        internal ContextMenu cmLblFileLinkDataSaving;
        internal TextBlock hdtbLblFileLinkDataSaving_Order;
        internal TextBlock hdtbLblFileLinkDataSaving_Status;
        internal TextBlock hdtbLblFileLinkDataSaving_DidValue;
        internal TextBlock hdtbLblFileLinkDataSaving_DidName;
        internal TextBox tbSelectedDataLink;
        internal TextBox tbSelectedDataLinkStatus;
        /// <summary>
        /// The five data-request fields are added to this grid last, after the fault, scripts, DCAL
        /// and data-saving grids have been filled.
        /// </summary>
        internal Grid gdDataLinkInfo;
        internal TextBox tbLinkDataRequestDefaultValue;
        internal TextBox tbLinkDataRequestOperator;
        internal TextBox tbLinkDataRequestConstraints;
        internal TextBox tbLinkDataRequestConformity;
        internal TextBox tbLinkDataRequestShortName;
        internal Grid gdLinkFault;
        internal TextBox tbLinkFaultConstraints;
        internal TextBox tbLinkFaultConformity;
        internal TextBox tbLinkFaultShortName;
        internal Grid gdLinkScripts;
        internal TextBox tbLinkScriptShortName;
        internal Grid gdLinkDataCal;
        internal TextBox tbLinkDataCalDefaultValue;
        internal TextBox tbLinkDataCalForcedValue;
        internal TextBox tbLinkDataCalSnRead;
        internal TextBox tbLinkDataCalSnWrite;
        /// <summary>
        /// These three buttons are rows of gdLinkDataCal, directly below the four DCAL text boxes.
        /// </summary>
        internal Button btDcalDataLinkConfirmAdd;
        internal Button btDcalDataLinkConfirmUpd;
        internal Button btDcalDataLinkConfirmDid;
        internal Grid gdLinkDataSaving;
        internal TextBox tbLinkDataSavingShortName;

        /// <summary>
        /// Builds the window layout and wires its events.
        /// </summary>
        public void InitializeComponent()
        {
            Closing += Window_Closing;
            KeyDown += Window_KeyDown;

            gdMainWindow = new Grid();
            Content = gdMainWindow;

            // Menu
            mniFile = new MenuItem { Header = Properties.Resources.mniFile };
            mniLoadLabel = new MenuItem { Header = Properties.Resources.mniLoadLabel };
            mniLoadLabel.Click += MniLoadLabelFile_Click;
            mniLoadDdt = new MenuItem { Header = Properties.Resources.mniLoadDdt, IsEnabled = false };
            mniLoadDdt.Click += MniLinkDdtFile_Click;
            mniSave = new MenuItem { Header = Properties.Resources.mniSave, IsEnabled = false };
            mniSave.Click += MniSave_Click;
            mniSaveAs = new MenuItem { Header = Properties.Resources.mniSaveAs, IsEnabled = false };
            mniSaveAs.Click += MniSaveAs_Click;
            mniExport = new MenuItem { Header = "Export", IsEnabled = false };
            mniExport2Excel = new MenuItem { Header = "Export to Excel..." };
            mniExport2Excel.Click += MniExport2Excel_Click;
            mniExport2Csv = new MenuItem { Header = "Export to CSV..." };
            mniExport2Csv.Click += MniExport2Csv_Click;
            mniLoadBaseLabels = new MenuItem { Header = Properties.Resources.mniLoadBaseLabels };
            mniLoadBaseLabels.Click += MniLoadBaseLabels_Click;
            mniAbout = new MenuItem { Header = Properties.Resources.mniAbout };
            mniAboutLabelFile = new MenuItem { Header = Properties.Resources.mniAboutLabelFile };
            mniAboutLabelFile.Click += MniAboutLabelFile_Click;
            mniAboutEcuList = new MenuItem { Header = Properties.Resources.mniAboutEcuList };
            mniAboutEcuList.Click += MniAboutEcuListFile_Click;
            mniAboutBaseLabels = new MenuItem { Header = Properties.Resources.mniAboutBaseLabels };
            mniAboutBaseLabels.Click += MniAboutBaseLabels_Click;

            mniExport.Items.Add(mniExport2Excel);
            mniExport.Items.Add(mniExport2Csv);
            mniFile.Items.Add(mniLoadLabel);
            mniFile.Items.Add(mniLoadDdt);
            mniFile.Items.Add(mniSave);
            mniFile.Items.Add(mniSaveAs);
            mniFile.Items.Add(mniExport);
            mniFile.Items.Add(mniLoadBaseLabels);
            mniAbout.Items.Add(mniAboutLabelFile);
            mniAbout.Items.Add(mniAboutEcuList);
            mniAbout.Items.Add(mniAboutBaseLabels);

            var menu = new Menu();
            menu.Items.Add(mniFile);
            menu.Items.Add(mniAbout);

            // Base labels status
            elBaseLabelConnection = CreateIndicator();
            tbBaseLabelConnection = new TextBlock();
            elBaseLabelState = CreateIndicator();
            tbBaseLabelState = new TextBlock();
            btBaseLabelState = new Button { Content = "..." };
            btBaseLabelState.Click += BtBaseLabelState_Click;
            btBaseLabelWrongLabel = new Button { Content = "..." };
            btBaseLabelWrongLabel.Click += BtBaseLabelWrongLabel_Click;
            btBaseLabelWrongEcu = new Button { Content = "..." };
            btBaseLabelWrongEcu.Click += BtBaseLabelWrongEcu_Click;
            btBaseLabelDuplicatedLabel = new Button { Content = "..." };
            btBaseLabelDuplicatedLabel.Click += BtBaseLabelDuplicatedLabel_Click;
            btBaseLabelDuplicatedEcu = new Button { Content = "..." };
            btBaseLabelDuplicatedEcu.Click += BtBaseLabelDuplicatedEcu_Click;
            elLocalBaseLabelSyncStatus = CreateIndicator();
            tbLocalBaseLabelSyncStatus = new TextBlock();
            tbToogleLocalBaseInfo = new TextBlock();
            btToogleLocalBaseInfo = new Button { Content = "⇄" };
            btToogleLocalBaseInfo.Click += BtToogleLocalBaseInfo_Click;

            StackPanel baseLabelStatus = Row(elBaseLabelConnection, tbBaseLabelConnection, elBaseLabelState, tbBaseLabelState,
                btBaseLabelState, btBaseLabelWrongLabel, btBaseLabelWrongEcu, btBaseLabelDuplicatedLabel, btBaseLabelDuplicatedEcu,
                elLocalBaseLabelSyncStatus, tbLocalBaseLabelSyncStatus, tbToogleLocalBaseInfo, btToogleLocalBaseInfo);

            // Files
            tbTTLabelFileName = new TextBlock();
            ttLabelFileName = new ToolTip { Content = tbTTLabelFileName };
            tbLabelFileName = new TextBox { ToolTip = ttLabelFileName };
            tbVariantName = new TextBox { ToolTip = Properties.Resources.tbVariant };
            tbTTDdtFileName = new TextBlock();
            ttDdtFileName = new ToolTip { Content = tbTTDdtFileName };
            tbDdtFileName = new TextBox { ToolTip = ttDdtFileName };
            elDdtFileChecked = CreateIndicator();
            tbDdtFileChecked = new TextBlock();
            spDdtFileChecked = Row(elDdtFileChecked, tbDdtFileChecked);
            tbEcuName = new TextBox { ToolTip = Properties.Resources.tbEcuName };

            StackPanel fileInfo = Row(tbLabelFileName, tbVariantName, tbDdtFileName, spDdtFileChecked, tbEcuName);

            // Label types
            cmbLabelType = new ComboBox { IsEnabled = false };
            cmbLabelType.SelectionChanged += CmbLabelType_SelectionChanged;
            cmbItLabelAll = new ComboBoxItem { Content = Properties.Resources.cmbItLabelAll };
            cmbItLabelRead = new ComboBoxItem { Content = Properties.Resources.cmbItLabelRead };
            cmbItLabelWrite = new ComboBoxItem { Content = Properties.Resources.cmbItLabelWrite };
            cmbItLabelIoControl = new ComboBoxItem { Content = Properties.Resources.cmbItLabelIoControl };
            cmbItLabelRoutine = new ComboBoxItem { Content = Properties.Resources.cmbItLabelRoutine };
            cmbItLabelScripts = new ComboBoxItem { Content = Properties.Resources.cmbItLabelScripts };
            cmbItLabelSnapshot = new ComboBoxItem { Content = Properties.Resources.cmbItLabelSnapshot };
            cmbItLabelExtended = new ComboBoxItem { Content = Properties.Resources.cmbItLabelExtended };
            cmbItLabelFault = new ComboBoxItem { Content = Properties.Resources.cmbItLabelFault };
            cmbItLabelDcal = new ComboBoxItem { Content = Properties.Resources.cmbItLabelDcal };
            cmbItLabelDataSaving = new ComboBoxItem { Content = Properties.Resources.cmbItLabelDataSaving };
            cmbLabelType.Items.Add(cmbItLabelAll);
            cmbLabelType.Items.Add(cmbItLabelRead);
            cmbLabelType.Items.Add(cmbItLabelWrite);
            cmbLabelType.Items.Add(cmbItLabelIoControl);
            cmbLabelType.Items.Add(cmbItLabelRoutine);
            cmbLabelType.Items.Add(cmbItLabelScripts);
            cmbLabelType.Items.Add(cmbItLabelSnapshot);
            cmbLabelType.Items.Add(cmbItLabelExtended);
            cmbLabelType.Items.Add(cmbItLabelFault);
            cmbLabelType.Items.Add(cmbItLabelDcal);
            cmbLabelType.Items.Add(cmbItLabelDataSaving);

            // Labels of the label file
            lvLblFileLabels = CreateListView(null);
            lvLblFileLabels.SelectionChanged += LvLblFileLabels_SelectionChanged;
            hdtbLblFileLabels_LabelType = new TextBlock();
            hdtbLblFileLabels_LabelId = new TextBlock();
            hdtbLblFileLabels_LabelStatus = new TextBlock();
            AddColumn(lvLblFileLabels, hdtbLblFileLabels_LabelType, LvLblFileLabelsColumnHeader_Click, ColumnsLblLabels.Tags.Type, ColumnsLblLabels.Properties.Type);
            AddColumn(lvLblFileLabels, hdtbLblFileLabels_LabelId, LvLblFileLabelsColumnHeader_Click, ColumnsLblLabels.Tags.LabelId, ColumnsLblLabels.Properties.LabelId);
            AddColumn(lvLblFileLabels, hdtbLblFileLabels_LabelStatus, LvLblFileLabelsColumnHeader_Click, ColumnsLblLabels.Tags.Status, ColumnsLblLabels.Properties.Status);

            // Label information
            gdLabelInfo = new Grid();
            gdLabelCommonInfo = new Grid();
            tbLabelSelected = new TextBox { ToolTip = Properties.Resources.tbLabelSelected };
            tbLabelDescription = new TextBox { ToolTip = Properties.Resources.tbLabelDescription };
            tbBaseLabelStatus = new TextBox();
            AddRows(gdLabelCommonInfo, tbLabelSelected, tbLabelDescription, tbBaseLabelStatus);

            gdLabelRequirements = new Grid();
            gdLabelRequirementNameComment = new Grid();
            cdLabelRequirementName = new ColumnDefinition();
            cdLabelRequirementComment = new ColumnDefinition();
            tbLabelRequirementName = new TextBox { ToolTip = Properties.Resources.tbLabelRequirementName };
            tbLabelRequirementComment = new TextBox { ToolTip = Properties.Resources.tbLabelRequirementComment };
            AddColumnPair(gdLabelRequirementNameComment, cdLabelRequirementName, tbLabelRequirementName, cdLabelRequirementComment, tbLabelRequirementComment);

            gdLabelRequirementConstraintsConformity = new Grid();
            cdLabelRequirementConstraint = new ColumnDefinition();
            cdLabelRequirementConformity = new ColumnDefinition();
            tbLabelRequirementConstraints = new TextBox { ToolTip = Properties.Resources.tbLabelRequirementConstraints };
            tbLabelRequirementConformity = new TextBox { ToolTip = Properties.Resources.tbLabelRequirementConformity };
            AddColumnPair(gdLabelRequirementConstraintsConformity, cdLabelRequirementConstraint, tbLabelRequirementConstraints, cdLabelRequirementConformity, tbLabelRequirementConformity);

            gdLabelRequirementGroupMandatory = new Grid();
            cdLabelRequirementGroup = new ColumnDefinition();
            cdLabelRequirementMandatory = new ColumnDefinition();
            tbLabelRequirementGroup = new TextBox { ToolTip = Properties.Resources.tbLabelRequirementGroup };
            tbLabelRequirementMandatory = new TextBox { ToolTip = Properties.Resources.tbLabelRequirementMandatory };
            AddColumnPair(gdLabelRequirementGroupMandatory, cdLabelRequirementGroup, tbLabelRequirementGroup, cdLabelRequirementMandatory, tbLabelRequirementMandatory);

            AddRows(gdLabelRequirements, gdLabelRequirementNameComment, gdLabelRequirementConstraintsConformity, gdLabelRequirementGroupMandatory);
            AddRows(gdLabelInfo, gdLabelCommonInfo, gdLabelRequirements);

            // Link buttons
            gdButtons = new Grid();
            btnUp = new Button { Content = "▲", IsEnabled = false };
            btnUp.Click += BtnUp_Click;
            btnDown = new Button { Content = "▼", IsEnabled = false };
            btnDown.Click += BtnDown_Click;
            btnAdd = new Button { Content = "▶", IsEnabled = false };
            btnAdd.Click += BtnRight_Click;
            btnDel = new Button { Content = "◀", IsEnabled = false };
            btnDel.Click += BtnLeft_Click;
            AddRows(gdButtons, btnUp, btnDown, btnAdd, btnDel);

            // Links of the DDT file
            cmDdtFileLinkDidValueServiceData = new ContextMenu();
            cmDdtFileLinkDidValueServiceData.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkDidValueServiceData = CreateListView(cmDdtFileLinkDidValueServiceData);
            hdtbDdtFileLinkDidValueServiceData_DidValue = new TextBlock();
            hdtbDdtFileLinkDidValueServiceData_ServiceName = new TextBlock();
            hdtbDdtFileLinkDidValueServiceData_DataName = new TextBlock();
            AddColumn(lvDdtFileLinkDidValueServiceData, hdtbDdtFileLinkDidValueServiceData_DidValue, LvDdtFileLinkDidValueRequestDataColumnHeader_Click, ColumnsDdtLinks.Tags.DidValueServiceData.LidDidValue, ColumnsDdtLinks.Properties.LidDidValue);
            AddColumn(lvDdtFileLinkDidValueServiceData, hdtbDdtFileLinkDidValueServiceData_ServiceName, LvDdtFileLinkDidValueRequestDataColumnHeader_Click, ColumnsDdtLinks.Tags.DidValueServiceData.Service, ColumnsDdtLinks.Properties.Service);
            AddColumn(lvDdtFileLinkDidValueServiceData, hdtbDdtFileLinkDidValueServiceData_DataName, LvDdtFileLinkDidValueRequestDataColumnHeader_Click, ColumnsDdtLinks.Tags.DidValueServiceData.Data, ColumnsDdtLinks.Properties.Data);

            cmDdtFileLinkDidValueDidName = new ContextMenu();
            cmDdtFileLinkDidValueDidName.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkDidValueDidName = CreateListView(cmDdtFileLinkDidValueDidName);
            hdtbDdtFileLinkDidValueDidName_DidValue = new TextBlock();
            hdtbDdtFileLinkDidValueDidName_DidName = new TextBlock();
            AddColumn(lvDdtFileLinkDidValueDidName, hdtbDdtFileLinkDidValueDidName_DidValue, LvDdtFileLinkDidValueDidNameColumnHeader_Click, ColumnsDdtLinks.Tags.DidValueDidName.DidValue, ColumnsDdtLinks.Properties.DidValue);
            AddColumn(lvDdtFileLinkDidValueDidName, hdtbDdtFileLinkDidValueDidName_DidName, LvDdtFileLinkDidValueDidNameColumnHeader_Click, ColumnsDdtLinks.Tags.DidValueDidName.DidName, ColumnsDdtLinks.Properties.DidName);

            cmDdtFileLinkFrameServiceData = new ContextMenu();
            cmDdtFileLinkFrameServiceData.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkFrameServiceData = CreateListView(cmDdtFileLinkFrameServiceData);
            hdtbDdtFileLinkFrameServiceData_Template = new TextBlock();
            hdtbDdtFileLinkFrameServiceData_ServiceName = new TextBlock();
            hdtbDdtFileLinkFrameServiceData_DataName = new TextBlock();
            AddColumn(lvDdtFileLinkFrameServiceData, hdtbDdtFileLinkFrameServiceData_Template, LvDdtFileFrameServiceDataColumnHeader_Click, ColumnsDdtLinks.Tags.FrameServiceData.Frame, ColumnsDdtLinks.Properties.Frame);
            AddColumn(lvDdtFileLinkFrameServiceData, hdtbDdtFileLinkFrameServiceData_ServiceName, LvDdtFileFrameServiceDataColumnHeader_Click, ColumnsDdtLinks.Tags.FrameServiceData.Service, ColumnsDdtLinks.Properties.Service);
            AddColumn(lvDdtFileLinkFrameServiceData, hdtbDdtFileLinkFrameServiceData_DataName, LvDdtFileFrameServiceDataColumnHeader_Click, ColumnsDdtLinks.Tags.FrameServiceData.Data, ColumnsDdtLinks.Properties.Data);

            cmDdtFileLinkFrameService = new ContextMenu();
            cmDdtFileLinkFrameService.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkFrameService = CreateListView(cmDdtFileLinkFrameService);
            hdtbDdtFileLinkFrameService_Template = new TextBlock();
            hdtbDdtFileLinkFrameService_ServiceName = new TextBlock();
            AddColumn(lvDdtFileLinkFrameService, hdtbDdtFileLinkFrameService_Template, LvDdtFileLinkFrameServiceColumnHeader_Click, ColumnsDdtLinks.Tags.FrameService.Frame, ColumnsDdtLinks.Properties.Frame);
            AddColumn(lvDdtFileLinkFrameService, hdtbDdtFileLinkFrameService_ServiceName, LvDdtFileLinkFrameServiceColumnHeader_Click, ColumnsDdtLinks.Tags.FrameService.Service, ColumnsDdtLinks.Properties.Service);

            cmDdtFileLinkDevice = new ContextMenu();
            cmDdtFileLinkDevice.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkDevice = CreateListView(cmDdtFileLinkDevice);
            hdtbDdtFileLinkDevice_FaultCode = new TextBlock();
            hdtbDdtFileLinkDevice_FailureType = new TextBlock();
            hdtbDdtFileLinkDevice_DeviceName = new TextBlock();
            AddColumn(lvDdtFileLinkDevice, hdtbDdtFileLinkDevice_FaultCode, LvDdtFileLinkDeviceColumnHeader_Click, ColumnsDdtLinks.Tags.DdtDevice.DeviceValue, ColumnsDdtLinks.Properties.DeviceValue);
            AddColumn(lvDdtFileLinkDevice, hdtbDdtFileLinkDevice_FailureType, LvDdtFileLinkDeviceColumnHeader_Click, ColumnsDdtLinks.Tags.DdtDevice.FailureType, ColumnsDdtLinks.Properties.FailureType);
            AddColumn(lvDdtFileLinkDevice, hdtbDdtFileLinkDevice_DeviceName, LvDdtFileLinkDeviceColumnHeader_Click, ColumnsDdtLinks.Tags.DdtDevice.DeviceName, ColumnsDdtLinks.Properties.DeviceName);

            var ddtFileLinks = new Grid();
            AddRows(ddtFileLinks, lvDdtFileLinkDidValueServiceData, lvDdtFileLinkDidValueDidName, lvDdtFileLinkFrameServiceData, lvDdtFileLinkFrameService, lvDdtFileLinkDevice);
            bdDdtFileInfo = new Border { Child = ddtFileLinks };

            // Links of the label file
            cmLblFileLinkServiceData = new ContextMenu();
            cmLblFileLinkServiceData.Opened += CmLblFileLinks_Opened;
            lvLblFileLinkServiceData = CreateListView(cmLblFileLinkServiceData);
            lvLblFileLinkServiceData.SelectionChanged += LvLblFileLinkServiceData_SelectionChanged;
            lvLblFileLinkServiceData.PreviewMouseDown += LvAllFilesLinks_PreviewMouseDown;
            hdtbLblFileLinkServiceData_Order = new TextBlock();
            hdtbLblFileServiceData_Status = new TextBlock();
            hdtbLblFileLinkServiceData_ServiceName = new TextBlock();
            hdtbLblFileLinkServiceData_DataName = new TextBlock();
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileLinkServiceData_Order, LvLblFileLinkServiceDataColumnHeader_Click, ColumnsLblLinks.Tags.Common.Order, ColumnsLblLinks.Properties.SubName);
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileServiceData_Status, LvLblFileLinkServiceDataColumnHeader_Click, ColumnsLblLinks.Tags.Common.Status, ColumnsLblLinks.Properties.Status);
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileLinkServiceData_ServiceName, LvLblFileLinkServiceDataColumnHeader_Click, ColumnsLblLinks.Tags.LinkServiceData.DdtRqLink, ColumnsLblLinks.Properties.DdtRqLink);
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileLinkServiceData_DataName, LvLblFileLinkServiceDataColumnHeader_Click, ColumnsLblLinks.Tags.LinkServiceData.DdtLink, ColumnsLblLinks.Properties.DdtLink);

            cmLblFileLinkFault = new ContextMenu();
            cmLblFileLinkFault.Opened += CmLblFileLinks_Opened;
            lvLblFileLinkFault = CreateListView(cmLblFileLinkFault);
            lvLblFileLinkFault.SelectionChanged += LvLblFileLinkFault_SelectionChanged;
            lvLblFileLinkFault.PreviewMouseDown += LvAllFilesLinks_PreviewMouseDown;
            hdtbLblFileLinkFault_Order = new TextBlock();
            hdtbLblFileLinkFault_Status = new TextBlock();
            hdtbLblFileLinkFault_DtcCode = new TextBlock();
            hdtbLblFileLinkFault_DtcFt = new TextBlock();
            hdTbLblFileLinkFault_DtcName = new TextBlock();
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_Order, LvLblFileLinkFaultColumnHeader_Click, ColumnsLblLinks.Tags.Common.Order, ColumnsLblLinks.Properties.SubName);
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_Status, LvLblFileLinkFaultColumnHeader_Click, ColumnsLblLinks.Tags.Common.Status, ColumnsLblLinks.Properties.Status);
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_DtcCode, LvLblFileLinkFaultColumnHeader_Click, ColumnsLblLinks.Tags.LinkFault.IdDtc, ColumnsLblLinks.Properties.BaseDTC);
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_DtcFt, LvLblFileLinkFaultColumnHeader_Click, ColumnsLblLinks.Tags.LinkFault.DtcFt, ColumnsLblLinks.Properties.FailureType);
            AddColumn(lvLblFileLinkFault, hdTbLblFileLinkFault_DtcName, LvLblFileLinkFaultColumnHeader_Click, ColumnsLblLinks.Tags.LinkFault.DdtLink, ColumnsLblLinks.Properties.DdtLink);

            cmLblFileLinkScripts = new ContextMenu();
            cmLblFileLinkScripts.Opened += CmLblFileLinks_Opened;
            lvLblFileLinkScripts = CreateListView(cmLblFileLinkScripts);
            lvLblFileLinkScripts.SelectionChanged += LvLblFileLinkScripts_SelectionChanged;
            lvLblFileLinkScripts.PreviewMouseDown += LvAllFilesLinks_PreviewMouseDown;
            hdtbLblFileLinkScripts_Order = new TextBlock();
            hdtbLblFileLinkScripts_Status = new TextBlock();
            hdtbLblFileLinkScripts_Template = new TextBlock();
            hdtbLblFileLinkScripts_ServiceName = new TextBlock();
            hdtbLblFileLinkScripts_Time = new TextBlock();
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Order, LvLblFileLinkScriptsColumnHeader_Click, ColumnsLblLinks.Tags.Common.Order, ColumnsLblLinks.Properties.SubName);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Status, LvLblFileLinkScriptsColumnHeader_Click, ColumnsLblLinks.Tags.Common.Status, ColumnsLblLinks.Properties.Status);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Template, LvLblFileLinkScriptsColumnHeader_Click, ColumnsLblLinks.Tags.LinkScripts.Template, ColumnsLblLinks.Properties.SendingFrame);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_ServiceName, LvLblFileLinkScriptsColumnHeader_Click, ColumnsLblLinks.Tags.LinkScripts.DdtRqLink, ColumnsLblLinks.Properties.DdtRqLink);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Time, LvLblFileLinkScriptsColumnHeader_Click, ColumnsLblLinks.Tags.LinkScripts.Time, null, ScriptsTimeCell());

            cmLblFileLinkDcal = new ContextMenu();
            cmLblFileLinkDcal.Opened += CmLblFileLinks_Opened;
            lvLblFileLinkDcal = CreateListView(cmLblFileLinkDcal);
            lvLblFileLinkDcal.SelectionChanged += LvLblFileLinkDcal_SelectionChanged;
            lvLblFileLinkDcal.PreviewMouseDown += LvAllFilesLinks_PreviewMouseDown;
            hdtbLblFileLinkDcal_Order = new TextBlock();
            hdtbLblFileLinkDcal_Status = new TextBlock();
            hdtbLblFileLinkDcal_DidValue = new TextBlock();
            hdtbLblFileLinkDcal_DidName = new TextBlock();
            hdtbLblFileLinkDcal_Data = new TextBlock();
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_Order, LvLblFileLinkDcalColumnHeader_Click, ColumnsLblLinks.Tags.Common.Order, ColumnsLblLinks.Properties.SubName);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_Status, LvLblFileLinkDcalColumnHeader_Click, ColumnsLblLinks.Tags.Common.Status, ColumnsLblLinks.Properties.Status);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_DidValue, LvLblFileLinkDcalColumnHeader_Click, ColumnsLblLinks.Tags.LinkDcal.DidValue, ColumnsLblLinks.Properties.DidValue);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_DidName, LvLblFileLinkDcalColumnHeader_Click, ColumnsLblLinks.Tags.LinkDcal.DidName, ColumnsLblLinks.Properties.DdtRqLink);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_Data, LvLblFileLinkDcalColumnHeader_Click, ColumnsLblLinks.Tags.LinkDcal.DdtLink, ColumnsLblLinks.Properties.DdtLink);

            cmLblFileLinkDataSaving = new ContextMenu();
            cmLblFileLinkDataSaving.Opened += CmLblFileLinks_Opened;
            lvLblFileLinkDataSaving = CreateListView(cmLblFileLinkDataSaving);
            lvLblFileLinkDataSaving.SelectionChanged += LvLblFileLinkDataSaving_SelectionChanged;
            lvLblFileLinkDataSaving.PreviewMouseDown += LvAllFilesLinks_PreviewMouseDown;
            hdtbLblFileLinkDataSaving_Order = new TextBlock();
            hdtbLblFileLinkDataSaving_Status = new TextBlock();
            hdtbLblFileLinkDataSaving_DidValue = new TextBlock();
            hdtbLblFileLinkDataSaving_DidName = new TextBlock();
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_Order, LvLblFileLinkDataSavingColumnHeader_Click, ColumnsLblLinks.Tags.Common.Order, ColumnsLblLinks.Properties.SubName);
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_Status, LvLblFileLinkDataSavingColumnHeader_Click, ColumnsLblLinks.Tags.Common.Status, ColumnsLblLinks.Properties.Status);
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_DidValue, LvLblFileLinkDataSavingColumnHeader_Click, ColumnsLblLinks.Tags.LinkDataSaving.DidValue, ColumnsLblLinks.Properties.DidValue);
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_DidName, LvLblFileLinkDataSavingColumnHeader_Click, ColumnsLblLinks.Tags.LinkDataSaving.DdtRqLink, ColumnsLblLinks.Properties.DdtRqLink);

            var labelFileLinks = new Grid();
            AddRows(labelFileLinks, lvLblFileLinkServiceData, lvLblFileLinkFault, lvLblFileLinkScripts, lvLblFileLinkDcal, lvLblFileLinkDataSaving);
            bdLabelFileInfo = new Border { Child = labelFileLinks };

            // Selected data link
            tbSelectedDataLink = new TextBox { ToolTip = Properties.Resources.tbSelectedDataLink };
            tbSelectedDataLinkStatus = new TextBox { ToolTip = Properties.Resources.tbSelectedDataLinkStatus };

            gdDataLinkInfo = new Grid();
            tbLinkDataRequestDefaultValue = new TextBox { ToolTip = Properties.Resources.tbLinkDefaultValue };
            tbLinkDataRequestOperator = new TextBox { ToolTip = Properties.Resources.tbLinkOperator };
            tbLinkDataRequestConstraints = new TextBox { ToolTip = Properties.Resources.tbLinkConstraints };
            tbLinkDataRequestConformity = new TextBox { ToolTip = Properties.Resources.tbLinkConformity };
            tbLinkDataRequestShortName = new TextBox { ToolTip = Properties.Resources.tbLinkShortName };

            gdLinkFault = new Grid();
            tbLinkFaultConstraints = new TextBox { ToolTip = Properties.Resources.tbLinkConstraints };
            tbLinkFaultConformity = new TextBox { ToolTip = Properties.Resources.tbLinkConformity };
            tbLinkFaultShortName = new TextBox { ToolTip = Properties.Resources.tbLinkShortName };
            AddRows(gdLinkFault, tbLinkFaultConstraints, tbLinkFaultConformity, tbLinkFaultShortName);

            gdLinkScripts = new Grid();
            tbLinkScriptShortName = new TextBox { ToolTip = Properties.Resources.tbLinkShortName };
            AddRows(gdLinkScripts, tbLinkScriptShortName);

            gdLinkDataCal = new Grid();
            tbLinkDataCalDefaultValue = new TextBox { ToolTip = Properties.Resources.tbLinkDefaultValue };
            tbLinkDataCalDefaultValue.KeyDown += TbLinkDataCalDefaultValue_KeyDown;
            tbLinkDataCalForcedValue = new TextBox { ToolTip = Properties.Resources.tbLinkForcedValue };
            tbLinkDataCalForcedValue.KeyDown += TbLinkDataCalForcedValue_KeyDown;
            tbLinkDataCalSnRead = new TextBox { ToolTip = Properties.Resources.tbLinkSnRead };
            tbLinkDataCalSnWrite = new TextBox { ToolTip = Properties.Resources.tbLinkSnWrite };
            btDcalDataLinkConfirmAdd = new Button { Content = Properties.Resources.mnihdAdd };
            btDcalDataLinkConfirmAdd.Click += BtDcalDataLinkConfirmAdd_Click;
            btDcalDataLinkConfirmUpd = new Button { Content = Properties.Resources.mnihdUpdate };
            btDcalDataLinkConfirmUpd.Click += BtDcalDataLinkConfirmUpd_Click;
            btDcalDataLinkConfirmDid = new Button { Content = "DID" };
            btDcalDataLinkConfirmDid.Click += BtDcalDataLinkConfirmDid_Click;
            AddRows(gdLinkDataCal, tbLinkDataCalDefaultValue, tbLinkDataCalForcedValue, tbLinkDataCalSnRead, tbLinkDataCalSnWrite,
                btDcalDataLinkConfirmAdd, btDcalDataLinkConfirmUpd, btDcalDataLinkConfirmDid);

            gdLinkDataSaving = new Grid();
            tbLinkDataSavingShortName = new TextBox { ToolTip = Properties.Resources.tbLinkShortName };
            AddRows(gdLinkDataSaving, tbLinkDataSavingShortName);

            AddRows(gdDataLinkInfo, tbLinkDataRequestDefaultValue, tbLinkDataRequestOperator, tbLinkDataRequestConstraints,
                tbLinkDataRequestConformity, tbLinkDataRequestShortName);

            AddRows(gdMainWindow, menu, baseLabelStatus, fileInfo, cmbLabelType, lvLblFileLabels, gdLabelInfo, gdButtons,
                bdDdtFileInfo, bdLabelFileInfo, tbSelectedDataLink, tbSelectedDataLinkStatus, gdDataLinkInfo,
                gdLinkFault, gdLinkScripts, gdLinkDataCal, gdLinkDataSaving);
        }

        /// <summary>
        /// The fixed 12×12 size keeps every status dot the same size.
        /// </summary>
        private static Ellipse CreateIndicator()
        {
            return new Ellipse { Width = 12, Height = 12 };
        }

        /// <summary>
        /// Children are laid out left to right in argument order.
        /// </summary>
        private static StackPanel Row(params UIElement[] children)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (UIElement child in children)
            {
                // A WPF element can have only one parent, so passing an element that already sits
                // in a panel throws.
                panel.Children.Add(child);
            }
            return panel;
        }

        /// <summary>
        /// Appends children below any rows the grid already has, one Auto row each.
        /// </summary>
        private static void AddRows(Grid grid, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The index is taken right after the row is added. For example, a grid with 2 rows
                // given three children puts them in rows 2, 3 and 4.
                Grid.SetRow(child, grid.RowDefinitions.Count - 1);
                grid.Children.Add(child);
            }
        }

        /// <summary>
        /// Assumes the grid has no columns yet, because the children are hard-coded to columns 0
        /// and 1.
        /// </summary>
        private static void AddColumnPair(Grid grid, ColumnDefinition leftColumn, UIElement leftChild, ColumnDefinition rightColumn, UIElement rightChild)
        {
            // New ColumnDefinitions default to a width of 1*, so the two columns split the width
            // evenly.
            grid.ColumnDefinitions.Add(leftColumn);
            grid.ColumnDefinitions.Add(rightColumn);
            Grid.SetColumn(leftChild, 0);
            Grid.SetColumn(rightChild, 1);
            grid.Children.Add(leftChild);
            grid.Children.Add(rightChild);
        }

        /// <summary>
        /// A null menu leaves the list without a context menu.
        /// </summary>
        private static ListView CreateListView(ContextMenu contextMenu)
        {
            // The view is always a GridView, which AddColumn's cast relies on.
            return new ListView { View = new GridView(), ContextMenu = contextMenu };
        }

        /// <summary>
        /// The header's Tag is the sort tag the header-click handlers read; the cells show the
        /// bound property, or the given cell template.
        /// </summary>
        private static void AddColumn(ListView listView, TextBlock headerText, RoutedEventHandler clickHandler, string tag, string property, DataTemplate cellTemplate = null)
        {
            var header = new GridViewColumnHeader { Content = headerText, Tag = tag };
            // Every header of a list gets the same handler, so the handler must read the header's
            // Tag to know which column was clicked.
            header.Click += clickHandler;
            // With an `as` cast, a non-GridView view would give null and fail at Columns.Add.
            // Lists built by CreateListView always pass.
            var gridView = listView.View as GridView;
            // When no template is given, CellTemplate stays null.
            var column = new GridViewColumn { Header = header, CellTemplate = cellTemplate };
            // WPF uses DisplayMemberBinding in preference to CellTemplate, so a column needs a
            // null property for its template to show.
            if (null != property)
            {
                column.DisplayMemberBinding = new Binding(property);
            }
            gridView.Columns.Add(column);
        }

        /// <summary>
        /// The scripts list's Time cell: a TextBox that takes digits only and writes the time on
        /// Enter (Esc restores it).
        /// </summary>
        private DataTemplate ScriptsTimeCell()
        {
            // The factory creates a separate TextBox for every row the list shows.
            var textBox = new FrameworkElementFactory(typeof(TextBox));
            // The binding is OneWay, so edits never flow back to the item on their own. The
            // KeyDown handler has to write the value.
            textBox.SetBinding(TextBox.TextProperty, new Binding(ColumnsLblLinks.Properties.Time) { Mode = BindingMode.OneWay });
            // The handler is attached to the preview event, so characters can be refused before
            // the TextBox takes them.
            textBox.AddHandler(PreviewTextInputEvent, new TextCompositionEventHandler(TbLblFileLinkScriptsTimeValue_PreviewTextInput));
            textBox.AddHandler(KeyDownEvent, new KeyEventHandler(TbLblFileLinkScriptsTimeValue_KeyDown));
            return new DataTemplate { VisualTree = textBox };
        }
    }
}
