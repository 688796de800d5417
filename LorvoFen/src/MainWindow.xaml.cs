/*
 * Holds part of the main WPF window class: one fixed local directory path and the private state,
 * such as configuration, sort settings, loaded lists and label files, that the class's other parts
 * share.
 */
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

        #region Constants

        /// <summary>
        /// Absolute path ending in a backslash, so a file name can be appended without adding a
        /// separator.
        /// </summary>
        private const string DDT2000_LOCAL_DIRECTORY = @"C:\DDT2000data\ecus\";

        #endregion

        #region Fields

        private Tools.Config.TConfigFile _appConfig;
        private ContextMenuSortInformation _sortDdtFileLinkSelection;
        private SortInformation _sortLblFileLabelSelection;
        private ContextMenuSortInformation _sortLblFileLinkSelection;
        /// <summary>
        /// Starts false, and the string and int below start null and 0, until other code sets them.
        /// </summary>
        private bool _isModify;
        private EcuListLibrary.EcuList _eculist;
        private LabelFileLibrary.LabelFile _labelFile;
        private BaseLabelsLibrary.BaseLabels _baseLabels;
        private Information _information;
        private MouseStates _mouseState;
        private string _ecuListMessages;
        private int _selectedTimeValue;
        private bool _localDataBaseDisplayUpdateDate;

        #endregion

    }
}
