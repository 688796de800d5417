using System;
using System.IO.Compression;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace LorvoFen
{
    public partial class MainWindow : Window
    {
        #region Enum - MouseStates

        /// <summary>
        /// Tracks which link list the pointer is over, so mouse handling can tell a link taken from
        /// the description file apart from a link in the label file.
        /// </summary>
        public enum MouseStates
        {
            /// <summary>
            /// First member, so it has the value zero and is the state a new window starts in
            /// before any pointer event.
            /// </summary>
            None,
            InDdtFileLink,
            InLblFileLink
        }

        #endregion

        #region Constants

        /// <summary>
        /// Fixed local folder of the description files, as a verbatim string. It ends with a
        /// backslash so a file name can be appended directly to form a path.
        /// </summary>
        private const string DDT2000_LOCAL_DIRECTORY = @"C:\DDT2000data\ecus\";

        #endregion

        #region Fields

        /// <summary>
        /// Application settings; null until something assigns it, so code reading it before then
        /// must expect null.
        /// </summary>
        private Tools.Config.TConfigFile _appConfig;
        /// <summary>
        /// The description-file link lists and the label-file link lists have context menus, so
        /// their sort state uses the context-menu variant.
        /// </summary>
        private ContextMenuSortInformation _sortDdtFileLinkSelection;
        /// <summary>
        /// The label list has no context menu in the controls below, so it keeps the plain sort
        /// state.
        /// </summary>
        private SortInformation _sortLblFileLabelSelection;
        private ContextMenuSortInformation _sortLblFileLinkSelection;
        /// <summary>
        /// True when the label file has changes since it was last loaded or saved. It starts false.
        /// </summary>
        private bool _isModify;
        /// <summary>
        /// Stays null until an ECU list has been read; code using it must handle that.
        /// </summary>
        private EcuListLibrary.EcuList _eculist;
        /// <summary>
        /// The label file being edited, and the one Save, Save As and Export act on.
        /// </summary>
        private LabelFileLibrary.LabelFile _labelFile;
        /// <summary>
        /// The shared label base that labels are checked against. The connection and state
        /// indicators below report on it.
        /// </summary>
        private BaseLabelsLibrary.BaseLabels _baseLabels;
        private Information _information;
        /// <summary>
        /// Starts as None, the enum's zero value, until a pointer event sets it.
        /// </summary>
        private MouseStates _mouseState;
        /// <summary>
        /// Text collected while reading the ECU list, kept so it can be shown later.
        /// </summary>
        private string _ecuListMessages;
        /// <summary>
        /// Holds the time value chosen for a script link. It starts at zero.
        /// </summary>
        private int _selectedTimeValue;
        /// <summary>
        /// Chooses whether the local database panel shows its update date. It starts false, so that
        /// date is not shown by default.
        /// </summary>
        private bool _localDataBaseDisplayUpdateDate;

        #endregion

        #region Controls

        /// <summary>
        /// Each field below refers to an element of the window's markup. A field's name must stay
        /// the same as the element it refers to.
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
        /// The items run from All to DataSaving, one for each label type. Code that works with the
        /// selected index depends on this order.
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
        /// The three column headers are kept as fields so sorting can mark the column in use.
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
        internal Button btnUp;
        internal Button btnDown;
        internal Button btnAdd;
        internal Button btnDel;
        internal Border bdDdtFileInfo;
        /// <summary>
        /// Each description-file link list has its own context menu, which feeds the sort state
        /// held in _sortDdtFileLinkSelection.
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
        /// The label-file link lists each start with an Order column and a Status column, and they
        /// share _sortLblFileLinkSelection.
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
        /// <summary>
        /// Three confirm buttons for calibration links: add, update, and DID.
        /// </summary>
        internal Button btDcalDataLinkConfirmAdd;
        internal Button btDcalDataLinkConfirmUpd;
        internal Button btDcalDataLinkConfirmDid;
        internal Grid gdLinkDataSaving;
        internal TextBox tbLinkDataSavingShortName;

        #endregion
    }
}
