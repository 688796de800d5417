/*
 * Builds a labels XML file for one variant from the SFT_Label specification files of a project
 * folder, taking each label from a template or building it from scratch. The constructor and the
 * Server/Local radio buttons list project folders in ConfigList. ConfigList_Click loads
 * FunctionECU.xml, fills lvFiles through TraiteListe, and fills the generic type and RFQ lists;
 * lvFiles_Click and CB_RFQ_SelectedIndexChanged then set the functional types and LABELXSD.
 * StartSave_Click checks these selections, loads template lists into fields, builds the output
 * skeleton whose section elements it keeps in fields, and hands each SFT section to TraiteLabel,
 * which copies a template through FindLabelGen or calls a Traite* builder, with the ListLabel*
 * strings holding the IDs already written in the run. A separate path, Process_Start with
 * SubDirectorie and TraiteFichier, copies the source tree to paths formed by removing the
 * RepertoireSource prefix, backing up a changed destination before replacing it.
 */
using System ;
using System.Drawing ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Windows.Forms ;
using System.Xml ;
using System.Xml.Schema;
using System.Threading ;
using System.IO ;
using System.Reflection ;
using BaseLabelsLibrary ;

namespace WindowsApplication1
{
	/// <summary>
	/// Description résumée de Form1.
	/// </summary>
	public class Convertisseurs : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the thread whose body is Process_Start. Dispose tests IsAlive on it, and
		/// Process_Start calls Suspend through this same field, so Process_Start has to run on this
		/// very thread for the suspension to stop the right one.
		/// </summary>
		private System.Threading.Thread t ;
		private System.Windows.Forms.Label label1 ;
		/// <summary>
		/// Root folder for every path the form builds. ConfigList_Click replaces it with the
		/// selected project folder, StartSave_Click reads the templates and SFT files from it, and
		/// TraiteFichier strips its length from each source path to get the destination.
		/// </summary>
		private System.Windows.Forms.TextBox RepertoireSource ;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 ;
		private System.Windows.Forms.Button StartSave ;
		int numLigneResult = 1 ;
		DateTime StartTime ;
		DateTime StopTime ;
		/// <summary>
		/// Variant name typed by the user. StartSave_Click refuses to run while it is empty, puts
		/// it into the output file name "Label_&lt;variant&gt;.xml" and into every VariantLink,
		/// while Notify_Repertoire overwrites it with the folder currently being copied.
		/// </summary>
		private System.Windows.Forms.TextBox DDTVariant ;
		/// <summary>
		/// Items are "Project : &lt;folder&gt;" strings. ConfigList_Click cuts the first 10
		/// characters to recover the folder, so that prefix must keep exactly this length wherever
		/// items are added.
		/// </summary>
		private System.Windows.Forms.ListBox ConfigList ;
		private System.Windows.Forms.Label label2 ;
		/// <summary>
		/// Holds the &lt;type&gt; part of each "Label_ALL_SFT_&lt;type&gt;.xml" in the project
		/// folder; StartSave_Click rebuilds the full file name from the selected entry, so the
		/// entry text must stay unchanged.
		/// </summary>
		private System.Windows.Forms.ComboBox GenericLabelType ;
		private System.Windows.Forms.Label GenericType ;
		private System.Windows.Forms.Label label3 ;
		/// <summary>
		/// Holds the &lt;type&gt; part of each "0x&lt;code&gt;_GenericLabel_&lt;type&gt;.xml"
		/// matching the codes of the selected lvFiles row. With nothing selected here,
		/// StartSave_Click loads no functional templates.
		/// </summary>
		private System.Windows.Forms.ComboBox CB_FunctionnalGenericLabel ;
		/// <summary>
		/// Receives the name of each SFT file processed and one line per rejected label.
		/// StartSave_Click and ConfigList_Click clear it first, so it only shows the latest action.
		/// </summary>
		private System.Windows.Forms.ListBox LogBox ;
		/// <summary>
		/// Status line shared by all handlers: green text marks progress or success, red text marks
		/// the first missing selection or an empty project.
		/// </summary>
		private System.Windows.Forms.TextBox Result ;
		private System.Windows.Forms.RadioButton BtServer ;
		private System.Windows.Forms.RadioButton BtLocal ;
		/// <summary>
		/// Hidden label used as a mode flag. ConfigList_Click acts only when its text is "DIR" or
		/// "FILE"; the designer sets no text, so clicks do nothing until the constructor or a
		/// source radio button sets "DIR".
		/// </summary>
		private System.Windows.Forms.Label ConfigListState ;
		/// <summary>
		/// Schema version read from the LABEL-XSD element of the chosen RFQ. StartSave_Click
		/// recognises "7.0", "7.1" and "7.2"; any other value, the initial empty string included,
		/// selects the plain schema with no ADMIN-DATA block and no DCAL or DataSaving section.
		/// </summary>
		String LABELXSD = "" ;

		private System.Windows.Forms.RadioButton RB_xsd70 ;

		/// <summary>
		/// Rows carry text "&lt;key&gt;|&lt;entries&gt; &amp;" built by TraiteListe. The first
		/// selected row decides which SFT rows TraiteLabel keeps and which functional template
		/// files StartSave_Click tries.
		/// </summary>
		private System.Windows.Forms.ListView lvFiles ;
		private System.Windows.Forms.ColumnHeader FctName ;
		private System.Windows.Forms.ColumnHeader FctDDT ;
		private System.Windows.Forms.ColumnHeader NameFct ;
		private System.Windows.Forms.ColumnHeader FctSFT ;
		private System.Windows.Forms.ColumnHeader Col4 ;
		private System.Windows.Forms.ColumnHeader Col5 ;
		private System.Windows.Forms.ColumnHeader Col6 ;
		private System.ComponentModel.Container components = null ;
		XmlDocument xmlSortie = new XmlDocument() ;
		String StateRequired = "Wait" ;
		public XmlDocument XmlConfig = new XmlDocument() ;
		/// <summary>
		/// Counters raised by TraiteFichier: NbFileCopied for each plain copy, NbFileDup for each
		/// attempt to back up and replace an existing destination.
		/// </summary>
		int NbFileCopied = 0 ;
		int NbFileDup = 0 ;
		/// <summary>
		/// Hold bare folder or file names. SubDirectorie compares only the last path segment with
		/// them, so an entry excludes that name at any depth below the top level.
		/// </summary>
		List <String> ExcludeListDir = new List <String>();
		List <String> ExcludeListFile = new List <String>();
		/// <summary>
		/// Seen-lists for one StartSave run. Each holds " | " plus an ID for every ID accepted into
		/// its section; ListLabelNotRead instead holds IDs whose type was unknown, so each such ID
		/// is logged only once per run.
		/// </summary>
		String ListLabelRead = "" ;
		String ListLabelNotRead = "" ;
		String ListLabelDefault = "" ;
		String ListLabelIO = "" ;
		String ListLabelRout = "" ;
		String ListLabelWrite = "" ;
		String ListLabelSnapshot = "" ;
		String ListLabelExtended = "" ;
		String ListLabelScripts = "" ;
		String ListLabelDCAL = "" ;
		String ListLabelDataSaving = "" ;
		/// <summary>
		/// Section elements of the output document being built. StartSave_Click reassigns them on
		/// every run and FindLabelGen appends template copies to them, so they must belong to the
		/// same document that is passed around as LabelFile.
		/// </summary>
		XmlElement ReadableElem = null ;
		XmlElement WritableElem = null ;
		XmlElement IOControlElem = null ;
		XmlElement RoutineElem = null ;
		XmlElement ScriptsElem = null ;
		XmlElement SnapshotElem = null ;
		XmlElement ExtendedElem = null ;
		XmlElement FaultElem = null ;
		XmlElement RequestElem = null ;
		XmlElement DCALElem = null ;
		XmlElement DataSavingElem = null ;
		/// <summary>
		/// Label nodes of the generic template file, one list per section, reloaded on every run
		/// from Labels/&lt;Section&gt;/Label under the template root.
		/// </summary>
		XmlNodeList GenericReadableList = null ;
		XmlNodeList GenericWritableList = null ;
		XmlNodeList GenericIOList = null ;
		XmlNodeList GenericRoutList = null ;
		XmlNodeList GenericSnapshotList = null ;
		XmlNodeList GenericExtendedList = null ;
		XmlNodeList GenericFaultList = null ;
		XmlNodeList GenericScriptsList = null ;
		XmlNodeList GenericDCALList = null ;
		XmlNodeList GenericDataSavingList = null ;

		/// <summary>
		/// Label nodes of the functional template file. StartSave_Click resets them to null on each
		/// run and sets them only when that file loads, together with GenericFunction = true, which
		/// is the only case where TraiteLabel lets FindLabelGen walk them.
		/// </summary>
		XmlNodeList FunctionnalReadableList = null ;
		XmlNodeList FunctionnalWritableList = null ;
		XmlNodeList FunctionnalIOList = null ;
		XmlNodeList FunctionnalRoutList = null ;
		XmlNodeList FunctionnalSnapshotList = null ;
		XmlNodeList FunctionnalExtendedList = null ;
		XmlNodeList FunctionnalFaultList = null ;
		XmlNodeList FunctionnalScriptsList = null ;
		XmlNodeList FunctionnalDCALList = null ;
		XmlNodeList FunctionnalDataSavingList = null ;
		/// <summary>
		/// Holds the Release attribute of each RFQ in the templates index; choosing one sets
		/// LABELXSD and the InfoRFQ text through CB_RFQ_SelectedIndexChanged.
		/// </summary>
		private System.Windows.Forms.ComboBox CB_RFQ ;
		private System.Windows.Forms.Label label4 ;
		private System.Windows.Forms.TextBox InfoRFQ ;
		private System.Windows.Forms.Button BaselabelConnect ;
		private Button B_BaseLabel;
		private TextBox BaseLabelResult;
		private RadioButton RB_BaseLabel;
		/// <summary>
		/// Label database queried for descriptions. BaseLabelsConnectAndStatus replaces it with a
		/// new instance, and ChercherDescriptionDansBaseLabel uses whichever instance is current at
		/// call time.
		/// </summary>
		private BaseLabels _centralDataBase = new BaseLabels();

		/// <summary>
		/// Matches the signature of Notify_Repertoire so that Invoke can run that method again on
		/// the UI thread with the same message.
		/// </summary>
		private delegate void SetTextCallback(string text);

		/// <summary>
		/// Builds the controls, lists the server projects, then connects to the label database; the
		/// database status message is written last, so it can replace the "Select Project" text.
		/// </summary>
		public Convertisseurs()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Form
			//
			InitializeComponent();
			// Created once but never started here. Process_Start suspends it at the end instead of
			// letting it finish.
			t = new Thread(new ThreadStart( Process_Start ));
			StateRequired = "Wait" ;
			// The SftServerFolder application setting takes precedence; the built-in path is used
			// only when that setting is absent.
			String DirectName = System.Configuration.ConfigurationManager.AppSettings["SftServerFolder"] ?? "\\\\sftserver.example\\SFT" ;
			// If the folder cannot be reached, ConfigList stays empty and ConfigListState keeps no
			// text, so the user has to pick Server or Local before a project can be opened.
			if ( Directory.Exists(DirectName) ) {
				ConfigListState.Text = "DIR" ;
				ConfigList.Items.Clear() ;
				RepertoireSource.Text = DirectName ;
				// Each direct subfolder counts as a project; files lying at this level are not
				// listed.
				string [] QDirecties = Directory. GetDirectories(RepertoireSource.Text) ;
				foreach ( string f in QDirecties ) {
					ConfigList.Items.Add("Project : "+f);
				}
				Result.ForeColor = System.Drawing.Color.Green ;
				Result.Text = "Select Project" ;
			}
			
			//create BaseLabels

			BaseLabelsConnectAndStatus();

				// Only two statuses write a message here; NoError and any unlisted value keep the
				// current Result text. The first case label is the combined flag value, which is a
				// different value from plain Disconnected.
				switch ( _centralDataBase.Status )
				{
					case BaseLabels.StatusValues.Disconnected | BaseLabels.StatusValues.OffLineFileNotExists:
						Result.Text = "Erreur lors de l'ouverture de la base de donnée." ;
						break;
					case BaseLabels.StatusValues.Disconnected:
						Result.Text = "Non connecté au réseau Jalberex" ;
						break;
					case BaseLabels.StatusValues.LabelDuplicated:
						Result.Text = "Présence de label en double" ;
						// Each duplicated ID goes to the console only; the form itself shows just
						// the summary message.
						foreach (string msg in _centralDataBase.DuplicatedLabelsIDs)
							Console.WriteLine( msg );
						break;
					case BaseLabels.StatusValues.NoError:
						break;
					default:
						break;
				}

		}


		public void Notify_Log( String	message )
		{
		}
		public void Notify_State( String message )
		{
		}
		/// <summary>
		/// Shows the folder currently being walked by Process_Start or SubDirectorie.
		/// </summary>
		public void Notify_Repertoire( String message  )
		{
			// Marshals to the UI thread because it is called from the worker thread started in
			// Process_Start; other threads must not touch DDTVariant directly.
			if ( this.DDTVariant.InvokeRequired ) {
				// Invoke blocks the worker until the UI thread has run this method again; on that
				// thread InvokeRequired is false, so the else branch does the update.
				SetTextCallback d = new SetTextCallback(Notify_Repertoire );
				this.Invoke(d,new object[] {message});
			} else {
				DDTVariant.Text = message ;
				// Refresh repaints the box at once instead of waiting for the next paint message,
				// so each folder name appears while the copy goes on.
				DDTVariant.Refresh();
			}
		}
		public void Notify_Liste( String message  )
		{
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( t . IsAlive ) {
			}

			// Designer components are released only on an explicit Dispose, not when called with
			// disposing false.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			// Ends the whole process when the form is disposed, which also ends the worker thread
			// even if it is still alive or suspended.
			Environment.Exit(0);
			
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
			this.BaselabelConnect = new System.Windows.Forms.Button();
			this.B_BaseLabel = new System.Windows.Forms.Button();
			this.BaseLabelResult = new System.Windows.Forms.TextBox();
			this.RB_BaseLabel = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// RepertoireSource
			// 
			this.RepertoireSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.RepertoireSource.BackColor = System.Drawing.SystemColors.Window;
			this.RepertoireSource.Location = new System.Drawing.Point(95, 12);
			this.RepertoireSource.Name = "RepertoireSource";
			this.RepertoireSource.Size = new System.Drawing.Size(1006, 22);
			this.RepertoireSource.TabIndex = 1;
			this.RepertoireSource.Text = System.Configuration.ConfigurationManager.AppSettings["SftServerFolder"] ?? "\\\\sftserver.example\\SFT";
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
			this.StartSave.Location = new System.Drawing.Point(1021, 390);
			this.StartSave.Name = "StartSave";
			this.StartSave.Size = new System.Drawing.Size(164, 27);
			this.StartSave.TabIndex = 45;
			this.StartSave.Text = "StartSave";
			this.StartSave.UseVisualStyleBackColor = true;
			this.StartSave.Click += new System.EventHandler(this.StartSave_Click);
			// 
			// DDTVariant
			// 
			this.DDTVariant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.DDTVariant.Location = new System.Drawing.Point(970, 175);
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
			this.ConfigList.Location = new System.Drawing.Point(14, 51);
			this.ConfigList.Name = "ConfigList";
			this.ConfigList.Size = new System.Drawing.Size(757, 72);
			this.ConfigList.TabIndex = 52;
			this.ConfigList.Click += new System.EventHandler(this.ConfigList_Click);
			this.ConfigList.SelectedIndexChanged += new System.EventHandler(this.ConfigList_SelectedIndexChanged);
			this.ConfigList.DoubleClick += new System.EventHandler(this.ConfigList_DoubleClick);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(1075, 202);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 17);
			this.label2.TabIndex = 53;
			this.label2.Text = "DDTVariant";
			// 
			// GenericLabelType
			// 
			this.GenericLabelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.GenericLabelType.FormattingEnabled = true;
			this.GenericLabelType.Location = new System.Drawing.Point(892, 51);
			this.GenericLabelType.Name = "GenericLabelType";
			this.GenericLabelType.Size = new System.Drawing.Size(282, 24);
			this.GenericLabelType.TabIndex = 56;
			this.GenericLabelType.SelectedIndexChanged += new System.EventHandler(this.GenericLabelType_SelectedIndexChanged);
			// 
			// GenericType
			// 
			this.GenericType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.GenericType.AutoSize = true;
			this.GenericType.Location = new System.Drawing.Point(789, 54);
			this.GenericType.Name = "GenericType";
			this.GenericType.Size = new System.Drawing.Size(94, 17);
			this.GenericType.TabIndex = 57;
			this.GenericType.Text = "Generic Type";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(789, 85);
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
			this.CB_FunctionnalGenericLabel.Location = new System.Drawing.Point(892, 82);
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
			this.LogBox.Location = new System.Drawing.Point(14, 438);
			this.LogBox.Name = "LogBox";
			this.LogBox.Size = new System.Drawing.Size(1163, 36);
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
			this.Result.Location = new System.Drawing.Point(10, 165);
			this.Result.Name = "Result";
			this.Result.Size = new System.Drawing.Size(953, 28);
			this.Result.TabIndex = 63;
			this.Result.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// BtServer
			// 
			this.BtServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtServer.AutoSize = true;
			this.BtServer.Location = new System.Drawing.Point(1111, 5);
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
			this.BtLocal.Location = new System.Drawing.Point(1110, 24);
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
			this.RB_xsd70.Location = new System.Drawing.Point(1035, 178);
			this.RB_xsd70.Name = "RB_xsd70";
			this.RB_xsd70.Size = new System.Drawing.Size(77, 21);
			this.RB_xsd70.TabIndex = 68;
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
			this.lvFiles.Location = new System.Drawing.Point(16, 207);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(996, 210);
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
			this.CB_RFQ.Location = new System.Drawing.Point(892, 113);
			this.CB_RFQ.Name = "CB_RFQ";
			this.CB_RFQ.Size = new System.Drawing.Size(282, 24);
			this.CB_RFQ.TabIndex = 70;
			this.CB_RFQ.SelectedIndexChanged += new System.EventHandler(this.CB_RFQ_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(850, 117);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(37, 17);
			this.label4.TabIndex = 71;
			this.label4.Text = "RFQ";
			// 
			// InfoRFQ
			// 
			this.InfoRFQ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.InfoRFQ.Location = new System.Drawing.Point(1021, 226);
			this.InfoRFQ.Multiline = true;
			this.InfoRFQ.Name = "InfoRFQ";
			this.InfoRFQ.Size = new System.Drawing.Size(164, 137);
			this.InfoRFQ.TabIndex = 72;
			// 
			// BaselabelConnect
			// 
			this.BaselabelConnect.Location = new System.Drawing.Point(1268, 145);
			this.BaselabelConnect.Name = "BaselabelConnect";
			this.BaselabelConnect.Size = new System.Drawing.Size(71, 26);
			this.BaselabelConnect.TabIndex = 73;
			this.BaselabelConnect.Text = "Baselabel";
			this.BaselabelConnect.UseVisualStyleBackColor = true;
			this.BaselabelConnect.Click += new System.EventHandler(this.BaselabelConnect_Click);
			// 
			// B_BaseLabel
			// 
			this.B_BaseLabel.Location = new System.Drawing.Point(937, 142);
			this.B_BaseLabel.Name = "B_BaseLabel";
			this.B_BaseLabel.Size = new System.Drawing.Size(96, 27);
			this.B_BaseLabel.TabIndex = 74;
			this.B_BaseLabel.Text = "BaseLabel";
			this.B_BaseLabel.UseVisualStyleBackColor = true;
			this.B_BaseLabel.Visible = false;
			this.B_BaseLabel.Click += new System.EventHandler(this.B_BaseLabel_Click);
			// 
			// BaseLabelResult
			// 
			this.BaseLabelResult.BackColor = System.Drawing.SystemColors.Menu;
			this.BaseLabelResult.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.BaseLabelResult.Location = new System.Drawing.Point(1036, 148);
			this.BaseLabelResult.Name = "BaseLabelResult";
			this.BaseLabelResult.Size = new System.Drawing.Size(148, 15);
			this.BaseLabelResult.TabIndex = 75;
			this.BaseLabelResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.BaseLabelResult.Visible = false;
			// 
			// RB_BaseLabel
			// 
			this.RB_BaseLabel.AutoSize = true;
			this.RB_BaseLabel.Checked = true;
			this.RB_BaseLabel.Location = new System.Drawing.Point(8, 480);
			this.RB_BaseLabel.Name = "RB_BaseLabel";
			this.RB_BaseLabel.Size = new System.Drawing.Size(17, 16);
			this.RB_BaseLabel.TabIndex = 76;
			this.RB_BaseLabel.TabStop = true;
			this.RB_BaseLabel.UseVisualStyleBackColor = true;
			this.RB_BaseLabel.CheckedChanged += new System.EventHandler(this.RB_BaseLabel_CheckedChanged);
			this.RB_BaseLabel.Click += new System.EventHandler(this.RB_BaseLabel_Click);
			// 
			// Convertisseurs
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(1191, 501);
			this.Controls.Add(this.RB_BaseLabel);
			this.Controls.Add(this.BaseLabelResult);
			this.Controls.Add(this.B_BaseLabel);
			this.Controls.Add(this.BaselabelConnect);
			this.Controls.Add(this.ConfigList);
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
			this.Controls.Add(this.StartSave);
			this.Controls.Add(this.RepertoireSource);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Convertisseurs";
			this.ShowInTaskbar = false;
			this.Text = "Label Creator SFT XML  0.71";
			this.Load += new System.EventHandler(this.Convertisseurs_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this STA thread until the form closes; disposing the form
			// then ends the whole process through Dispose.
			Application.Run(new Convertisseurs());
		}

		private void BSource_Click(object sender, System.EventArgs e)
		{
		}

		private void bDest_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog1.Description = "Sélectionner le répertoire Destination" ;
			DialogResult res = folderBrowserDialog1.ShowDialog();
			if (res == DialogResult.OK ) {
			}
		}

		/// <summary>
		/// Adds one output label for each diagnostic row whose ECU matches the selected function
		/// row. It returns 1 if at least one row matched, otherwise 0. The de-duplication lists
		/// (ListLabel*) are fields reset once per StartSave run, so a label seen in an earlier file
		/// or section is skipped in later ones.
		/// </summary>
		private int TraiteLabel ( XmlNodeList DiagList , Boolean GenericFunction , XmlDocument LabelFile ) {
			String LabelName = "" ;
			String LabelCom = "" ;
			String LabelRsc = "" ;
			String LabelDDTRsc = "" ;
			String LabelFormula = "" ;
			string LabelType = "" ;
			// Stays 0 unless some row's ECU matches the selected lvFiles row; the caller combines
			// it over all sections of one file.
			int result = 0 ;
			Boolean FindLabel ;
			foreach ( XmlNode diag in DiagList ) {
				string ecu = "" ;
				// Each row must have an ECU child, or SelectSingleNode returns null and InnerText
				// throws.
				ecu = diag.SelectSingleNode("ECU").InnerText.ToUpper() ;
				// The list item text starts with the ECU or TA name, followed by '|'. For example,
				// "ABC|0x12[DDT] &" with ecu "ABC" is cut to "ABC|" and matches, and ecu "AB"
				// does not. ECU names shorter than 2 characters are compared against the full
				// item text.
				String filename = lvFiles.SelectedItems[0].Text ;
				if ( ecu.Length >= 2 )
				{
					// An item no longer than the ECU name cannot hold the '|' that follows it, so
					// it is left whole and the comparison below fails for it.
					if ( filename.Length > ecu.Length )
						filename = filename.Substring(0,ecu.Length + 1) ; //Pour éliminer tout les "&"
				}
				// Rows of other ECUs are skipped silently; only a match reaches the label checks
				// and sets result.
				if ( ecu + "|" == filename ) {

					// ID_Label and Label children are required on every matching row; a missing
					// one makes InnerText throw, which ends the click handler before anything is
					// saved.
					LabelName = diag.SelectSingleNode("ID_Label").InnerText ;
					LabelCom = diag.SelectSingleNode("Label").InnerText ;
					// Only non-empty IDs of exactly 6 characters go on. An empty ID passes this
					// check and reaches the prefix tests below.
					if ( LabelName.Length != 6 && LabelName.Length > 0 )
					{
						LogBox.Items.Add("ERROR --> Label : '" + LabelName + "' Not accepted lenght not correct " + LabelName.Length.ToString() + " Only 6 Characters"  );
						continue ;
					}
					// Reset for each row so the template outcome of the previous row cannot carry
					// over.
					FindLabel = false ;
					// These three stay empty for every row, so builder attributes fed from them,
					// such as ID_DTC and several Conformity and DDTRQLink values, are written
					// empty.
					LabelRsc = "" ;
					LabelDDTRsc = "" ;
					LabelFormula = "" ;
					// Type is also required, and it is compared exactly and case-sensitively, so
					// "id" or " ID" falls to the default branch and is logged as an unknown type.
					LabelType = diag.SelectSingleNode("Type").InnerText ;
					// The label type chooses the output section, the ID prefixes allowed and the
					// Traite* fallback. The prefix must agree with the type, otherwise the label
					// is only logged.
					switch ( LabelType )
					{
                        // Fault
						case "DTC":
						case "DF":
							// Seen-lists are " | "-joined strings checked with Contains, so the
							// match is on substrings, not whole IDs.
							if (! ListLabelDefault.Contains( LabelName ) ) 
							{
								// The ID has 6 characters here, so Substring(0,2) stays in range.
								// An empty ID never gets this far, because every string contains
								// the empty string, which makes the Contains test above false and
								// skips the case.
								if ( LabelName.Substring(0,2) == "DF" ) 
								{
									// The ID is recorded before the lookup, so a later row with
									// the same ID is skipped whether this one ends up as a
									// template copy or a built label.
									ListLabelDefault += " | " + LabelName ;
									// A generic or functional template is copied first. A label is
									// built from scratch only when no template has that name.
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , FaultElem , GenericFaultList , FunctionnalFaultList ) ;
									if ( FindLabel == false )
									{
										TraiteDefaut(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,LabelFormula,DDTVariant.Text,ListLabelRead);
									}
								}
								else {
									// The outer check already proved the name is absent, so this
									// inner check always holds here.
									if (! ListLabelDefault.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only DFxxxx"  );
									}
								}
							}
							break ;
						// Read
						case "ID":
							// ID rows share ListLabelRead with ET, PR and DIDR rows, so the same
							// ID listed under both kinds of type goes into Readable only once.
							if (! ListLabelRead.Contains( LabelName ) ) 
							{
								if ( LabelName.Substring(0,2) == "ID" ) 
								{
									ListLabelRead += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , ReadableElem , GenericReadableList , FunctionnalReadableList );
									if ( FindLabel == false )
									{
										TraiteRead(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelRead);
									}
								}
								else {
									if (! ListLabelRead.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only IDxxxx"  );
									}
								}
							}
							break ;
						// IO
						case "IO":
						case "AC":
							// A row typed IO or AC whose ID starts with anything but AC is logged,
							// even a VP or SC ID that the Routine case would accept.
							if (! ListLabelIO.Contains( LabelName ) ) 
							{
								if ( LabelName.Substring(0,2) == "AC" ) 
								{
									ListLabelIO += " | " + LabelName ;
									// "IO" and "AC" types both accept only AC prefixes.
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , IOControlElem , GenericIOList , FunctionnalIOList );
									if ( FindLabel == false )
									{
								TraiteIO(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelIO);
									}
								}
								else {
									if (! ListLabelIO.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only ACxxxx"  );
									}
								}
							}
							break ;
						// Routine
						case "RO":
						case "RT":
						case "Routine":
							// For example, type "RT" with ID "SC0101" is accepted into Routine,
							// while type "RT" with ID "ID0101" is logged as a wrong format.
							if (! ListLabelRout.Contains( LabelName ) ) 
							{
								// Routines accept VP, SC or AC IDs. An AC ID is tracked separately
								// from IOControl, so the same ID can appear in both sections.
								if ( LabelName.Substring(0,2) == "VP" || LabelName.Substring(0,2) == "SC" || LabelName.Substring(0,2) == "AC" )
								{
									ListLabelRout += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , RoutineElem , GenericRoutList , FunctionnalRoutList );
									if ( FindLabel == false )
									{
								TraiteRoutine(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelRout);
									}
								}
								else {
									if (! ListLabelRout.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxx, SCxxxx or ACxxxx"  );
									}
								}
							}
							break ;
						// Write
						case "CF":
							// CF, RZ and VP/LC/DIDW share ListLabelWrite and the Writable section,
							// so an ID written under one type is skipped under the others.
							if (! ListLabelWrite.Contains( LabelName ) ) 
							{
								// A CF row needs a VP ID; an RZ ID typed CF is logged here,
								// although the VP, LC and DIDW case accepts it.
								if ( LabelName.Substring(0,2) == "VP" ) 
								{
									ListLabelWrite += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , WritableElem , GenericWritableList , FunctionnalWritableList );
									if ( FindLabel == false )
									{
								TraiteWriteCF(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelWrite);
									}
								}
								else {
									if (! ListLabelWrite.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxx"  );
									}
								}
							}
							break ;
						case "RZ":
							if (! ListLabelWrite.Contains( LabelName ) ) 
							{
								// RZ rows need RZ IDs and go to TraiteWriteRZ, whose DataLink
								// places LabelRsc in DDTRQLink.
								if ( LabelName.Substring(0,2) == "RZ" ) 
								{
									ListLabelWrite += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , WritableElem , GenericWritableList , FunctionnalWritableList );
									if ( FindLabel == false )
									{
								TraiteWriteRZ(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelWrite);
									}
								}
								else {
									if (! ListLabelWrite.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only RZxxxx"  );
									}
								}
							}
							break ;
						case "VP":
						case "LC":
						case "DIDW":
							if (! ListLabelWrite.Contains( LabelName ) ) 
							{
								// VP, LC and DIDW rows accept VP or RZ IDs and all go to
								// TraiteWrite, so an RZ ID arriving here gets the plain Writable
								// layout rather than the TraiteWriteRZ one.
								if ( LabelName.Substring(0,2) == "VP" || LabelName.Substring(0,2) == "RZ" ) 
								{
									ListLabelWrite += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , WritableElem , GenericWritableList , FunctionnalWritableList );
									if ( FindLabel == false )
									{
								TraiteWrite(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelWrite);
									}
								}
								else {
									if (! ListLabelWrite.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxx or RZxxxx"  );
									}
								}
							}
							break ;
						// Extended
						case "ED":
							// Extended keeps its own seen-list, so a PR ID can appear both in
							// Readable, through ET, PR or DIDR rows, and in Extended through ED
							// rows.
							if (! ListLabelExtended.Contains( LabelName ) ) 
							{
								if ( LabelName.Substring(0,2) == "PR" ) 
								{
									ListLabelExtended += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , ExtendedElem , GenericExtendedList , FunctionnalExtendedList );
									if ( FindLabel == false )
									{
								TraiteExtended(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelExtended);
									}
								}
								else {
									if (! ListLabelExtended.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only PRxxxx"  );
									}
								}
							}
							break ;
						// Snapshot
						case "SN":
							if (! ListLabelSnapshot.Contains( LabelName ) ) 
							{
								// Snapshot keeps its own seen-list, so an ID label may also appear
								// under Readable.
								if ( LabelName.Substring(0,2) == "ET" || LabelName.Substring(0,2) == "PR" || LabelName.Substring(0,2) == "ID" ) 
								{
									ListLabelSnapshot += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , SnapshotElem , GenericSnapshotList , FunctionnalSnapshotList );
									if ( FindLabel == false )
									{
								TraiteSnapShot(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelSnapshot);
									}
								}
								else {
									if (! ListLabelSnapshot.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only ETxxxx, PRxxxx or IDxxxx"  );
									}
								}
							}
							break ;
						case "ET":
						case "PR":
						case "DIDR":
							// These types accept the same three prefixes as Snapshot but write
							// into Readable and share its seen-list with ID rows.
							if (! ListLabelRead.Contains( LabelName ) ) 
							{
								if ( LabelName.Substring(0,2) == "ET" || LabelName.Substring(0,2) == "PR" || LabelName.Substring(0,2) == "ID" ) 
								{
									ListLabelRead += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , ReadableElem , GenericReadableList , FunctionnalReadableList );
									if ( FindLabel == false )
									{
								TraiteRead(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelRead);
									}
								}
								else {
									if (! ListLabelRead.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only ETxxxx, PRxxxx or IDxxxx"  );
									}
								}
							}
							break ;
						// Scripts
						case "SCR":
							if (! ListLabelScripts.Contains( LabelName ) ) 
							{
								// Scripts accept VP, SC and RZ IDs and go to TraiteScripts, which
								// writes an RQLink element instead of a DataLink.
								if ( LabelName.Substring(0,2) == "VP" || LabelName.Substring(0,2) == "SC" || LabelName.Substring(0,2) == "RZ" ) 
								{
									ListLabelScripts += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , ScriptsElem , GenericScriptsList , FunctionnalScriptsList );
									if ( FindLabel == false )
									{
										TraiteScripts(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelScripts);
									}
								}
								else {
									if (! ListLabelScripts.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only VPxxxxx or SCxxxxx"  );
									}
								}
							}
							break ;
						// DCAL
						case "DC":
							// The DCAL section exists only under schemas 7.1 and 7.2; testing the
							// field first keeps FindLabelGen and TraiteDCAL from appending to a
							// missing section. No seen-list is updated on this path, so every
							// repeat of the same ID is logged again.
							if ( DCALElem == null )
							{
								LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted no DCAL section in Labelxsd (" + LABELXSD + ")"  );
							}
							else if (! ListLabelDCAL.Contains( LabelName ) ) 
							{
								if ( LabelName.Substring(0,2) == "DC"	 )
								{
									ListLabelDCAL += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , DCALElem , GenericDCALList , FunctionnalDCALList );
									if ( FindLabel == false )
									{
										TraiteDCAL(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelDCAL);
									}
								}
								else {
									if (! ListLabelDCAL.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only DCxxxx"  );
									}
								}
							}
							break ;
						// DataSaving
						case "DO":
						case "DM":
							// The DataSaving section exists only under schema 7.2; without it
							// every DO or DM row is logged, repeats included.
							if ( DataSavingElem == null )
							{
								LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted no DataSaving section in Labelxsd (" + LABELXSD + ")"  );
							}
							else if (! ListLabelDataSaving.Contains( LabelName ) ) 
							{
								if ( LabelName.Substring(0,2) == "DO" || LabelName.Substring(0,2) == "DM" ) 
								{
									ListLabelDataSaving += " | " + LabelName ;
									FindLabel = FindLabelGen( DDTVariant.Text , LabelName , GenericFunction , LabelFile , DataSavingElem , GenericDataSavingList , FunctionnalDataSavingList );
									if ( FindLabel == false )
									{
										TraiteDataSaving(LabelFile,LabelName,LabelCom,LabelRsc,LabelDDTRsc,DDTVariant.Text,ListLabelDataSaving);
									}
								}
								else {
									if (! ListLabelDataSaving.Contains( LabelName ) ) 
									{
										LogBox.Items.Add("ERROR --> Label : " + LabelName + " Not accepted Format not correct for Type (" + LabelType + ") Only DOxxxxx or DMxxxxx"  );
									}
								}
							}
							break ;
						// Unknown types are logged once per ID. An ID already recorded as a fault
						// is not logged again.
						default :
							if (! ListLabelDefault.Contains( LabelName ) )
							{
								if (! ListLabelNotRead.Contains( LabelName ) )
								{
									ListLabelNotRead += " | " + LabelName ;
									LogBox.Items.Add("ERROR --> Label : " + LabelName + " Type not correct (" + LabelType + ")"  );
								}
							}
							break;
					}
					// Set for any ECU-matching row, even one rejected or skipped above.
					result = 1 ;
				}
			}
			// 1 means at least one row of DiagList belonged to the selected ECU, whether or not a
			// label was finally written.
			return ( result ) ;
		}

		/// <summary>
		/// Worker body for thread t, which is created in the constructor. It mirrors the source
		/// tree using TraiteFichier and then suspends itself instead of ending.
		/// </summary>
		private void Process_Start()
		{
			// With no source folder the method returns at once, without reaching the Suspend call
			// at its end.
			if ( RepertoireSource.Text == "" )
				return ;
			string strDirectorySource = RepertoireSource.Text ;
			// Top-level folders are walked before top-level files. These top-level folders are not
			// compared with ExcludeListDir; only deeper ones are, inside SubDirectorie.
			string[] QDirecties = Directory. GetDirectories(RepertoireSource.Text) ;
			string[] QFichiers = Directory. GetFiles(RepertoireSource.Text) ;
			foreach ( string f in QDirecties ) {
				// Goes through Notify_Repertoire, which marshals to the UI thread, because this
				// method runs on the worker.
				Notify_Repertoire(f);
				TraiteDirectorie(f);
				SubDirectorie(f);
			}
			foreach ( string f in QFichiers ) {
				TraiteFichier(f);
			}
			Notify_State("Stopped");
			t.Suspend() ;

		}
		/// <summary>
		/// Checks the selections in order, then loads the generic templates, optionally loads the
		/// functional templates, builds the empty output skeleton for the chosen schema and fills
		/// it from every SFT_Label file in the project folder.
		/// </summary>
		private void StartSave_Click(object sender, System.EventArgs e)
		{
		


			// Previous messages are cleared so that the log holds this run only.
			LogBox.Items.Clear() ;
			Result.ForeColor = System.Drawing.Color.Green ;
			Result.Text = "In Progress" ;


			// The checks stop at the first missing item and name it in red; in that case nothing
			// is loaded or written. The same "ECU Function not Defined" text stands for both a
			// missing project and a missing lvFiles row.
			if ( RepertoireSource.Text == "" ) {
				Result.ForeColor = System.Drawing.Color.Red ;
				Result.Text = "SFT Source not Defined" ;
			}
			else if ( ConfigList.SelectedItem == null ) {
				Result.ForeColor = System.Drawing.Color.Red ;
				Result.Text = "ECU Function not Defined" ;
			}
			else if ( GenericLabelType.SelectedItem == null ) {
				Result.ForeColor = System.Drawing.Color.Red ;
				Result.Text = "Generic Type not Defined" ;
			}
			else if ( DDTVariant.Text == "" ) {
				Result.ForeColor = System.Drawing.Color.Red ;
				Result.Text = "Variant not Defined" ;
			}
			else if ( lvFiles.SelectedItems.Count == 0 ) {
				Result.ForeColor = System.Drawing.Color.Red ;
				Result.Text = "ECU Function not Defined" ;
			}
			else
			{
				XmlDocument xmlGenericLabel = new XmlDocument();
				// The generic template file name is built from the type chosen in
				// GenericLabelType, whose entries were stripped from "Label_ALL_SFT_<type>.xml" in
				// ConfigList_Click.
				string GenericLabelFile = RepertoireSource.Text + "\\" + "Label_ALL_SFT_" + GenericLabelType.SelectedItem.ToString() + ".xml";
				// Load throws if the generic template file is missing or malformed, which ends the
				// handler before any output exists.
				xmlGenericLabel.Load(GenericLabelFile);
				XmlElement elemGenericLabel = xmlGenericLabel.DocumentElement;
				// Paths are relative to the template root element, which must hold
				// Labels/<Section>/Label; a section absent from the file gives an empty list, not
				// null.
				GenericReadableList = elemGenericLabel.SelectNodes("Labels/Readable/Label");
				GenericWritableList = elemGenericLabel.SelectNodes("Labels/Writable/Label");
				GenericIOList = elemGenericLabel.SelectNodes("Labels/IOControl/Label");
				GenericRoutList = elemGenericLabel.SelectNodes("Labels/Routine/Label");
				GenericSnapshotList = elemGenericLabel.SelectNodes("Labels/Snapshot/Label");
				GenericExtendedList = elemGenericLabel.SelectNodes("Labels/Extended/Label");
				GenericFaultList = elemGenericLabel.SelectNodes("Labels/Fault/Label");
				GenericScriptsList = elemGenericLabel.SelectNodes("Labels/Scripts/Label");
				GenericDCALList = elemGenericLabel.SelectNodes("Labels/DCAL/Label");
				GenericDataSavingList = elemGenericLabel.SelectNodes("Labels/DataSaving/Label");

				XmlDocument xmlFunctionnalLabel = new XmlDocument();
				string TA = "" ;
				string FunctionnalFile = "" ;
				// Tells FindLabelGen whether the functional lists may be searched after the
				// generic ones.
				Boolean GenericFunction = false ;
				// The functional file is searched only when a functional label type is chosen. An
				// item text that starts with "0" is not searched, so FunctionnalFile stays empty
				// and no functional lists load.
				if ( CB_FunctionnalGenericLabel.Items.Count > 0 && CB_FunctionnalGenericLabel.SelectedItem != null  ) {
					// Only the first selected row is read, whatever else is selected.
					TA = lvFiles.SelectedItems[0].Text ;
					if ( TA.Substring(0,1) != "0" )
					{
						// Each '&'-separated part after '|' starts with a 4-character code. For
						// example, "ABC|12AB[DDT] &" gives "12AB", and the file tried is
						// "0x12AB_GenericLabel_<type>.xml". The first file found is used. A part
						// shorter than 4 characters, such as the empty one after the last '&', is
						// skipped.
						string[] ArrayFct = TA.Split('|');
						// Index 1 exists for rows built by TraiteListe, whose text always contains
						// '|'.
						string[] ArrayTA = ArrayFct[1].Split('&');
						foreach ( string TA_Fct in ArrayTA ) 
						{
							if ( TA_Fct.Length < 4 )
								continue ;
							string SubTa = TA_Fct.Substring(0,4);
							FunctionnalFile = RepertoireSource.Text + "\\" + "0x" + SubTa + "_GenericLabel_" + CB_FunctionnalGenericLabel.SelectedItem.ToString() + ".xml";
							if ( File.Exists(FunctionnalFile) )
							{
								// Stopping at the first existing file keeps FunctionnalFile on it.
								// When none exists, FunctionnalFile holds the last path tried, so
								// the File.Exists test below fails and no functional list loads.
								break ;
							}
						}
					}
					else
						TA = TA.Substring(0,4);
				}
					// The functional lists are cleared on every run so templates from a previous
					// selection never leak in. GenericFunction becomes true only if the file
					// really loads.
					GenericFunction = false ;
					FunctionnalReadableList = null ;
					FunctionnalWritableList = null ;
					FunctionnalIOList = null ;
					FunctionnalRoutList = null ;
					FunctionnalSnapshotList = null ;
					FunctionnalExtendedList = null ;
					FunctionnalFaultList = null ;
					FunctionnalScriptsList = null ;
					FunctionnalDCALList = null ;
					FunctionnalDataSavingList = null ;
					// File.Exists returns false for the empty string, which covers runs where no
					// functional type was chosen.
					if ( File.Exists(FunctionnalFile) ) 
					{
						xmlFunctionnalLabel.Load(FunctionnalFile);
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
						// Set only after all ten functional lists are assigned from the loaded
						// file.
						GenericFunction = true ;
					}
				
				// One file per variant is written to the process current directory, not to the
				// project folder.
				String SourceDestination = "Label_" + DDTVariant.Text + ".xml" ;
                            
				XmlDocument labelFile = new XmlDocument();
				// XmlSchemaSet.Add reads the schema file right away, relative to the current
				// directory, so a missing schema file throws before any output is built.
				XmlSchemaSet xmlSchema = new XmlSchemaSet();
				// LABELXSD comes from the RFQ chosen in CB_RFQ. With no RFQ chosen, the plain
				// LabelsFile.xsd is used and no ADMIN-DATA block is written.
				if ( LABELXSD == "7.0" ) {
					xmlSchema.Add("", @"LabelsFile_Xsd_V30.7.0.xsd");
				}
				else if (LABELXSD == "7.1") {
					xmlSchema.Add("", @"LabelsFile_Xsd_V30.7.1.xsd");
				}
				else if (LABELXSD == "7.2") {
					xmlSchema.Add("", @"LabelsFile_Xsd_V30.7.2.xsd");
				}
				else {
					xmlSchema.Add("", @"LabelsFile.xsd");
				}
				// The document is still empty here, so labelFileRoot is null and the declaration
				// is simply inserted as the first node.
				XmlElement labelFileRoot = labelFile.DocumentElement;
				// Version 1.0 with UTF-8 encoding and no standalone flag; Save writes it as the
				// first line.
				XmlDeclaration xmldecl = labelFile.CreateXmlDeclaration("1.0", "utf-8", null);
				labelFile.InsertBefore(xmldecl, labelFileRoot);
				labelFile.Schemas.Add(xmlSchema);

				// The root element has no namespace; the schema is bound through the xsi attribute
				// added just below.
				XmlElement LabelsFileElem = labelFile.CreateElement(string.Empty, "LabelsFile", string.Empty);
				labelFile.AppendChild(LabelsFileElem);
				// ecuID, familyName and protocolID are written as empty attributes on the root.
				XmlNode attrecuID = labelFile.CreateNode(XmlNodeType.Attribute, "ecuID", null);
				attrecuID.Value = "";
				LabelsFileElem.Attributes.SetNamedItem(attrecuID);
				XmlNode attrfamil = labelFile.CreateNode(XmlNodeType.Attribute, "familyName", null);
				attrfamil.Value = "";
				LabelsFileElem.Attributes.SetNamedItem(attrfamil);
				XmlNode attrprotoc = labelFile.CreateNode(XmlNodeType.Attribute, "protocolID", null);
				attrprotoc.Value = "";
				LabelsFileElem.Attributes.SetNamedItem(attrprotoc);
				// Uses the standard XML Schema instance namespace, so the xsi prefix is bound in
				// the saved file. Its value is filled in per schema below.
				XmlAttribute attrlocat = labelFile.CreateAttribute("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
				attrlocat.Value = "" ;
				LabelsFileElem.Attributes.SetNamedItem(attrlocat);
				
				// REVISIONSSFT stays null for the default schema, which turns off the per-file
				// REVISION-SFT entries later.
				XmlElement REVISIONSSFT = null ;
				if ( LABELXSD == "7.0" ) {
					attrlocat.Value = @"LabelsFile_Xsd_V30.7.0.xsd";
					// ADMIN-DATA is appended before Labels, so it comes first under the root.
					XmlElement ADMINDATA = labelFile.CreateElement(string.Empty, "ADMIN-DATA", string.Empty);
					LabelsFileElem.AppendChild(ADMINDATA);
					XmlElement LANGUAGE = labelFile.CreateElement(string.Empty, "LANGUAGE", string.Empty);
					LANGUAGE.InnerText = "en-US";
					ADMINDATA.AppendChild(LANGUAGE);
					XmlElement DOCREVISIONS = labelFile.CreateElement(string.Empty, "DOC-REVISIONS", string.Empty);
					ADMINDATA.AppendChild(DOCREVISIONS);
					XmlElement DOCREVISION = labelFile.CreateElement(string.Empty, "DOC-REVISION", string.Empty);
					DOCREVISIONS.AppendChild(DOCREVISION);

					// REVISIONS-SFT is the first child of DOC-REVISION and is filled later, with
					// one entry per SFT file that matched the selected ECU.
					REVISIONSSFT = labelFile.CreateElement(string.Empty, "REVISIONS-SFT", string.Empty);
					DOCREVISION.AppendChild(REVISIONSSFT);

					XmlElement REVISIONLABEL = labelFile.CreateElement(string.Empty, "REVISION-LABEL", string.Empty);
					REVISIONLABEL.InnerText = @"LabelsFile_Xsd_V30.7.0";
					DOCREVISION.AppendChild(REVISIONLABEL);
					XmlElement DATE = labelFile.CreateElement(string.Empty, "DATE", string.Empty);
					// Only the 7.0 layout fills DATE and TOOL. In 7.1 and 7.2 these elements stay
					// empty and the version goes into REVISION-LABEL-CREATOR.
					DATE.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"); 
					DOCREVISION.AppendChild(DATE);
					XmlElement TOOL = labelFile.CreateElement(string.Empty, "TOOL", string.Empty);
					// TOOL holds a fixed tool name followed by the version of the executing
					// assembly.
					TOOL.InnerText = @"Alliance LabelCreator " + Assembly.GetExecutingAssembly().GetName().Version.ToString() ;
					DOCREVISION.AppendChild(TOOL);
				}
				else if ( LABELXSD == "7.1" ) {
					// 7.1 follows the 7.0 order up to REVISION-LABEL, then adds the creator name
					// with the assembly version, empty merger elements, STATE set to
					// "Officialised", and empty DATE and TOOL.
					attrlocat.Value = @"LabelsFile_Xsd_V30.7.1.xsd";
					XmlElement ADMINDATA = labelFile.CreateElement(string.Empty, "ADMIN-DATA", string.Empty);
					LabelsFileElem.AppendChild(ADMINDATA);
					XmlElement LANGUAGE = labelFile.CreateElement(string.Empty, "LANGUAGE", string.Empty);
					LANGUAGE.InnerText = "en-US";
					ADMINDATA.AppendChild(LANGUAGE);
					XmlElement DOCREVISIONS = labelFile.CreateElement(string.Empty, "DOC-REVISIONS", string.Empty);
					ADMINDATA.AppendChild(DOCREVISIONS);
					XmlElement DOCREVISION = labelFile.CreateElement(string.Empty, "DOC-REVISION", string.Empty);
					DOCREVISIONS.AppendChild(DOCREVISION);
					
					REVISIONSSFT = labelFile.CreateElement(string.Empty, "REVISIONS-SFT", string.Empty);
					DOCREVISION.AppendChild(REVISIONSSFT);
					
					XmlElement REVISIONLABEL = labelFile.CreateElement(string.Empty, "REVISION-LABEL", string.Empty);
					REVISIONLABEL.InnerText = @"LabelsFile_Xsd_V30.7.1";
					DOCREVISION.AppendChild(REVISIONLABEL);
					XmlElement REVISIONLABELCREATOR = labelFile.CreateElement(string.Empty, "REVISION-LABEL-CREATOR", string.Empty);
					String VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString() ;
					REVISIONLABELCREATOR.InnerText = @"Alliance LabelCreator V" + VERSION ;
					DOCREVISION.AppendChild(REVISIONLABELCREATOR);
					XmlElement REVISIONLABELMERGER = labelFile.CreateElement(string.Empty, "REVISION-LABEL-MERGER", string.Empty);
					DOCREVISION.AppendChild(REVISIONLABELMERGER);
					XmlElement REVISIONMERGERTOOL = labelFile.CreateElement(string.Empty, "REVISION-MERGER-TOOL", string.Empty);
					DOCREVISION.AppendChild(REVISIONMERGERTOOL);
					XmlElement STATE = labelFile.CreateElement(string.Empty, "STATE", string.Empty);
					STATE.InnerText = @"Officialised";
					DOCREVISION.AppendChild(STATE);
					XmlElement DATE = labelFile.CreateElement(string.Empty, "DATE", string.Empty);
					DOCREVISION.AppendChild(DATE);
					XmlElement TOOL = labelFile.CreateElement(string.Empty, "TOOL", string.Empty);
					DOCREVISION.AppendChild(TOOL);
				}
				else if ( LABELXSD == "7.2" ) {
					// 7.2 writes the same elements as 7.1 and appends an empty MERGER_TOOL at the
					// end.
					attrlocat.Value = @"LabelsFile_Xsd_V30.7.2.xsd";
					XmlElement ADMINDATA = labelFile.CreateElement(string.Empty, "ADMIN-DATA", string.Empty);
					LabelsFileElem.AppendChild(ADMINDATA);
					XmlElement LANGUAGE = labelFile.CreateElement(string.Empty, "LANGUAGE", string.Empty);
					LANGUAGE.InnerText = "en-US";
					ADMINDATA.AppendChild(LANGUAGE);
					XmlElement DOCREVISIONS = labelFile.CreateElement(string.Empty, "DOC-REVISIONS", string.Empty);
					ADMINDATA.AppendChild(DOCREVISIONS);
					XmlElement DOCREVISION = labelFile.CreateElement(string.Empty, "DOC-REVISION", string.Empty);
					DOCREVISIONS.AppendChild(DOCREVISION);
					
					REVISIONSSFT = labelFile.CreateElement(string.Empty, "REVISIONS-SFT", string.Empty);
					DOCREVISION.AppendChild(REVISIONSSFT);
					
					XmlElement REVISIONLABEL = labelFile.CreateElement(string.Empty, "REVISION-LABEL", string.Empty);
					REVISIONLABEL.InnerText = @"LabelsFile_Xsd_V30.7.2";
					DOCREVISION.AppendChild(REVISIONLABEL);
					XmlElement REVISIONLABELCREATOR = labelFile.CreateElement(string.Empty, "REVISION-LABEL-CREATOR", string.Empty);
					String VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString() ;
					REVISIONLABELCREATOR.InnerText = @"Alliance LabelCreator V" + VERSION ;
					DOCREVISION.AppendChild(REVISIONLABELCREATOR);
					XmlElement REVISIONLABELMERGER = labelFile.CreateElement(string.Empty, "REVISION-LABEL-MERGER", string.Empty);
					DOCREVISION.AppendChild(REVISIONLABELMERGER);
					XmlElement REVISIONMERGERTOOL = labelFile.CreateElement(string.Empty, "REVISION-MERGER-TOOL", string.Empty);
					DOCREVISION.AppendChild(REVISIONMERGERTOOL);
					XmlElement STATE = labelFile.CreateElement(string.Empty, "STATE", string.Empty);
					STATE.InnerText = @"Officialised";
					DOCREVISION.AppendChild(STATE);
					XmlElement DATE = labelFile.CreateElement(string.Empty, "DATE", string.Empty);
					DOCREVISION.AppendChild(DATE);
					XmlElement TOOL = labelFile.CreateElement(string.Empty, "TOOL", string.Empty);
					DOCREVISION.AppendChild(TOOL);
					XmlElement MERGER_TOOL = labelFile.CreateElement(string.Empty, "MERGER_TOOL", string.Empty);
					DOCREVISION.AppendChild(MERGER_TOOL);
				}
				// Section order under Labels is fixed here. The Traite* methods find their section
				// by name, so a missing section makes their SelectSingleNode return null.
				XmlElement LabelsElem = labelFile.CreateElement(string.Empty, "Labels", string.Empty);
				LabelsFileElem.AppendChild(LabelsElem);

				// These fields now point into this run's document, so FindLabelGen appends here
				// while the Traite* builders reach the same elements by name.
				ReadableElem = labelFile.CreateElement(string.Empty, "Readable", string.Empty);
				LabelsElem.AppendChild(ReadableElem);
				WritableElem = labelFile.CreateElement(string.Empty, "Writable", string.Empty);
				LabelsElem.AppendChild(WritableElem);
				IOControlElem = labelFile.CreateElement(string.Empty, "IOControl", string.Empty);
				LabelsElem.AppendChild(IOControlElem);
				RoutineElem = labelFile.CreateElement(string.Empty, "Routine", string.Empty);
				LabelsElem.AppendChild(RoutineElem);

				ScriptsElem = labelFile.CreateElement(string.Empty, "Scripts", string.Empty);
				LabelsElem.AppendChild(ScriptsElem);

				SnapshotElem = labelFile.CreateElement(string.Empty, "Snapshot", string.Empty);
				LabelsElem.AppendChild(SnapshotElem);
				ExtendedElem = labelFile.CreateElement(string.Empty, "Extended", string.Empty);
				LabelsElem.AppendChild(ExtendedElem);
				FaultElem = labelFile.CreateElement(string.Empty, "Fault", string.Empty);
				LabelsElem.AppendChild(FaultElem);
				RequestElem = labelFile.CreateElement(string.Empty, "Request", string.Empty);
				LabelsElem.AppendChild(RequestElem);
				// DCAL exists only for 7.1 and 7.2, and DataSaving only for 7.2. Under other
				// schemas DCALElem and DataSavingElem stay null, and their labels are logged and left
				// out.
				DCALElem = null ;
				DataSavingElem = null ;
				if ( LABELXSD == "7.1" ) {
					DCALElem = labelFile.CreateElement(string.Empty, "DCAL", string.Empty);
					LabelsElem.AppendChild(DCALElem);
				}
				if ( LABELXSD == "7.2" ) {
					DCALElem = labelFile.CreateElement(string.Empty, "DCAL", string.Empty);
					LabelsElem.AppendChild(DCALElem);
					DataSavingElem = labelFile.CreateElement(string.Empty, "DataSaving", string.Empty);
					LabelsElem.AppendChild(DataSavingElem);
				}

				// Per-run reset of the seen-lists. De-duplication spans all files of one run,
				// never across runs.
				ListLabelRead = "" ;
				ListLabelNotRead = "" ;
				ListLabelDefault = "" ;
				ListLabelIO = "" ;
				ListLabelRout = "" ;
				ListLabelWrite = "" ;
				ListLabelSnapshot = "" ;
				ListLabelExtended = "" ;
				ListLabelScripts = "" ;
				ListLabelDCAL = "" ;
				ListLabelDataSaving = "" ;

				// Only files directly in the project folder are read; subfolders are not searched.
				string[] QFichiers = Directory. GetFiles(RepertoireSource.Text) ;
				foreach ( string f in QFichiers ) {
					// Only top-level .xml files whose root is SFT_Label are processed. Other XML
					// files are loaded and then ignored.
					if ( File.Exists(f) && Path.GetExtension(f) == ".xml" ) { 
						XmlDocument xmlInput = new XmlDocument() ;
						// Every .xml file is parsed before its root is checked, so one malformed
						// file throws, stops the run and leaves no output file.
						xmlInput.Load(f);
						string fileNameNoExt = Path.GetFileNameWithoutExtension(f) ;
						XmlElement rootElement = xmlInput.DocumentElement;
						if ( rootElement.Name == "SFT_Label" ) 
						{
							int Status = 0 ;
							// The file name is logged before its label errors, so each error line
							// appears under the file it came from.
							LogBox.Items.Add(Path.GetFileName(f));
							XmlNodeList DiagResourcesList = rootElement.SelectNodes("DiagResources");
							XmlNodeList VariablesDTCList = rootElement.SelectNodes("VariablesDTC");
							XmlNodeList DiagnosticMethodsList = rootElement.SelectNodes("DiagnosticMethods");
							XmlNodeList GenericInformationsList = rootElement.SelectNodes("GenericInformations");

							// The results are combined, so Status tells whether any section of
							// this file matched.
							if ( DiagResourcesList.Count > 0 ) {
								// The first section sets Status with =, the later ones OR into it,
								// so Status is 0 or 1.
								Status = TraiteLabel(DiagResourcesList , GenericFunction , labelFile );
							}
							if ( VariablesDTCList.Count > 0 ) {
								Status |= TraiteLabel(VariablesDTCList , GenericFunction , labelFile ) ;
							}
							if ( DiagnosticMethodsList.Count > 0 ) {
								Status |= TraiteLabel(DiagnosticMethodsList , GenericFunction , labelFile ) ;
							}
							if ( GenericInformationsList.Count > 0 ) {
								Status |= TraiteLabel(GenericInformationsList , GenericFunction , labelFile ) ;
							}
							// A REVISION-SFT entry named after the source file (without extension)
							// is recorded only when a section matched the selected ECU and the
							// schema created REVISIONS-SFT.
							if ( Status == 1 && REVISIONSSFT != null ) {
								XmlElement REVISIONLabel = labelFile.CreateElement(string.Empty, "REVISION-SFT", string.Empty);
								REVISIONLabel.InnerText = fileNameNoExt;
								REVISIONSSFT.AppendChild(REVISIONLabel);
							}
						}
					}
				} 

				Result.ForeColor = System.Drawing.Color.Green ;
				Result.Text = "Save File" ;
				// Save replaces any earlier file with the same variant name in the current
				// directory.
				labelFile.Save(Directory.GetCurrentDirectory() + "\\" + SourceDestination);
				Result.Text = "File Saved as " + Directory.GetCurrentDirectory() + "\\" + SourceDestination ;
			}
		}

		/// <summary>
		/// Replaces the description only when the central database holds exactly one label with
		/// this ID. Zero or several matches keep the text passed in.
		/// </summary>
		public string ChercherDescriptionDansBaseLabel(string LabelName, string Description)
		{
			// Example: one record with this ID gives its FullName; no record or two records keep
			// the text passed in, which is the SFT Label text or the template Description.
			IList<RefLabel> LabelsWithId = _centralDataBase.GetLabelById(LabelName);
			if (LabelsWithId.Count == 1)
			{
				Description = LabelsWithId[0].FullName;
			}
			return Description;
		}
		
		/// <summary>
		/// Looks in the generic templates first, then in the functional ones only if
		/// GenericFunction is set. It imports the first node whose Name equals LabelName into
		/// Element and returns whether one was found. The template clone gets the database
		/// description and the current variant.
		/// </summary>
		public Boolean FindLabelGen( String VariantName , String LabelName , Boolean GenericFunction , XmlDocument LabelFile , XmlNode Element , XmlNodeList GenericList , XmlNodeList FunctionnalList ) {
			Boolean FlagFound = false ;
			string Description = "";
			
			// Each template must carry Name and Description attributes; GetNamedItem returns null
			// for a missing one and reading Value then throws.
			foreach ( XmlNode LabelRead1 in GenericList )
			{
				string GId_Label = LabelRead1.Attributes.GetNamedItem("Name").Value ;
				Description = LabelRead1.Attributes.GetNamedItem("Description").Value ;
				// The description lookup runs for every template visited, not only the matching
				// one. Each call queries the database with the same LabelName.
				Description = ChercherDescriptionDansBaseLabel(LabelName, Description);
				// Names are compared exactly, case included, so "id0101" does not match "ID0101".
				if ( GId_Label == LabelName ) {
					// Clone copies the whole subtree, so the template list stays unchanged for
					// later rows and later runs.
					XmlNode CloneAdd = LabelRead1.Clone() ;
					CloneAdd.Attributes.GetNamedItem("Description").Value = Description ;
					// Every template must hold a VariantLink with a DDTVariant attribute, or the
					// attribute access throws. The generic branch searches any depth below
					// Variants and uses the text box value.
					XmlNode CloneVariant = CloneAdd.SelectSingleNode("Variants//VariantLink");
					// This reads the text box rather than VariantName; TraiteLabel passes that
					// same text, so both branches write the same value.
					CloneVariant.Attributes.GetNamedItem("DDTVariant").Value = DDTVariant.Text;
					// The clone belongs to the template document, so it must be imported before it
					// can be appended to the output document.
					Element.AppendChild(LabelFile.ImportNode(CloneAdd,true));
					FlagFound = true ;
					break ;
				}
			}
			
			if ( FlagFound == false && GenericFunction == true )
			{
				// GenericFunction is true only after StartSave_Click assigned these lists, so
				// FunctionnalList is not null when this loop runs.
				foreach ( XmlNode LabelRead2 in FunctionnalList )
				{
					string GId_Label = LabelRead2.Attributes.GetNamedItem("Name").Value ;
					Description = LabelRead2.Attributes.GetNamedItem("Description").Value ;
					Description = ChercherDescriptionDansBaseLabel(LabelName, Description);
					if ( GId_Label == LabelName ) {
						XmlNode CloneAdd = LabelRead2.Clone() ;
						CloneAdd.Attributes.GetNamedItem("Description").Value = Description ;
						// The functional branch needs VariantLink as a direct child of Variants
						// and uses the VariantName argument.
						XmlNode CloneVariant = CloneAdd.SelectSingleNode("Variants/VariantLink");
						CloneVariant.Attributes.GetNamedItem("DDTVariant").Value = VariantName;
						Element.AppendChild(LabelFile.ImportNode(CloneAdd,true));
						FlagFound = true ;
						break ;
					}
				}
			}
			// True means a copy was appended to Element, and TraiteLabel then skips its Traite*
			// builder.
			return FlagFound ;
		}
		/// <summary>
		/// Builds a Fault label from scratch. Name, database description, an empty Requirement, one
		/// VariantLink naming the variant twice and one DataLink. The LabelFormula and list
		/// arguments are not used.
		/// </summary>
		public void TraiteDefaut( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String LabelFormula , String DDTVariant , String LabelListDefault ) {

			// LabelCom, the SFT Label text, is the fallback when the database does not hold
			// exactly one record for the ID.
			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			// The section is found by path from the document root, so the skeleton from
			// StartSave_Click must be in place; a missing Fault section leaves LabelChild null.
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("Fault");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant ;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			// Subname starts at 1, so the single DataLink written here always gets "1".
			int Subname = 1 ;
			//<DataLink Subname="1" ID_DTC="" DTC_FT="" DDTLink="" SN="" Constraints="" Conformity="" />
			XmlElement LabelDataDTCSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataDTCSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = System.Convert.ToString(Subname);
			Subname ++ ;
			LabelDataDTCSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "ID_DTC", null);
			// LabelRsc arrives empty from TraiteLabel, so ID_DTC is written empty.
			attrl8.Value = LabelRsc;
			LabelDataDTCSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DTC_FT", null);
			attrl9.Value = "";
			LabelDataDTCSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl10.Value = "";
			LabelDataDTCSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl11.Value = "";
			LabelDataDTCSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl12.Value = "";
			LabelDataDTCSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			// The DataLink Conformity takes LabelDDTRsc, which is also empty when called from
			// TraiteLabel.
			attrl13.Value = LabelDDTRsc;
			LabelDataDTCSub.Attributes.SetNamedItem(attrl13);
		}
		/// <summary>
		/// Builds a Readable label with one DataLink, Subname "1", and empty link fields.
		/// Conformity carries LabelDDTRsc. The list argument is not used.
		/// </summary>
		public void TraiteRead( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListRead ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			// Readable receives ID, ET, PR and DIDR labels that had no template.
			XmlNode LabelChild = LabelElem.SelectSingleNode("Readable");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="" SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			// This layout fixes Subname at "1" for its single DataLink.
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			// Conformity takes LabelDDTRsc, so it is empty for rows coming from TraiteLabel.
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		/// <summary>
		/// Builds a DataSaving label. It needs the DataSaving section, which exists only under
		/// schema 7.2.
		/// </summary>
		public void TraiteDataSaving( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListRead ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			// Called only after TraiteLabel found DataSavingElem set, which happens under schema
			// 7.2.
			XmlNode LabelChild = LabelElem.SelectSingleNode("DataSaving");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			// Group and Mandatory sit on the Label element itself, the only attributes this layout
			// adds there.
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Group", null);
			attrl3.Value = "" ;
			LabelSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Mandatory", null);
			// Mandatory follows the prefix: DM gives "true", DO gives "false". Any other prefix
			// gives an empty value. The TraiteLabel check admits only DO and DM.
			if ( LabelName.Substring(0,2) == "DM" ) 
				attrl4.Value = "true" ;
			else if ( LabelName.Substring(0,2) == "DO" )
				attrl4.Value = "false" ;
			else
				attrl4.Value = "" ;
			LabelSub.Attributes.SetNamedItem(attrl4);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl5.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl6.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl6);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl7.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl7);
			// EVariantName repeats the variant name, as in the other layouts.
			XmlNode attrl71 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl71.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl71);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="" SN="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			// This DataLink has Subname "1" and no Conformity, DefaultValue or Operator
			// attributes.
			attrl8.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			// Unlike the other builders, the specification label text goes into DDTLink here.
			attrl9.Value = LabelCom ;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl10.Value = "" ;
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl11.Value = "" ;
			LabelDataSub.Attributes.SetNamedItem(attrl11);
		}
		/// <summary>
		/// Builds a Snapshot label. Subname is left empty, and the specification label text goes
		/// into DDTRQLink.
		/// </summary>
		public void TraiteSnapShot( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListSnapshot ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("Snapshot");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="" DDTLink="" DDTRQLink="..." SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			// Snapshot leaves Subname empty, while Readable writes "1".
			attrl7.Value = "" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			// The SFT Label text goes here; DDTLink stays empty.
			attrl9.Value = LabelCom;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		/// <summary>
		/// Builds a Scripts label with an RQLink instead of a DataLink. It adds a Time attribute
		/// and has no Conformity.
		/// </summary>
		public void TraiteScripts( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListScripts ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("Scripts");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<RQLink Subname="" DDTLink="" DDTRQLink="..." SN="" Time="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "RQLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = LabelCom;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			// Time is written empty; nothing here fills it.
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "Time", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
		}

		/// <summary>
		/// Builds a DCAL label with no Requirement element. It needs the DCAL section, which exists
		/// only under schemas 7.1 and 7.2.
		/// </summary>
		public void TraiteDCAL( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListDCAL ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			// Called only after TraiteLabel checked DCALElem, so under schemas 7.1 and 7.2.
			XmlNode LabelChild = LabelElem.SelectSingleNode("DCAL");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			// No Requirement element follows the Description in this layout.
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="" DDTLink="" DDTRQLink="..." SNRead="" SNWrite="" DefaultValue="" ForcedValue="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = LabelCom;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			// Read and write serial numbers are split into SNRead and SNWrite here, and
			// ForcedValue replaces Operator and the constraint attributes.
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SNRead", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "SNWrite", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "ForcedValue", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
		}

		/// <summary>
		/// Builds an Extended label with the Readable layout: Subname "1", empty DDTRQLink and a
		/// Conformity taken from LabelDDTRsc.
		/// </summary>
		public void TraiteExtended( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListExtended ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("Extended");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="" SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		
		/// <summary>
		/// Builds a generic Writable label, used for VP, LC and DIDW types.
		/// </summary>
		public void TraiteWrite( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListWrite ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			// Writable is shared with TraiteWriteRZ, TraiteWriteCF and template copies; the
			// seen-list in TraiteLabel keeps one entry per ID.
			XmlNode LabelChild = LabelElem.SelectSingleNode("Writable");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="" SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}

		/// <summary>
		/// Builds the Writable label for RZ types. DDTRQLink takes LabelRsc, which TraiteLabel
		/// always passes as empty.
		/// </summary>
		public void TraiteWriteRZ( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListWrite ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("Writable");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="..." SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			// The local named DDTLink carries LabelRsc, but it is written into DDTRQLink while the
			// DDTLink attribute stays empty.
			string DDTLink = LabelRsc ;
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = DDTLink ;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		
		/// <summary>
		/// Builds the Writable label for CF types. Conformity takes LabelRsc instead of
		/// LabelDDTRsc.
		/// </summary>
		public void TraiteWriteCF( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListWrite ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("Writable");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="" SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			// Conformity takes LabelRsc, empty from TraiteLabel, where the other Writable layouts
			// use LabelDDTRsc.
			attrl14.Value = LabelRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		
		/// <summary>
		/// Builds an IOControl label. The specification label text goes into DDTRQLink.
		/// </summary>
		public void TraiteIO( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListIO ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName,LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			XmlNode LabelChild = LabelElem.SelectSingleNode("IOControl");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="..." SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			// The SFT Label text goes into DDTRQLink, while the Writable layouts leave it empty or
			// use LabelRsc.
			attrl9.Value = LabelCom;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		
		/// <summary>
		/// Builds a Routine label with the same layout as IOControl. The last parameter is named
		/// like the IO one but is not used.
		/// </summary>
		public void TraiteRoutine( XmlDocument LabelFile , String LabelName , String LabelCom , String LabelRsc , String LabelDDTRsc
			, String DDTVariant , String LabelListIO ) {

			String Description = ChercherDescriptionDansBaseLabel(LabelName, LabelCom);
			
			XmlNode LabelElem = LabelFile.SelectSingleNode("LabelsFile/Labels");
			// Apart from this section name the layout is the same as TraiteIO.
			XmlNode LabelChild = LabelElem.SelectSingleNode("Routine");
			XmlElement LabelSub = LabelFile.CreateElement(string.Empty, "Label", string.Empty);
			LabelChild.AppendChild(LabelSub);
			XmlNode attrl1 = LabelFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			attrl1.Value = LabelName ;
			LabelSub.Attributes.SetNamedItem(attrl1);
			XmlNode attrl2 = LabelFile.CreateNode(XmlNodeType.Attribute, "Description", null);
			attrl2.Value = Description ;
			LabelSub.Attributes.SetNamedItem(attrl2);
			//<Requirement Constraints="" Conformity=""/>
			XmlElement LabelSsSub = LabelFile.CreateElement(string.Empty, "Requirement", string.Empty);
			LabelSub.AppendChild(LabelSsSub);
			XmlNode attrl3 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl3.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl3);
			XmlNode attrl4 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl4.Value = "" ;
			LabelSsSub.Attributes.SetNamedItem(attrl4);
			//<Variants>
			XmlElement LabelVariants = LabelFile.CreateElement(string.Empty, "Variants", string.Empty);
			LabelSub.AppendChild(LabelVariants);
			//<VariantLink DDTVariant="..." EVariantName="...">
			XmlElement LabelVariantSub = LabelFile.CreateElement(string.Empty, "VariantLink", string.Empty);
			LabelVariants.AppendChild(LabelVariantSub);
			XmlNode attrl5 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
			attrl5.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl5);
			XmlNode attrl6 = LabelFile.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
			attrl6.Value = DDTVariant;
			LabelVariantSub.Attributes.SetNamedItem(attrl6);
			//<DataLink Subname="1" DDTLink="" DDTRQLink="..." SN="" DefaultValue="" Operator="" Constraints="" Conformity="" />
			XmlElement LabelDataSub = LabelFile.CreateElement(string.Empty, "DataLink", string.Empty);
			LabelVariantSub.AppendChild(LabelDataSub);
			XmlNode attrl7 = LabelFile.CreateNode(XmlNodeType.Attribute, "Subname", null);
			attrl7.Value = "1" ;
			LabelDataSub.Attributes.SetNamedItem(attrl7);
			XmlNode attrl8 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
			attrl8.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl8);
			XmlNode attrl9 = LabelFile.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
			attrl9.Value = LabelCom;
			LabelDataSub.Attributes.SetNamedItem(attrl9);
			XmlNode attrl10 = LabelFile.CreateNode(XmlNodeType.Attribute, "SN", null);
			attrl10.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl10);
			XmlNode attrl11 = LabelFile.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
			attrl11.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl11);
			XmlNode attrl12 = LabelFile.CreateNode(XmlNodeType.Attribute, "Operator", null);
			attrl12.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl12);
			XmlNode attrl13 = LabelFile.CreateNode(XmlNodeType.Attribute, "Constraints", null);
			attrl13.Value = "";
			LabelDataSub.Attributes.SetNamedItem(attrl13);
			XmlNode attrl14 = LabelFile.CreateNode(XmlNodeType.Attribute, "Conformity", null);
			attrl14.Value = LabelDDTRsc;
			LabelDataSub.Attributes.SetNamedItem(attrl14);
		}
		
		void TraiteDirectorie(  String DirectName ) {
		}
		
		/// <summary>
		/// Recurses depth-first through the source tree. Directory and file names in the exclude
		/// lists are compared by their last path segment only.
		/// </summary>
		void SubDirectorie( String DirectName  ) {
			string[] QDirecties = Directory. GetDirectories(DirectName) ;
			string[] QFichiers = Directory. GetFiles(DirectName) ;
			foreach ( string f in QDirecties ) {
				// Example: "C:\src\p\obj" gives "obj", which is then looked up in ExcludeListDir.
				String NameDirect = f.Substring(f.LastIndexOf('\\')+1) ;
				if (!ExcludeListDir.Contains(NameDirect)) 
				{
					Notify_Repertoire(f);
					TraiteDirectorie(f);
					// The recursion runs before the files of this level, so deeper files are
					// copied first.
					SubDirectorie(f);
				}
			}
			foreach ( string f in QFichiers ) {
				String NameFic = f.Substring(f.LastIndexOf('\\')+1) ;
				if (!ExcludeListFile.Contains(NameFic)) 
				{
					TraiteFichier(f);
				}
			}
		}

		/// <summary>
		/// The destination is the source path with the RepertoireSource prefix removed. It is
		/// resolved relative to the current directory.
		/// </summary>
		void TraiteFichier ( String FichierName  )
		{
			// Example: with RepertoireSource "C:\src", the file "C:\src\p\a.xml" gives "\p\a.xml";
			// the leading backslash stays unless the source path ends with one.
			String DestinationFichierName = FichierName.Substring(RepertoireSource.Text.Length);

			if ( File.Exists(DestinationFichierName) ) {
				// Short date strings follow the current culture, so both sides are formatted alike
				// before the comparison.
				String SourceDateTime = File.GetLastWriteTime(FichierName).ToShortDateString();
				String DestinationDateTime = File.GetLastWriteTime(DestinationFichierName).ToShortDateString();
				FileInfo SourceFileInfo = new FileInfo( FichierName ) ; 
				long SourceFileSize = SourceFileInfo.Length ;
				FileInfo DestinationFileInfo = new FileInfo( DestinationFichierName ) ; 
				long DestinationFileSize = DestinationFileInfo.Length ;
				// Dates are compared as short-date strings, so times on the same day count as
				// equal. In that case the file is copied only if the source is larger.
				if ( SourceDateTime.CompareTo( DestinationDateTime ) == 0 ) {
					if ( SourceFileSize > DestinationFileSize ) {
						NbFileCopied ++ ;
						File.Copy(FichierName, DestinationFichierName, true);
						Notify_Log("Fichier = "+DestinationFichierName);
					}
				}
				else {
					String phraseNomFichierDup = "";
					// When the last '.' comes before the last '\', the name has no extension and
					// the timestamp is appended at the end. Otherwise it goes before the
					// extension, for example "a\b.xml" becomes "a\b_<date>_<time>.xml".
					if ( DestinationFichierName.LastIndexOf('.') < DestinationFichierName.LastIndexOf('\\') ) {
						// '/' and ':' are replaced by '-' so the timestamp can sit in a file name;
						// in this branch no '_' separates the name from the date.
						phraseNomFichierDup = DestinationFichierName + File.GetLastWriteTime(DestinationFichierName).ToShortDateString().Replace('/','-') + "_" + File.GetLastWriteTime(DestinationFichierName).ToShortTimeString().Replace(':','-');
					}
					else {
						phraseNomFichierDup = DestinationFichierName.Substring(0,DestinationFichierName.LastIndexOf('.')) + "_" + File.GetLastWriteTime(DestinationFichierName).ToShortDateString().Replace('/','-') + "_" + File.GetLastWriteTime(DestinationFichierName).ToShortTimeString().Replace(':','-') + DestinationFichierName.Substring(DestinationFichierName.LastIndexOf('.'));
					}
					// If a backup with this timestamp already exists, nothing is copied.
					if ( File.Exists(phraseNomFichierDup) ) {
					}
					else {
						NbFileDup ++ ;
						try
						{
							// The old destination is backed up first, without overwrite, and only
							// then replaced. If the backup fails, the catch skips the replacement.
							File.Copy(DestinationFichierName, phraseNomFichierDup, false);
							// The source then overwrites the old destination, which the line above
							// has already saved.
							File.Copy(FichierName, DestinationFichierName, true);
							Notify_Log("Copy Fichier = "+DestinationFichierName);
						}
						catch ( Exception e )
						{
							Notify_Liste("Copy Failed = "+DestinationFichierName+" Err :  "+e);
						}
					}
				}
			}
			else {
				NbFileCopied ++ ;
				// With no destination yet, the copy runs without overwrite; File.Copy does not
				// create folders, so the destination folder must already exist or the call throws.
				File.Copy(FichierName,DestinationFichierName,false);
				Notify_Log("Fichier = "+DestinationFichierName);
			}
		}
		
		private void Stop_Click(object sender, System.EventArgs e)
		{
			StateRequired = "WaitToStop" ;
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

		private void GenericLabelType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Result.Text = "" ;
		}

		private void CB_FunctionnalGenericLabel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Result.Text = "" ;
		}

		private void DDTVariant_TextChanged(object sender, System.EventArgs e)
		{
			Result.Text = "" ;
		}

		private void ConfigList_DoubleClick(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Adds function rows to lvFiles for every distinct ECU in NodeList and returns LastName
		/// with the new names appended. The list header value "ECU" and the placeholder "X" are
		/// skipped.
		/// </summary>
		private string TraiteListe ( XmlNodeList NodeList , XmlNodeList FunctionList , string FichierSFT , string LastName ) {
			// Example of the LastName test: with LastName " | ABC", the probe " | ABC |" is found
			// in " | ABC |", so ABC is skipped, while " | AB |" is not found and AB goes on.
			foreach ( XmlNode noeud in NodeList ){
				String ecuname = "" ; 
				// Each row needs an ECU child; the name is upper-cased before every comparison.
				ecuname = noeud.SelectSingleNode("ECU").InnerText.ToUpper(); 
				// LastName is matched on whole names between its " | " separators.
				if (!(LastName + " |").Contains(" | " + ecuname + " |") && ecuname != "ECU" && ecuname != "X" ) 
					{
					// A name containing "00" is treated as a TA code and matched on the TA
					// attribute. An extra "??" row is always added as well, and LastName is
					// extended, so later sections add no rows again.
					if (ecuname.Contains("00")) {
						String strFunction = "" ;
						foreach ( XmlNode Functionnt in FunctionList ) {
							// TA is compared exactly with the upper-cased ECU name, so a TA
							// holding lower-case letters never matches.
							if (Functionnt.Attributes.GetNamedItem("TA").Value == ecuname) {
								string llstConfigListTA = Functionnt.Attributes.GetNamedItem("TA").Value ;
								string llstConfigListFct = Functionnt.Attributes.GetNamedItem("Name").Value ;
								string llstConfigListDDT = Functionnt.Attributes.GetNamedItem("DDTName").Value ;
								// Row text is "TA|Fct[DDT] &". TraiteLabel compares its prefix
								// before '|' with the ECU, and StartSave reads codes after '|'.
								strFunction = llstConfigListFct + "[" + llstConfigListDDT + "] &" ;
								string ItemText = llstConfigListTA + "|" + strFunction ;
								var ItemFct = lvFiles.Items.Add(ItemText);
								// TA rows get one sub-item, the DDT name in brackets.
								ItemFct.SubItems.AddRange(new [] { "[" + Functionnt.Attributes.GetNamedItem("DDTName").Value + "]" } );	

							} 
						}
						// strFunction keeps only the last match. Example: with matches "F1[D1] &"
						// then "F2[D2] &" the extra row reads "<ecu>|F2[D2] &"; with no match it
						// reads "<ecu>|??". Both carry the sub-item "[??]".
						if ( strFunction == "" )
							strFunction = "??" ;
						//Dummy value pour la foncion
						string UnknownDDT = "??" ;
						string ItemTextAll = ecuname + "|" + strFunction ;
						var ItemAll = lvFiles.Items.Add(ItemTextAll);
						ItemAll.SubItems.AddRange(new [] { "[" + UnknownDDT + "]" } );	
						LastName += " | " + ecuname ;

					}
					else {
						String strFunction = "" ;
						int FindFct = 0 ;
						foreach ( XmlNode Functionnt in FunctionList ) {
							// Each Function element needs Name, TA and DDTName attributes;
							// GetNamedItem returns null for a missing one and Value then throws.
							String NameActuel = Functionnt.Attributes.GetNamedItem("Name").Value.ToUpper() ;
							String ecunameActuel = ecuname.ToUpper() ;
							// Otherwise the name is matched case-insensitively on Name. The row
							// text is "NAME|TA[DDT] &" with TA, DDT and Name as subitems.
							if ( NameActuel == ecunameActuel ) {
								string llstConfigListTA = Functionnt.Attributes.GetNamedItem("TA").Value ;
								string llstConfigListDDT = Functionnt.Attributes.GetNamedItem("DDTName").Value ;
								string llstConfigListFct = Functionnt.Attributes.GetNamedItem("Name").Value ;
								strFunction = llstConfigListTA + "[" + llstConfigListDDT + "] &" ;
								string ItemText = ecuname + "|" + strFunction ;
								var ItemFct = lvFiles.Items.Add(ItemText);
								ItemFct.SubItems.AddRange(new [] { llstConfigListTA , llstConfigListDDT , llstConfigListFct } );	
								FindFct = 1 ;
								// Appended for every matching function, so one ECU matched by
								// several functions is listed once per function but skipped in
								// later sections.
								LastName += " | " + ecuname ;
							} 
						}
						if (FindFct == 0) 
						{
							// LastName is extended only on a match, so an unmatched ECU is logged
							// again in each later section or file where it appears.
							LogBox.Items.Add("SFT file : " + Path.GetFileNameWithoutExtension(FichierSFT) + " Function not found : " + ecuname);
						}
						if ( strFunction == "" )
							strFunction = "??" ;
					}
				}
			}
			return ( LastName ) ;
		}
		
		/// <summary>
		/// In DIR mode the click loads the selected project. It fills lvFiles from the SFT files,
		/// GenericLabelType from "Label_ALL_SFT_*.xml" and CB_RFQ from the templates index.
		/// </summary>
		private void ConfigList_Click(object sender, System.EventArgs e)
		{
			LogBox.Items.Clear() ;
			if ( ConfigListState.Text == "DIR" && ConfigList.SelectedItem != null ) {

				// Strips the "Project : " prefix that the directory listings put in front of each
				// path.
				string SelectProject = ConfigList.SelectedItem.ToString().Substring(10) ;
				// FunctionECU.xml marks a folder as a project. Without it, lvFiles and the generic
				// type list keep their old contents and only "Project Empty" is shown.
				if (File.Exists(SelectProject + "\\" + "FunctionECU.xml"))
				{
					lvFiles.Items.Clear();
					CB_RFQ.Items.Clear() ;

					// Sets the source root so every later read, StartSave_Click included, uses
					// this project folder.
					RepertoireSource.Text = ConfigList.SelectedItem.ToString().Substring(10) ;
					XmlDocument xmlFunction = new XmlDocument() ;
					xmlFunction.Load(RepertoireSource.Text + "\\FunctionECU.xml");
					XmlElement RootFunction = xmlFunction.DocumentElement;
					XmlNodeList NodeFunction = RootFunction.SelectNodes("Function");
					// Example: "C:\sft\Proj" gives "Proj" for the status text.
					int ProjectNameStart = RepertoireSource.Text.LastIndexOf("\\") + 1 ;
					String Project = RepertoireSource.Text.Substring(ProjectNameStart);
					Result.ForeColor = System.Drawing.Color.Green ;
					Result.Text = Project + " Select Function" ;
					String[] QFichiers = Directory. GetFiles(RepertoireSource.Text) ;


					String StringConfig ="" ;
					foreach ( String fichier in QFichiers ) {
						String dirname = System.IO. Path. GetFileName(fichier) ;
						// Files whose names start with "0x" are functional template files and are
						// skipped. A file name shorter than 2 characters would make Substring
						// throw.
						String dirnametext = dirname.Substring(0,2) ;
						if ( File.Exists(fichier) && Path.GetExtension(fichier) == ".xml" && dirnametext != "0x" ) { 
							XmlDocument xmlInput = new XmlDocument() ;
							xmlInput.Load(fichier);
							XmlElement rootElement = xmlInput.DocumentElement;
							if ( rootElement.Name == "SFT_Label" ) {
								XmlNodeList DiagResourcesList = rootElement.SelectNodes("DiagResources");
								XmlNodeList VariablesDTCList = rootElement.SelectNodes("VariablesDTC");
								XmlNodeList DiagnosticMethodsList = rootElement.SelectNodes("DiagnosticMethods");
								XmlNodeList GenericInformationsList = rootElement.SelectNodes("GenericInformations");
								if ( DiagResourcesList.Count > 0 ) {
									// StringConfig carries the ECU names across all files and
									// sections, so each ECU yields its rows once per project load.
									StringConfig = TraiteListe (DiagResourcesList , NodeFunction, fichier , StringConfig) ;
								}
								if ( VariablesDTCList.Count > 0 ) {
									StringConfig = TraiteListe (VariablesDTCList , NodeFunction, fichier , StringConfig) ;
								}
								if ( DiagnosticMethodsList.Count > 0 ) {
									StringConfig = TraiteListe (DiagnosticMethodsList , NodeFunction, fichier , StringConfig) ;
								}
								if ( GenericInformationsList.Count > 0 ) {
									StringConfig = TraiteListe (GenericInformationsList , NodeFunction, fichier , StringConfig) ;
								}
							}
						}
					}

					GenericLabelType.Items.Clear() ;
					// The search pattern keeps only the generic template files of this project.
					String[] QFichiers2 = Directory. GetFiles(RepertoireSource.Text, "Label_ALL_SFT_*.xml") ;
					foreach ( String fichier2 in QFichiers2 ) {
						String dirname2 = System.IO. Path. GetFileName(fichier2) ;
						// Cuts the 14-character "Label_ALL_SFT_" prefix. For example,
						// "Label_ALL_SFT_Std.xml" becomes "Std".
						dirname2 = dirname2.Substring(14);
						dirname2 = dirname2.Replace(".xml","");
						GenericLabelType.Items.Add(dirname2);
					}
					//Function Generic Label Type
					CB_FunctionnalGenericLabel.Items.Clear() ;
				}
				else 
				{
					Result.ForeColor = System.Drawing.Color.Red ;
					Result.Text = "Project Empty"  ;
				}

				//Generic Label Type
					String RFQTemplateName = "" ;
					// The RFQ list is reloaded even when the project was empty, emptied first.
					if ( BtLocal.Checked )
						RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesLocalFile"] ?? "C:\\DDT2000Data\\OdxSpecFiles\\Templates\\TemplatesLocations.xml";
					else
						RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesServerFile"] ?? "\\\\sftserver.example\\ODXTemplate\\TemplatesLocations.xml";
					if ( File.Exists(RFQTemplateName) ) {
						XmlDocument xmlRFQ = new XmlDocument();
						xmlRFQ.Load(RFQTemplateName );
						XmlElement elemTemplateLocations = xmlRFQ.DocumentElement;
						// The index must hold an RFQS element with RFQ children, each carrying a
						// Release attribute.
						XmlNode elemRelease = elemTemplateLocations.SelectSingleNode("RFQS");
						XmlNodeList NodeRFQ = elemRelease.SelectNodes("RFQ");
						CB_RFQ.Items.Clear() ;
						foreach (XmlNode proj in NodeRFQ)
						{
							CB_RFQ.Items.Add(proj.Attributes.GetNamedItem("Release").Value);
						}
					}
			}
			else if ( ConfigListState.Text == "FILE" && ConfigList.SelectedItem != null ) {
				// In FILE mode the item text is read as "<key>|<codes>&" and the functional types
				// are rebuilt from it.
				CB_FunctionnalGenericLabel.Items.Clear() ;
				string SelectProject = ConfigList.SelectedItem.ToString(); 
				string[] ArrayFct = SelectProject.Split('|');
				string[] ArrayTA = ArrayFct[1].Split('&');
				string SubTa = "" ;
				foreach ( string TA_Fct in ArrayTA ) 
				{
					// Only parts longer than 4 characters are used here, while StartSave_Click
					// also tries parts of exactly 4; "12AB[DDT] " qualifies, and the empty part
					// after the final '&' does not.
					if ( TA_Fct.Length > 4 ) {
						SubTa = TA_Fct.Substring(0,4);
						String[] QFichiers2 = Directory. GetFiles(RepertoireSource.Text, "0x"+SubTa+"_GenericLabel_*.xml") ;
						foreach ( String fichier2 in QFichiers2 ) {
							String dirname2 = System.IO. Path. GetFileName(fichier2) ;
							// Cuts "0x" plus the 4-character code plus "_GenericLabel_", which is
							// 2 + 4 + 14 = 20 characters. For example,
							// "0x12AB_GenericLabel_Body.xml" becomes "Body".
							dirname2 = dirname2.Substring(20);
							dirname2 = dirname2.Replace(".xml","");
							CB_FunctionnalGenericLabel.Items.Add(dirname2);
						}
					}
				}
			}
			else if ( ConfigListState.Text == "DIR" && ConfigList.SelectedItem == null ) {
				// Only the colour changes; the status text stays as it was.
				Result.ForeColor = System.Drawing.Color.Red ;
			}
			else if ( ConfigListState.Text == "FILE" && ConfigList.SelectedItem == null ) {
				Result.ForeColor = System.Drawing.Color.Red ;
			}
		}

		private void BtServer_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs both when the button is checked and when it is unchecked, so the mode and the
			// type lists are reset either way; projects are relisted only when it becomes checked.
			ConfigListState.Text = "DIR" ;
			CB_FunctionnalGenericLabel.Items.Clear() ;
			GenericLabelType.Items.Clear() ;
			if ( BtServer.Checked ) {
				String DirectName = System.Configuration.ConfigurationManager.AppSettings["SftServerFolder"] ?? "\\\\sftserver.example\\SFT" ;
				if ( Directory.Exists(DirectName) ) {
					ConfigList.Items.Clear() ;
					RepertoireSource.Text = DirectName ;
					string [] QDirecties = Directory. GetDirectories(DirectName) ;
					foreach ( string f in QDirecties ) {
						ConfigList.Items.Add("Project : "+f);
					}
					Result.ForeColor = System.Drawing.Color.Green ;
					Result.Text = "Select Project" ;

				}
			}
		}

		private void ConfigList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void RB_xsd60_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void lvFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
		private void lvFiles_DoubleClick(object sender, System.EventArgs e)
		{

		}

		private void lvFiles_ColumnClick(object o, ColumnClickEventArgs e) {
			// A new comparer is set on each header click. Ordinal string comparison is ascending
			// only, and a row without a sub-item at the column index sorts as empty text.
			lvFiles.ListViewItemSorter = new ListViewItemComparer(e.Column);
		}

		/// <summary>
		/// Sorts lvFiles rows ascending by the text of one column.
		/// </summary>
		private class ListViewItemComparer : System.Collections.IComparer {
			private int col;
			public ListViewItemComparer() {
				col = 0;
			}
			public ListViewItemComparer(int column) {
				col = column;
			}
			public int Compare(object x, object y) {
				// String.Compare with two strings uses the current culture, so case and accents
				// follow culture rules.
				return String.Compare(Text((ListViewItem)x),Text((ListViewItem)y));
			}
			private string Text(ListViewItem item) {
				// Sub-item 0 is the row's own text, so column 0 sorts by the item text.
				return col < item.SubItems.Count ? item.SubItems[col].Text : String.Empty;
			}
		}

		/// <summary>
		/// A click that leaves no item selected only empties the functional label types. It
		/// refills them from the codes after '|'.
		/// </summary>
		private void lvFiles_Click(object sender, System.EventArgs e)
		{
			CB_FunctionnalGenericLabel.Items.Clear();
			if ( lvFiles.SelectedItems.Count == 0 )
				return ;
			String TA = lvFiles.SelectedItems[0].Text ;
			// Example: "ABC|12AB[DDT] &" gives "ABC" for the status text; TraiteListe rows always
			// contain '|'.
			TA = TA.Substring(0,TA.IndexOf("|"));
			Result.Text = TA + " --> Select Generic Type" ;
			String CB_FunctionnalGenericLabelText = lvFiles.SelectedItems[0].Text;
		
					string LVItems = lvFiles.SelectedItems[0].Text; 
					string[] ArrayFct = LVItems.Split('|');
					// Each part after '|' is split on '&'; "12AB[DDT] " yields the code "12AB" and
					// the pattern "0x12AB_GenericLabel_*.xml".
					string[] ArrayTA = ArrayFct[1].Split('&');
					string SubTa = "" ;
					foreach ( string TA_Fct in ArrayTA ) 
					{
						if ( TA_Fct.Length > 4 ) {
							SubTa = TA_Fct.Substring(0,4);
							String[] QFichiers = Directory. GetFiles(RepertoireSource.Text, "0x" + SubTa + "_GenericLabel_*.xml" ) ;
							foreach ( String fichier in QFichiers ) {
								String dirname = System.IO. Path. GetFileName(fichier) ;
								dirname = dirname.Substring(20);
								dirname = dirname.Replace(".xml","");
								CB_FunctionnalGenericLabel.Items.Add(dirname);
							}
						}
					}

		}

		private void RB_xsd70_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Picks the RFQ whose Release matches and sets LABELXSD, which then decides the schema,
		/// the ADMIN-DATA layout and the optional sections in StartSave.
		/// </summary>
		private void CB_RFQ_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Reads the index again, from the local or the server path depending on BtLocal,
			// instead of reusing the copy loaded by ConfigList_Click.
			String RFQName = CB_RFQ.SelectedItem.ToString() ;
			String RFQTemplateName = "" ;
			if ( BtLocal.Checked )
				RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesLocalFile"] ?? "C:\\DDT2000Data\\OdxSpecFiles\\Templates\\TemplatesLocations.xml";
			else
				RFQTemplateName = System.Configuration.ConfigurationManager.AppSettings["TemplatesServerFile"] ?? "\\\\sftserver.example\\ODXTemplate\\TemplatesLocations.xml";
			if ( File.Exists(RFQTemplateName) ) {
				XmlDocument xmlRFQ = new XmlDocument();
				xmlRFQ.Load(RFQTemplateName );
				XmlElement elemTemplateLocations = xmlRFQ.DocumentElement;
				XmlNode elemRelease = elemTemplateLocations.SelectSingleNode("RFQS");
				XmlNodeList NodeRFQ = elemRelease.SelectNodes("RFQ");
				foreach (XmlNode proj in NodeRFQ)
				{
					// Every RFQ whose Release matches is applied in turn, so the last one wins;
					// without any match, LABELXSD keeps its previous value.
					if ( proj.Attributes.GetNamedItem("Release").Value == RFQName ) 
					{
						// The matching RFQ must hold DESC/HISTORY, DESC/PROJECTS and
						// DESC/LABEL-XSD, or InnerText throws.
						string TheHistory = proj.SelectSingleNode("DESC/HISTORY").InnerText ;
						string TheProjects = proj.SelectSingleNode("DESC/PROJECTS").InnerText ;
						LABELXSD = proj.SelectSingleNode("DESC/LABEL-XSD").InnerText ;
						InfoRFQ.Text = TheHistory + System.Environment.NewLine + "Projects : " + TheProjects + System.Environment.NewLine + "Labelxsd : " + LABELXSD ;
					}
				}
			}
		}

		private void LogBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void BaselabelConnect_Click(object sender, System.EventArgs e)
		{
			BaseLabelsConnectAndStatus();
		}

		/// <summary>
		/// Opens a fresh database connection on every call and shows its status. For status values
		/// not listed, the previous colours and texts stay.
		/// </summary>
		public void BaseLabelsConnectAndStatus()
		{
			// Replaces the shared instance, so all later description lookups use this new
			// connection.
			_centralDataBase = new BaseLabels();
			switch (_centralDataBase.Status)
			{
				case BaseLabels.StatusValues.Disconnected | BaseLabels.StatusValues.OffLineFileNotExists:
					BaseLabelResult.ForeColor = System.Drawing.Color.Orange;
					BaseLabelResult.Text = "OpenningError";
					B_BaseLabel.ForeColor = System.Drawing.Color.Orange;
					RB_BaseLabel.ForeColor = System.Drawing.Color.Orange;
					RB_BaseLabel.Text = "BaseLabel OpenningError";
					break;
				case BaseLabels.StatusValues.Disconnected:
					BaseLabelResult.ForeColor = System.Drawing.Color.Red;
					BaseLabelResult.Text = "Disconnected";
					B_BaseLabel.ForeColor = System.Drawing.Color.Red;
					RB_BaseLabel.ForeColor = System.Drawing.Color.Red;
					RB_BaseLabel.Text = "BaseLabel Disconnected";
					break;
				case BaseLabels.StatusValues.LabelDuplicated:
					BaseLabelResult.ForeColor = System.Drawing.Color.Orange;
					BaseLabelResult.Text = "DuplicatedLabel";
					B_BaseLabel.ForeColor = System.Drawing.Color.Orange;
					RB_BaseLabel.ForeColor = System.Drawing.Color.Orange;
					RB_BaseLabel.Text = "DuplicatedLabel";
					break;
				// NoError is the only status that turns the controls green.
				case BaseLabels.StatusValues.NoError:
					BaseLabelResult.ForeColor = System.Drawing.Color.Green;
					B_BaseLabel.ForeColor = System.Drawing.Color.Green;
					BaseLabelResult.Text = "Connected";
					RB_BaseLabel.ForeColor = System.Drawing.Color.Green;
					RB_BaseLabel.Text = "BaseLabel Connected";
					break;
			}
		}

		private void B_BaseLabel_Click(object sender, System.EventArgs e)
		{

			BaseLabelsConnectAndStatus();
		}

		/// <summary>
		/// Each of these handlers reconnects and refreshes the status shown on the three BaseLabel
		/// controls.
		/// </summary>
		private void RB_BaseLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			BaseLabelsConnectAndStatus();
		}

		private void RB_BaseLabel_Click(object sender, System.EventArgs e)
		{
			BaseLabelsConnectAndStatus();

		}

		private void BtLocal_CheckedChanged(object sender, System.EventArgs e)
		{
			ConfigListState.Text = "DIR" ;
			CB_FunctionnalGenericLabel.Items.Clear() ;
			GenericLabelType.Items.Clear() ;
			if ( BtLocal.Checked ) {
				// The SftLocalFolder setting takes precedence over the built-in local path.
				String DirectName = System.Configuration.ConfigurationManager.AppSettings["SftLocalFolder"] ?? "C:\\DDT2000Data\\OdxSpecFiles\\SFT" ;
				if ( Directory.Exists(DirectName) ) {
					ConfigList.Items.Clear() ;
					RepertoireSource.Text = DirectName ;
					string [] QDirecties = Directory. GetDirectories(DirectName) ;
					foreach ( string f in QDirecties ) {
						ConfigList.Items.Add("Project : "+f);
					}
					Result.ForeColor = System.Drawing.Color.Green ;
					Result.Text = "Select Project" ;

				}
				else {
					// Shown in red and repainted at once before the switch to the server source
					// below.
					Result.ForeColor = System.Drawing.Color.Red ;
					Result.Text = "Local Not Found"  ;
					Result.Refresh();
					// Falls back to the server source. Setting Checked raises
					// BtServer_CheckedChanged, which relists the projects.
					BtServer.Checked = true ;
				}
			}
		}
	}
}
