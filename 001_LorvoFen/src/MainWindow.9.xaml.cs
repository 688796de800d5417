using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

using LorvoFen.AllianceLabelDialogs;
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
        /// This grid is the window Content. All controls below are nested in it by
        /// InitializeComponent, so every field stays null until that method has run.
        /// </summary>
        internal Grid gdMainWindow;
        internal MenuItem mniFile;
        internal MenuItem mniLoadLabel;
        internal MenuItem mniLoadDdt;
        internal MenuItem mniSave;
        internal MenuItem mniSaveAs;
        internal MenuItem mniExport;
        internal MenuItem mniExport2Excel;
        internal MenuItem mniExport2Csv;
        internal MenuItem mniLoadBaseLabels;
        internal MenuItem mniAbout;
        internal MenuItem mniAboutLabelFile;
        internal MenuItem mniAboutEcuList;
        internal MenuItem mniAboutBaseLabels;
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
        /// The tooltip holds a TextBlock rather than a string, so the displayed file name can be
        /// updated through tbTTLabelFileName.
        /// </summary>
        internal ToolTip ttLabelFileName;
        internal TextBlock tbTTLabelFileName;
        internal TextBox tbVariantName;
        internal TextBox tbDdtFileName;
        /// <summary>
        /// Same arrangement as the label file tooltip; the text goes through tbTTDdtFileName.
        /// </summary>
        internal ToolTip ttDdtFileName;
        internal TextBlock tbTTDdtFileName;
        /// <summary>
        /// This panel is built as a horizontal row of elDdtFileChecked and tbDdtFileChecked.
        /// </summary>
        internal StackPanel spDdtFileChecked;
        internal Ellipse elDdtFileChecked;
        internal TextBlock tbDdtFileChecked;
        internal TextBox tbEcuName;
        /// <summary>
        /// Items are added to the combo box in the field order below, starting with cmbItLabelAll,
        /// so SelectedIndex follows that order.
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
        /// btnAdd is wired to BtnRight_Click and btnDel to BtnLeft_Click, so the handler names do
        /// not match the button names.
        /// </summary>
        internal Button btnUp;
        internal Button btnDown;
        internal Button btnAdd;
        internal Button btnDel;
        internal Border bdDdtFileInfo;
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
        /// <summary>
        /// Unlike the other DDT link lists, this list's context menu has no Opened handler
        /// attached.
        /// </summary>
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
        /// The five label-file link lists share LvAllFilesLinks_PreviewMouseDown. Each one also has
        /// its own SelectionChanged handler.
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
            mniFile = new MenuItem();
            mniLoadLabel = new MenuItem();
            mniLoadLabel.Click += MniLoadLabelFile_Click;
            mniLoadDdt = new MenuItem();
            mniLoadDdt.Click += MniLinkDdtFile_Click;
            mniSave = new MenuItem();
            mniSave.Click += MniSave_Click;
            mniSaveAs = new MenuItem();
            mniSaveAs.Click += MniSaveAs_Click;
            mniExport = new MenuItem();
            mniExport2Excel = new MenuItem();
            mniExport2Excel.Click += MniExport2Excel_Click;
            mniExport2Csv = new MenuItem();
            mniExport2Csv.Click += MniExport2Csv_Click;
            mniLoadBaseLabels = new MenuItem();
            mniLoadBaseLabels.Click += MniLoadBaseLabels_Click;
            mniAbout = new MenuItem();
            mniAboutLabelFile = new MenuItem();
            mniAboutLabelFile.Click += MniAboutLabelFile_Click;
            mniAboutEcuList = new MenuItem();
            mniAboutEcuList.Click += MniAboutEcuListFile_Click;
            mniAboutBaseLabels = new MenuItem();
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
            btBaseLabelState = new Button();
            btBaseLabelState.Click += BtBaseLabelState_Click;
            btBaseLabelWrongLabel = new Button();
            btBaseLabelWrongLabel.Click += BtBaseLabelWrongLabel_Click;
            btBaseLabelWrongEcu = new Button();
            btBaseLabelWrongEcu.Click += BtBaseLabelWrongEcu_Click;
            btBaseLabelDuplicatedLabel = new Button();
            btBaseLabelDuplicatedLabel.Click += BtBaseLabelDuplicatedLabel_Click;
            btBaseLabelDuplicatedEcu = new Button();
            btBaseLabelDuplicatedEcu.Click += BtBaseLabelDuplicatedEcu_Click;
            elLocalBaseLabelSyncStatus = CreateIndicator();
            tbLocalBaseLabelSyncStatus = new TextBlock();
            tbToogleLocalBaseInfo = new TextBlock();
            btToogleLocalBaseInfo = new Button();
            btToogleLocalBaseInfo.Click += BtToogleLocalBaseInfo_Click;

            StackPanel baseLabelStatus = Row(elBaseLabelConnection, tbBaseLabelConnection, elBaseLabelState, tbBaseLabelState,
                btBaseLabelState, btBaseLabelWrongLabel, btBaseLabelWrongEcu, btBaseLabelDuplicatedLabel, btBaseLabelDuplicatedEcu,
                elLocalBaseLabelSyncStatus, tbLocalBaseLabelSyncStatus, tbToogleLocalBaseInfo, btToogleLocalBaseInfo);

            // Files
            tbTTLabelFileName = new TextBlock();
            ttLabelFileName = new ToolTip { Content = tbTTLabelFileName };
            tbLabelFileName = new TextBox { ToolTip = ttLabelFileName };
            tbVariantName = new TextBox();
            tbTTDdtFileName = new TextBlock();
            ttDdtFileName = new ToolTip { Content = tbTTDdtFileName };
            tbDdtFileName = new TextBox { ToolTip = ttDdtFileName };
            elDdtFileChecked = CreateIndicator();
            tbDdtFileChecked = new TextBlock();
            spDdtFileChecked = Row(elDdtFileChecked, tbDdtFileChecked);
            tbEcuName = new TextBox();

            StackPanel fileInfo = Row(tbLabelFileName, tbVariantName, tbDdtFileName, spDdtFileChecked, tbEcuName);

            // Label types
            cmbLabelType = new ComboBox();
            cmbLabelType.SelectionChanged += CmbLabelType_SelectionChanged;
            cmbItLabelAll = new ComboBoxItem();
            cmbItLabelRead = new ComboBoxItem();
            cmbItLabelWrite = new ComboBoxItem();
            cmbItLabelIoControl = new ComboBoxItem();
            cmbItLabelRoutine = new ComboBoxItem();
            cmbItLabelScripts = new ComboBoxItem();
            cmbItLabelSnapshot = new ComboBoxItem();
            cmbItLabelExtended = new ComboBoxItem();
            cmbItLabelFault = new ComboBoxItem();
            cmbItLabelDcal = new ComboBoxItem();
            cmbItLabelDataSaving = new ComboBoxItem();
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
            AddColumn(lvLblFileLabels, hdtbLblFileLabels_LabelType, LvLblFileLabelsColumnHeader_Click);
            AddColumn(lvLblFileLabels, hdtbLblFileLabels_LabelId, LvLblFileLabelsColumnHeader_Click);
            AddColumn(lvLblFileLabels, hdtbLblFileLabels_LabelStatus, LvLblFileLabelsColumnHeader_Click);

            // Label information
            gdLabelInfo = new Grid();
            gdLabelCommonInfo = new Grid();
            tbLabelSelected = new TextBox();
            tbLabelDescription = new TextBox();
            tbBaseLabelStatus = new TextBox();
            AddRows(gdLabelCommonInfo, tbLabelSelected, tbLabelDescription, tbBaseLabelStatus);

            gdLabelRequirements = new Grid();
            gdLabelRequirementNameComment = new Grid();
            cdLabelRequirementName = new ColumnDefinition();
            cdLabelRequirementComment = new ColumnDefinition();
            tbLabelRequirementName = new TextBox();
            tbLabelRequirementComment = new TextBox();
            AddColumnPair(gdLabelRequirementNameComment, cdLabelRequirementName, tbLabelRequirementName, cdLabelRequirementComment, tbLabelRequirementComment);

            gdLabelRequirementConstraintsConformity = new Grid();
            cdLabelRequirementConstraint = new ColumnDefinition();
            cdLabelRequirementConformity = new ColumnDefinition();
            tbLabelRequirementConstraints = new TextBox();
            tbLabelRequirementConformity = new TextBox();
            AddColumnPair(gdLabelRequirementConstraintsConformity, cdLabelRequirementConstraint, tbLabelRequirementConstraints, cdLabelRequirementConformity, tbLabelRequirementConformity);

            gdLabelRequirementGroupMandatory = new Grid();
            cdLabelRequirementGroup = new ColumnDefinition();
            cdLabelRequirementMandatory = new ColumnDefinition();
            tbLabelRequirementGroup = new TextBox();
            tbLabelRequirementMandatory = new TextBox();
            AddColumnPair(gdLabelRequirementGroupMandatory, cdLabelRequirementGroup, tbLabelRequirementGroup, cdLabelRequirementMandatory, tbLabelRequirementMandatory);

            AddRows(gdLabelRequirements, gdLabelRequirementNameComment, gdLabelRequirementConstraintsConformity, gdLabelRequirementGroupMandatory);
            AddRows(gdLabelInfo, gdLabelCommonInfo, gdLabelRequirements);

            // Link buttons
            gdButtons = new Grid();
            btnUp = new Button();
            btnUp.Click += BtnUp_Click;
            btnDown = new Button();
            btnDown.Click += BtnDown_Click;
            btnAdd = new Button();
            btnAdd.Click += BtnRight_Click;
            btnDel = new Button();
            btnDel.Click += BtnLeft_Click;
            AddRows(gdButtons, btnUp, btnDown, btnAdd, btnDel);

            // Links of the DDT file
            cmDdtFileLinkDidValueServiceData = new ContextMenu();
            cmDdtFileLinkDidValueServiceData.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkDidValueServiceData = CreateListView(cmDdtFileLinkDidValueServiceData);
            hdtbDdtFileLinkDidValueServiceData_DidValue = new TextBlock();
            hdtbDdtFileLinkDidValueServiceData_ServiceName = new TextBlock();
            hdtbDdtFileLinkDidValueServiceData_DataName = new TextBlock();
            AddColumn(lvDdtFileLinkDidValueServiceData, hdtbDdtFileLinkDidValueServiceData_DidValue, LvDdtFileLinkDidValueRequestDataColumnHeader_Click);
            AddColumn(lvDdtFileLinkDidValueServiceData, hdtbDdtFileLinkDidValueServiceData_ServiceName, LvDdtFileLinkDidValueRequestDataColumnHeader_Click);
            AddColumn(lvDdtFileLinkDidValueServiceData, hdtbDdtFileLinkDidValueServiceData_DataName, LvDdtFileLinkDidValueRequestDataColumnHeader_Click);

            cmDdtFileLinkDidValueDidName = new ContextMenu();
            cmDdtFileLinkDidValueDidName.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkDidValueDidName = CreateListView(cmDdtFileLinkDidValueDidName);
            hdtbDdtFileLinkDidValueDidName_DidValue = new TextBlock();
            hdtbDdtFileLinkDidValueDidName_DidName = new TextBlock();
            AddColumn(lvDdtFileLinkDidValueDidName, hdtbDdtFileLinkDidValueDidName_DidValue, LvDdtFileLinkDidValueDidNameColumnHeader_Click);
            AddColumn(lvDdtFileLinkDidValueDidName, hdtbDdtFileLinkDidValueDidName_DidName, LvDdtFileLinkDidValueDidNameColumnHeader_Click);

            cmDdtFileLinkFrameServiceData = new ContextMenu();
            cmDdtFileLinkFrameServiceData.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkFrameServiceData = CreateListView(cmDdtFileLinkFrameServiceData);
            hdtbDdtFileLinkFrameServiceData_Template = new TextBlock();
            hdtbDdtFileLinkFrameServiceData_ServiceName = new TextBlock();
            hdtbDdtFileLinkFrameServiceData_DataName = new TextBlock();
            AddColumn(lvDdtFileLinkFrameServiceData, hdtbDdtFileLinkFrameServiceData_Template, LvDdtFileFrameServiceDataColumnHeader_Click);
            AddColumn(lvDdtFileLinkFrameServiceData, hdtbDdtFileLinkFrameServiceData_ServiceName, LvDdtFileFrameServiceDataColumnHeader_Click);
            AddColumn(lvDdtFileLinkFrameServiceData, hdtbDdtFileLinkFrameServiceData_DataName, LvDdtFileFrameServiceDataColumnHeader_Click);

            cmDdtFileLinkFrameService = new ContextMenu();
            lvDdtFileLinkFrameService = CreateListView(cmDdtFileLinkFrameService);
            hdtbDdtFileLinkFrameService_Template = new TextBlock();
            hdtbDdtFileLinkFrameService_ServiceName = new TextBlock();
            AddColumn(lvDdtFileLinkFrameService, hdtbDdtFileLinkFrameService_Template, LvDdtFileLinkFrameServiceColumnHeader_Click);
            AddColumn(lvDdtFileLinkFrameService, hdtbDdtFileLinkFrameService_ServiceName, LvDdtFileLinkFrameServiceColumnHeader_Click);

            cmDdtFileLinkDevice = new ContextMenu();
            cmDdtFileLinkDevice.Opened += CmDdtFileLinks_Opened;
            lvDdtFileLinkDevice = CreateListView(cmDdtFileLinkDevice);
            hdtbDdtFileLinkDevice_FaultCode = new TextBlock();
            hdtbDdtFileLinkDevice_FailureType = new TextBlock();
            hdtbDdtFileLinkDevice_DeviceName = new TextBlock();
            AddColumn(lvDdtFileLinkDevice, hdtbDdtFileLinkDevice_FaultCode, LvDdtFileLinkDeviceColumnHeader_Click);
            AddColumn(lvDdtFileLinkDevice, hdtbDdtFileLinkDevice_FailureType, LvDdtFileLinkDeviceColumnHeader_Click);
            AddColumn(lvDdtFileLinkDevice, hdtbDdtFileLinkDevice_DeviceName, LvDdtFileLinkDeviceColumnHeader_Click);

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
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileLinkServiceData_Order, LvLblFileLinkServiceDataColumnHeader_Click);
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileServiceData_Status, LvLblFileLinkServiceDataColumnHeader_Click);
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileLinkServiceData_ServiceName, LvLblFileLinkServiceDataColumnHeader_Click);
            AddColumn(lvLblFileLinkServiceData, hdtbLblFileLinkServiceData_DataName, LvLblFileLinkServiceDataColumnHeader_Click);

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
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_Order, LvLblFileLinkFaultColumnHeader_Click);
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_Status, LvLblFileLinkFaultColumnHeader_Click);
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_DtcCode, LvLblFileLinkFaultColumnHeader_Click);
            AddColumn(lvLblFileLinkFault, hdtbLblFileLinkFault_DtcFt, LvLblFileLinkFaultColumnHeader_Click);
            AddColumn(lvLblFileLinkFault, hdTbLblFileLinkFault_DtcName, LvLblFileLinkFaultColumnHeader_Click);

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
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Order, LvLblFileLinkScriptsColumnHeader_Click);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Status, LvLblFileLinkScriptsColumnHeader_Click);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Template, LvLblFileLinkScriptsColumnHeader_Click);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_ServiceName, LvLblFileLinkScriptsColumnHeader_Click);
            AddColumn(lvLblFileLinkScripts, hdtbLblFileLinkScripts_Time, LvLblFileLinkScriptsColumnHeader_Click);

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
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_Order, LvLblFileLinkDcalColumnHeader_Click);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_Status, LvLblFileLinkDcalColumnHeader_Click);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_DidValue, LvLblFileLinkDcalColumnHeader_Click);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_DidName, LvLblFileLinkDcalColumnHeader_Click);
            AddColumn(lvLblFileLinkDcal, hdtbLblFileLinkDcal_Data, LvLblFileLinkDcalColumnHeader_Click);

            cmLblFileLinkDataSaving = new ContextMenu();
            cmLblFileLinkDataSaving.Opened += CmLblFileLinks_Opened;
            lvLblFileLinkDataSaving = CreateListView(cmLblFileLinkDataSaving);
            lvLblFileLinkDataSaving.SelectionChanged += LvLblFileLinkDataSaving_SelectionChanged;
            lvLblFileLinkDataSaving.PreviewMouseDown += LvAllFilesLinks_PreviewMouseDown;
            hdtbLblFileLinkDataSaving_Order = new TextBlock();
            hdtbLblFileLinkDataSaving_Status = new TextBlock();
            hdtbLblFileLinkDataSaving_DidValue = new TextBlock();
            hdtbLblFileLinkDataSaving_DidName = new TextBlock();
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_Order, LvLblFileLinkDataSavingColumnHeader_Click);
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_Status, LvLblFileLinkDataSavingColumnHeader_Click);
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_DidValue, LvLblFileLinkDataSavingColumnHeader_Click);
            AddColumn(lvLblFileLinkDataSaving, hdtbLblFileLinkDataSaving_DidName, LvLblFileLinkDataSavingColumnHeader_Click);

            var labelFileLinks = new Grid();
            AddRows(labelFileLinks, lvLblFileLinkServiceData, lvLblFileLinkFault, lvLblFileLinkScripts, lvLblFileLinkDcal, lvLblFileLinkDataSaving);
            bdLabelFileInfo = new Border { Child = labelFileLinks };

            // Selected data link
            tbSelectedDataLink = new TextBox();
            tbSelectedDataLinkStatus = new TextBox();

            gdDataLinkInfo = new Grid();
            tbLinkDataRequestDefaultValue = new TextBox();
            tbLinkDataRequestOperator = new TextBox();
            tbLinkDataRequestConstraints = new TextBox();
            tbLinkDataRequestConformity = new TextBox();
            tbLinkDataRequestShortName = new TextBox();

            gdLinkFault = new Grid();
            tbLinkFaultConstraints = new TextBox();
            tbLinkFaultConformity = new TextBox();
            tbLinkFaultShortName = new TextBox();
            AddRows(gdLinkFault, tbLinkFaultConstraints, tbLinkFaultConformity, tbLinkFaultShortName);

            gdLinkScripts = new Grid();
            tbLinkScriptShortName = new TextBox();
            AddRows(gdLinkScripts, tbLinkScriptShortName);

            gdLinkDataCal = new Grid();
            tbLinkDataCalDefaultValue = new TextBox();
            tbLinkDataCalDefaultValue.KeyDown += TbLinkDataCalDefaultValue_KeyDown;
            tbLinkDataCalForcedValue = new TextBox();
            tbLinkDataCalForcedValue.KeyDown += TbLinkDataCalForcedValue_KeyDown;
            tbLinkDataCalSnRead = new TextBox();
            tbLinkDataCalSnWrite = new TextBox();
            btDcalDataLinkConfirmAdd = new Button();
            btDcalDataLinkConfirmAdd.Click += BtDcalDataLinkConfirmAdd_Click;
            btDcalDataLinkConfirmUpd = new Button();
            btDcalDataLinkConfirmUpd.Click += BtDcalDataLinkConfirmUpd_Click;
            btDcalDataLinkConfirmDid = new Button();
            btDcalDataLinkConfirmDid.Click += BtDcalDataLinkConfirmDid_Click;
            AddRows(gdLinkDataCal, tbLinkDataCalDefaultValue, tbLinkDataCalForcedValue, tbLinkDataCalSnRead, tbLinkDataCalSnWrite,
                btDcalDataLinkConfirmAdd, btDcalDataLinkConfirmUpd, btDcalDataLinkConfirmDid);

            gdLinkDataSaving = new Grid();
            tbLinkDataSavingShortName = new TextBox();
            AddRows(gdLinkDataSaving, tbLinkDataSavingShortName);

            AddRows(gdDataLinkInfo, tbLinkDataRequestDefaultValue, tbLinkDataRequestOperator, tbLinkDataRequestConstraints,
                tbLinkDataRequestConformity, tbLinkDataRequestShortName, gdLinkFault, gdLinkScripts, gdLinkDataCal, gdLinkDataSaving);

            AddRows(gdMainWindow, menu, baseLabelStatus, fileInfo, cmbLabelType, lvLblFileLabels, gdLabelInfo, gdButtons,
                bdDdtFileInfo, bdLabelFileInfo, tbSelectedDataLink, tbSelectedDataLinkStatus, gdDataLinkInfo);
        }

        /// <summary>
        /// The indicator is created without a Fill, so nothing is visible until a brush is
        /// assigned.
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
                panel.Children.Add(child);
            }
            return panel;
        }

        /// <summary>
        /// Each child gets its own Auto-height row, appended after any rows the grid already has.
        /// Argument order is therefore top-to-bottom order, and a second call on the same grid
        /// stacks its children below the first set. A child that already has a parent panel cannot
        /// be added again; WPF throws.
        /// </summary>
        private static void AddRows(Grid grid, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The row just added is the last one, so its index is Count - 1. For example, the
                // third child of a fresh grid lands in row 2.
                Grid.SetRow(child, grid.RowDefinitions.Count - 1);
                grid.Children.Add(child);
            }
        }

        /// <summary>
        /// The children are placed in columns 0 and 1, not in the indexes of the definitions being
        /// added. This is only right when the grid has no columns yet. A ColumnDefinition can
        /// belong to only one grid, so each pair needs new definitions.
        /// </summary>
        private static void AddColumnPair(Grid grid, ColumnDefinition leftColumn, UIElement leftChild, ColumnDefinition rightColumn, UIElement rightChild)
        {
            // New ColumnDefinitions default to star width, so the two columns split the width
            // equally unless their Width is set elsewhere.
            grid.ColumnDefinitions.Add(leftColumn);
            grid.ColumnDefinitions.Add(rightColumn);
            Grid.SetColumn(leftChild, 0);
            Grid.SetColumn(rightChild, 1);
            grid.Children.Add(leftChild);
            grid.Children.Add(rightChild);
        }

        /// <summary>
        /// A null context menu is accepted, as lvLblFileLabels uses. The view must stay a GridView,
        /// because AddColumn casts to it.
        /// </summary>
        private static ListView CreateListView(ContextMenu contextMenu)
        {
            return new ListView { View = new GridView(), ContextMenu = contextMenu };
        }

        private static void AddColumn(ListView listView, TextBlock headerText, RoutedEventHandler clickHandler)
        {
            // The header TextBlock is also kept in a field, so its text can be changed after the
            // column exists without rebuilding the header.
            var header = new GridViewColumnHeader { Content = headerText };
            // Every column of a list shares one click handler. The handler tells the columns apart
            // through the sender header.
            header.Click += clickHandler;
            // If View has been replaced by something other than a GridView, the cast gives null
            // and the next line throws NullReferenceException.
            var gridView = listView.View as GridView;
            gridView.Columns.Add(new GridViewColumn { Header = header });
        }
    }
}
