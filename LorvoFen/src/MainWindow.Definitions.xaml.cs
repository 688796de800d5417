/*
 * Defines MainWindow's shared values: a default title built from the assembly's name and version,
 * enums that number the label-file and DDT list views and mouse states, and nested structs of
 * string constants. The constant structs are never instantiated; they act only as namespaces that
 * group keys for folder settings, the bound property names of list view columns (Properties), the
 * matching column tag strings (Tags), context-menu item tags, and a pair of position offsets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DdtLibrary;
using LIB_Labels = LabelFileLibrary;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Threading;

namespace LorvoFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        
        #region fields

        /// <summary>
        /// Static initializers run in textual order when MainWindow is first used, so TOOL_NAME and
        /// TOOL_VERSION must stay above TOOL_REF; if they were moved below it, the concatenation
        /// would read null and TOOL_REF would lose the name or version.
        /// </summary>
        private static string TOOL_NAME = typeof(MainWindow).Assembly.GetName().Name;
        private static string TOOL_VERSION = typeof(MainWindow).Assembly.GetName().Version.ToString();
        private static string TOOL_REF = TOOL_NAME + " " + TOOL_VERSION;
        private static string DEFAULT_TITLE = TOOL_REF;        

        #endregion
        #region enumerators

        /// <summary>
        /// Represents the status of the last action related to the mouse
        /// </summary>
        enum MouseStates { 
            /// <summary>
            /// No explicit values, so None is 0 and is what default(MouseStates) returns.
            /// </summary>
            None,
            PressRight,
            PressLeft,
            Release
        }
        /// <summary>
        /// ServiceData is pinned to 0 and the rest follow as 1 to 4, so each value is a zero-based
        /// position; inserting a member shifts every later value.
        /// </summary>
        enum ListViewLbl {
            ServiceData = 0,
            Device,
            Scripts,
            Dcal,
            DataSaving
        }
        /// <summary>
        /// Numbered from 0 the same way, running from DidValueServiceData (0) to Device (4).
        /// </summary>
        enum ListViewsDdt{
            DidValueServiceData = 0,
            DidValueDidName,
            FrameServiceData,
            FrameService,
            Device
        }
        #endregion
        #region structures

        /// <summary>
        /// Members are const, so their strings are compiled into each place that reads them, and
        /// changing a key here renames the stored setting.
        /// </summary>
        private struct CONFIG
        {
            internal struct KEYS {
                internal const string FOLDER_LBL = "FolderLabel";
                internal const string FOLDER_DDT = "FolderDdt";
                internal const string FOLDER_XLS = "FolderXls";
                internal const string FOLDER_CSV = "FolderCsv";
            }
        }
        /// <summary>
        /// Properties are the item property names the columns bind or sort on, and Tags are the
        /// column tag strings; the two are paired by hand, not by matching text, e.g. the Frame
        /// property pairs with a tag ending in "_Template", and DeviceValue pairs with one ending
        /// in "_FaultCode".
        /// </summary>
        private struct ColumnsDdtLinks {

            internal struct Properties
            { 
                internal const string DidValue = "Value";
                internal const string DidName = "Name";
                internal const string LidDidValue = "LidDidValue";
                internal const string LidDidName = "LidDidName";
                internal const string Data = "DataName";
                internal const string Service = "ServiceName";
                internal const string Frame = "Frame";
                internal const string DeviceName = "DeviceName";
                internal const string DeviceValue = "DeviceValue";
                internal const string FailureType = "FailureTypeValue";
            }

            /// <summary>
            /// Each nested struct is named after a ListViewsDdt member, except DdtDevice, which
            /// corresponds to Device; every tag follows the pattern
            /// DdtFileLink&lt;group&gt;_&lt;column&gt;.
            /// </summary>
            internal struct Tags
            {
                internal struct DidValueServiceData {
                    internal const string LidDidValue = "DdtFileLinkDidValueServiceData_DidValue";
                    internal const string Data = "DdtFileLinkDidValueServiceData_DataName";
                    internal const string Service = "DdtFileLinkDidValueServiceData_ServiceName";
                }
                internal struct DidValueDidName {
                    internal const string DidValue = "DdtFileLinkDidValueDidName_DidValue";
                    internal const string DidName = "DdtFileLinkDidValueDidName_DidName";
                }
                internal struct FrameServiceData {
                    internal const string Frame = "DdtFileLinkFrameServiceData_Template";
                    internal const string Data = "DdtFileLinkFrameServiceData_DataName";
                    internal const string Service = "DdtFileLinkFrameServiceData_ServiceName";
                }
                internal struct FrameService {
                    internal const string Frame = "DdtFileLinkFrameService_Template";
                    internal const string Service = "DdtFileLinkFrameService_ServiceName";
                }
                internal struct DdtDevice
                {
                    internal const string DeviceName = "DdtFileLinkDevice_DeviceName";
                    internal const string DeviceValue = "DdtFileLinkDevice_FaultCode";
                    internal const string FailureType = "DdtFileLinkDevice_FailureType";
                }
            }
        }
        /// <summary>
        /// The Type member maps to the "Category" property while its tag ends in "_LabelType", so
        /// the C# name matches neither string.
        /// </summary>
        private struct ColumnsLblLabels
        {
            internal struct Properties {
                internal const string Type = "Category";
                internal const string LabelId = "LabelId";
                internal const string Status = "Status";
            }
            internal struct Tags {
                internal const string Type = "LblFileLabels_LabelType";
                internal const string LabelId = "LblFileLabels_LabelId";
                internal const string Status = "LblFileLabels_Status";
            }
        }
        /// <summary>
        /// These property names differ in case and wording from their C# names, e.g. BaseDTC is
        /// "ID_DTC" and SendingFrame is "Template", so any binding must use the string values
        /// exactly.
        /// </summary>
        private struct ColumnsLblLinks
        {
            internal struct Properties {
                internal const string Status = "StatusOkKo";
                internal const string SubName = "SubName";
                internal const string DdtLink = "DDTLink";
                internal const string DdtRqLink = "DDTRQLink";
                internal const string BaseDTC = "ID_DTC";
                internal const string FailureType = "DTC_FT";
                internal const string SendingFrame = "Template";
                internal const string Time = "Time";
                internal const string DidValue = "DIDValue";
            }
            /// <summary>
            /// Tags are grouped per link kind, and Common holds the Order and Status tags that are
            /// shared by every group rather than repeated in each.
            /// </summary>
            internal struct Tags {
                internal struct LinkDataSaving {
                    internal const string DidValue = "LblFileLinkDataSaving_DidValue";
                    internal const string DdtRqLink = "LblFileLinkDataSaving_DidName";
                }
                internal struct LinkDcal {
                    internal const string DidValue = "LblFileLinkDcal_DidValue";
                    internal const string DidName = "LblFileLinkDcal_DidName";
                    internal const string DdtLink = "LblFileLinkDcal_Data";
                }
                internal struct LinkFault {
                    internal const string IdDtc = "LblFileLinkFault_DtcCode";
                    internal const string DtcFt = "LblFileLinkFault_DtcFt";
                    internal const string DdtLink = "LblFileLinkFault_DtcName";
                }
                internal struct LinkScripts {
                    internal const string DdtRqLink = "LblFileLinkScripts_ServiceName";
                    internal const string Template = "LblFileLinkScripts_Template";
                    internal const string Time = "LblFileLinkScripts_Time";
                }
                internal struct LinkServiceData {
                    internal const string DdtLink = "LblFileLinkServiceData_DataName";
                    internal const string DdtRqLink = "LblFileLinkServiceData_ServiceName";
                }
                internal struct Common {
                    internal const string Order = "LblFileLinkCommon_Order";
                    internal const string Status = "LblFileLinkCommon_Status";
                }
            }
        }
        /// <summary>
        /// Del holds "Remove", so anything that matches a menu item's tag must compare against the
        /// string values, not the member names.
        /// </summary>
        private struct MenuItems
        {
            internal struct Tags {
                internal const string Add = "Add";
                internal const string Update = "Update";
                internal const string Insert = "Insert";
                internal const string Del = "Remove";
            }
        }
        /// <summary>
        /// Both are doubles, the same type as the Information window's topPosition and leftPosition
        /// parameters.
        /// </summary>
        private struct INFORMATION_OFFSET
        {
            internal const double Top = 200;
            internal const double Left = 100;
        }
        #endregion
    }
}
