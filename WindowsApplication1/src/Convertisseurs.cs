/*
 * Builds one label XML file for a chosen ECU function and variant, from a project folder of label
 * description files and two label libraries. The constructor and the Server and Local radio
 * handlers list project folders in ConfigList. ConfigList_Click then scans the project's SFT_Label
 * files through TraiteListe to fill lvFiles, and lists the generic label types and RFQ releases;
 * CB_RFQ_SelectedIndexChanged sets LABELXSD. StartSave_Click loads the library label lists into
 * fields, builds the output skeleton for that release and clears the per-category registers. It
 * then hands each file's entry groups to TraiteLabel, which sends every entry to FindLabelGen or
 * to a Traite* template and writes into the shared section elements, before saving. Process_Start,
 * SubDirectorie and TraiteFichier form a separate recursive copy walk over RepertoireSource that
 * is built to run on the thread t.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

namespace WindowsApplication1
{
    /// <summary>
    /// The form keeps every piece of one generation run in fields: the section elements, the
    /// library node lists and the label registers. StartSave_Click, TraiteLabel, FindLabelGen and
    /// the templates share state through those fields rather than through parameters.
    /// StartSave_Click must therefore reassign all of them before it calls TraiteLabel.
    /// </summary>
    public class Convertisseurs : System.Windows.Forms.Form
    {

        /// <summary>
        /// Orders list view rows by plain string comparison of the text in one column, so
        /// numeric-looking values sort as text ("10" comes before "9").
        /// </summary>
        private class ListViewItemComparer : IComparer
        {
            /// <summary>
            /// Index of the list view column used as the sort key. Column 0 is the row's main text,
            /// because SubItems[0] of a ListViewItem is the item itself.
            /// </summary>
            private int col;
            public ListViewItemComparer()
            {
                // The default constructor sorts by the main row text, the "<ECU>|..." string that
                // TraiteLabel and StartSave_Click later parse.
                col = 0;
            }
            /// <summary>
            /// Takes the index straight from ColumnClickEventArgs.Column, so it matches the clicked
            /// header's position in lvFiles.Columns.
            /// </summary>
            public ListViewItemComparer(int column)
            {
                col = column;
            }
            /// <summary>
            /// String.Compare uses the current culture, and the result is never inverted, so every
            /// column click sorts ascending. Clicking the same header twice does not reverse the
            /// order.
            /// </summary>
            public int Compare(object x, object y)
            {
                // A row without a sub-item at index col sorts as empty text.
                return String.Compare(Text((ListViewItem)x), Text((ListViewItem)y));
            }
            /// <summary>
            /// Guards against rows with fewer sub-items than the clicked column. A row from the TA
            /// branch of TraiteListe has the text plus one sub-item, while a name-matched row has
            /// the text plus three.
            /// </summary>
            private string Text(ListViewItem item)
            {
                // Example: sorting on column 3 ("Fct SFT") gives a TA row empty text, because it
                // has only two SubItems (indices 0 and 1). Such rows sort ahead of any row with
                // text there.
                return col < item.SubItems.Count ? item.SubItems[col].Text : String.Empty;
            }
        }
        /// <summary>
        /// Signature used to re-enter Notify_Repertoire on the UI thread when it is called from the
        /// worker thread.
        /// </summary>
        private delegate void SetTextCallback(string text);

        /// <summary>
        /// Worker thread bound to Process_Start in the constructor. Dispose checks IsAlive on it,
        /// and Process_Start suspends it when its walk ends.
        /// </summary>
        System.Threading.Thread t;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the root path for every file lookup. It first holds the source share, then the
        /// selected project folder once ConfigList_Click has run. TraiteFichier also strips its
        /// length off each copied path.
        /// </summary>
        private System.Windows.Forms.TextBox RepertoireSource;
        /// <summary>
        /// Used only by bDest_Click, which shows the dialog and keeps nothing from it.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Its Click handler, StartSave_Click, runs the whole label generation synchronously on the
        /// UI thread.
        /// </summary>
        private System.Windows.Forms.Button StartSave;
        /// <summary>
        /// Running counters and timestamps that sit beside the copy traversal and are not read in
        /// the label generation path.
        /// </summary>
        private int numLigneResult = 1;
        private DateTime StartTime;
        private DateTime StopTime;
        /// <summary>
        /// Schema release read from the selected RFQ entry; it picks the xsd file, the ADMIN-DATA
        /// layout and whether DCAL and DataSaving sections are emitted. Any other value, including
        /// empty, falls back to the default schema and no ADMIN-DATA block.
        /// </summary>
        private string LABELXSD = "";
        /// <summary>
        /// The variant name goes into the output file name "Label_&lt;variant&gt;.xml" and into
        /// every VariantLink's DDTVariant and EVariantName attributes. Notify_Repertoire also
        /// writes directory paths into this same box during the copy walk.
        /// </summary>
        private System.Windows.Forms.TextBox DDTVariant;
        /// <summary>
        /// In "DIR" mode the entries have the form "Project : &lt;full folder path&gt;", and
        /// ConfigList_Click strips that prefix again.
        /// </summary>
        private System.Windows.Forms.ListBox ConfigList;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds the suffixes found in "Label_ALL_SFT_&lt;suffix&gt;.xml" files. StartSave_Click
        /// rebuilds the library file name from the chosen suffix, and refuses to run with none
        /// selected.
        /// </summary>
        private System.Windows.Forms.ComboBox GenericLabelType;
        private System.Windows.Forms.Label GenericType;
        XmlDocument xmlSortie = new XmlDocument();
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Holds the suffixes of "0x&lt;TA&gt;_GenericLabel_&lt;suffix&gt;.xml" files for the
        /// selected function. An empty or unselected list means no function library is loaded.
        /// </summary>
        private System.Windows.Forms.ComboBox CB_FunctionnalGenericLabel;
        /// <summary>
        /// Receives each processed file name followed by that file's rejected-label messages, and
        /// is cleared at the start of every run and every project click.
        /// </summary>
        private System.Windows.Forms.ListBox LogBox;
        /// <summary>
        /// Status line. Green text marks progress or success, and red text marks a missing input or
        /// an empty project.
        /// </summary>
        private System.Windows.Forms.TextBox Result;
        /// <summary>
        /// Server and Local choose both the project root and which RFQ template file is read, in
        /// ConfigList_Click and CB_RFQ_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.RadioButton BtServer;
        private System.Windows.Forms.RadioButton BtLocal;
        /// <summary>
        /// Hidden label used as a mode flag: "DIR" means ConfigList holds project folders, "FILE"
        /// means it holds function entries. Both radio handlers and the constructor set it back to
        /// "DIR".
        /// </summary>
        private System.Windows.Forms.Label ConfigListState;
        /// <summary>
        /// Only written, to "Wait" here and "WaitToStop" on Stop; no shown loop reads it.
        /// </summary>
        private string StateRequired = "Wait";
        public XmlDocument XmlConfig = new XmlDocument();

        /// <summary>
        /// NbFileCopied counts straight copies and same-day larger overwrites in TraiteFichier.
        /// NbFileDup counts destinations for which a dated backup was attempted.
        /// </summary>
        private int NbFileCopied = 0;
        private int NbFileDup = 0;
        /// <summary>
        /// Names of subdirectories and files that SubDirectorie skips. They are matched against the
        /// last path segment only, so an entry excludes that name at every depth.
        /// </summary>
        private List<string> ExcludeListDir = new List<string>();
        /// <summary>
        /// Compared with a file's name plus extension, for example "f.txt", and only for files
        /// below the top-level folder.
        /// </summary>
        private List<string> ExcludeListFile = new List<string>();

        /// <summary>
        /// Per-category registers of label names already handled during one generation. Each is a "
        /// | "-separated string that is tested with Contains, so a name that appears inside a
        /// longer entry also counts as present. All are reset before every run.
        /// </summary>
        private string ListLabelRead = "";
        /// <summary>
        /// Names whose type matched no case. It serves only to log each such name once per run and
        /// has no effect on the output document.
        /// </summary>
        private string ListLabelNotRead = "";
        /// <summary>
        /// Besides guarding the Fault section, the default case reads this register, so a name
        /// already accepted as a fault is never reported under an unknown type.
        /// </summary>
        private string ListLabelDefault = "";
        private string ListLabelIO = "";
        /// <summary>
        /// Routine names are registered apart from IO names, so "AC0001" can be written both to
        /// IOControl and to Routine.
        /// </summary>
        private string ListLabelRout = "";
        /// <summary>
        /// Shared by the CF, RZ and VP/LC/DIDW cases, so Writable gets one label per name whichever
        /// of those types comes first.
        /// </summary>
        private string ListLabelWrite = "";
        private string ListLabelSnapshot = "";
        private string ListLabelExtended = "";
        private string ListLabelScripts = "";
        private string ListLabelDCAL = "";
        private string ListLabelDataSaving = "";

        /// <summary>
        /// Section nodes of the label document under construction. TraiteLabel passes them to
        /// FindLabelGen as the parent for copied labels. They are reassigned on every run, so they
        /// always point into the latest document.
        /// </summary>
        private XmlElement ReadableElem = null;
        private XmlElement WritableElem = null;
        private XmlElement IOControlElem = null;
        private XmlElement RoutineElem = null;
        private XmlElement ScriptsElem = null;
        private XmlElement SnapshotElem = null;
        private XmlElement ExtendedElem = null;
        private XmlElement FaultElem = null;
        /// <summary>
        /// The Request section is appended to every document, but no case in TraiteLabel writes to
        /// it, so it is saved as an empty element.
        /// </summary>
        private XmlElement RequestElem = null;
        /// <summary>
        /// DCALElem and DataSavingElem stay null when the chosen release has no such section.
        /// TraiteLabel checks for null before it uses either one.
        /// </summary>
        private XmlElement DCALElem = null;
        private XmlElement DataSavingElem = null;

        /// <summary>
        /// Label nodes from the generic library, loaded per run and grouped by section so
        /// FindLabelGen can search the section that matches a label type.
        /// </summary>
        private XmlNodeList GenericReadableList = null;
        private XmlNodeList GenericWritableList = null;
        private XmlNodeList GenericIOList = null;
        private XmlNodeList GenericRoutList = null;
        private XmlNodeList GenericSnapshotList = null;
        private XmlNodeList GenericExtendedList = null;
        private XmlNodeList GenericFaultList = null;
        private XmlNodeList GenericScriptsList = null;
        private XmlNodeList GenericDCALList = null;
        /// <summary>
        /// SelectNodes returns an empty list, not null, when the library has no such section.
        /// FindLabelGen then simply finds nothing, and the matching Traite* template is used
        /// instead.
        /// </summary>
        private XmlNodeList GenericDataSavingList = null;

        /// <summary>
        /// Same grouping for the function-specific library. They stay null when no such file
        /// exists, and FindLabelGen only walks them when GenericFunction is true.
        /// </summary>
        private XmlNodeList FunctionnalReadableList = null;
        private XmlNodeList FunctionnalWritableList = null;
        private XmlNodeList FunctionnalIOList = null;
        private XmlNodeList FunctionnalRoutList = null;
        private XmlNodeList FunctionnalSnapshotList = null;
        private XmlNodeList FunctionnalExtendedList = null;
        private XmlNodeList FunctionnalFaultList = null;
        private XmlNodeList FunctionnalScriptsList = null;
        private XmlNodeList FunctionnalDCALList = null;
        /// <summary>
        /// A null list here is never walked, because StartSave_Click passes GenericFunctionFlag as
        /// false whenever these lists were not loaded.
        /// </summary>
        private XmlNodeList FunctionnalDataSavingList = null;

        /// <summary>
        /// Hidden and preset to checked. No shown code reads it, because LABELXSD alone picks the
        /// schema.
        /// </summary>
        private System.Windows.Forms.RadioButton RB_xsd70;
        /// <summary>
        /// Each row's main text has the form "&lt;ECU&gt;|&lt;function&gt;[&lt;DDT&gt;] &amp;".
        /// StartSave_Click and lvFiles_Click split it on '|' and '&amp;', and TraiteLabel compares
        /// its prefix with each entry's ECU.
        /// </summary>
        private System.Windows.Forms.ListView lvFiles;
        private System.Windows.Forms.ColumnHeader FctName;
        private System.Windows.Forms.ColumnHeader FctDDT;
        private System.Windows.Forms.ColumnHeader NameFct;
        private System.Windows.Forms.ColumnHeader FctSFT;
        /// <summary>
        /// Col4 to Col6 have headers only. Name-matched rows fill Col4 with the function name, and
        /// sorting on the others yields empty text for every row.
        /// </summary>
        private System.Windows.Forms.ColumnHeader Col4;
        private System.Windows.Forms.ColumnHeader Col5;
        private System.Windows.Forms.ColumnHeader Col6;
        /// <summary>
        /// Filled with the Release attribute of every RFQ in the template file. Selecting one sets
        /// LABELXSD and the text in InfoRFQ.
        /// </summary>
        private System.Windows.Forms.ComboBox CB_RFQ;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Multiline box showing the selected RFQ's history, projects and label schema release.
        /// </summary>
        private TextBox InfoRFQ;

        /// <summary>
        /// InitializeComponent must run before anything else here, because every control field
        /// stays null until it has run.
        /// </summary>
        public Convertisseurs()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();

            // construction du Thread ////////////////////////////////////////////////////////
            t = new Thread(new ThreadStart(Process_Start));
            // Repeats the field initializer, so the flag reads "Wait" however the form was built.
            StateRequired = "Wait";

            // Local or Server
            String DSource = System.Configuration.ConfigurationManager.AppSettings["SftServerFolder"] ?? @"\\fileserver.example\SFT";
            // When the share cannot be reached, the list stays empty and the user must pick Local
            // or Server to fill it.
            if (Directory.Exists(DSource))
            {
                // "DIR" makes ConfigList_Click treat entries as project folders, not as function
                // entries.
                ConfigListState.Text = "DIR";
                // Cleared before filling so the entries are not doubled, in the same way as the
                // radio handlers do.
                ConfigList.Items.Clear();
                // The source root from configuration, or the fallback share, becomes the base path
                // until a project is clicked.
                RepertoireSource.Text = DSource;
                // Only the first level of folders is listed; each one is taken as a project
                // folder.
                String[] subdirectoryEntries = Directory.GetDirectories(RepertoireSource.Text);
                foreach (String dirName in subdirectoryEntries)
                {
                    // The "Project : " prefix is cut off again by a fixed-length Substring in
                    // ConfigList_Click, so its length must not change.
                    ConfigList.Items.Add("Project : " + dirName);
                }
                // Green text with "Select Project" tells the user the next step when the share was
                // found.
                Result.ForeColor = Color.Green;
                Result.Text = "Select Project";

            }

        }

        //************************************************************
        //Log notification
        //************************************************************
        public void Notify_Log(String message)
        {
        }
        //************************************************************
        //Progress notification
        //************************************************************
        public void Notify_State(String message)
        {

        }
        /// <summary>
        /// Shows the current directory in the variant box. It can be called from the worker thread,
        /// so it marshals itself onto the UI thread before touching the control.
        /// </summary>
        public void Notify_Repertoire(string message)
        {
            // InvokeRequired is true when the caller is not on the thread that created DDTVariant,
            // as with Process_Start running on t.
            if (this.DDTVariant.InvokeRequired)
            {
                //Si c'est le cas on appel le déleguer
                SetTextCallback st = new SetTextCallback(Notify_Repertoire);
                // Invoke blocks until the UI thread has run the call, so the worker waits for each
                // update.
                this.Invoke(st, new object[] { message });
            }
            else
            {
                // Refresh repaints the box at once, so each path shows as soon as it is set.
                DDTVariant.Text = message; DDTVariant.Refresh();
            }

        }
        //************************************************************
        //Progress notification
        //************************************************************
        public void Notify_Liste(String message)
        {
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (t.IsAlive)
            {
            }
            // Only managed components are disposed here. The control fields are disposed by the
            // base Form through its Controls collection.
            if (disposing)
            {
                // components stays null unless the designer created non-visual components, so it
                // is checked first.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Dispose runs before the process exits, so window resources are released in
            // the normal order.
            base.Dispose(disposing);
            // Ends the whole process whenever the form is disposed, which also ends the background
            // thread if it is still alive.
            System.Environment.Exit(0);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Convertisseurs));
            this.RepertoireSource = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.StartSave = new System.Windows.Forms.Button();
            this.DDTVariant = new System.Windows.Forms.TextBox();
            this.ConfigList = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.GenericLabelType = new System.Windows.Forms.ComboBox();
            this.GenericType = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.CB_FunctionnalGenericLabel = new System.Windows.Forms.ComboBox();
            this.LogBox = new System.Windows.Forms.ListBox();
            this.Result = new System.Windows.Forms.TextBox();
            this.BtServer = new System.Windows.Forms.RadioButton();
            this.BtLocal = new System.Windows.Forms.RadioButton();
            this.ConfigListState = new System.Windows.Forms.Label();
            this.RB_xsd70 = new System.Windows.Forms.RadioButton();
            this.lvFiles = new System.Windows.Forms.ListView();
            this.FctName = new System.Windows.Forms.ColumnHeader();
            this.FctDDT = new System.Windows.Forms.ColumnHeader();
            this.NameFct = new System.Windows.Forms.ColumnHeader();
            this.FctSFT = new System.Windows.Forms.ColumnHeader();
            this.Col4 = new System.Windows.Forms.ColumnHeader();
            this.Col5 = new System.Windows.Forms.ColumnHeader();
            this.Col6 = new System.Windows.Forms.ColumnHeader();
            this.CB_RFQ = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.InfoRFQ = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // RepertoireSource
            // 
            this.RepertoireSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RepertoireSource.BackColor = System.Drawing.SystemColors.Window;
            this.RepertoireSource.Location = new System.Drawing.Point(95, 12);
            this.RepertoireSource.Name = "RepertoireSource";
            this.RepertoireSource.Size = new System.Drawing.Size(568, 22);
            this.RepertoireSource.TabIndex = 1;
            this.RepertoireSource.Text = System.Configuration.ConfigurationManager.AppSettings["SftServerFolder"] ?? "\\\\fileserver.example\\SFT";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 22);
            this.label1.TabIndex = 2;
            this.label1.Text = "SFT Sources";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // StartSave
            // 
            this.StartSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.StartSave.Location = new System.Drawing.Point(582, 338);
            this.StartSave.Name = "StartSave";
            this.StartSave.Size = new System.Drawing.Size(165, 27);
            this.StartSave.TabIndex = 45;
            this.StartSave.Text = "StartSave";
            this.StartSave.UseVisualStyleBackColor = true;
            this.StartSave.Click += new System.EventHandler(this.StartSave_Click);
            // 
            // DDTVariant
            // 
            this.DDTVariant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DDTVariant.Location = new System.Drawing.Point(532, 142);
            this.DDTVariant.Name = "DDTVariant";
            this.DDTVariant.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.DDTVariant.Size = new System.Drawing.Size(204, 22);
            this.DDTVariant.TabIndex = 51;
            this.DDTVariant.TextChanged += new System.EventHandler(this.DDTVariant_TextChanged);
            // 
            // ConfigList
            // 
            this.ConfigList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConfigList.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConfigList.FormattingEnabled = true;
            this.ConfigList.ItemHeight = 17;
            this.ConfigList.Location = new System.Drawing.Point(14, 52);
            this.ConfigList.Name = "ConfigList";
            this.ConfigList.Size = new System.Drawing.Size(299, 72);
            this.ConfigList.TabIndex = 52;
            this.ConfigList.Click += new System.EventHandler(this.ConfigList_Click);
            this.ConfigList.SelectedIndexChanged += new System.EventHandler(this.ConfigList_SelectedIndexChanged);
            this.ConfigList.DoubleClick += new System.EventHandler(this.ConfigList_DoubleClick);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(636, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 17);
            this.label2.TabIndex = 53;
            this.label2.Text = "DDTVariant";
            // 
            // GenericLabelType
            // 
            this.GenericLabelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GenericLabelType.FormattingEnabled = true;
            this.GenericLabelType.Location = new System.Drawing.Point(454, 51);
            this.GenericLabelType.Name = "GenericLabelType";
            this.GenericLabelType.Size = new System.Drawing.Size(282, 24);
            this.GenericLabelType.TabIndex = 56;
            this.GenericLabelType.SelectedIndexChanged += new System.EventHandler(this.GenericLabelType_SelectedIndexChanged);
            // 
            // GenericType
            // 
            this.GenericType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GenericType.AutoSize = true;
            this.GenericType.Location = new System.Drawing.Point(351, 54);
            this.GenericType.Name = "GenericType";
            this.GenericType.Size = new System.Drawing.Size(94, 17);
            this.GenericType.TabIndex = 57;
            this.GenericType.Text = "Generic Type";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(351, 85);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 17);
            this.label3.TabIndex = 58;
            this.label3.Text = "Func GenLabel";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // CB_FunctionnalGenericLabel
            // 
            this.CB_FunctionnalGenericLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CB_FunctionnalGenericLabel.FormattingEnabled = true;
            this.CB_FunctionnalGenericLabel.Location = new System.Drawing.Point(454, 82);
            this.CB_FunctionnalGenericLabel.Name = "CB_FunctionnalGenericLabel";
            this.CB_FunctionnalGenericLabel.Size = new System.Drawing.Size(282, 24);
            this.CB_FunctionnalGenericLabel.TabIndex = 59;
            this.CB_FunctionnalGenericLabel.SelectedIndexChanged += new System.EventHandler(this.CB_FunctionnalGenericLabel_SelectedIndexChanged);
            // 
            // LogBox
            // 
            this.LogBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogBox.FormattingEnabled = true;
            this.LogBox.ItemHeight = 16;
            this.LogBox.Location = new System.Drawing.Point(14, 381);
            this.LogBox.Name = "LogBox";
            this.LogBox.Size = new System.Drawing.Size(724, 68);
            this.LogBox.TabIndex = 62;
            this.LogBox.SelectedIndexChanged += new System.EventHandler(this.LogBox_SelectedIndexChanged);
            // 
            // Result
            // 
            this.Result.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Result.BackColor = System.Drawing.SystemColors.Menu;
            this.Result.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Result.Font = new System.Drawing.Font("Microsoft Sans Serif", 0.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Inch, ((byte)(0)));
            this.Result.Location = new System.Drawing.Point(10, 142);
            this.Result.Name = "Result";
            this.Result.Size = new System.Drawing.Size(515, 28);
            this.Result.TabIndex = 63;
            this.Result.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BtServer
            // 
            this.BtServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtServer.AutoSize = true;
            this.BtServer.Location = new System.Drawing.Point(672, 5);
            this.BtServer.Name = "BtServer";
            this.BtServer.Size = new System.Drawing.Size(71, 21);
            this.BtServer.TabIndex = 64;
            this.BtServer.Text = "Server";
            this.BtServer.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.BtServer.UseVisualStyleBackColor = true;
            this.BtServer.CheckedChanged += new System.EventHandler(this.BtServer_CheckedChanged);
            // 
            // BtLocal
            // 
            this.BtLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtLocal.AutoSize = true;
            this.BtLocal.Location = new System.Drawing.Point(672, 24);
            this.BtLocal.Name = "BtLocal";
            this.BtLocal.Size = new System.Drawing.Size(63, 21);
            this.BtLocal.TabIndex = 65;
            this.BtLocal.Text = "Local";
            this.BtLocal.UseVisualStyleBackColor = true;
            this.BtLocal.CheckedChanged += new System.EventHandler(this.BtLocal_CheckedChanged);
            // 
            // ConfigListState
            // 
            this.ConfigListState.AutoSize = true;
            this.ConfigListState.Location = new System.Drawing.Point(437, 215);
            this.ConfigListState.Name = "ConfigListState";
            this.ConfigListState.Size = new System.Drawing.Size(0, 17);
            this.ConfigListState.TabIndex = 66;
            this.ConfigListState.Visible = false;
            // 
            // RB_xsd70
            // 
            this.RB_xsd70.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RB_xsd70.AutoSize = true;
            this.RB_xsd70.Checked = true;
            this.RB_xsd70.Location = new System.Drawing.Point(596, 144);
            this.RB_xsd70.Name = "RB_xsd70";
            this.RB_xsd70.Size = new System.Drawing.Size(77, 21);
            this.RB_xsd70.TabIndex = 68;
            this.RB_xsd70.TabStop = true;
            this.RB_xsd70.Text = "Xsd 7.0";
            this.RB_xsd70.UseVisualStyleBackColor = true;
            this.RB_xsd70.Visible = false;
            this.RB_xsd70.CheckedChanged += new System.EventHandler(this.RB_xsd70_CheckedChanged);
            // 
            // lvFiles
            // 
            this.lvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FctName,
            this.FctDDT,
            this.NameFct,
            this.FctSFT,
            this.Col4,
            this.Col5,
            this.Col6});
            this.lvFiles.HideSelection = false;
            this.lvFiles.Location = new System.Drawing.Point(40, 168);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(534, 197);
            this.lvFiles.TabIndex = 69;
            this.lvFiles.UseCompatibleStateImageBehavior = false;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.lvFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFiles_ColumnClick);
            this.lvFiles.SelectedIndexChanged += new System.EventHandler(this.lvFiles_SelectedIndexChanged);
            this.lvFiles.Click += new System.EventHandler(this.lvFiles_Click);
            this.lvFiles.DoubleClick += new System.EventHandler(this.lvFiles_DoubleClick);
            // 
            // FctName
            // 
            this.FctName.Text = "Name";
            this.FctName.Width = 298;
            // 
            // FctDDT
            // 
            this.FctDDT.Text = "Fct DDT";
            this.FctDDT.Width = 86;
            // 
            // NameFct
            // 
            this.NameFct.Text = "Name Fct";
            this.NameFct.Width = 87;
            // 
            // FctSFT
            // 
            this.FctSFT.Text = "Fct SFT";
            this.FctSFT.Width = 77;
            // 
            // Col4
            // 
            this.Col4.Text = "Col4";
            // 
            // Col5
            // 
            this.Col5.Text = "Col5";
            // 
            // Col6
            // 
            this.Col6.Text = "Col6";
            // 
            // CB_RFQ
            // 
            this.CB_RFQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CB_RFQ.FormattingEnabled = true;
            this.CB_RFQ.Location = new System.Drawing.Point(454, 113);
            this.CB_RFQ.Name = "CB_RFQ";
            this.CB_RFQ.Size = new System.Drawing.Size(282, 24);
            this.CB_RFQ.TabIndex = 70;
            this.CB_RFQ.SelectedIndexChanged += new System.EventHandler(this.CB_RFQ_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(412, 117);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 17);
            this.label4.TabIndex = 71;
            this.label4.Text = "RFQ";
            // 
            // InfoRFQ
            // 
            this.InfoRFQ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InfoRFQ.Location = new System.Drawing.Point(582, 188);
            this.InfoRFQ.Multiline = true;
            this.InfoRFQ.Name = "InfoRFQ";
            this.InfoRFQ.Size = new System.Drawing.Size(165, 122);
            this.InfoRFQ.TabIndex = 72;
            // 
            // Convertisseurs
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(753, 487);
            this.Controls.Add(this.InfoRFQ);
            this.Controls.Add(this.DDTVariant);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.CB_RFQ);
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.RB_xsd70);
            this.Controls.Add(this.ConfigListState);
            this.Controls.Add(this.BtLocal);
            this.Controls.Add(this.BtServer);
            this.Controls.Add(this.Result);
            this.Controls.Add(this.LogBox);
            this.Controls.Add(this.CB_FunctionnalGenericLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.GenericType);
            this.Controls.Add(this.GenericLabelType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ConfigList);
            this.Controls.Add(this.StartSave);
            this.Controls.Add(this.RepertoireSource);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Convertisseurs";
            this.ShowInTaskbar = false;
            this.Text = "Label Creator SFT XML  0.65";
            this.Load += new System.EventHandler(this.Convertisseurs_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        /// 
        [STAThread]
        static void Main()
        {
            // The form must run on an STA thread because the folder browser and other shell
            // dialogs need it.
            Application.Run(new Convertisseurs());
        }

        private void BSource_Click(object sender, System.EventArgs e)
        {

        }

        private void bDest_Click(object sender, System.EventArgs e)
        {
            // Montre le repertoire Destination
            folderBrowserDialog1.Description = "Sélectionner le répertoire Destination";
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {

            }
        }

        //=======================================================================
        // Traitement label
        //-------------------------------------------

        //=======================================================================
        private int TraiteLabel(XmlNodeList DiagList, Boolean GenericFunction, XmlDocument LabelFile)
        {
            // These locals are declared outside the loop, but each is reassigned for every entry
            // that matches the ECU, so no value carries from one entry to the next.
            string LabelName = "";
            string LabelCom = "";
            string LabelRsc = "";
            string LabelDDTRsc = "";
            string LabelFormula = "";
            // Kept as an int flag of 0 or 1 so that StartSave_Click can merge the results of the
            // four groups with |=.
            int UpdateLabel = 0;

            // DiagList holds one group of a description file, such as every DiagResources element,
            // and each entry is matched against the selected lvFiles row.
            foreach (XmlNode noeud in DiagList)
            {
                // The default is overwritten at once. ToUpper makes the comparison with the row
                // text case-insensitive on the entry side, because TraiteListe also built the row
                // from the upper-cased ECU.
                string numEcu = "";
                // Needs an ECU child on every entry; without one SelectSingleNode returns null and
                // InnerText throws.
                numEcu = noeud.SelectSingleNode("ECU").InnerText.ToUpper();
                // A row must be selected in lvFiles; with no selection SelectedItems[0] throws.
                string SearchECU = lvFiles.SelectedItems[0].Text;
                // ECU codes of two characters or more are compared, with the '|' after them, only
                // against the same-length prefix of the row text. For example, ECU "AB12" against
                // row "AB12|Fct[DDT] &" compares "AB12|" with "AB12|", and ECU "AB" does not match
                // it. A one-character code is compared against the whole row text.
                if (numEcu.Length >= 2 && SearchECU.Length > numEcu.Length)
                    SearchECU = SearchECU.Substring(0, numEcu.Length + 1);
                if (numEcu + "|" == SearchECU)
                {
                    // ID_Label and Label are read only for matching entries; a matching entry that
                    // lacks either one throws out of StartSave_Click.
                    LabelName = noeud.SelectSingleNode("ID_Label").InnerText;
                    // The Label text becomes the Description attribute of a template label.
                    // Several templates also copy it into DDTLink or DDTRQLink.
                    LabelCom = noeud.SelectSingleNode("Label").InnerText;
                    // Label IDs must be exactly 6 characters, two letters and four more, such as
                    // "DF1234". An empty ID passes this check and goes on to the type switch.
                    if (LabelName.Length != 6 && LabelName.Length > 0)
                    {
                        // The message gives the actual length, for example 7 for "ID12345".
                        LogBox.Items.Add("ERROR --> Label : '" + LabelName + "' Not accepted lenght not correct " + LabelName.Length + " Only 6 Characters");
                        // continue also skips the UpdateLabel assignment at the end of the loop
                        // body, so an entry rejected here does not by itself mark the file as a
                        // source revision.
                        continue;
                    }

                    // It stays false for rejected entries, and only the type cases set it, to
                    // choose between the library copy and the template.
                    Boolean FindLabel = false;

                    // These are reset per entry because the templates copy them into attributes.
                    // They are always empty here, so template Conformity and link attributes come
                    // out blank.
                    LabelRsc = "";
                    LabelDDTRsc = "";
                    LabelFormula = "";
                    // The Type text picks the case exactly and with case-sensitive matching, so
                    // "id" falls to the default case.
                    string LabelType = noeud.SelectSingleNode("Type").InnerText;
                    // Each case follows one pattern: check the register and the name prefix,
                    // register the name, look it up in the libraries, and fall back to a template
                    // if it is not found. A wrong prefix is logged only while the name is not yet
                    // in the register.
                    switch (LabelType)
                    {
                        //=======================================
                        // DTC Defaut 
                        //-------------------------------------
                        case "DTC":
                        case "DF":
                            // The name is registered before the library lookup, so a second entry
                            // with the same name in any later file is skipped silently, even when
                            // the first one fell back to a template.
                            if (!ListLabelDefault.Contains(LabelName) && LabelName.StartsWith("DF"))
                            {
                                // The register grows as " | DF0001 | DF0002" and so on; it starts
                                // empty for each run.
                                ListLabelDefault += " | " + LabelName;
                                // Fault labels are looked up in the Fault sections of both
                                // libraries and appended under FaultElem.
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, FaultElem, GenericFaultList, FunctionnalFaultList);
                                if (!FindLabel)
                                {
                                    // The template builds a Fault label with one DataLink, whose
                                    // ID_DTC and Conformity come from the empty LabelRsc and
                                    // LabelDDTRsc.
                                    TraiteDefaut(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, LabelFormula, DDTVariant.Text, ListLabelRead);
                                }
                            }
                            else if (!ListLabelDefault.Contains(LabelName.ToString()))
                            {
                                // A wrongly prefixed name is never registered, so it is logged
                                // again at every occurrence. For example, "ID0001" with type DF is
                                // reported once per entry that declares it.
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only DFxxxx");
                            }

                            break;
                        //=======================================
                        // Read ID 
                        //-------------------------------------
                        case "ID":
                            // The ID type accepts only the "ID" prefix, although ET and PR read
                            // labels share the same register.
                            if (!ListLabelRead.Contains(LabelName) && LabelName.StartsWith("ID"))
                            {
                                ListLabelRead += " | " + LabelName;

                                // A read label found in a library is copied whole, so nothing from
                                // this entry except the variant reaches the output.
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, ReadableElem, GenericReadableList, FunctionnalReadableList);
                                if (!FindLabel)
                                {
                                    // Used only when neither library has the name. It writes a
                                    // Readable label with empty links and Subname "1".
                                    TraiteRead(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelRead);
                                }
                            }
                            else if (!ListLabelRead.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only IDxxxx");
                            }
                            break;

                        //=======================================
                        // IO
                        //-------------------------------------
                        case "IO":
                        case "AC":
                            // Both the IO and AC types need the "AC" prefix and go to IOControl.
                            if (!ListLabelIO.Contains(LabelName) && LabelName.StartsWith("AC"))
                            {
                                ListLabelIO += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, IOControlElem, GenericIOList, FunctionnalIOList);
                                if (!FindLabel)
                                {
                                    // The IO template copies the entry's description into
                                    // DDTRQLink, unlike the Read template.
                                    TraiteIO(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelIO);
                                }
                            }
                            else if (!ListLabelIO.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only ACxxxx");
                            }
                            break;

                        //=======================================
                        // Routine
                        //-------------------------------------
                        case "RO":
                        case "RT":
                        case "Routine":
                            // Routine entries accept three prefixes because routines are declared
                            // under VP, SC or AC IDs. An AC name already taken as an IO label is
                            // tracked in a separate register, so it can appear in both sections.
                            if (!ListLabelRout.Contains(LabelName) && (LabelName.StartsWith("VP") || LabelName.StartsWith("SC") || LabelName.StartsWith("AC")))
                            {
                                // Registered before the lookup, so a later entry for the same
                                // routine in another group or file is dropped, even if it carries
                                // a different description.
                                ListLabelRout += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, RoutineElem, GenericRoutList, FunctionnalRoutList);
                                if (!FindLabel)
                                {
                                    // The Routine template has the same attribute layout as IO,
                                    // with the description in DDTRQLink.
                                    TraiteRoutine(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelRout);
                                }
                            }
                            else if (!ListLabelRout.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxx, SCxxxx or ACxxxx");
                            }

                            break;

                        //=======================================
                        // Write
                        //-------------------------------------
                        case "CF":
                            // CF, RZ and VP/LC/DIDW all share ListLabelWrite, so a name is written
                            // to Writable once, by whichever type reaches it first.
                            if (!ListLabelWrite.Contains(LabelName) && LabelName.StartsWith("VP"))
                            {
                                // A CF entry needs a "VP" name and shares the Writable register
                                // with RZ and VP entries.
                                ListLabelWrite += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, WritableElem, GenericWritableList, FunctionnalWritableList);
                                if (!FindLabel)
                                {
                                    // TraiteWriteCF differs from TraiteWrite only in putting
                                    // LabelRsc, rather than LabelDDTRsc, into Conformity.
                                    TraiteWriteCF(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelWrite);
                                }
                            }
                            else if (!ListLabelWrite.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxx");
                            }

                            break;
                        case "RZ":
                            // RZ entries need the "RZ" prefix, and their fallback template puts
                            // LabelRsc into DDTRQLink.
                            if (!ListLabelWrite.Contains(LabelName) && LabelName.StartsWith("RZ"))
                            {
                                ListLabelWrite += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, WritableElem, GenericWritableList, FunctionnalWritableList);
                                if (!FindLabel)
                                {
                                    TraiteWriteRZ(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelWrite);
                                }
                            }
                            else if (!ListLabelWrite.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only RZxxxx");
                            }

                            break;

                        case "VP":
                        case "LC":
                        case "DIDW":
                            // This case accepts VP and RZ names. An "RZ0001" already written by an
                            // RZ entry is skipped here without a message, because it is in
                            // ListLabelWrite.
                            if (!ListLabelWrite.Contains(LabelName) && (LabelName.StartsWith("VP") || LabelName.StartsWith("RZ")))
                            {
                                ListLabelWrite += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, WritableElem, GenericWritableList, FunctionnalWritableList);
                                if (!FindLabel)
                                {
                                    // The plain Writable template, with the same attributes as the
                                    // Read template.
                                    TraiteWrite(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelWrite);
                                }
                            }
                            else if (!ListLabelWrite.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxx or RZxxxx");
                            }

                            break;

                        //=======================================
                        // Extended
                        //-------------------------------------
                        case "ED":
                            // Extended entries are typed "ED" but must carry "PR" names. Because
                            // they have their own register, a PR label can also appear in
                            // Readable.
                            if (!ListLabelExtended.Contains(LabelName) && LabelName.StartsWith("PR"))
                            {
                                ListLabelExtended += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, ExtendedElem, GenericExtendedList, FunctionnalExtendedList);
                                if (!FindLabel)
                                {
                                    TraiteExtended(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelExtended);
                                }
                            }
                            else if (!ListLabelExtended.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only PRxxxx");
                            }

                            break;

                        //=======================================
                        // Snapshot 
                        //-------------------------------------
                        case "SN":
                            // Snapshot keeps its own register, so an ET, PR or ID label can appear
                            // both in Readable and in Snapshot.
                            if (!ListLabelSnapshot.Contains(LabelName) && (LabelName.StartsWith("ET") || LabelName.StartsWith("PR") || LabelName.StartsWith("ID")))
                            {
                                // Registered only in ListLabelSnapshot, so this does not stop the
                                // same name being written to Readable by an ET, PR or ID entry.
                                ListLabelSnapshot += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, SnapshotElem, GenericSnapshotList, FunctionnalSnapshotList);
                                if (!FindLabel)
                                {
                                    // The snapshot template leaves Subname empty and puts the
                                    // description into DDTRQLink.
                                    TraiteSnapShot(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelSnapshot);
                                }
                            }
                            else if (!ListLabelSnapshot.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only ETxxxx, PRxxxx or IDxxxx");
                            }

                            break;

                        //=======================================
                        // Read 
                        //-------------------------------------
                        case "ET":
                        case "PR":
                        case "DIDR":
                            // ID, ET, PR and DIDR share ListLabelRead, so a read label appears
                            // once in Readable whichever type declared it.
                            if (!ListLabelRead.Contains(LabelName) && (LabelName.StartsWith("ET") || LabelName.StartsWith("PR") || LabelName.StartsWith("ID")))
                            {
                                // The Readable register is shared with the ID case. "PR0001" typed
                                // PR and then again typed ID produces one Readable label.
                                ListLabelRead += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, ReadableElem, GenericReadableList, FunctionnalReadableList);
                                if (!FindLabel)
                                {
                                    TraiteRead(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelRead);
                                }
                            }
                            else if (!ListLabelRead.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only ETxxxx, PRxxxx or IDxxxx");
                            }

                            break;

                        //=======================================
                        // Scripts
                        //-------------------------------------
                        case "SCR":
                            // Script entries accept VP, SC and RZ names; their fallback creates an
                            // RQLink rather than a DataLink.
                            if (!ListLabelScripts.Contains(LabelName) && (LabelName.StartsWith("VP") || LabelName.StartsWith("SC") || LabelName.StartsWith("RZ")))
                            {
                                ListLabelScripts += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, ScriptsElem, GenericScriptsList, FunctionnalScriptsList);
                                if (!FindLabel)
                                {
                                    TraiteScripts(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelScripts);
                                }
                            }
                            else if (!ListLabelScripts.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxxx or SCxxxxx");
                            }

                            break;

                        //=======================================
                        // DCAL
                        //-------------------------------------
                        case "DC":
                            // The release check comes first, so with LABELXSD "7.0" every DC entry
                            // is logged, including repeats, because nothing is registered.
                            if (DCALElem == null)
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted no DCAL section in Labelxsd (" + LABELXSD + ")");
                            }
                            else if (!ListLabelDCAL.Contains(LabelName) && LabelName.StartsWith("DC"))
                            {
                                ListLabelDCAL += " | " + LabelName;
                                // DCAL library sections are searched only when the output has a
                                // DCAL section, which is the case for releases 7.1 and 7.2.
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, DCALElem, GenericDCALList, FunctionnalDCALList);
                                if (!FindLabel)
                                {
                                    TraiteDCAL(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelDCAL);
                                }
                            }
                            else if (!ListLabelDCAL.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only DCxxxx");
                            }

                            break;

                        //=============================================
                        // DataSaving
                        //---------------------------------------------
                        case "DO":
                        case "DM":
                            // DataSaving exists only in release 7.2 output, so DO and DM entries
                            // are logged for any other LABELXSD value.
                            if (DataSavingElem == null)
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted no DataSaving section in Labelxsd (" + LABELXSD + ")");
                            }
                            else if (!ListLabelDataSaving.Contains(LabelName) && (LabelName.StartsWith("DO") || LabelName.StartsWith("DM")))
                            {
                                ListLabelDataSaving += " | " + LabelName;
                                FindLabel = FindLabelGen(DDTVariant.Text, LabelName, GenericFunction, LabelFile, DataSavingElem, GenericDataSavingList, FunctionnalDataSavingList);
                                if (!FindLabel)
                                {
                                    // The DataSaving template sets Mandatory from the prefix and
                                    // copies the description into DDTLink.
                                    TraiteDataSaving(LabelFile, LabelName, LabelCom, LabelRsc, LabelDDTRsc, DDTVariant.Text, ListLabelDataSaving);
                                }
                            }
                            else if (!ListLabelDataSaving.Contains(LabelName.ToString()))
                            {
                                LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Not accepted Format not correct for Type (" + LabelType + ") Only DOxxxxx or DMxxxxx");
                            }

                            break;

                        //=============================================
                        // Type non compatible
                        //---------------------------------------------
                        default:
                            // Names already present as faults are not reported as wrong types.
                            // Each unknown name is logged only once per run, because
                            // ListLabelNotRead remembers it.
                            if (!ListLabelDefault.Contains(LabelName))
                            {
                                // The nested check keeps the log to one line per unknown name,
                                // even when that name appears in many files.
                                if (!ListLabelNotRead.Contains(LabelName))
                                {
                                    ListLabelNotRead += " | " + LabelName;
                                    // The message shows the raw Type text, so a type that differs
                                    // only in case is visible in the log.
                                    LogBox.Items.Add("ERROR --> Label : " + LabelName.ToString() + " Type not correct (" + LabelType + ")");
                                }

                            }
                            break;
                    }
                    // Set for every ECU-matching entry, even one rejected above, so the calling
                    // file is still listed as a source revision.
                    UpdateLabel = 1;
                }

            }
            // This value is 1 if any entry in the group matched the selected ECU and was not
            // rejected for its length, and 0 otherwise.
            return UpdateLabel;
        }

        //----------------------------------------------
        // Creation fichier Label
        //----------------------------------------------
        //********************************************************************
        // Process_start at 1er appel + Boucle sur les sous repertoires
        //********************************************************************
        void Process_Start()
        {
            // An empty source path ends the walk at once, before any directory call that would
            // throw on "".
            if (RepertoireSource.Text == "") return;

            // Top-level folders and files are read once, before any copying, so files added during
            // the walk are not picked up at this level.
            String[] subdirectoryEntries = Directory.GetDirectories(RepertoireSource.Text);
            String[] Fichierdirectory = Directory.GetFiles(RepertoireSource.Text);

            foreach (String Fichier in subdirectoryEntries)
            {
                // This call runs on the worker thread, and Notify_Repertoire marshals it to the UI
                // thread.
                Notify_Repertoire(Fichier);
                TraiteDirectorie(Fichier);
                // Top-level folders are not checked against ExcludeListDir; only folders below
                // them are filtered, inside SubDirectorie.
                SubDirectorie(Fichier);
            }
            // Top-level files are copied without the ExcludeListFile check that SubDirectorie
            // applies to deeper files.
            foreach (String Fichier in Fichierdirectory)
            {
                TraiteFichier(Fichier);
            }

            // Notify_State has an empty body, so this status is not shown anywhere.
            Notify_State("Stopped");
            // Suspend on the current thread parks the worker here, and its IsAlive stays true
            // afterwards.
            t.Suspend();
        }
        //--------------------------- 
        // Procedure->Event           
        //--------------------------- 
        private void StartSave_Click(object sender, System.EventArgs e)
        {

            // The log is cleared first, so it shows only this run's file names and rejections.
            LogBox.Items.Clear();
            // Set before the checks; any failing check below replaces this text with a red
            // message.
            Result.ForeColor = Color.Green;
            Result.Text = "In Progress";
            //**********************************
            // Mise à jour des possibilités pour 1 type de projet sft en defaut
            //----------------------------------
            if (RepertoireSource.Text == "")
            {
                // The checks run in a fixed order, so only the first missing input is reported;
                // the project comes before the generic type and the variant.
                Result.ForeColor = Color.Red;
                Result.Text = "SFT Source not Defined";
                return;
            }
            else if (ConfigList.SelectedItem == null)
            {
                Result.ForeColor = Color.Red;
                // No project entry is selected in ConfigList, so there is no base for the files.
                Result.Text = "ECU Function not Defined";
                return;
            }
            else if (GenericLabelType.SelectedItem == null)
            {
                Result.ForeColor = Color.Red;
                // Without a generic type there is no library file name to build.
                Result.Text = "Generic Type not Defined";
                return;
            }
            else if (DDTVariant.Text == "")
            {
                Result.ForeColor = Color.Red;
                // An empty variant would give the file name "Label_.xml" and empty VariantLink
                // attributes.
                Result.Text = "Variant not Defined";
                return;
            }
            else if (lvFiles.SelectedItems.Count == 0)
            {
                // This check also ensures that SelectedItems[0] exists for TraiteLabel, which
                // reads it for every entry.
                Result.ForeColor = Color.Red;
                Result.Text = "ECU Function not Defined";
                return;
            }
            else
            {
                //-------------------------------
                // Chargement 
                //-------------------------------
                XmlDocument xmlGenericLabel = new XmlDocument();
                // A null resolver stops DTDs and external entities referenced by the library from
                // being fetched while loading.
                xmlGenericLabel.XmlResolver = null;
                // The library file name is built from the chosen generic type, for example type
                // "STD" loads "Label_ALL_SFT_STD.xml". A missing file throws out of this handler.
                xmlGenericLabel.Load(RepertoireSource.Text + "\\Label_ALL_SFT_" + GenericLabelType.SelectedItem.ToString() + ".xml");
                // Every library path below is relative to the library's root element, whatever its
                // name.
                XmlElement elemGenericLabel = xmlGenericLabel.DocumentElement;
                // Takes root/Labels/Readable/Label; labels in any other layout are not seen. Each
                // list is replaced on every run.
                GenericReadableList = elemGenericLabel.SelectNodes("Labels/Readable/Label");
                GenericWritableList = elemGenericLabel.SelectNodes("Labels/Writable/Label");
                GenericIOList = elemGenericLabel.SelectNodes("Labels/IOControl/Label");
                GenericRoutList = elemGenericLabel.SelectNodes("Labels/Routine/Label");
                GenericSnapshotList = elemGenericLabel.SelectNodes("Labels/Snapshot/Label");
                GenericExtendedList = elemGenericLabel.SelectNodes("Labels/Extended/Label");
                GenericFaultList = elemGenericLabel.SelectNodes("Labels/Fault/Label");
                GenericScriptsList = elemGenericLabel.SelectNodes("Labels/Scripts/Label");
                GenericDCALList = elemGenericLabel.SelectNodes("Labels/DCAL/Label");
                // Empty for a library without DataSaving, which is harmless because FindLabelGen
                // then finds nothing.
                GenericDataSavingList = elemGenericLabel.SelectNodes("Labels/DataSaving/Label");

                XmlDocument xmlFunctionnalLabel = new XmlDocument();
                // The function library also gets a null resolver, in the same way as the generic
                // library.
                xmlFunctionnalLabel.XmlResolver = null;

                //---------------------------------
                // Recup TA / Generic Function 
                // Pas fonctionnel utilisation CB_FunctionnalGenericLabel
                //---------------------------------
                string TA = "";
                // Holds a full file path once built; it stays empty when no functional type is
                // chosen.
                string GenericFunction = "";
                // The function library is looked up only when a functional label type is chosen.
                // GenericFunction stays empty otherwise, so File.Exists below is false and no
                // function labels are used.
                if (CB_FunctionnalGenericLabel.Items.Count > 0 && CB_FunctionnalGenericLabel.SelectedItem != null)
                {
                    // The first selected row is used; lvFiles can show several selected rows, but
                    // only this one counts.
                    TA = lvFiles.SelectedItems[0].Text;
                    // Row text has the form "<ECU>|<TA>[<DDT>] &...". Rows starting with "0" carry
                    // a TA code in the ECU part and are handled in the else branch, where TA is
                    // kept but GenericFunction stays empty.
                    if (TA.Substring(0, 1) != "0")
                    {
                        // For "ABS|0A1B[D1] &" this gives "ABS" and "0A1B[D1] &", and the second
                        // part holds the TA codes.
                        string[] ArrayFct = TA.Split('|');
                        // Each '&' part starts with a 4-character TA code, so "0A1B[X] &" yields
                        // "0A1B" and the file "0x0A1B_GenericLabel_<type>.xml". A part shorter
                        // than 4 characters, such as the empty one after the last '&', is skipped.
                        string[] ArrayTA = ArrayFct[1].Split('&');
                        // SubTa is overwritten for each part; only its final value is used,
                        // through GenericFunction.
                        string SubTa = "";
                        foreach (string TA_Fct in ArrayTA)
                        {
                            if (TA_Fct.Length < 4)
                                continue;
                            // For "0A1B[D1] " this takes "0A1B". A part of exactly 4 characters is
                            // accepted here, while lvFiles_Click needs more than 4.
                            SubTa = TA_Fct.Substring(0, 4);
                            GenericFunction = RepertoireSource.Text + "\\0x" + SubTa + "_GenericLabel_" + CB_FunctionnalGenericLabel.SelectedItem.ToString() + ".xml";
                            // The first TA whose file exists is kept. If none exists,
                            // GenericFunction holds the last path tried and the check below is
                            // false.
                            if (File.Exists(GenericFunction))
                            {
                                // The first existing file wins, so when several TA codes have
                                // libraries, only the leftmost one in the row is loaded.
                                break;
                            }
                        }
                    }
                    else
                        TA = TA.Substring(0, 4);
                }

                //-----------------------------------
                // Si Function Spécifique chargement
                //-----------------------------------
                Boolean GenericFunctionFlag = false;
                // Cleared on every run so lists from a previous function are never reused when
                // this run has no function file.
                FunctionnalReadableList = null;
                FunctionnalWritableList = null;
                FunctionnalIOList = null;
                FunctionnalRoutList = null;
                FunctionnalSnapshotList = null;
                FunctionnalExtendedList = null;
                FunctionnalFaultList = null;
                FunctionnalScriptsList = null;
                FunctionnalDCALList = null;
                FunctionnalDataSavingList = null;
                // File.Exists returns false for the empty string, so with no functional type the
                // function lists stay null.
                if (File.Exists(GenericFunction))
                {
                    // A malformed or unreadable function library throws out of the handler before
                    // any output is built.
                    xmlFunctionnalLabel.Load(GenericFunction);
                    XmlElement elemFunctionnalLabel = xmlFunctionnalLabel.DocumentElement;
                    FunctionnalReadableList = elemFunctionnalLabel.SelectNodes("Labels/Readable/Label");
                    FunctionnalWritableList = elemFunctionnalLabel.SelectNodes("Labels/Writable/Label");
                    FunctionnalIOList = elemFunctionnalLabel.SelectNodes("Labels/IOControl/Label");
                    FunctionnalRoutList = elemFunctionnalLabel.SelectNodes("Labels/Routine/Label");
                    FunctionnalSnapshotList = elemFunctionnalLabel.SelectNodes("Labels/Snapshot/Label");
                    FunctionnalExtendedList = elemFunctionnalLabel.SelectNodes("Labels/Extended/Label");
                    FunctionnalFaultList = elemFunctionnalLabel.SelectNodes("Labels/Fault/Label");
                    FunctionnalScriptsList = elemFunctionnalLabel.SelectNodes("Labels/Scripts/Label");
                    FunctionnalDCALList = elemFunctionnalLabel.SelectNodes("Labels/DCAL/Label");
                    FunctionnalDataSavingList = elemFunctionnalLabel.SelectNodes("Labels/DataSaving/Label");
                    // This flag, passed down through TraiteLabel, is what lets FindLabelGen walk
                    // the function lists.
                    GenericFunctionFlag = true;
                }
                //---------------------------------
                // Creation du fichier Label
                //---------------------------------
                string NameFctLabel = "Label_" + DDTVariant.Text + ".xml";
                // A new document for every run, so labels from an earlier click never carry into
                // this file.
                XmlDocument xmlLabelCreate = new XmlDocument();

                // The schema file names are relative, so they are resolved against the process
                // working directory.
                System.Xml.Schema.XmlSchemaSet sc = new System.Xml.Schema.XmlSchemaSet();
                // The schema set is attached to the document but Validate is never called, so the
                // saved file is not checked against it.
                if (LABELXSD == "7.0")
                    sc.Add("", @"LabelsFile_Xsd_V30.7.0.xsd");
                else if (LABELXSD == "7.1")
                    sc.Add("", @"LabelsFile_Xsd_V30.7.1.xsd");
                else if (LABELXSD == "7.2")
                    sc.Add("", @"LabelsFile_Xsd_V30.7.2.xsd");
                else
                    sc.Add("", @"LabelsFile.xsd");
                // DocumentElement is still null here, so the declaration is added as the first
                // child and the root is appended after it.
                XmlElement rootElementLabel = xmlLabelCreate.DocumentElement;
                XmlDeclaration xDeclLabel = xmlLabelCreate.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlLabelCreate.InsertBefore(xDeclLabel, rootElementLabel);
                // Attaching the schema set does not change what Save writes.
                xmlLabelCreate.Schemas.Add(sc);
                //--------------------------------------
                // Entree Root
                //--------------------------------------
                XmlElement elLabelsFile;
                // The root is created with no namespace, so the schema location is given through
                // the xsi attribute below.
                elLabelsFile = xmlLabelCreate.CreateElement(string.Empty, "LabelsFile", string.Empty);
                xmlLabelCreate.AppendChild(elLabelsFile);
                //--------------------------------------
                // Attributs Root
                //--------------------------------------
                XmlNode ecuID = xmlLabelCreate.CreateNode(XmlNodeType.Attribute, "ecuID", null);
                // ecuID, familyName and protocolID are always written as empty attributes; nothing
                // in the run fills them.
                ecuID.Value = "";
                elLabelsFile.Attributes.SetNamedItem(ecuID);
                XmlNode familyName = xmlLabelCreate.CreateNode(XmlNodeType.Attribute, "familyName", null);
                familyName.Value = "";
                elLabelsFile.Attributes.SetNamedItem(familyName);
                XmlNode protocolID = xmlLabelCreate.CreateNode(XmlNodeType.Attribute, "protocolID", null);
                protocolID.Value = "";
                elLabelsFile.Attributes.SetNamedItem(protocolID);
                XmlAttribute xsinoNamespaceSchemaLocation = xmlLabelCreate.CreateAttribute("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                // This stays empty for any release other than 7.0, 7.1 and 7.2, where the branches
                // below overwrite it.
                xsinoNamespaceSchemaLocation.Value = "";
                elLabelsFile.Attributes.SetNamedItem(xsinoNamespaceSchemaLocation);
                //----------------------------------
                // Revision -> data bloc variables
                //----------------------------------
                XmlElement REVISIONSSFT = null;
                // Release 7.0 adds an ADMIN-DATA block before Labels, with language, the SFT
                // revisions list, the schema label and empty DATE and TOOL.
                if (LABELXSD == "7.0")
                {
                    xsinoNamespaceSchemaLocation.Value = "LabelsFile_Xsd_V30.7.0.xsd";
                    XmlElement ADMINDATA = xmlLabelCreate.CreateElement(string.Empty, "ADMIN-DATA", string.Empty);
                    // ADMIN-DATA is appended to the root before Labels, so it comes first in the
                    // saved file.
                    elLabelsFile.AppendChild(ADMINDATA);
                    XmlElement LANGUAGE = xmlLabelCreate.CreateElement(string.Empty, "LANGUAGE", string.Empty);
                    LANGUAGE.InnerText = "en-US";
                    ADMINDATA.AppendChild(LANGUAGE);
                    XmlElement DOCREVISIONS = xmlLabelCreate.CreateElement(string.Empty, "DOC-REVISIONS", string.Empty);
                    ADMINDATA.AppendChild(DOCREVISIONS);
                    XmlElement DOCREVISION = xmlLabelCreate.CreateElement(string.Empty, "DOC-REVISION", string.Empty);
                    DOCREVISIONS.AppendChild(DOCREVISION);
                    // Kept so that StartSave_Click can append one REVISION-SFT child per
                    // contributing file once all files are processed.
                    REVISIONSSFT = xmlLabelCreate.CreateElement(string.Empty, "REVISIONS-SFT", string.Empty);
                    DOCREVISION.AppendChild(REVISIONSSFT);
                    XmlElement REVISIONLABEL = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL", string.Empty);
                    REVISIONLABEL.InnerText = "LabelsFile_Xsd_V30.7.0";
                    DOCREVISION.AppendChild(REVISIONLABEL);
                    XmlElement DATE = xmlLabelCreate.CreateElement(string.Empty, "DATE", string.Empty);
                    // DATE and TOOL are written as empty elements.
                    DOCREVISION.AppendChild(DATE);
                    XmlElement TOOL = xmlLabelCreate.CreateElement(string.Empty, "TOOL", string.Empty);
                    DOCREVISION.AppendChild(TOOL);
                }
                else if (LABELXSD == "7.1")
                {
                    // Release 7.1 repeats the 7.0 layout and adds the creator, merger and state
                    // entries.
                    xsinoNamespaceSchemaLocation.Value = "LabelsFile_Xsd_V30.7.1.xsd";
                    XmlElement ADMINDATA = xmlLabelCreate.CreateElement(string.Empty, "ADMIN-DATA", string.Empty);
                    elLabelsFile.AppendChild(ADMINDATA);
                    XmlElement LANGUAGE = xmlLabelCreate.CreateElement(string.Empty, "LANGUAGE", string.Empty);
                    LANGUAGE.InnerText = "en-US";
                    ADMINDATA.AppendChild(LANGUAGE);
                    XmlElement DOCREVISIONS = xmlLabelCreate.CreateElement(string.Empty, "DOC-REVISIONS", string.Empty);
                    ADMINDATA.AppendChild(DOCREVISIONS);
                    XmlElement DOCREVISION = xmlLabelCreate.CreateElement(string.Empty, "DOC-REVISION", string.Empty);
                    DOCREVISIONS.AppendChild(DOCREVISION);
                    REVISIONSSFT = xmlLabelCreate.CreateElement(string.Empty, "REVISIONS-SFT", string.Empty);
                    DOCREVISION.AppendChild(REVISIONSSFT);
                    XmlElement REVISIONLABEL = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL", string.Empty);
                    REVISIONLABEL.InnerText = "LabelsFile_Xsd_V30.7.1";
                    DOCREVISION.AppendChild(REVISIONLABEL);
                    XmlElement REVISIONLABELCREATOR = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL-CREATOR", string.Empty);
                    string DllVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    REVISIONLABELCREATOR.InnerText = "Contoso LabelCreator V" + DllVersion;
                    DOCREVISION.AppendChild(REVISIONLABELCREATOR);
                    XmlElement REVISIONLABELMERGER = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL-MERGER", string.Empty);
                    DOCREVISION.AppendChild(REVISIONLABELMERGER);
                    XmlElement REVISIONMERGERTOOL = xmlLabelCreate.CreateElement(string.Empty, "REVISION-MERGER-TOOL", string.Empty);
                    DOCREVISION.AppendChild(REVISIONMERGERTOOL);
                    XmlElement STATE = xmlLabelCreate.CreateElement(string.Empty, "STATE", string.Empty);
                    // STATE is always written as "Officialised" for 7.1 and 7.2.
                    STATE.InnerText = "Officialised";
                    DOCREVISION.AppendChild(STATE);
                    XmlElement DATE = xmlLabelCreate.CreateElement(string.Empty, "DATE", string.Empty);
                    DOCREVISION.AppendChild(DATE);
                    XmlElement TOOL = xmlLabelCreate.CreateElement(string.Empty, "TOOL", string.Empty);
                    DOCREVISION.AppendChild(TOOL);
                }
                else if (LABELXSD == "7.2")
                {
                    // Release 7.2 has the 7.1 layout plus a trailing MERGER_TOOL element.
                    xsinoNamespaceSchemaLocation.Value = "LabelsFile_Xsd_V30.7.2.xsd";
                    XmlElement ADMINDATA = xmlLabelCreate.CreateElement(string.Empty, "ADMIN-DATA", string.Empty);
                    elLabelsFile.AppendChild(ADMINDATA);
                    XmlElement LANGUAGE = xmlLabelCreate.CreateElement(string.Empty, "LANGUAGE", string.Empty);
                    LANGUAGE.InnerText = "en-US";
                    ADMINDATA.AppendChild(LANGUAGE);
                    XmlElement DOCREVISIONS = xmlLabelCreate.CreateElement(string.Empty, "DOC-REVISIONS", string.Empty);
                    ADMINDATA.AppendChild(DOCREVISIONS);
                    XmlElement DOCREVISION = xmlLabelCreate.CreateElement(string.Empty, "DOC-REVISION", string.Empty);
                    DOCREVISIONS.AppendChild(DOCREVISION);
                    REVISIONSSFT = xmlLabelCreate.CreateElement(string.Empty, "REVISIONS-SFT", string.Empty);
                    DOCREVISION.AppendChild(REVISIONSSFT);
                    XmlElement REVISIONLABEL = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL", string.Empty);
                    REVISIONLABEL.InnerText = "LabelsFile_Xsd_V30.7.2";
                    DOCREVISION.AppendChild(REVISIONLABEL);
                    XmlElement REVISIONLABELCREATOR = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL-CREATOR", string.Empty);
                    string DllVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    REVISIONLABELCREATOR.InnerText = "Contoso LabelCreator V" + DllVersion;
                    DOCREVISION.AppendChild(REVISIONLABELCREATOR);
                    XmlElement REVISIONLABELMERGER = xmlLabelCreate.CreateElement(string.Empty, "REVISION-LABEL-MERGER", string.Empty);
                    DOCREVISION.AppendChild(REVISIONLABELMERGER);
                    XmlElement REVISIONMERGERTOOL = xmlLabelCreate.CreateElement(string.Empty, "REVISION-MERGER-TOOL", string.Empty);
                    DOCREVISION.AppendChild(REVISIONMERGERTOOL);
                    XmlElement STATE = xmlLabelCreate.CreateElement(string.Empty, "STATE", string.Empty);
                    STATE.InnerText = "Officialised";
                    DOCREVISION.AppendChild(STATE);
                    XmlElement DATE = xmlLabelCreate.CreateElement(string.Empty, "DATE", string.Empty);
                    DOCREVISION.AppendChild(DATE);
                    XmlElement TOOL = xmlLabelCreate.CreateElement(string.Empty, "TOOL", string.Empty);
                    DOCREVISION.AppendChild(TOOL);
                    // This element name uses an underscore, unlike the hyphenated names of its
                    // siblings.
                    XmlElement MERGER_TOOL = xmlLabelCreate.CreateElement(string.Empty, "MERGER_TOOL", string.Empty);
                    DOCREVISION.AppendChild(MERGER_TOOL);
                }
                //-----------------------------------
                // Entree Labels et les différents liens 
                //-----------------------------------
                XmlElement elemlabel;
                // Labels follows ADMIN-DATA when that block exists; otherwise it is the root's
                // first child.
                elemlabel = xmlLabelCreate.CreateElement(string.Empty, "Labels", string.Empty);
                elLabelsFile.AppendChild(elemlabel);

                // Section order follows the sequence the schema expects. DCAL exists only for 7.1
                // and 7.2, and DataSaving only for 7.2, so Traite* templates aimed at them need
                // those releases; with other releases their labels are logged and left out.
                ReadableElem = xmlLabelCreate.CreateElement(string.Empty, "Readable", string.Empty);
                elemlabel.AppendChild(ReadableElem);
                WritableElem = xmlLabelCreate.CreateElement(string.Empty, "Writable", string.Empty);
                elemlabel.AppendChild(WritableElem);
                IOControlElem = xmlLabelCreate.CreateElement(string.Empty, "IOControl", string.Empty);
                elemlabel.AppendChild(IOControlElem);
                RoutineElem = xmlLabelCreate.CreateElement(string.Empty, "Routine", string.Empty);
                elemlabel.AppendChild(RoutineElem);
                ScriptsElem = xmlLabelCreate.CreateElement(string.Empty, "Scripts", string.Empty);
                elemlabel.AppendChild(ScriptsElem);
                SnapshotElem = xmlLabelCreate.CreateElement(string.Empty, "Snapshot", string.Empty);
                elemlabel.AppendChild(SnapshotElem);
                ExtendedElem = xmlLabelCreate.CreateElement(string.Empty, "Extended", string.Empty);
                elemlabel.AppendChild(ExtendedElem);
                FaultElem = xmlLabelCreate.CreateElement(string.Empty, "Fault", string.Empty);
                elemlabel.AppendChild(FaultElem);

                // Request comes after Fault and before the optional DCAL and DataSaving sections.
                RequestElem = xmlLabelCreate.CreateElement(string.Empty, "Request", string.Empty);
                elemlabel.AppendChild(RequestElem);
                // These are reset to null on every run, so TraiteLabel's null checks reflect this
                // run's release and never point into an earlier document.
                DCALElem = null;
                DataSavingElem = null;
                // For 7.1 only DCAL is added; for 7.2 both DCAL and DataSaving are.
                if (LABELXSD == "7.1")
                {
                    DCALElem = xmlLabelCreate.CreateElement(string.Empty, "DCAL", string.Empty);
                    elemlabel.AppendChild(DCALElem);
                }

                if (LABELXSD == "7.2")
                {
                    DCALElem = xmlLabelCreate.CreateElement(string.Empty, "DCAL", string.Empty);
                    elemlabel.AppendChild(DCALElem);
                    DataSavingElem = xmlLabelCreate.CreateElement(string.Empty, "DataSaving", string.Empty);
                    elemlabel.AppendChild(DataSavingElem);
                }

                // Registers are cleared per run so labels from a previous generation do not
                // suppress this one.
                ListLabelRead = "";
                ListLabelNotRead = "";
                ListLabelDefault = "";
                ListLabelIO = "";
                ListLabelRout = "";
                ListLabelWrite = "";
                ListLabelSnapshot = "";
                ListLabelExtended = "";
                ListLabelScripts = "";
                ListLabelDCAL = "";
                ListLabelDataSaving = "";

                // Only top-level files of the project folder are read. Function library files
                // starting with "0x" are not skipped here; they are used only if their root is
                // SFT_Label.
                String[] ListFichierSFT = Directory.GetFiles(RepertoireSource.Text);
                // Directory.GetFiles does not guarantee an order, and the first occurrence of a
                // label name wins across files, so the file order decides which entry is kept.
                foreach (String FichierSFT in ListFichierSFT)
                {
                    // The file was just listed, so this check fails only if it has been removed
                    // since.
                    if (File.Exists(FichierSFT))
                    {
                        // The extension comparison is ordinal, so "X.XML" is not read.
                        if (Path.GetExtension(FichierSFT) == ".xml")
                        {
                            XmlDocument xmlInput = new XmlDocument();
                            xmlInput.XmlResolver = null;
                            // A malformed XML file throws out of the handler here, and nothing is
                            // saved.
                            xmlInput.Load(FichierSFT);
                            // The name without extension becomes the REVISION-SFT text, for
                            // example "Rsc_ABS" for "Rsc_ABS.xml".
                            String CurrentFile = Path.GetFileNameWithoutExtension(FichierSFT);
                            XmlElement rootElement = xmlInput.DocumentElement;
                            // Files are used only when the root element is SFT_Label; any other
                            // XML in the folder is ignored.
                            if (rootElement.Name == "SFT_Label")
                            {
                                int UpdateLabel = 0;
                                // The file name is logged before any of its rejections, so the
                                // messages below it belong to this file.
                                LogBox.Items.Add(Path.GetFileName(FichierSFT));
                                // Each group is selected as a direct child of SFT_Label; each
                                // returned element is passed as one entry to TraiteLabel.
                                XmlNodeList DiagRscList = rootElement.SelectNodes("DiagResources");
                                XmlNodeList DiagDTCList = rootElement.SelectNodes("VariablesDTC");
                                XmlNodeList DiagMethodList = rootElement.SelectNodes("DiagnosticMethods");
                                XmlNodeList DiagGenericList = rootElement.SelectNodes("GenericInformations");
                                String SFTDiag = lvFiles.SelectedItems[0].Text;

                                // Traite Label ID
                                if (DiagRscList.Count > 0)
                                {
                                    // The first group assigns and the later ones OR into the flag,
                                    // so a file counts if any group matched.
                                    UpdateLabel = TraiteLabel(DiagRscList, GenericFunctionFlag, xmlLabelCreate);
                                }
                                // Traite Label DTC
                                if (DiagDTCList.Count > 0)
                                {
                                    // The results are combined, so the revision entry is written
                                    // when any group of the file matched the ECU.
                                    UpdateLabel |= TraiteLabel(DiagDTCList, GenericFunctionFlag, xmlLabelCreate);
                                }
                                // Traite Routine
                                if (DiagMethodList.Count > 0)
                                {
                                    UpdateLabel |= TraiteLabel(DiagMethodList, GenericFunctionFlag, xmlLabelCreate);
                                }
                                // Traite Generic Information
                                if (DiagGenericList.Count > 0)
                                {
                                    UpdateLabel |= TraiteLabel(DiagGenericList, GenericFunctionFlag, xmlLabelCreate);
                                }

                                // Revision entries are written only when ADMIN-DATA exists, which
                                // needs LABELXSD 7.0, 7.1 or 7.2.
                                if (UpdateLabel == 1 && REVISIONSSFT != null)
                                {
                                    // REVISION
                                    XmlElement REVISIONLabel;
                                    REVISIONLabel = xmlLabelCreate.CreateElement(string.Empty, "REVISION-SFT", string.Empty);
                                    REVISIONLabel.InnerText = CurrentFile;
                                    // Revisions are appended in the order the files were
                                    // processed.
                                    REVISIONSSFT.AppendChild(REVISIONLabel);
                                }

                            }
                        }
                    }

                }
                // Si Label existe on créé le nouveau
                Result.ForeColor = Color.Green;
                // This text is replaced right after the save, so it may never be seen.
                Result.Text = "Save File";
                // Written to the process working directory, not the project folder, and an
                // existing file of the same name is overwritten.
                xmlLabelCreate.Save(Directory.GetCurrentDirectory() + "\\" + NameFctLabel);
                // The status shows the full saved path, so the user can find the file outside the
                // project folder.
                Result.Text = "File Saved as " + Directory.GetCurrentDirectory() + "\\" + NameFctLabel;
            }
        }

        //==========================================================================================
        // Find si label a inserer dans Fault, Read, IO .... existe dans les fichier génériques
        // add les labels du fichier générique si trouvé
        //==========================================================================================
        public bool FindLabelGen(string VariantName, string LabelName, Boolean GenericFunction, XmlDocument LabelFile, XmlNode Element, XmlNodeList GenericList, XmlNodeList FunctionnalList)
        {
            // false is the signal to TraiteLabel that it must build the label from a template.
            Boolean FindLabel = false;
            //----------------------------------
            // Generic Label
            //----------------------------------
            foreach (XmlNode noeud in GenericList) // Labels.Readable.Label --> 245 labels exemple
            {
                // Every library label needs a Name attribute, or GetNamedItem returns null and
                // this throws.
                String GId_Label = noeud.Attributes.GetNamedItem("Name").Value;
                // Exact, case-sensitive comparison with the Name attribute; "df0001" does not
                // match "DF0001".
                if (GId_Label == LabelName)
                {
                    // Cloning keeps the library document unchanged when the variant is rewritten.
                    // ImportNode then makes a copy owned by LabelFile, which AppendChild requires.
                    XmlNode CloneAdd = noeud.Clone();
                    // Only the first VariantLink found at any depth under Variants gets the
                    // variant. The value comes from the form field, not from VariantName.
                    CloneAdd.SelectSingleNode("Variants//VariantLink").Attributes.GetNamedItem("DDTVariant").Value = DDTVariant.Text;
                    // The generic library is searched first, so when both libraries hold the name,
                    // the generic version is the one written.
                    Element.AppendChild(LabelFile.ImportNode(CloneAdd, true));
                    FindLabel = true;
                    // Only the first library label with that name is copied; later duplicates in
                    // the library are ignored.
                    break;
                }
            }
            //----------------------------------
            // Functionnal Label
            //----------------------------------
            if (!FindLabel & GenericFunction)
            {
                // Reached only when the generic library had no match and a function library was
                // loaded, so the function library only adds labels the generic one lacks.
                foreach (XmlNode noeud in FunctionnalList) // Labels.Readable.Label --> 245 labels exemple
                {
                    // Function library labels also need a Name attribute, or this throws.
                    String GId_Label = noeud.Attributes.GetNamedItem("Name").Value;
                    if (GId_Label == LabelName)
                    {
                        // Add fichier afin d'utiliser fonction import et pour modifier le nom de la variant

                        // Add Variant in Variable from Function
                        XmlNode CloneAdd = noeud.Clone();
                        // A direct child path is used here, so a VariantLink nested deeper is not
                        // found, and a missing one throws.
                        XmlNode CloneVariant = CloneAdd.SelectSingleNode("Variants/VariantLink");
                        // VariantName receives DDTVariant.Text from every caller in TraiteLabel,
                        // so both paths write the same variant.
                        CloneVariant.Attributes.GetNamedItem("DDTVariant").Value = VariantName;

                        // The section node passed in belongs to LabelFile, so the imported copy
                        // can be appended to it directly.
                        Element.AppendChild(LabelFile.ImportNode(CloneAdd, true));
                        FindLabel = true;
                        break;
                    }
                }
            }
            // true means a copied label was appended, and no template is written for this name.
            return FindLabel;
        }

        //-----------------------------------------
        // Write Label in XML File
        //-----------------------------------------
        // Labels/Fault 
        public void TraiteDefaut(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string LabelFormula, string DDTVariant, string LabelListDefault)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // The section is found by name under LabelsFile/Labels, which yields the same node as
            // FaultElem because StartSave_Click built this document.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Fault");

            // Labels.Fault.Label
            XmlElement XmlElem1_1;
            // The element joins the tree before its attributes are set; it is still saved with
            // every attribute added below.
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            // Attributes are saved in the order they are added, so Name comes before Description
            // in the output.
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            // Requirement always carries empty Constraints and Conformity in every template that
            // writes it.
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            // Each template label gets exactly one VariantLink, carrying the variant in two
            // attributes.
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            // EVariantName repeats the DDT variant, because the template has no separate value for
            // it.
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Numbers DataLinks from 1. Only one DataLink is created, so Subname is always "1".
            int DataLinkNumber = 1;
            // Labels.Fault.Label.Variant.VariantLink.DataLink valeurid avec indice

            // Many Labels.DTC.Label.Variant.VariantLink.DataLink possible
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            // The Fault DataLink has a DTC-specific layout: ID_DTC and DTC_FT replace the
            // DDTRQLink, DefaultValue and Operator attributes of the Read layout.
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = Convert.ToString(DataLinkNumber);
            DataLinkNumber++;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "ID_DTC", null);
            ElemAttribute_vl4.Value = LabelRsc;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DTC_FT", null);
            ElemAttribute_vl5.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            // Conformity takes LabelDDTRsc, the value the Read-style templates also put there.
            ElemAttribute_vl9.Value = LabelDDTRsc;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
        }
        // Labels/Read
        public void TraiteRead(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListRead)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            // Labels.Read
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // Looks up Readable by name under Labels, which also works for labels copied from the
            // libraries into that section.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Readable");

            // Labels.Read.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            // Subname is fixed at "1", because the template always creates a single DataLink.
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            // DDTRQLink and DDTLink are both left empty in the Read template.
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            // This is the only value in the DataLink that comes from the entry, through
            // LabelDDTRsc.
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }
        // Labels/DataSaving
        public void TraiteDataSaving(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListRead)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            // Labels.Read
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // Reached only for release 7.2, because TraiteLabel checks DataSavingElem for null
            // before it calls this method.
            XmlNode LabelChild = elemlabel.SelectSingleNode("DataSaving");

            // Labels.Read.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Group is always written empty; Mandatory, next, is the only attribute whose value
            // depends on the name.
            XmlNode ElemGroupAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Group", null);
            ElemGroupAttribute.Value = "";
            XmlElem1_1.Attributes.SetNamedItem(ElemGroupAttribute);
            XmlNode ElemMandatoryAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Mandatory", null);
            // Mandatory follows the prefix: DM gives "true", DO gives "false". TraiteLabel only
            // sends these two prefixes.
            if (LabelName.StartsWith("DM")) ElemMandatoryAttribute.Value = "true";
            else if (LabelName.StartsWith("DO")) ElemMandatoryAttribute.Value = "false";
            else ElemMandatoryAttribute.Value = "";

            // The attribute is added after its value is chosen, so it always holds "true", "false"
            // or "".
            XmlElem1_1.Attributes.SetNamedItem(ElemMandatoryAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            // The DataSaving DataLink has only Subname, DDTLink, DDTRQLink and SN; it has no
            // DefaultValue, Operator, Constraints or Conformity.
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            // DDTLink carries the entry's description text, unlike the other templates that leave
            // it empty.
            ElemAttribute_vl4.Value = LabelCom;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
        }
        // Labels/SnapShot
        public void TraiteSnapShot(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListSnapshot)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // The Snapshot section, which StartSave_Click creates for every release.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Snapshot");

            // Labels.Fault.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Snapshot.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            // Subname is left empty here, unlike the "1" in the Read, Write, IO and Routine
            // templates.
            ElemAttribute_vl3.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            // The description is written to DDTRQLink, two statements below, while DDTLink stays
            // empty.
            string CurrentDescription = LabelCom;
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = CurrentDescription;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }

        // Labels/Scripts
        public void TraiteScripts(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListScripts)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // The Scripts section, which every release contains.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Scripts");

            // Labels.Fault.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Scripts.Label.Variant.VariantLink.RQLink valeurid avec indice
            XmlElement XmlElem1_5;
            // Script labels link through an RQLink element rather than a DataLink, with a Time
            // attribute in place of the value attributes.
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "RQLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            string CurrentDescription = LabelCom;
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            // The entry's description goes into DDTRQLink, as in the Snapshot template.
            ElemAttribute_vl5.Value = CurrentDescription;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Time", null);
            // Time is written empty, because no time value is passed into this template.
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
        }

        // Labels/DCAL
        public void TraiteDCAL(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListDCAL)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // Reached only when DCALElem exists, since TraiteLabel logs DC entries instead
            // whenever the release has no DCAL section.
            XmlNode LabelChild = elemlabel.SelectSingleNode("DCAL");

            // Labels.Fault.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);

            // DCAL labels have no Requirement element; Variants follows Description directly.
            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            string CurrentDescription = LabelCom;
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = CurrentDescription;
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            // SNRead and SNWrite replace the single SN attribute of the other layouts, and
            // ForcedValue is written empty.
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SNRead", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "SNWrite", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "ForcedValue", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
        }

        // Labels/Extended
        public void TraiteExtended(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListExtended)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // The Extended section, which every release contains.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Extended");

            // Labels.Fault.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Extended.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            // Apart from the section, the Extended label is attribute for attribute the same as
            // the Read template.
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }

        // Labels/Writable
        public void TraiteWrite(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListWrite)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // The Writable section, used by TraiteWrite, TraiteWriteRZ and TraiteWriteCF alike.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Writable");

            // Labels.Writable.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            // This template differs from TraiteWriteCF and TraiteWriteRZ only in where LabelRsc
            // and LabelDDTRsc are placed.
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }
        //Labels/Writable for RZ
        public void TraiteWriteRZ(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListWrite)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // RZ labels go to the same Writable section as VP labels and share its register.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Writable");

            // Labels.Writable.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            // LabelRsc is held here and written into DDTRQLink below, while DDTLink stays empty.
            string ValDDTLink = LabelRsc;
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = ""; // DDT gene Label.Read.Label.Variant.VariantLink.DataLink.DDTLink 
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = ValDDTLink; // DDT RDC Label.Read.Label.Variant.VariantLink.DataLink.DDTspecLink
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }
        //Labels/Write for CF
        public void TraiteWriteCF(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListWrite)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // CF labels also go to Writable; only Conformity differs from TraiteWrite.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Writable");

            // Labels.Writable.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Reuirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            ElemAttribute_vl5.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            // Conformity takes LabelRsc here, whereas the other write templates use LabelDDTRsc.
            ElemAttribute_vl10.Value = LabelRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);
        }

        // Labels/IO
        public void TraiteIO(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListIO)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // The IOControl section, where IO and AC entries are written.
            XmlNode LabelChild = elemlabel.SelectSingleNode("IOControl");

            // Labels.IO.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.Read.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Requirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            // The description is copied into DDTRQLink, so an IO label keeps its text in the link
            // as well as in Description.
            ElemAttribute_vl5.Value = LabelCom; // DDT RDC Label.Read.Label.Variant.VariantLink.DataLink.DDTspecLink
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }

        // Labels/Routine
        public void TraiteRoutine(XmlDocument LabelFile, string LabelName, string LabelCom, string LabelRsc, string LabelDDTRsc, string DDTVariant, string LabelListIO)
        {
            //===========================
            // Generic Read Id
            //---------------------------
            XmlNode elemlabel = LabelFile.SelectSingleNode("LabelsFile/Labels");
            // Routine labels use the same layout as IOControl labels, including the description in
            // DDTRQLink.
            XmlNode LabelChild = elemlabel.SelectSingleNode("Routine");

            // Labels.IO.Label
            XmlElement XmlElem1_1;
            XmlElem1_1 = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
            LabelChild.AppendChild(XmlElem1_1);
            // Attributs Labels.IO.Label
            XmlNode ElemLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
            ElemLabelNameAttribute.Value = LabelName;
            XmlElem1_1.Attributes.SetNamedItem(ElemLabelNameAttribute);
            XmlNode AutoLabelNameAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
            AutoLabelNameAttribute.Value = LabelCom;
            XmlElem1_1.Attributes.SetNamedItem(AutoLabelNameAttribute);
            // Labels.Read.Label.Requirement
            XmlElement XmlElem1_2;
            XmlElem1_2 = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_2);

            // Attributs Labels.Label.Requirement
            XmlNode ElemLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(ElemLabelReqAttribute);
            XmlNode AutoLabelReqAttribute = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            AutoLabelReqAttribute.Value = "";
            XmlElem1_2.Attributes.SetNamedItem(AutoLabelReqAttribute);

            XmlElement XmlElem1_3;
            XmlElem1_3 = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
            XmlElem1_1.AppendChild(XmlElem1_3);
            XmlElement XmlElem1_4;
            XmlElem1_4 = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
            XmlElem1_3.AppendChild(XmlElem1_4);
            XmlNode ElemAttribute_vl = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
            ElemAttribute_vl.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl);
            XmlNode ElemAttribute_vl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
            ElemAttribute_vl2.Value = DDTVariant;
            XmlElem1_4.Attributes.SetNamedItem(ElemAttribute_vl2);
            // Labels.Read.Label.Variant.VariantLink.DataLink valeurid avec indice
            XmlElement XmlElem1_5;
            XmlElem1_5 = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
            XmlElem1_4.AppendChild(XmlElem1_5);
            XmlNode ElemAttribute_vl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
            ElemAttribute_vl3.Value = "1";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl3);
            XmlNode ElemAttribute_vl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
            ElemAttribute_vl4.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl4);
            XmlNode ElemAttribute_vl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
            // The entry's description is repeated in DDTRQLink, as in TraiteIO.
            ElemAttribute_vl5.Value = LabelCom; // DDT RDC Label.Read.Label.Variant.VariantLink.DataLink.DDTspecLink
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl5);
            XmlNode ElemAttribute_vl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
            ElemAttribute_vl6.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl6);
            XmlNode ElemAttribute_vl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
            ElemAttribute_vl7.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl7);
            XmlNode ElemAttribute_vl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
            ElemAttribute_vl8.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl8);
            XmlNode ElemAttribute_vl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
            ElemAttribute_vl9.Value = "";
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl9);
            XmlNode ElemAttribute_vl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
            ElemAttribute_vl10.Value = LabelDDTRsc; // linear_function
            XmlElem1_5.Attributes.SetNamedItem(ElemAttribute_vl10);

        }

        //************************************************************
        // Traitement du repertoire, son nom apparait dans "LigneEtat"
        //************************************************************

        private void TraiteDirectorie(string DirectName)
        {
        }

        //================================================
        // Procedure SubDirectorie permet la "Traversée" tant qu'il reste des sous repertoires
        //================================================
        private void SubDirectorie(string DirectName)
        {
            // Each level is listed before its children are visited, so recursion depth equals
            // folder depth.
            String[] subdirectoryEntries = Directory.GetDirectories(DirectName);
            String[] Fichierdirectory = Directory.GetFiles(DirectName);

            foreach (String Fichier in subdirectoryEntries)
            {
                // Takes the text after the last backslash, for example "C:\a\b" gives "b".
                string SousDir = Fichier.Substring(Fichier.LastIndexOf('\\') + 1);
                // Names are compared exactly and case-sensitively; an excluded folder is skipped
                // together with everything below it.
                if (!ExcludeListDir.Contains(SousDir))
                {
                    Notify_Repertoire(Fichier);
                    TraiteDirectorie(Fichier);
                    // Recursion comes first and this level's files come after, so deeper files are
                    // copied before the files at this level.
                    SubDirectorie(Fichier);
                }
            }
            foreach (String Fichier in Fichierdirectory)
            {
                // File names come from the text after the last backslash, as for the folders
                // above.
                string SousFic = Fichier.Substring(Fichier.LastIndexOf('\\') + 1);
                if (!ExcludeListFile.Contains(SousFic))
                {
                    // Each remaining file goes to TraiteFichier, which decides whether to copy,
                    // back up or skip it.
                    TraiteFichier(Fichier);
                }
            }
        }

        //================================================
        // Copie des fichiers identifiés
        //================================================
        private void TraiteFichier(string FichierName)
        {
            //Son (destination) = source moins preffixe
            string Son = FichierName.Substring(RepertoireSource.Text.Length);
            // Example: with source "D:\src" and file "D:\src\a\f.txt", Son is "\a\f.txt", which
            // Windows resolves from the root of the current drive.
            if (File.Exists(Son))
            {
                //recup date source
                string DateSrc = File.GetLastWriteTime(FichierName).ToShortDateString();
                string DateDst = File.GetLastWriteTime(Son).ToShortDateString();
                FileInfo fileSrc = new FileInfo(FichierName);
                // The lengths are used only when the two dates are equal, and then decide whether
                // to overwrite.
                long fileSrcLength = fileSrc.Length;
                FileInfo fileDst = new FileInfo(Son);
                long fileDstLength = fileDst.Length;
                //si date = date destination --> pas de probleme car rép effacé a chaque fois
                if (DateSrc.CompareTo(DateDst) == 0)
                {
                    // On the same day, only a larger source replaces the destination; a file of
                    // equal or smaller size is left alone.
                    if (fileSrcLength > fileDstLength)
                    {
                        NbFileCopied = NbFileCopied + 1;
                        // Overwrite is allowed because the destination is known to exist.
                        File.Copy(FichierName, Son, true);
                        Notify_Log("Fichier = " + Son);
                    }
                }
                else // renomme le fichier avec la date
                {
                    // Receives the name of a dated backup of the current destination, built from
                    // the destination's own write time.
                    string Son_Date = "";
                    // When the last dot lies before the last backslash the name has no extension,
                    // so the stamp is appended at the end. Otherwise it goes before the extension,
                    // for example "f.txt" becomes "f_<date>_<time>.txt".
                    if (Son.LastIndexOf('.') < Son.LastIndexOf('\\'))
                    {
                        // '/' and ':' from the culture's date and time formats are replaced
                        // because neither is allowed in a Windows file name.
                        Son_Date = Son + File.GetLastWriteTime(Son).ToShortDateString().Replace('/', '-') + "_" + File.GetLastWriteTime(Son).ToShortTimeString().Replace(':', '-');
                    }
                    else
                    {
                        Son_Date = Son.Substring(0, Son.LastIndexOf('.')) + "_" + File.GetLastWriteTime(Son).ToShortDateString().Replace('/', '-') + "_" + File.GetLastWriteTime(Son).ToShortTimeString().Replace(':', '-') + Son.Substring(Son.LastIndexOf('.'));
                    }
                    // A backup with the same stamp already exists, so the destination is left as
                    // it is.
                    if (File.Exists(Son_Date))
                    {
                    }
                    else
                    {
                        // The counter goes up before the copies are tried, so a failed backup or
                        // copy is still counted.
                        NbFileDup = NbFileDup + 1;
                        try
                        {
                            // The old destination is backed up first, with overwrite off, so a
                            // failure there leaves the destination untouched. The catch then only
                            // reports.
                            File.Copy(Son, Son_Date, false);
                            // The source overwrites the destination only after the backup copy has
                            // succeeded, because a failed backup jumps to the catch.
                            File.Copy(FichierName, Son, true);
                            Notify_Log("Copy Fichier = " + Son);
                        }

                        catch (System.Exception excep)
                        {
                            // Notify_Liste has an empty body, so a failed copy leaves no visible
                            // trace.
                            Notify_Liste("Copy Failed = " + Son + " Err :  " + excep);
                        }

                    }
                }
            }

            else // copie directe la date
            {
                // This counts as a copy, the same as an overwrite on a matching date.
                NbFileCopied = NbFileCopied + 1;
                // Overwrite is off, but the branch runs only when the destination does not exist.
                File.Copy(FichierName, Son, false);
                // The message shows the destination path.
                Notify_Log("Fichier = " + Son);
            }
        }


        private void Stop_Click(object sender, System.EventArgs e)
        {
            StateRequired = "WaitToStop";
        }

        private void State_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void Convertisseurs_Load(object sender, System.EventArgs e)
        {

        }

        private void label1_Click(object sender, System.EventArgs e)
        {

        }

        private void GenericLabelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the status hides a stale result when an input changes; the same is done for
            // the functional type and the variant.
            Result.Text = "";
        }

        private void CB_FunctionnalGenericLabel_SelectedIndexChanged(object sender, EventArgs e)
        {
            Result.Text = "";

        }

        private void DDTVariant_TextChanged(object sender, EventArgs e)
        {
            Result.Text = "";
        }

        private void ConfigList_DoubleClick(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Adds one lvFiles row per function that matches an entry's ECU, and returns LastName
        /// extended with each ECU name that found a named function. An ECU already in LastName, or
        /// the literal "ECU" or "X", is skipped.
        /// </summary>
        private string TraiteListe(XmlNodeList NodeList, XmlNodeList FunctionList, string FichierSFT, string LastName)
        {
            // The same NodeList entries are read again later by TraiteLabel; this pass only
            // decides which lvFiles rows exist.
            foreach (XmlNode noeud in NodeList)
            {
                string numEcu = "";
                // Each entry needs an ECU child, or InnerText on null throws and the project click
                // fails.
                numEcu = noeud.SelectSingleNode("ECU").InnerText.ToUpper();
                // LastName is matched on whole names between its " | " separators.
                if (!(LastName + " |").Contains(" | " + numEcu + " |") && numEcu != "ECU" && numEcu != "X")
                {
                    // A code containing "00" is treated as a TA code and matched on the TA
                    // attribute. Otherwise it is matched case-insensitively on the function Name.
                    if (numEcu.Contains("00"))
                    {
                        // Keeps the last function text matched for this TA code; it becomes the
                        // catch-all row text below.
                        string strFunction = "";
                        foreach (XmlNode subnoeud in FunctionList)
                        {
                            // numEcu is upper-cased but the TA attribute is not, so "00ab" in
                            // FunctionECU.xml never matches the code "00AB".
                            if (subnoeud.Attributes.GetNamedItem("TA").Value == numEcu)
                            {
                                // Every Function element needs Name, TA and DDTName attributes; a
                                // missing one throws here.
                                string FctNameTA = subnoeud.Attributes.GetNamedItem("Name").Value;
                                string FctDDTName = subnoeud.Attributes.GetNamedItem("DDTName").Value;
                                // Row text keeps the "<ECU>|<Name>[<DDT>] &" shape. lvFiles_Click
                                // and StartSave_Click split it on '|' and '&' and read 4-character
                                // TA prefixes from it.
                                strFunction = FctNameTA + "[" + FctDDTName + "] &";
                                // The TA code itself forms the ECU part, for example "00AB|ABS[D1]
                                // &".
                                string ItemText = numEcu + "|" + strFunction;
                                ListViewItem ItemFct = lvFiles.Items.Add(ItemText);
                                // A TA row gets one sub-item with the DDT name in brackets, which
                                // fills the "Fct DDT" column.
                                ItemFct.SubItems.AddRange(new string[] { "[" + subnoeud.Attributes.GetNamedItem("DDTName").Value + "]" });
                            }
                        }
                        // With no matching function, the catch-all row reads "00AB|??".
                        if (strFunction == "")
                            strFunction = "??";

                        // A catch-all "??" row is always added for a TA code as well. The code is
                        // added to LastName, so later entries add no rows again.
                        string UnknownDDT = "??";
                        // With a match, this row repeats the last match's text: one function "ABS"
                        // with DDT "D1" gives two rows "00AB|ABS[D1] &", the second marked "[??]".
                        string ItemTextAll = numEcu + "|" + strFunction;
                        ListViewItem ItemAll = lvFiles.Items.Add(ItemTextAll);
                        ItemAll.SubItems.AddRange(new string[] { "[" + UnknownDDT + "]" });
                        // Recorded after the rows are added, so the same TA code in a later entry
                        // or file adds nothing.
                        LastName = LastName + " | " + numEcu;
                    }
                    else
                    {
                        // Holds the last matched text; it is set to "??" below when nothing
                        // matched, but no row uses it afterwards.
                        string predFctDDT = "";
                        Boolean FindFct = false;
                        foreach (XmlNode subnoeud in FunctionList)
                        {
                            // Both sides are upper-cased, so function "abs" matches ECU "ABS".
                            string FunctionSFT = subnoeud.Attributes.GetNamedItem("Name").Value.ToUpper();
                            string numEcuA = numEcu.ToUpper();
                            if (FunctionSFT == numEcuA)
                            {
                                string FctTA = subnoeud.Attributes.GetNamedItem("TA").Value;
                                string FctDDTName = subnoeud.Attributes.GetNamedItem("DDTName").Value;
                                string FctNameSFT = subnoeud.Attributes.GetNamedItem("Name").Value;
                                // Example: ECU "ABS", TA "0A1B" and DDT "D1" give "ABS|0A1B[D1]
                                // &", whose part after '|' starts with the TA code that
                                // StartSave_Click and lvFiles_Click read.
                                predFctDDT = FctTA + "[" + FctDDTName + "] &";
                                string ItemText = numEcu + "|" + predFctDDT;
                                ListViewItem ItemFct = lvFiles.Items.Add(ItemText);
                                // The sub-items fill the Fct DDT, Name Fct and Fct SFT columns
                                // with the TA code, the DDT name and the function name.
                                ItemFct.SubItems.AddRange(new string[] { FctTA, FctDDTName, FctNameSFT });
                                // Several functions with the same name each add their own row;
                                // FindFct only records that at least one matched.
                                FindFct = true;
                                // Only name-matched ECUs are remembered, so an unmatched one is
                                // logged again for every entry that names it.
                                LastName = LastName + " | " + numEcu;
                            }
                        }
                        // The log line names the description file, so an unknown ECU can be traced
                        // to its source.
                        if (FindFct == false)
                        {
                            LogBox.Items.Add("SFT file : " + Path.GetFileNameWithoutExtension(FichierSFT) + " Function not found : " + numEcu);
                        }
                        if (predFctDDT == "")
                            predFctDDT = "??";
                    }
                }
            }
            // The grown list goes back to ConfigList_Click, which passes it into the next group
            // and the next file.
            return LastName;
        }

        /// <summary>
        /// Fills the selection lists for a project folder: function rows, generic label types and
        /// RFQ releases. In "FILE" mode it fills the functional label types from the selected entry
        /// instead.
        /// </summary>
        private void ConfigList_Click(object sender, EventArgs e)
        {
            // Clears the log for every click, including clicks that only repaint the selection.
            LogBox.Items.Clear();

            // "DIR" mode handles a project folder, and "FILE" mode, further down, handles a
            // function entry.
            if (ConfigListState.Text == "DIR" && ConfigList.SelectedItem != null)
            {
                // Strips the "Project : " display prefix (10 characters) by a fixed offset, so the
                // prefix text and this offset must change together.
                String SelectProject = ConfigList.SelectedItem.ToString().Substring(10);

                // A folder without FunctionECU.xml counts as an empty project and keeps the
                // earlier lists.
                if (File.Exists(SelectProject + @"\FunctionECU.xml"))
                {
                    // Rows and releases from the previous project are dropped before the new ones
                    // are read.
                    lvFiles.Items.Clear();
                    CB_RFQ.Items.Clear();

                    // From here on the project folder is the base for library lookups, function
                    // libraries and the output run.
                    RepertoireSource.Text = ConfigList.SelectedItem.ToString().Substring(10);
                    XmlDocument xmlFunction = new XmlDocument();
                    xmlFunction.XmlResolver = null;
                    // FunctionECU.xml gives the function list that TraiteListe matches ECU codes
                    // against.
                    xmlFunction.Load(RepertoireSource.Text + @"\FunctionECU.xml");
                    XmlElement RootFunction = xmlFunction.DocumentElement;
                    // Only direct Function children of the root are read.
                    XmlNodeList NodeFunction = RootFunction.SelectNodes("Function");
                    // The last path segment, for example "ProjA" from "...\ProjA", titles the
                    // status line.
                    string TitleOut = RepertoireSource.Text.Substring(RepertoireSource.Text.LastIndexOf(@"\") + 1);

                    Result.ForeColor = Color.Green;
                    Result.Text = TitleOut + " Select Function";

                    String[] ListFichierSFT = Directory.GetFiles(RepertoireSource.Text);
                    // Shared by every file, so an ECU listed from one file is not listed again
                    // from another.
                    string LastName = "";
                    foreach (String FichierSFT in ListFichierSFT)
                    {
                        // The name is read before the existence check and is used only for the
                        // "0x" prefix test.
                        string fileType = Path.GetFileName(FichierSFT);
                        // Files whose names start with "0x" are function libraries and are skipped
                        // when listing functions. A name shorter than 2 characters would make
                        // Substring throw.
                        string fileSft = fileType.Substring(0, 2);
                        if (File.Exists(FichierSFT))
                        {
                            // The extension check is case-sensitive, as in StartSave_Click.
                            if (Path.GetExtension(FichierSFT) == ".xml" && fileSft != "0x")
                            {
                                XmlDocument xmlInput = new XmlDocument();
                                xmlInput.XmlResolver = null;
                                // Loaded with the same null resolver as the other documents.
                                xmlInput.Load(FichierSFT);
                                XmlElement rootElement = xmlInput.DocumentElement;
                                // Only SFT_Label roots are scanned, the same filter
                                // StartSave_Click uses, so the rows match what generation will
                                // read.
                                if (rootElement.Name == "SFT_Label")
                                {
                                    XmlNodeList DiagRscList = rootElement.SelectNodes("DiagResources");
                                    XmlNodeList DiagDTCList = rootElement.SelectNodes("VariablesDTC");
                                    XmlNodeList DiagRoutList = rootElement.SelectNodes("DiagnosticMethods");
                                    XmlNodeList DiagGenericList = rootElement.SelectNodes("GenericInformations");
                                    if (DiagRscList.Count > 0)
                                    {
                                        // Each group returns the grown LastName, which feeds the
                                        // next group and the next file.
                                        LastName = TraiteListe(DiagRscList, NodeFunction, FichierSFT, LastName);
                                    }
                                    // Traite Label DTC
                                    if (DiagDTCList.Count > 0)
                                    {
                                        LastName = TraiteListe(DiagDTCList, NodeFunction, FichierSFT, LastName);
                                    }
                                    // Traite Routine
                                    if (DiagRoutList.Count > 0)
                                    {
                                        LastName = TraiteListe(DiagRoutList, NodeFunction, FichierSFT, LastName);
                                    }
                                    // Traite Generic Information
                                    if (DiagGenericList.Count > 0)
                                    {
                                        LastName = TraiteListe(DiagGenericList, NodeFunction, FichierSFT, LastName);
                                    }
                                }
                            }
                        }

                    }

                    // Generic types are re-listed for each project, because the libraries live in
                    // the project folder.
                    GenericLabelType.Items.Clear();
                    // The pattern finds every generic library of the project; its suffix becomes
                    // the type shown to the user.
                    String[] ListFichierGeneric = Directory.GetFiles(RepertoireSource.Text, "Label_ALL_SFT_*.xml");
                    foreach (String FichierGeneric in ListFichierGeneric)
                    {
                        string fileTypeGen = Path.GetFileName(FichierGeneric);
                        // Cuts the fixed "Label_ALL_SFT_" prefix of 14 characters, so
                        // "Label_ALL_SFT_STD.xml" lists as "STD".
                        fileTypeGen = fileTypeGen.Substring(14);
                        // Replace removes ".xml" wherever it occurs in the suffix, not only at the
                        // end.
                        fileTypeGen = fileTypeGen.Replace(".xml", "");
                        GenericLabelType.Items.Add(fileTypeGen);
                    }
                    // The functional type list is emptied because it depends on the function row
                    // chosen next.
                    CB_FunctionnalGenericLabel.Items.Clear();
                }
                else
                {
                    // An empty project leaves RepertoireSource and the lists from the previous
                    // project untouched.
                    Result.ForeColor = Color.Red;
                    Result.Text = "Project Empty";
                }
                // Add RFQ
                string RFQTemplateName = "";
                // The RFQ list follows the Local/Server choice and is re-read on every project
                // click, emptied first.
                if (BtLocal.Checked)
                    RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesLocalFile"] ?? @"C:\DDT2000Data\OdxSpecFiles\Templates\TemplatesLocations.xml";
                else
                    RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesServerFile"] ?? @"\\fileserver.example\ODXTemplate\TemplatesLocations.xml";

                // Without the template file the release list keeps what was cleared above, or its
                // earlier items for an empty project.
                if (File.Exists(RFQTemplateName))
                {
                    System.Xml.XmlDocument xmlRFQ = new System.Xml.XmlDocument();
                    xmlRFQ.XmlResolver = null;
                    // Loaded with a null resolver, like the project files.
                    xmlRFQ.Load(RFQTemplateName);
                    XmlElement elemTemplateLocations = xmlRFQ.DocumentElement;
                    // The root must have an RFQS child, or SelectNodes on null throws.
                    XmlNode elemRelease = elemTemplateLocations.SelectSingleNode("RFQS");
                    XmlNodeList NodeRFQ = elemRelease.SelectNodes("RFQ");
                    // Cleared again right before filling, so an empty project also gets a fresh
                    // list.
                    CB_RFQ.Items.Clear();
                    foreach (XmlNode RFQ in NodeRFQ)
                    {
                        // Each RFQ needs a Release attribute; a duplicate release is listed twice.
                        CB_RFQ.Items.Add(RFQ.Attributes.GetNamedItem("Release").Value);
                    }
                }

            }
            else if (ConfigListState.Text == "FILE" && ConfigList.SelectedItem != null)
            {
                // In "FILE" mode the functional types are rebuilt from the entry's TA codes.
                CB_FunctionnalGenericLabel.Items.Clear();
                String SelectProject = ConfigList.SelectedItem.ToString();
                // Example: "x|0A1B[D1] &" gives "x" and "0A1B[D1] &".
                string[] ArrayFct = SelectProject.Split('|');
                // Expects "<x>|<TA>&<TA>..." text; an entry without '|' makes ArrayFct[1] throw.
                string[] ArrayTA = ArrayFct[1].Split('&');
                string SubTa = "";
                foreach (string TA_Fct in ArrayTA)
                {
                    // The length check skips the empty or short tail after the last '&', which has
                    // no 4-character TA.
                    if (TA_Fct.Length > 4)
                    {
                        // The part must be longer than 4 characters, so "0A1B[D1] " qualifies and
                        // a bare "0A1B" does not.
                        SubTa = TA_Fct.Substring(0, 4);
                        // Searches the current RepertoireSource for libraries of that TA code;
                        // several TA codes can add types to the list.
                        String[] ListFichierGeneric = Directory.GetFiles(RepertoireSource.Text, "0x" + SubTa + "_GenericLabel_*.xml");
                        foreach (String FichierGeneric in ListFichierGeneric)
                        {
                            string fileTypeGen = Path.GetFileName(FichierGeneric);
                            // Cuts the fixed "0x" + 4-character TA + "_GenericLabel_" prefix of 20
                            // characters, so "0x0A1B_GenericLabel_STD.xml" lists as "STD".
                            fileTypeGen = fileTypeGen.Substring(20);
                            // The remaining suffix, for example "STD", is added; the same suffix
                            // from two TA codes appears twice.
                            fileTypeGen = fileTypeGen.Replace(".xml", "");
                            CB_FunctionnalGenericLabel.Items.Add(fileTypeGen);
                        }
                    }
                }
            }
            else if (ConfigListState.Text == "DIR" && ConfigList.SelectedItem == null)
            {
                // No entry is selected, so only the status colour turns red and the text stays.
                Result.ForeColor = Color.Red;
            }
            else if (ConfigListState.Text == "FILE" && ConfigList.SelectedItem == null)
            {
                Result.ForeColor = Color.Red;
            }
        }

        private void BtServer_CheckedChanged(object sender, EventArgs e)
        {

            // Switching source resets the mode and both type lists, because they belong to the
            // previous folder.
            ConfigListState.Text = "DIR";
            // Runs on both checking and unchecking, so the type lists are cleared whenever the
            // source changes.
            CB_FunctionnalGenericLabel.Items.Clear();
            GenericLabelType.Items.Clear();
            // The folder is filled only when this button becomes checked.
            if (BtServer.Checked == true)
            {
                // Local or Server
                String DSource = System.Configuration.ConfigurationManager.AppSettings["SftServerFolder"] ?? @"\\fileserver.example\SFT";
                // When the share cannot be reached, the previous project list stays while both
                // type lists are already empty.
                if (Directory.Exists(DSource))
                {
                    // ConfigList is rebuilt exactly as in the constructor, with the same prefix
                    // that ConfigList_Click cuts off.
                    ConfigList.Items.Clear();
                    RepertoireSource.Text = DSource;
                    String[] subdirectoryEntries = Directory.GetDirectories(DSource);
                    foreach (String dirName in subdirectoryEntries)
                    {
                        ConfigList.Items.Add("Project : " + dirName);
                    }
                    Result.ForeColor = Color.Green;
                    Result.Text = "Select Project";

                }
            }
        }

        private void ConfigList_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void RB_xsd60_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void lvFiles_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void lvFiles_DoubleClick(object sender, EventArgs e)
        {
        }

        private void lvFiles_ColumnClick(object o, ColumnClickEventArgs e)
        {
            // Set the ListViewItemSorter property to a new ListViewItemComparer
            // object. Setting this property immediately sorts the 
            // ListView using the ListViewItemComparer object.
            lvFiles.ListViewItemSorter = new ListViewItemComparer(e.Column);
        }

        private void lvFiles_Click(object sender, EventArgs e)
        {
            // The functional list is cleared even when nothing is selected, so stale types never
            // remain.
            CB_FunctionnalGenericLabel.Items.Clear();
            // Click can fire with nothing selected; then there is no row to read. The text must
            // also contain '|', or IndexOf returns -1 and Substring throws.
            if (lvFiles.SelectedItems.Count == 0)
                return;
            // Example: "ABS|0A1B[D1] &" gives "ABS", shown in the status as the chosen ECU.
            string TA = lvFiles.SelectedItems[0].Text;
            TA = TA.Substring(0, TA.IndexOf("|"));
            Result.Text = TA + " --> Select Generic Type";

            string LVItems = lvFiles.SelectedItems[0].Text;
            string[] ArrayFct = LVItems.Split('|');
            // A row with no '|' has no second part and throws here, so every row must come from
            // TraiteListe.
            string[] ArrayTA = ArrayFct[1].Split('&');
            string SubTa = "";
            foreach (string TA_Fct in ArrayTA)
            {
                // Needs more than 4 characters, so the trailing " " after "&" is skipped.
                if (TA_Fct.Length > 4)
                {
                    SubTa = TA_Fct.Substring(0, 4);
                    // Example: TA "0A1B" searches for "0x0A1B_GenericLabel_*.xml" in the project
                    // folder.
                    String[] ListFichierGeneric = Directory.GetFiles(RepertoireSource.Text, "0x" + SubTa + "_GenericLabel_*.xml");
                    foreach (String FichierGeneric in ListFichierGeneric)
                    {
                        string fileTypeGen = Path.GetFileName(FichierGeneric);
                        // 20 characters: "0x", the 4-character TA and "_GenericLabel_", leaving
                        // "STD.xml" for "0x0A1B_GenericLabel_STD.xml".
                        fileTypeGen = fileTypeGen.Substring(20);
                        fileTypeGen = fileTypeGen.Replace(".xml", "");
                        CB_FunctionnalGenericLabel.Items.Add(fileTypeGen);
                    }
                }
            }
        }

        private void RB_xsd70_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Loads the release details of the chosen RFQ and sets LABELXSD, which decides the schema
        /// of the next generated file. LABELXSD keeps its previous value if the template file is
        /// missing or the release is not found.
        /// </summary>
        private void CB_RFQ_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler also fires when the list is cleared, and then there is no selection to
            // read.
            if (CB_RFQ.SelectedItem == null) return;
            string CurrentRFQ = CB_RFQ.SelectedItem.ToString();
            string RFQTemplateName = "";
            // The template file follows the Local/Server choice, the same way ConfigList_Click
            // listed the releases.
            if (BtLocal.Checked)
                RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesLocalFile"] ?? @"C:\DDT2000Data\OdxSpecFiles\Templates\TemplatesLocations.xml";
            else
                RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesServerFile"] ?? @"\\fileserver.example\ODXTemplate\TemplatesLocations.xml";

            if (File.Exists(RFQTemplateName))
            {
                System.Xml.XmlDocument xmlRFQ = new System.Xml.XmlDocument();
                xmlRFQ.XmlResolver = null;
                // The file is read again on each selection, so edits to it show on the next
                // choice.
                xmlRFQ.Load(RFQTemplateName);
                XmlElement elemTemplateLocations = xmlRFQ.DocumentElement;
                // The root needs an RFQS child, or SelectNodes on null throws.
                XmlNode elemRelease = elemTemplateLocations.SelectSingleNode("RFQS");
                XmlNodeList NodeRFQ = elemRelease.SelectNodes("RFQ");
                foreach (XmlNode RFQ in NodeRFQ)
                {
                    // There is no break, so when two RFQs share a release, the last one sets
                    // LABELXSD and InfoRFQ.
                    if (RFQ.Attributes.GetNamedItem("Release").Value == CurrentRFQ)
                    {
                        // The history and projects text is used only for display in InfoRFQ.
                        string strHistory = RFQ.SelectSingleNode("DESC/HISTORY").InnerText;
                        string strProjects = RFQ.SelectSingleNode("DESC/PROJECTS").InnerText;
                        // Each RFQ is expected to have DESC/HISTORY, DESC/PROJECTS and
                        // DESC/LABEL-XSD; a missing one throws on InnerText.
                        LABELXSD = RFQ.SelectSingleNode("DESC/LABEL-XSD").InnerText;
                        // LABELXSD is shown as well, so the user can see which schema layout the
                        // next run will use.
                        InfoRFQ.Text = strHistory + System.Environment.NewLine + "Projects : " + strProjects + System.Environment.NewLine + "Labelxsd : " + LABELXSD;
                    }
                }
            }
        }

        private void LogBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    
        private void label3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Falls back to the server source when the local folder is absent, by checking BtServer,
        /// which raises its own handler to fill the list.
        /// </summary>
        private void BtLocal_CheckedChanged(object sender, EventArgs e)
        {
            // The mode and both type lists are reset, as in BtServer_CheckedChanged.
            ConfigListState.Text = "DIR";
            CB_FunctionnalGenericLabel.Items.Clear();
            GenericLabelType.Items.Clear();
            // The local folder is used only when this button becomes checked.
            if (BtLocal.Checked == true)
            {
                // Local or Server
                String DSource = System.Configuration.ConfigurationManager.AppSettings["SftLocalFolder"] ?? @"C:\DDT2000Data\OdxSpecFiles\SFT";
                // The local root comes from the SftLocalFolder setting, or from a fixed local
                // path.
                if (Directory.Exists(DSource))
                {
                    // ConfigList is rebuilt with the "Project : " prefix that ConfigList_Click
                    // strips.
                    ConfigList.Items.Clear();
                    RepertoireSource.Text = DSource;
                    String[] subdirectoryEntries = Directory.GetDirectories(DSource);
                    foreach (String dirName in subdirectoryEntries)
                    {
                        ConfigList.Items.Add("Project : " + dirName);
                    }
                    Result.ForeColor = Color.Green;
                    Result.Text = "Select Project";

                }
                else
                { 
                    Result.ForeColor = Color.Red;
                    Result.Text = "Local Not Found";
                    // Refresh paints the red message before the server switch below runs.
                    Result.Refresh();
                    // Checking Server unchecks Local in the same group and raises
                    // BtServer_CheckedChanged, which lists the server projects if the share
                    // exists.
                    BtServer.Checked = true;
                }
                
            }
        }
    }
}
