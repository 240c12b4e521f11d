/*
 * Runs the tool palette window that routes every drawing, text, shape, page-time and background
 * edit to whichever MessageForm is active, and creates, opens and saves those message forms.
 * Control handlers push each change into currentActiveForm and do nothing while it is null, while
 * public getters let other code read the current settings back. Sign models sit in a fixed list
 * whose positions match the indices used by the New menu handlers. Each DocManager handed to a
 * message form is replaced by a fresh one, so initializeDocManager must run before newMessage or
 * any open. Loading and saving serialize a whole MessageForm through the manager's Load and Save
 * events.
 */
namespace ColorMessageTools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.Pipes;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Security.Principal;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using DocToolkit;
    using static ColorMessageTools.LanteniaGraphics;
    using NorviTra.NTCIP;

    public class ToolBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared registry subkey under HKEY_CURRENT_USER used by the window-state persister, every
        /// DocManager, the MRU list and the settings key helpers.
        /// </summary>
        private const string registryPath = "Software\\Lantenia\\LanteniaGraphics";
        private const string entryModel = "SignModel";

        private System.Windows.Forms.GroupBox gbDrawingTools;
        public ToolSelector toolSelectorInstance;
        private System.Windows.Forms.GroupBox gbColorSelector;
        private ColorSelector colorSelectorInstance;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.GroupBox gbTextTools;
        private System.Windows.Forms.ComboBox cmbFont;
        private System.Windows.Forms.Label lblUpperCase;
        private System.Windows.Forms.TextBox textBoxTextEntry;
        private System.Windows.Forms.Label lblEnterText;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.CheckBox checkBoxUpperCase;
        private System.Windows.Forms.GroupBox gbShapeTools;
        private System.Windows.Forms.Label lblPenWidth;
        private System.Windows.Forms.CheckBox checkBoxFilled;
        private System.Windows.Forms.ComboBox cmbPenWidth;
        private System.Windows.Forms.GroupBox gbPageInfo;
        private System.Windows.Forms.GroupBox gbPageTimes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownPageOffTime;
        private System.Windows.Forms.Label lblPageOffTitle;
        private System.Windows.Forms.NumericUpDown numericUpDownPageOnTime;
        private System.Windows.Forms.Label lblPageOnTitle;
        private System.Windows.Forms.Button btnCopyBackground;
        private System.Windows.Forms.Button btnShapesToBackground;
        private System.Windows.Forms.Button btnBackground;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem wVTM5CToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recentFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem wMMBToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wVTMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wEMBToolStripMenuItem;
        private System.Windows.Forms.GroupBox gbBackGround;
        private System.Windows.Forms.GroupBox gbTestTools;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.ComboBox cmbBorderColor;
        private System.Windows.Forms.Label lblBorderColor;
        private System.Windows.Forms.ToolStripMenuItem wVMBM10ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wVMBM11ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wVTMMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wVTMMMToolStripMenuItem;
        private System.Windows.Forms.ComboBox cmbArrowSize;
        private System.Windows.Forms.Label lblArrowSize;
        private System.Windows.Forms.Label lblTriangleType;
        private System.Windows.Forms.ComboBox cmbTriangleType;
        private System.Windows.Forms.Label lblJustification;
        private System.Windows.Forms.ComboBox cmbJustification;
        private System.Windows.Forms.NumericUpDown numericUpDownLineSpacing;
        private System.Windows.Forms.Label lblLineSpacing;
        private System.Windows.Forms.ToolStripMenuItem wVTMML5CToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wMTOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wVTMMM5CToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wSPDTToolStripMenuItem;

        /// <summary>
        /// Fixed at 0.1.1 in the constructor and returned by getVersion; the title bar shows the
        /// assembly version instead.
        /// </summary>
        private Version codeVersion;
        /// <summary>
        /// Every message form created by newMessage or loaded by docManager_LoadEvent is appended
        /// here; no code in this class removes entries.
        /// </summary>
        private List<MessageForm> openFormList;
        public MessageForm currentActiveForm;
        public int nCurrentGraphicsScale;
        public TemplateSelectionForm templateSelectionForm;
        /// <summary>
        /// When true, Save As swaps the dialog filter to the template extension and the save
        /// handler records the chosen folder as the template directory.
        /// </summary>
        public bool saveOnlySelectedGraphics;
        /// <summary>
        /// Order matters: the New menu handlers and newMessage index into this list by position,
        /// and getIndexFromSignModel returns those same positions.
        /// </summary>
        private List<SignModel> signModels;
        private bool bShiftKeyPressed;
        private DocManager docManager;
        private DragDropManager dragDropManager;
        private MruManager mruManager;
        private PersistWindowState persistState;
        private bool bControlKey;

        private System.ComponentModel.IContainer components = null;
        private string argumentFile = "";
        private string argumentPipeName = "";
        /// <summary>
        /// Holder for a copied group, set and read only through setCopyGroup/getCopyGroup; the
        /// toolbox stores it and never inspects it.
        /// </summary>
        private DrawGroup copyGroup = null;
        private DrawGroup templateGroup = null;
        private System.Drawing.Bitmap bmCopyBackground = null;
        private System.Windows.Forms.Cursor cursBackGroundCopy = null;
        /// <summary>
        /// Starts as Pointer and changes through setCurrentTool or the ToolSelector callback in
        /// updateToolSelection.
        /// </summary>
        private ToolSelector.ToolType currentSelectedTool = ToolSelector.ToolType.Pointer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The page time spinners use an increment of decimal {1,0,0,65536}, where
        /// 65536 puts a scale of 1 in the flags word, so each step is 0.1 second with two decimal
        /// places shown. Line spacing is limited to 1 through 6.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolBox));
            this.gbDrawingTools = new System.Windows.Forms.GroupBox();
            this.toolSelectorInstance = new ToolSelector();
            this.gbColorSelector = new System.Windows.Forms.GroupBox();
            this.colorSelectorInstance = new ColorSelector();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVTM5CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wMMBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVTMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wEMBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVMBM10ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVMBM11ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVTMMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVTMMMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVTMML5CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wMTOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wVTMMM5CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.gbTextTools = new System.Windows.Forms.GroupBox();
            this.numericUpDownLineSpacing = new System.Windows.Forms.NumericUpDown();
            this.lblLineSpacing = new System.Windows.Forms.Label();
            this.lblJustification = new System.Windows.Forms.Label();
            this.cmbJustification = new System.Windows.Forms.ComboBox();
            this.cmbFont = new System.Windows.Forms.ComboBox();
            this.lblUpperCase = new System.Windows.Forms.Label();
            this.textBoxTextEntry = new System.Windows.Forms.TextBox();
            this.lblEnterText = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.checkBoxUpperCase = new System.Windows.Forms.CheckBox();
            this.gbShapeTools = new System.Windows.Forms.GroupBox();
            this.cmbTriangleType = new System.Windows.Forms.ComboBox();
            this.lblTriangleType = new System.Windows.Forms.Label();
            this.cmbArrowSize = new System.Windows.Forms.ComboBox();
            this.lblArrowSize = new System.Windows.Forms.Label();
            this.cmbBorderColor = new System.Windows.Forms.ComboBox();
            this.lblBorderColor = new System.Windows.Forms.Label();
            this.lblPenWidth = new System.Windows.Forms.Label();
            this.checkBoxFilled = new System.Windows.Forms.CheckBox();
            this.cmbPenWidth = new System.Windows.Forms.ComboBox();
            this.gbPageInfo = new System.Windows.Forms.GroupBox();
            this.gbPageTimes = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownPageOffTime = new System.Windows.Forms.NumericUpDown();
            this.lblPageOffTitle = new System.Windows.Forms.Label();
            this.numericUpDownPageOnTime = new System.Windows.Forms.NumericUpDown();
            this.lblPageOnTitle = new System.Windows.Forms.Label();
            this.btnCopyBackground = new System.Windows.Forms.Button();
            this.btnShapesToBackground = new System.Windows.Forms.Button();
            this.btnBackground = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnPlay = new System.Windows.Forms.Button();
            this.gbBackGround = new System.Windows.Forms.GroupBox();
            this.gbTestTools = new System.Windows.Forms.GroupBox();
            this.wSPDTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbDrawingTools.SuspendLayout();
            this.gbColorSelector.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.gbTextTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLineSpacing)).BeginInit();
            this.gbShapeTools.SuspendLayout();
            this.gbPageInfo.SuspendLayout();
            this.gbPageTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPageOffTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPageOnTime)).BeginInit();
            this.gbBackGround.SuspendLayout();
            this.gbTestTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDrawingTools
            // 
            this.gbDrawingTools.Controls.Add(this.toolSelectorInstance);
            this.gbDrawingTools.Location = new System.Drawing.Point(12, 38);
            this.gbDrawingTools.Name = "gbDrawingTools";
            this.gbDrawingTools.Size = new System.Drawing.Size(187, 149);
            this.gbDrawingTools.TabIndex = 2;
            this.gbDrawingTools.TabStop = false;
            this.gbDrawingTools.Text = "Drawing Tools";
            // 
            // toolSelectorInstance
            // 
            this.toolSelectorInstance.Location = new System.Drawing.Point(6, 19);
            this.toolSelectorInstance.Name = "toolSelectorInstance";
            this.toolSelectorInstance.Size = new System.Drawing.Size(178, 130);
            this.toolSelectorInstance.TabIndex = 0;
            // 
            // gbColorSelector
            // 
            this.gbColorSelector.Controls.Add(this.colorSelectorInstance);
            this.gbColorSelector.Location = new System.Drawing.Point(18, 203);
            this.gbColorSelector.Name = "gbColorSelector";
            this.gbColorSelector.Size = new System.Drawing.Size(178, 171);
            this.gbColorSelector.TabIndex = 3;
            this.gbColorSelector.TabStop = false;
            this.gbColorSelector.Text = "Color Selector";
            // 
            // colorSelectorInstance
            // 
            this.colorSelectorInstance.Location = new System.Drawing.Point(6, 19);
            this.colorSelectorInstance.Name = "colorSelectorInstance";
            this.colorSelectorInstance.Size = new System.Drawing.Size(156, 147);
            this.colorSelectorInstance.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(543, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.recentFilesToolStripMenuItem,
            this.toolStripSeparator1});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wVTM5CToolStripMenuItem,
            this.wMMBToolStripMenuItem,
            this.wVTMToolStripMenuItem,
            this.wEMBToolStripMenuItem,
            this.wVMBM10ToolStripMenuItem,
            this.wVMBM11ToolStripMenuItem,
            this.wVTMMLToolStripMenuItem,
            this.wVTMMMToolStripMenuItem,
            this.wVTMML5CToolStripMenuItem,
            this.wMTOToolStripMenuItem,
            this.wVTMMM5CToolStripMenuItem,
            this.wSPDTToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.newToolStripMenuItem.Text = "New";
            // 
            // wVTM5CToolStripMenuItem
            // 
            this.wVTM5CToolStripMenuItem.Name = "wVTM5CToolStripMenuItem";
            this.wVTM5CToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVTM5CToolStripMenuItem.Text = "WVTM-5C";
            this.wVTM5CToolStripMenuItem.Click += new System.EventHandler(this.wVTM5CToolStripMenuItem_Click);
            // 
            // wMMBToolStripMenuItem
            // 
            this.wMMBToolStripMenuItem.Name = "wMMBToolStripMenuItem";
            this.wMMBToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wMMBToolStripMenuItem.Text = "WMMB";
            this.wMMBToolStripMenuItem.Click += new System.EventHandler(this.wMMBToolStripMenuItem_Click);
            // 
            // wVTMToolStripMenuItem
            // 
            this.wVTMToolStripMenuItem.Name = "wVTMToolStripMenuItem";
            this.wVTMToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVTMToolStripMenuItem.Text = "WVTM";
            this.wVTMToolStripMenuItem.Click += new System.EventHandler(this.wVTMToolStripMenuItem_Click);
            // 
            // wEMBToolStripMenuItem
            // 
            this.wEMBToolStripMenuItem.Name = "wEMBToolStripMenuItem";
            this.wEMBToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wEMBToolStripMenuItem.Text = "WEMB";
            this.wEMBToolStripMenuItem.Click += new System.EventHandler(this.wEMBToolStripMenuItem_Click);
            // 
            // wVMBM10ToolStripMenuItem
            // 
            this.wVMBM10ToolStripMenuItem.Name = "wVMBM10ToolStripMenuItem";
            this.wVMBM10ToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVMBM10ToolStripMenuItem.Text = "WVMBM-10";
            this.wVMBM10ToolStripMenuItem.Click += new System.EventHandler(this.wVMBM_10_ToolStripMenuItem_Click);
            // 
            // wVMBM11ToolStripMenuItem
            // 
            this.wVMBM11ToolStripMenuItem.Name = "wVMBM11ToolStripMenuItem";
            this.wVMBM11ToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVMBM11ToolStripMenuItem.Text = "WVMBM-11";
            this.wVMBM11ToolStripMenuItem.Click += new System.EventHandler(this.wVMBM_11_ToolStripMenuItem_Click);
            // 
            // wVTMMLToolStripMenuItem
            // 
            this.wVTMMLToolStripMenuItem.Name = "wVTMMLToolStripMenuItem";
            this.wVTMMLToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVTMMLToolStripMenuItem.Text = "WVTMM-L";
            this.wVTMMLToolStripMenuItem.Click += new System.EventHandler(this.wVTMM_L_ToolStripMenuItem_Click);
            // 
            // wVTMMMToolStripMenuItem
            // 
            this.wVTMMMToolStripMenuItem.Name = "wVTMMMToolStripMenuItem";
            this.wVTMMMToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVTMMMToolStripMenuItem.Text = "WVTMM-M";
            this.wVTMMMToolStripMenuItem.Click += new System.EventHandler(this.wVTMM_M_ToolStripMenuItem_Click);
            // 
            // wVTMML5CToolStripMenuItem
            // 
            this.wVTMML5CToolStripMenuItem.Name = "wVTMML5CToolStripMenuItem";
            this.wVTMML5CToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVTMML5CToolStripMenuItem.Text = "WVTMM-L-5C";
            this.wVTMML5CToolStripMenuItem.Click += new System.EventHandler(this.wVTMM_L_5C_ToolStripMenuItem_Click);
            // 
            // wMTOToolStripMenuItem
            // 
            this.wMTOToolStripMenuItem.Name = "wMTOToolStripMenuItem";
            this.wMTOToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wMTOToolStripMenuItem.Text = "WMTO";
            this.wMTOToolStripMenuItem.Click += new System.EventHandler(this.wMTOToolStripMenuItem_Click);
            // 
            // wVTMMM5CToolStripMenuItem
            // 
            this.wVTMMM5CToolStripMenuItem.Name = "wVTMMM5CToolStripMenuItem";
            this.wVTMMM5CToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wVTMMM5CToolStripMenuItem.Text = "WVTMM-M-5C";
            this.wVTMMM5CToolStripMenuItem.Click += new System.EventHandler(this.wVTMMM5CToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(149, 6);
            // 
            // recentFilesToolStripMenuItem
            // 
            this.recentFilesToolStripMenuItem.Name = "recentFilesToolStripMenuItem";
            this.recentFilesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.recentFilesToolStripMenuItem.Text = "Recent Files";
            this.recentFilesToolStripMenuItem.Click += new System.EventHandler(this.recentFilesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // gbTextTools
            // 
            this.gbTextTools.Controls.Add(this.numericUpDownLineSpacing);
            this.gbTextTools.Controls.Add(this.lblLineSpacing);
            this.gbTextTools.Controls.Add(this.lblJustification);
            this.gbTextTools.Controls.Add(this.cmbJustification);
            this.gbTextTools.Controls.Add(this.cmbFont);
            this.gbTextTools.Controls.Add(this.lblUpperCase);
            this.gbTextTools.Controls.Add(this.textBoxTextEntry);
            this.gbTextTools.Controls.Add(this.lblEnterText);
            this.gbTextTools.Controls.Add(this.lblFont);
            this.gbTextTools.Controls.Add(this.checkBoxUpperCase);
            this.gbTextTools.Location = new System.Drawing.Point(211, 144);
            this.gbTextTools.Name = "gbTextTools";
            this.gbTextTools.Size = new System.Drawing.Size(292, 133);
            this.gbTextTools.TabIndex = 19;
            this.gbTextTools.TabStop = false;
            this.gbTextTools.Text = "Text";
            // 
            // numericUpDownLineSpacing
            // 
            this.numericUpDownLineSpacing.Location = new System.Drawing.Point(81, 78);
            this.numericUpDownLineSpacing.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownLineSpacing.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownLineSpacing.Name = "numericUpDownLineSpacing";
            this.numericUpDownLineSpacing.Size = new System.Drawing.Size(51, 20);
            this.numericUpDownLineSpacing.TabIndex = 38;
            this.numericUpDownLineSpacing.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownLineSpacing.ValueChanged += new System.EventHandler(this.numericUpDownLineSpacing_ValueChanged);
            // 
            // lblLineSpacing
            // 
            this.lblLineSpacing.AutoSize = true;
            this.lblLineSpacing.Location = new System.Drawing.Point(6, 80);
            this.lblLineSpacing.Name = "lblLineSpacing";
            this.lblLineSpacing.Size = new System.Drawing.Size(69, 13);
            this.lblLineSpacing.TabIndex = 37;
            this.lblLineSpacing.Text = "Line Spacing";
            // 
            // lblJustification
            // 
            this.lblJustification.AutoSize = true;
            this.lblJustification.Location = new System.Drawing.Point(151, 81);
            this.lblJustification.Name = "lblJustification";
            this.lblJustification.Size = new System.Drawing.Size(62, 13);
            this.lblJustification.TabIndex = 36;
            this.lblJustification.Text = "Justification";
            // 
            // cmbJustification
            // 
            this.cmbJustification.FormattingEnabled = true;
            this.cmbJustification.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.cmbJustification.Location = new System.Drawing.Point(219, 78);
            this.cmbJustification.Name = "cmbJustification";
            this.cmbJustification.Size = new System.Drawing.Size(67, 21);
            this.cmbJustification.TabIndex = 35;
            this.cmbJustification.SelectedIndexChanged += new System.EventHandler(this.cmbJustification_SelectedIndexChanged);
            // 
            // cmbFont
            // 
            this.cmbFont.FormattingEnabled = true;
            this.cmbFont.Location = new System.Drawing.Point(104, 106);
            this.cmbFont.Name = "cmbFont";
            this.cmbFont.Size = new System.Drawing.Size(182, 21);
            this.cmbFont.TabIndex = 32;
            this.cmbFont.SelectedIndexChanged += new System.EventHandler(this.cmbFont_SelectedIndexChanged);
            // 
            // lblUpperCase
            // 
            this.lblUpperCase.AutoSize = true;
            this.lblUpperCase.Location = new System.Drawing.Point(6, 49);
            this.lblUpperCase.Name = "lblUpperCase";
            this.lblUpperCase.Size = new System.Drawing.Size(63, 13);
            this.lblUpperCase.TabIndex = 34;
            this.lblUpperCase.Text = "Upper Case";
            // 
            // textBoxTextEntry
            // 
            this.textBoxTextEntry.Location = new System.Drawing.Point(104, 13);
            this.textBoxTextEntry.Multiline = true;
            this.textBoxTextEntry.Name = "textBoxTextEntry";
            this.textBoxTextEntry.Size = new System.Drawing.Size(182, 59);
            this.textBoxTextEntry.TabIndex = 29;
            this.textBoxTextEntry.TextChanged += new System.EventHandler(this.textBoxTextEntry_TextChanged);
            this.textBoxTextEntry.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTextEntry_KeyDown);
            this.textBoxTextEntry.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTextEntry_KeyPress);
            // 
            // lblEnterText
            // 
            this.lblEnterText.AutoSize = true;
            this.lblEnterText.Location = new System.Drawing.Point(6, 16);
            this.lblEnterText.Name = "lblEnterText";
            this.lblEnterText.Size = new System.Drawing.Size(56, 13);
            this.lblEnterText.TabIndex = 30;
            this.lblEnterText.Text = "Enter Text";
            this.lblEnterText.Click += new System.EventHandler(this.lblEnterText_Click);
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(6, 106);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(28, 13);
            this.lblFont.TabIndex = 33;
            this.lblFont.Text = "Font";
            // 
            // checkBoxUpperCase
            // 
            this.checkBoxUpperCase.AutoSize = true;
            this.checkBoxUpperCase.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxUpperCase.Checked = true;
            this.checkBoxUpperCase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpperCase.Location = new System.Drawing.Point(72, 48);
            this.checkBoxUpperCase.Name = "checkBoxUpperCase";
            this.checkBoxUpperCase.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUpperCase.TabIndex = 31;
            this.checkBoxUpperCase.UseVisualStyleBackColor = true;
            this.checkBoxUpperCase.CheckedChanged += new System.EventHandler(this.checkBoxUpperCase_CheckedChanged);
            // 
            // gbShapeTools
            // 
            this.gbShapeTools.Controls.Add(this.cmbTriangleType);
            this.gbShapeTools.Controls.Add(this.lblTriangleType);
            this.gbShapeTools.Controls.Add(this.cmbArrowSize);
            this.gbShapeTools.Controls.Add(this.lblArrowSize);
            this.gbShapeTools.Controls.Add(this.cmbBorderColor);
            this.gbShapeTools.Controls.Add(this.lblBorderColor);
            this.gbShapeTools.Controls.Add(this.lblPenWidth);
            this.gbShapeTools.Controls.Add(this.checkBoxFilled);
            this.gbShapeTools.Controls.Add(this.cmbPenWidth);
            this.gbShapeTools.Location = new System.Drawing.Point(211, 38);
            this.gbShapeTools.Name = "gbShapeTools";
            this.gbShapeTools.Size = new System.Drawing.Size(292, 100);
            this.gbShapeTools.TabIndex = 20;
            this.gbShapeTools.TabStop = false;
            this.gbShapeTools.Text = "Shape Tools";
            // 
            // cmbTriangleType
            // 
            this.cmbTriangleType.FormattingEnabled = true;
            this.cmbTriangleType.Items.AddRange(new object[] {
            "Down",
            "Up"});
            this.cmbTriangleType.Location = new System.Drawing.Point(226, 43);
            this.cmbTriangleType.Name = "cmbTriangleType";
            this.cmbTriangleType.Size = new System.Drawing.Size(60, 21);
            this.cmbTriangleType.TabIndex = 22;
            this.cmbTriangleType.SelectedIndexChanged += new System.EventHandler(this.cmbTriangleType_SelectedIndexChanged);
            // 
            // lblTriangleType
            // 
            this.lblTriangleType.AutoSize = true;
            this.lblTriangleType.Location = new System.Drawing.Point(163, 46);
            this.lblTriangleType.Name = "lblTriangleType";
            this.lblTriangleType.Size = new System.Drawing.Size(45, 13);
            this.lblTriangleType.TabIndex = 21;
            this.lblTriangleType.Text = "Triangle";
            // 
            // cmbArrowSize
            // 
            this.cmbArrowSize.FormattingEnabled = true;
            this.cmbArrowSize.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cmbArrowSize.Location = new System.Drawing.Point(226, 19);
            this.cmbArrowSize.Name = "cmbArrowSize";
            this.cmbArrowSize.Size = new System.Drawing.Size(40, 21);
            this.cmbArrowSize.TabIndex = 20;
            this.cmbArrowSize.SelectedIndexChanged += new System.EventHandler(this.cmbArrowSize_SelectedIndexChanged);
            // 
            // lblArrowSize
            // 
            this.lblArrowSize.AutoSize = true;
            this.lblArrowSize.Location = new System.Drawing.Point(163, 22);
            this.lblArrowSize.Name = "lblArrowSize";
            this.lblArrowSize.Size = new System.Drawing.Size(57, 13);
            this.lblArrowSize.TabIndex = 19;
            this.lblArrowSize.Text = "Arrow Size";
            // 
            // cmbBorderColor
            // 
            this.cmbBorderColor.BackColor = System.Drawing.SystemColors.Window;
            this.cmbBorderColor.FormattingEnabled = true;
            this.cmbBorderColor.Items.AddRange(new object[] {
            "Same as Fill",
            "Amber",
            "Black",
            "White",
            "Red",
            "Green",
            "Blue"});
            this.cmbBorderColor.Location = new System.Drawing.Point(72, 70);
            this.cmbBorderColor.Name = "cmbBorderColor";
            this.cmbBorderColor.Size = new System.Drawing.Size(90, 21);
            this.cmbBorderColor.TabIndex = 18;
            this.cmbBorderColor.SelectedIndexChanged += new System.EventHandler(this.cmbBorderColor_SelectedIndexChanged);
            // 
            // lblBorderColor
            // 
            this.lblBorderColor.AutoSize = true;
            this.lblBorderColor.Location = new System.Drawing.Point(6, 70);
            this.lblBorderColor.Name = "lblBorderColor";
            this.lblBorderColor.Size = new System.Drawing.Size(65, 13);
            this.lblBorderColor.TabIndex = 17;
            this.lblBorderColor.Text = "Border Color";
            // 
            // lblPenWidth
            // 
            this.lblPenWidth.AutoSize = true;
            this.lblPenWidth.Location = new System.Drawing.Point(9, 19);
            this.lblPenWidth.Name = "lblPenWidth";
            this.lblPenWidth.Size = new System.Drawing.Size(57, 13);
            this.lblPenWidth.TabIndex = 16;
            this.lblPenWidth.Text = "Pen Width";
            // 
            // checkBoxFilled
            // 
            this.checkBoxFilled.AutoSize = true;
            this.checkBoxFilled.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxFilled.Location = new System.Drawing.Point(7, 47);
            this.checkBoxFilled.Name = "checkBoxFilled";
            this.checkBoxFilled.Size = new System.Drawing.Size(50, 17);
            this.checkBoxFilled.TabIndex = 14;
            this.checkBoxFilled.Text = "Filled";
            this.checkBoxFilled.UseVisualStyleBackColor = true;
            this.checkBoxFilled.CheckedChanged += new System.EventHandler(this.checkBoxFilled_CheckedChanged);
            // 
            // cmbPenWidth
            // 
            this.cmbPenWidth.FormattingEnabled = true;
            this.cmbPenWidth.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cmbPenWidth.Location = new System.Drawing.Point(72, 19);
            this.cmbPenWidth.Name = "cmbPenWidth";
            this.cmbPenWidth.Size = new System.Drawing.Size(40, 21);
            this.cmbPenWidth.TabIndex = 15;
            this.cmbPenWidth.SelectedIndexChanged += new System.EventHandler(this.cmbPenWidth_SelectedIndexChanged);
            // 
            // gbPageInfo
            // 
            this.gbPageInfo.Controls.Add(this.gbPageTimes);
            this.gbPageInfo.Location = new System.Drawing.Point(211, 283);
            this.gbPageInfo.Name = "gbPageInfo";
            this.gbPageInfo.Size = new System.Drawing.Size(200, 91);
            this.gbPageInfo.TabIndex = 21;
            this.gbPageInfo.TabStop = false;
            this.gbPageInfo.Text = "Page # 1";
            // 
            // gbPageTimes
            // 
            this.gbPageTimes.Controls.Add(this.label2);
            this.gbPageTimes.Controls.Add(this.label1);
            this.gbPageTimes.Controls.Add(this.numericUpDownPageOffTime);
            this.gbPageTimes.Controls.Add(this.lblPageOffTitle);
            this.gbPageTimes.Controls.Add(this.numericUpDownPageOnTime);
            this.gbPageTimes.Controls.Add(this.lblPageOnTitle);
            this.gbPageTimes.Location = new System.Drawing.Point(3, 25);
            this.gbPageTimes.Name = "gbPageTimes";
            this.gbPageTimes.Size = new System.Drawing.Size(194, 64);
            this.gbPageTimes.TabIndex = 25;
            this.gbPageTimes.TabStop = false;
            this.gbPageTimes.Text = "Page Times";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(139, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Seconds";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(139, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Seconds";
            // 
            // numericUpDownPageOffTime
            // 
            this.numericUpDownPageOffTime.DecimalPlaces = 2;
            this.numericUpDownPageOffTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownPageOffTime.Location = new System.Drawing.Point(64, 39);
            this.numericUpDownPageOffTime.Name = "numericUpDownPageOffTime";
            this.numericUpDownPageOffTime.Size = new System.Drawing.Size(74, 20);
            this.numericUpDownPageOffTime.TabIndex = 6;
            this.numericUpDownPageOffTime.ValueChanged += new System.EventHandler(this.numericUpDownPageOffTime_ValueChanged);
            // 
            // lblPageOffTitle
            // 
            this.lblPageOffTitle.AutoSize = true;
            this.lblPageOffTitle.Location = new System.Drawing.Point(6, 41);
            this.lblPageOffTitle.Name = "lblPageOffTitle";
            this.lblPageOffTitle.Size = new System.Drawing.Size(49, 13);
            this.lblPageOffTitle.TabIndex = 5;
            this.lblPageOffTitle.Text = "Page Off";
            // 
            // numericUpDownPageOnTime
            // 
            this.numericUpDownPageOnTime.DecimalPlaces = 2;
            this.numericUpDownPageOnTime.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownPageOnTime.Location = new System.Drawing.Point(64, 14);
            this.numericUpDownPageOnTime.Name = "numericUpDownPageOnTime";
            this.numericUpDownPageOnTime.Size = new System.Drawing.Size(74, 20);
            this.numericUpDownPageOnTime.TabIndex = 3;
            this.numericUpDownPageOnTime.ValueChanged += new System.EventHandler(this.numericUpDownPageOnTime_ValueChanged);
            // 
            // lblPageOnTitle
            // 
            this.lblPageOnTitle.AutoSize = true;
            this.lblPageOnTitle.Location = new System.Drawing.Point(6, 16);
            this.lblPageOnTitle.Name = "lblPageOnTitle";
            this.lblPageOnTitle.Size = new System.Drawing.Size(49, 13);
            this.lblPageOnTitle.TabIndex = 2;
            this.lblPageOnTitle.Text = "Page On";
            // 
            // btnCopyBackground
            // 
            this.btnCopyBackground.Image = ((System.Drawing.Image)(resources.GetObject("btnCopyBackground.Image")));
            this.btnCopyBackground.Location = new System.Drawing.Point(64, 18);
            this.btnCopyBackground.Name = "btnCopyBackground";
            this.btnCopyBackground.Size = new System.Drawing.Size(48, 37);
            this.btnCopyBackground.TabIndex = 27;
            this.btnCopyBackground.UseVisualStyleBackColor = true;
            this.btnCopyBackground.Click += new System.EventHandler(this.btnCopyBackground_Click);
            // 
            // btnShapesToBackground
            // 
            this.btnShapesToBackground.Image = ((System.Drawing.Image)(resources.GetObject("btnShapesToBackground.Image")));
            this.btnShapesToBackground.Location = new System.Drawing.Point(118, 19);
            this.btnShapesToBackground.Name = "btnShapesToBackground";
            this.btnShapesToBackground.Size = new System.Drawing.Size(50, 37);
            this.btnShapesToBackground.TabIndex = 28;
            this.btnShapesToBackground.UseVisualStyleBackColor = true;
            this.btnShapesToBackground.Click += new System.EventHandler(this.btnShapesToBackground_Click);
            // 
            // btnBackground
            // 
            this.btnBackground.Image = ((System.Drawing.Image)(resources.GetObject("btnBackground.Image")));
            this.btnBackground.Location = new System.Drawing.Point(9, 18);
            this.btnBackground.Name = "btnBackground";
            this.btnBackground.Size = new System.Drawing.Size(48, 37);
            this.btnBackground.TabIndex = 26;
            this.btnBackground.UseVisualStyleBackColor = true;
            this.btnBackground.Click += new System.EventHandler(this.btnBackground_Click);
            // 
            // btnPlay
            // 
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.Location = new System.Drawing.Point(7, 20);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(45, 32);
            this.btnPlay.TabIndex = 0;
            this.toolTip1.SetToolTip(this.btnPlay, "Play selected message");
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // gbBackGround
            // 
            this.gbBackGround.Controls.Add(this.btnBackground);
            this.gbBackGround.Controls.Add(this.btnCopyBackground);
            this.gbBackGround.Controls.Add(this.btnShapesToBackground);
            this.gbBackGround.Location = new System.Drawing.Point(211, 381);
            this.gbBackGround.Name = "gbBackGround";
            this.gbBackGround.Size = new System.Drawing.Size(173, 61);
            this.gbBackGround.TabIndex = 29;
            this.gbBackGround.TabStop = false;
            this.gbBackGround.Text = "Back Ground Image";
            // 
            // gbTestTools
            // 
            this.gbTestTools.Controls.Add(this.btnPlay);
            this.gbTestTools.Location = new System.Drawing.Point(18, 381);
            this.gbTestTools.Name = "gbTestTools";
            this.gbTestTools.Size = new System.Drawing.Size(178, 58);
            this.gbTestTools.TabIndex = 30;
            this.gbTestTools.TabStop = false;
            this.gbTestTools.Text = "Test Tools";
            // 
            // wSPDTToolStripMenuItem
            // 
            this.wSPDTToolStripMenuItem.Name = "wSPDTToolStripMenuItem";
            this.wSPDTToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.wSPDTToolStripMenuItem.Text = "WSPDT";
            this.wSPDTToolStripMenuItem.Click += new System.EventHandler(this.wSPDTToolStripMenuItem_Click);
            // 
            // ToolBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 500);
            this.Controls.Add(this.gbTestTools);
            this.Controls.Add(this.gbBackGround);
            this.Controls.Add(this.gbPageInfo);
            this.Controls.Add(this.gbShapeTools);
            this.Controls.Add(this.gbTextTools);
            this.Controls.Add(this.gbColorSelector);
            this.Controls.Add(this.gbDrawingTools);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ToolBox";
            this.Text = "ToolBox";
            this.Load += new System.EventHandler(this.ToolBox_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ToolBox_FormClosing);
            this.gbDrawingTools.ResumeLayout(false);
            this.gbColorSelector.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.gbTextTools.ResumeLayout(false);
            this.gbTextTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLineSpacing)).EndInit();
            this.gbShapeTools.ResumeLayout(false);
            this.gbShapeTools.PerformLayout();
            this.gbPageInfo.ResumeLayout(false);
            this.gbPageTimes.ResumeLayout(false);
            this.gbPageTimes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPageOffTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPageOnTime)).EndInit();
            this.gbBackGround.ResumeLayout(false);
            this.gbTestTools.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Delegates with empty file and pipe names, so ToolBox_Load takes the branch that creates
        /// a blank message.
        /// </summary>
        public ToolBox()
            : this("", "")
        {



        }

        /// <summary>
        /// Stores the startup arguments, builds the controls, fills the font list and the sign
        /// model table, sets default selections, and wires the color and tool selector callbacks.
        /// No message form exists yet, so the change handlers fired by the default selections below
        /// forward nothing.
        /// </summary>
        public ToolBox(string szInitialMessage, string szPipeName)
        {
            argumentFile = szInitialMessage;
            argumentPipeName = szPipeName;

            codeVersion = new Version(0, 1, 1);
            //Initialize a bunch of stuff
            InitializeComponent();

            // The tool selector gets a back reference to this toolbox before any callbacks are
            // installed.
            toolSelectorInstance.setOwner(this);



            // Sets the font count to 13 before reading it back, so the loop below walks exactly
            // that count.
            N_Fonts.Font_SetCnt(13);
            
            // Font numbers run from 1 to the count inclusive, so combo index 0 holds font 1; with
            // 13 fonts the combo gets 13 entries, at indices 0 through 12.
            for (int nFonts = N_Fonts.Font_GetCnt(), nFont = 1; nFont <= nFonts; nFont++)
            {
                string fontName = N_Fonts.Font_GetName(nFont);
                this.cmbFont.Items.Add(fontName);
            }

            // Assigning SelectedIndex raises SelectedIndexChanged, but currentActiveForm is still
            // null, so nothing reaches a message form.
            this.cmbFont.SelectedIndex = 0;
            this.checkBoxUpperCase.Checked = true;
            this.cmbJustification.SelectedIndex = 0;
            this.numericUpDownLineSpacing.Value = new decimal(1.0);

            signModels = new List<SignModel>();

            // Positions 0 through 11 match the New submenu handlers; for example, WEMB is added at
            // position 3 and wEMBToolStripMenuItem_Click calls newMessage(3).
            signModels.Add(new SignModel("WVTM-5C", 60, 32, 5));
            
            signModels.Add(new SignModel("WMMB", 48, 27, 1));           
            signModels.Add(new SignModel("WVTM", 48, 27, 1));
            signModels.Add(new SignModel("WEMB", 72, 40, 1));

            signModels.Add(new SignModel("WVMBM-10", 48, 30, 1));      
            signModels.Add(new SignModel("WVMBM-11", 48, 20, 1));
            
            signModels.Add(new SignModel("WVTMM-L", 60, 30, 1));
            signModels.Add(new SignModel("WVTMM-M", 48, 30, 1));
            signModels.Add(new SignModel("WVTMM-L-5C", 50, 24, 5));

           
            signModels.Add(new SignModel("WMTO", 56, 30, 1));
            signModels.Add(new SignModel("WVTMM-M-5C", 40, 24, 5));
            signModels.Add(new SignModel("WSPDT", 24, 20, 1));
            

            openFormList = new List<MessageForm>();

            // Default scale until setActiveMessageForm copies the scale of the first active form.
            nCurrentGraphicsScale = 3;

            // Runs checkBoxFilled_CheckedChanged with no active form, so the border color
            // visibility is set directly on the next lines.
            checkBoxFilled.Checked = true;

            this.lblBorderColor.Visible = true;
            this.cmbBorderColor.SelectedIndex = 0;
            this.cmbPenWidth.SelectedIndex = 0;

            bShiftKeyPressed = false;

            // Arrow size and triangle direction stay hidden until showArrowData or
            // showTriangleData reveals them; each keeps a valid first selection so its getter
            // returns 1 or direction index 0.
            this.lblArrowSize.Visible = false;
            this.cmbArrowSize.Visible = false;
            this.cmbArrowSize.SelectedIndex = 0;

            this.lblTriangleType.Visible = false;
            this.cmbTriangleType.Visible = false;
            this.cmbTriangleType.SelectedIndex = 0;

            // After this, color and tool picks in the child selectors land in updateColorSelection
            // and updateToolSelection.
            this.colorSelectorInstance.setColorSelectorCallback(new ColorSelector.updateColorSelection(this.updateColorSelection));

            this.toolSelectorInstance.setToolSelectorCallback(new ToolSelector.updateToolSelection(this.updateToolSelection));

            this.toolTip1.SetToolTip(this.btnBackground, "Add or edit background image");
            this.toolTip1.SetToolTip(this.btnCopyBackground, "Copy background from one page to others");
            this.toolTip1.SetToolTip(this.btnShapesToBackground, "Convert foreground shapes to background bitmap");


            this.toolTip1.SetToolTip(this.numericUpDownPageOnTime, "Change page on time");
            this.toolTip1.SetToolTip(this.numericUpDownPageOffTime, "Change page off time");
        
        }

        /// <summary>
        /// Set by the constructor and read in ToolBox_Load; a non-empty value means a file is
        /// opened at startup instead of a new message.
        /// </summary>
        public string ArgumentFile
        {
            get { return argumentFile; }
            set { argumentFile = value; }
        }

        /// <summary>
        /// When non-empty together with ArgumentFile, ToolBox_Load exports the opened message to
        /// this pipe and then exits the process.
        /// </summary>
        public string ArgumentPipeName
        {
            get { return argumentPipeName; }
            set { argumentPipeName = value; }
        }


        public Version getVersion()
        {

            return codeVersion;
        }

        public ToolSelector.ToolType getCurrentTool()
        {

            return currentSelectedTool;
        }

        public void setGraphicsScale(int nScale)
        {
            this.nCurrentGraphicsScale = nScale;


        }

        public MessageForm getActiveForm()
        {

            return currentActiveForm;
        }

        public int getGraphicsScale()
        {

            return nCurrentGraphicsScale;
        }

        /// <summary>
        /// Reads the shift state from the active message form, not from bShiftKeyPressed; returns
        /// false when no form is active.
        /// </summary>
        public bool isShiftKey()
        {
            bool isShift = false;

            if (null != currentActiveForm)
            {
                isShift = currentActiveForm.isShiftKeyPressed();
            }

            return isShift;
        }

        /// <summary>
        /// The copy group, template group, background bitmap and copy cursor below are plain stored
        /// references, so anything set here is shared by whichever form reads it next.
        /// </summary>
        public void setCopyGroup(DrawGroup cGroup)
        {
            this.copyGroup = cGroup;
        }

        public DrawGroup getCopyGroup()
        {
            return copyGroup;
        }

        public void setTemplateGroup(DrawGroup cGroup)
        {
            this.templateGroup = cGroup;
        }

        public DrawGroup getTemplateGroup()
        {
            return templateGroup;
        }

        public void setCopyBackground(System.Drawing.Bitmap bmCopy)
        {
            this.bmCopyBackground = bmCopy;
        }

        public System.Drawing.Bitmap getCopyBackground()
        {
            return bmCopyBackground;
        }

        public void setBackGroundCopyCursor(System.Windows.Forms.Cursor curs)
        {
            this.cursBackGroundCopy = curs;
        }

        public System.Windows.Forms.Cursor getBackGroundCopyCursor()
        {
            return cursBackGroundCopy;
        }

        /// <summary>
        /// Linear scan with case-sensitive string equality that returns the first matching position
        /// or -1. For example, "WVTM" returns 2, because "WVTM-5C" at position 0 is not equal to
        /// it, and "wvtm" returns -1.
        /// </summary>
        public int getIndexFromSignModel(string szModel)
        {

            int modelIndex = -1;

            for (int i = 0; i < signModels.Count; i++)
            {
                if (szModel == signModels[i].Model)
                {
                    modelIndex = i;
                    break;
                }
            }




            return modelIndex;
        }
       
        /// <summary>
        /// Only acts when the tool changes, so choosing the same tool again does not touch the
        /// selector control.
        /// </summary>
        public void setCurrentTool(ToolSelector.ToolType tool)
        {
            if (tool != this.currentSelectedTool)
            {
                currentSelectedTool = tool;

                this.toolSelectorInstance.setSelectedToolType(tool);
            }
        }


        /// <summary>
        /// Callback from ColorSelector; the pick is dropped when no message form is active.
        /// </summary>
        private void updateColorSelection(ColorSelection eColor)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.updateColorSelection(eColor);
            }
        }

        /// <summary>
        /// Callback from ToolSelector. The tool is always recorded, but the panel states and the
        /// message form are updated only when a form is active.
        /// </summary>
        private void updateToolSelection(ToolSelector.ToolType eToolType)
        {
            currentSelectedTool = eToolType;

            if (null != currentActiveForm)
            {
                switch (eToolType)
                {
                    // The text tool enables the text group but keeps the entry box disabled;
                    // selectTextEntry later enables it when a text object is being edited.
                    case ToolSelector.ToolType.Text:
                        {
                            this.gbTextTools.Enabled = true;
                            this.textBoxTextEntry.Enabled = false;
                           this.gbShapeTools.Enabled = true;
                        }
                        break;

                    // Every shape tool, as well as Pointer and Template, disables the text group.
                    // A tool type not listed in either case leaves both groups as they were.
                    case ToolSelector.ToolType.ColorBar:
                    case ToolSelector.ToolType.Diamond:
                    case ToolSelector.ToolType.Ellipse:
                    case ToolSelector.ToolType.Arrow:
                    case ToolSelector.ToolType.Line:
                    case ToolSelector.ToolType.Octagon:
                    case ToolSelector.ToolType.Pointer:
                    case ToolSelector.ToolType.Polygon:
                    case ToolSelector.ToolType.Rectangle:
                    case ToolSelector.ToolType.Template:
                    case ToolSelector.ToolType.Triangle:
                        {
                            this.gbTextTools.Enabled = false;
                            this.gbShapeTools.Enabled = true;
                        }
                        break;
                }
                // The message form is told about the new tool after the panel states are updated.
                currentActiveForm.updateToolSelection(eToolType);
            }


        }

        /// <summary>
        /// Makes activeForm the target of all toolbox edits. The previous form drops its selection
        /// when it differs from the new one, even if activeForm is null. A null argument leaves
        /// currentActiveForm unchanged.
        /// </summary>
        public void setActiveMessageForm(MessageForm activeForm)
        {
            if (null != currentActiveForm)
            {
                if (!currentActiveForm.Equals(activeForm))
                {
                    currentActiveForm.unSelectAll();
                }
            }

            if (null != activeForm)
            {
                this.currentActiveForm = activeForm;

                // The toolbox's scale and the number of colors offered by the color selector
                // follow the newly active form's sign.
                this.nCurrentGraphicsScale = activeForm.getGraphicsScale();

                colorSelectorInstance.setNColors(activeForm.getSignColors());
            }
        }

        public ToolSelector getToolSelector()
        {
            return this.toolSelectorInstance;
        }

        public string getText()
        {
            return textBoxTextEntry.Text;
        }

        public void setText(string szText)
        {
            textBoxTextEntry.Text = szText;
        }

        public string getSelectedText()
        {
            return textBoxTextEntry.SelectedText;
        }

        /// <summary>
        /// Disables every text entry control, leaving the group box's own enabled state to
        /// showTextData, showShapeData and showNoData.
        /// </summary>
        public void selectNonTextEntry()
        {
            this.textBoxTextEntry.Enabled = false;

            this.lblJustification.Enabled = false;
            this.cmbJustification.Enabled = false;

            this.lblLineSpacing.Enabled = false;
            this.numericUpDownLineSpacing.Enabled = false;


            this.checkBoxUpperCase.Enabled = false;
            this.cmbFont.Enabled = false;

        }

        /// <summary>
        /// Enables the entry box, upper case and font controls. Justification and line spacing are
        /// enabled only when the text already contains a newline, because they only matter for
        /// multi-line text.
        /// </summary>
        public void selectTextEntry()
        {


            this.textBoxTextEntry.Enabled = true;

            this.checkBoxUpperCase.Enabled = true;
            this.cmbFont.Enabled = true;

            this.lblJustification.Enabled = false;
            this.cmbJustification.Enabled = false;

            this.lblLineSpacing.Enabled = false;
            this.numericUpDownLineSpacing.Enabled = false;

            if (this.textBoxTextEntry.Text.Contains("\n"))
            {
                this.lblJustification.Enabled = true;
                this.cmbJustification.Enabled = true;

                this.lblLineSpacing.Enabled = true;
                this.numericUpDownLineSpacing.Enabled = true;
            }

            // Focuses the entry box and places the caret at the end with an empty selection, so
            // typing appends instead of replacing the text.
            this.textBoxTextEntry.Focus();
            this.textBoxTextEntry.Select(this.textBoxTextEntry.Text.Length, 0);




        }

        public bool getUpperCase()
        {
            return checkBoxUpperCase.Checked;
        }

        public void setUpperCase(bool bUpperCase)
        {
            checkBoxUpperCase.Checked = bUpperCase;
        }

        /// <summary>
        /// Returns the zero-based combo index, which is one less than the font number used to fill
        /// the combo in the constructor.
        /// </summary>
        public int getFontIndex()
        {
            return cmbFont.SelectedIndex;
        }

        public void setFontIndex(int nSelectedFontIndex)
        {

            cmbFont.SelectedIndex = nSelectedFontIndex;
        }

        public int getJustificationIndex()
        {

            return this.cmbJustification.SelectedIndex;
        }

        public void setJustificationIndex(int nSelectedJustificationIndex)
        {

            this.cmbJustification.SelectedIndex = nSelectedJustificationIndex;
        }

        /// <summary>
        /// Casting the spinner value to int truncates, though with no decimal places the value is
        /// already whole, in the range 1 to 6.
        /// </summary>
        public int getLineSpacing()
        {

            return (int)(this.numericUpDownLineSpacing.Value);
        }

        /// <summary>
        /// Values outside 1 to 6 make NumericUpDown throw ArgumentOutOfRangeException; a valid
        /// value raises ValueChanged, which forwards the spacing to the active form.
        /// </summary>
        public void setLineSpacing(int nLineSpacing)
        {

            this.numericUpDownLineSpacing.Value = nLineSpacing;
        }

        public ToolSelector.ToolType getSelectedTool()
        {

            return this.toolSelectorInstance.getSelectedToolType();
        }

        public ColorSelector getColorSelector()
        {
            return this.colorSelectorInstance;
        }

        public ColorSelection getSelectedColor()
        {

            return this.colorSelectorInstance.getSelectedColor();
        }

        /// <summary>
        /// Assumes an active form exists; the form decides whether the key is a control key, and
        /// the flag is read by the KeyPress handler that follows.
        /// </summary>
        private void textBoxTextEntry_KeyDown(object sender, KeyEventArgs e)
        {
            bControlKey = currentActiveForm.textEntryControlKey(e);
        }

        /// <summary>
        /// KeyDown runs before KeyPress for the same keystroke, so the flag reflects the current
        /// key; when it is set, Handled is cleared so the text box processes the character.
        /// </summary>
        private void textBoxTextEntry_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (bControlKey == true)
            {
                e.Handled = false;
            }


        }

        /// <summary>
        /// Re-evaluates the multi-line controls on every edit: a text with a newline enables
        /// justification and line spacing, and one without it disables them.
        /// </summary>
        private void textBoxTextEntry_TextChanged(object sender, EventArgs e)
        {
            this.lblJustification.Enabled = false;
            this.cmbJustification.Enabled = false;
            this.lblLineSpacing.Enabled = false;
            this.numericUpDownLineSpacing.Enabled = false;

            if (this.textBoxTextEntry.Text.Contains("\n"))
            {
                this.lblJustification.Enabled = true;
                this.cmbJustification.Enabled = true;
                this.lblLineSpacing.Enabled = true;
                this.numericUpDownLineSpacing.Enabled = true;
            }

            // Reapplies the casing mode from the checkbox so typed characters follow the current
            // upper case setting.
            if (checkBoxUpperCase.Checked == true)
            {
                textBoxTextEntry.CharacterCasing = CharacterCasing.Upper;
            }
            else
            {
                textBoxTextEntry.CharacterCasing = CharacterCasing.Normal;
            }

            // Forwards the full text, not just the change, to the active form.
            if (null != currentActiveForm)
            {
                currentActiveForm.textEntryChanged(textBoxTextEntry.Text);
            }
        }

        /// <summary>
        /// Keeps the text box casing in step with the checkbox and tells the active form about the
        /// new setting.
        /// </summary>
        private void checkBoxUpperCase_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxUpperCase.Checked == true)
            {
                textBoxTextEntry.CharacterCasing = CharacterCasing.Upper;
            }
            else
            {
                textBoxTextEntry.CharacterCasing = CharacterCasing.Normal;
            }

            if (null != currentActiveForm)
            {
                currentActiveForm.upperCaseChanged(checkBoxUpperCase.Checked);
            }
        }

        private void cmbFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.fontSelectionChanged(cmbFont.SelectedIndex);
            }
        }

        private void cmbJustification_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.justificationSelectionChanged(cmbJustification.SelectedIndex);
            }
        }

        private void numericUpDownLineSpacing_ValueChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.lineSpacingChanged((int)this.numericUpDownLineSpacing.Value);
            }

        }



        /// <summary>
        /// Enables text editing and disables shape editing, hides the arrow and triangle options,
        /// and applies the same newline rule as selectTextEntry to justification and line spacing.
        /// </summary>
        public void showTextData()
        {
            gbTextTools.Enabled = true;
            gbShapeTools.Enabled = false;

            lblJustification.Enabled = false;
            cmbJustification.Enabled = false;

            lblLineSpacing.Enabled = false;
            numericUpDownLineSpacing.Enabled = false;

            if (this.textBoxTextEntry.Text.Contains("\n"))
            {
                lblJustification.Enabled = true;
                cmbJustification.Enabled = true;

                lblLineSpacing.Enabled = true;
                numericUpDownLineSpacing.Enabled = true;
            }


            this.lblArrowSize.Visible = false;
            cmbArrowSize.Visible = false;

            this.lblTriangleType.Visible = false;
            this.cmbTriangleType.Visible = false;

            this.Invalidate();
        }

        /// <summary>
        /// Enables shape editing and hides the arrow and triangle options; showArrowData or
        /// showTriangleData must be called after this to reveal them for those shapes.
        /// </summary>
        public void showShapeData()
        {
            this.gbTextTools.Enabled = false;
            this.gbShapeTools.Enabled = true;


            this.lblArrowSize.Visible = false;
            this.cmbArrowSize.Visible = false;

            this.lblTriangleType.Visible = false;
            this.cmbTriangleType.Visible = false;

            this.Invalidate();
        }

        /// <summary>
        /// Disables both the text and shape groups; the visibility of the arrow and triangle
        /// options is left unchanged.
        /// </summary>
        public void showNoData()
        {
            gbTextTools.Enabled = false;
            gbShapeTools.Enabled = false;


            this.Invalidate();
        }

        /// <summary>
        /// Only reveals the arrow size controls; it does not enable the shape group, so it is meant
        /// to follow showShapeData.
        /// </summary>
        public void showArrowData()
        {
            this.lblArrowSize.Visible = true;
            cmbArrowSize.Visible = true;

        }

        public void showTriangleData()
        {
            this.lblTriangleType.Visible = true;
            cmbTriangleType.Visible = true;
        }

        public bool getFilled()
        {
            return checkBoxFilled.Checked;
        }

        public void setFilled(bool bFilled)
        {
            checkBoxFilled.Checked = bFilled;
        }

        /// <summary>
        /// Maps the combo position to a color in the order the items were added. For example, index
        /// 4 gives eCOLOR_RED. An unfilled shape always gets eCOLOR_NONE, whatever the combo shows,
        /// and an index of -1 also gives eCOLOR_NONE.
        /// </summary>
        public ColorSelection getBorderColor()
        {
            ColorSelection borderColor = ColorSelection.eCOLOR_NONE;

            if (checkBoxFilled.Checked)
            {
                switch (this.cmbBorderColor.SelectedIndex)
                {
                    case 0:
                        {
                            borderColor = ColorSelection.eCOLOR_NONE;
                        }
                        break;
                    case 1:
                        {
                            borderColor = ColorSelection.eCOLOR_AMBER;
                        }
                        break;
                    case 2:
                        {
                            borderColor = ColorSelection.eCOLOR_BLACK;
                        }
                        break;
                    case 3:
                        {
                            borderColor = ColorSelection.eCOLOR_WHITE;
                        }
                        break;
                    case 4:
                        {
                            borderColor = ColorSelection.eCOLOR_RED;
                        }
                        break;
                    case 5:
                        {
                            borderColor = ColorSelection.eCOLOR_GREEN;
                        }
                        break;
                    case 6:
                        {
                            borderColor = ColorSelection.eCOLOR_BLUE;
                        }
                        break;
                }

            }



            return borderColor;
        }

        /// <summary>
        /// The reverse of getBorderColor: any color not in the list falls back to index 0, "Same as
        /// Fill".
        /// </summary>
        public void setBorderColor(ColorSelection eBorderColor)
        {
            int nSel = 0;

            switch (eBorderColor)
            {
                case ColorSelection.eCOLOR_NONE:
                    {
                        nSel = 0;
                    }
                    break;
                case ColorSelection.eCOLOR_AMBER:
                    {
                        nSel = 1;
                    }
                    break;
                case ColorSelection.eCOLOR_BLACK:
                    {
                        nSel = 2;
                    }
                    break;
                case ColorSelection.eCOLOR_WHITE:
                    {
                        nSel = 3;
                    }
                    break;
                case ColorSelection.eCOLOR_RED:
                    {
                        nSel = 4;
                    }
                    break;
                case ColorSelection.eCOLOR_GREEN:
                    {
                        nSel = 5;
                    }
                    break;
                case ColorSelection.eCOLOR_BLUE:
                    {
                        nSel = 6;
                    }
                    break;
            }

            cmbBorderColor.SelectedIndex = nSel;
        }

        /// <summary>
        /// The combo holds 1 to 5 at indices 0 to 4, so the width is the index plus one; with
        /// nothing selected, index -1 gives 0.
        /// </summary>
        public int getPenWidth()
        {

            return (this.cmbPenWidth.SelectedIndex + 1);
        }

        /// <summary>
        /// nPenWidth 3 selects index 2. A width above 5 or below 0 gives an index outside the combo
        /// range, which ComboBox rejects with ArgumentOutOfRangeException, and 0 clears the
        /// selection.
        /// </summary>
        public void setPenWidth(int nPenWidth)
        {

            this.cmbPenWidth.SelectedIndex = (nPenWidth - 1);

        }

        /// <summary>
        /// Uses the same index plus one mapping as the pen width, over the values 1 to 5.
        /// </summary>
        public int getArrowSize()
        {

            return (this.cmbArrowSize.SelectedIndex + 1);
        }

        public void setArrowSize(int nArrowSize)
        {

            cmbArrowSize.SelectedIndex = (nArrowSize - 1);

        }

        /// <summary>
        /// Casts the combo index directly, so it relies on TriangleDirection's numeric values
        /// following the item order Down (0) and Up (1).
        /// </summary>
        public TriangleDirection getTriangleType()
        {

            return ((TriangleDirection)(this.cmbTriangleType.SelectedIndex));
        }

        public void setTriangleType(TriangleDirection eDirection)
        {
            this.cmbTriangleType.SelectedIndex = (int)eDirection;
        }

        /// <summary>
        /// Called to show another page's data. Each Value assignment raises ValueChanged, which
        /// writes the same time back to the active form. Times outside the spinner range, which is
        /// the default 0 to 100 because no Minimum or Maximum is set, throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void setPageData(int nPageNumber, decimal pageOnTime, decimal pageOffTime)
        {

            gbPageInfo.Text = "Page #" + nPageNumber.ToString();
            numericUpDownPageOnTime.Value = pageOnTime;
            numericUpDownPageOffTime.Value = pageOffTime;
        }










        /// <summary>
        /// Pushes the edited on time to the active form, which decides which page it applies to.
        /// </summary>
        private void numericUpDownPageOnTime_ValueChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.setPageOnTime(numericUpDownPageOnTime.Value);
            }
        }

        private void numericUpDownPageOffTime_ValueChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.setPageOffTime(numericUpDownPageOffTime.Value);
            }
        }

        /// <summary>
        /// Opens a modeless playback window over the active form's page editors; with no active
        /// form nothing happens.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                PlaybackDialog playDlg = new PlaybackDialog(currentActiveForm.pageEditors);
                playDlg.Show();
            }
        }

        /// <summary>
        /// The three background buttons only forward to the active form, which performs the edit,
        /// copy or conversion.
        /// </summary>
        private void btnBackground_Click(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.backGroundEdit();
            }
        }

        private void btnCopyBackground_Click(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.backGroundCopy();
            }
        }

        private void btnShapesToBackground_Click(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.backGroundFromShapes();
            }
        }



        /// <summary>
        /// Passes the width as index plus one, matching getPenWidth.
        /// </summary>
        private void cmbPenWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                this.currentActiveForm.setPenWidth(cmbPenWidth.SelectedIndex + 1);
            }
        }

        /// <summary>
        /// The border color only applies to filled shapes, so its controls are shown only while
        /// Filled is checked. Visibility is changed only when a form is active.
        /// </summary>
        private void checkBoxFilled_CheckedChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                this.currentActiveForm.setFilled(checkBoxFilled.Checked);

                if (!checkBoxFilled.Checked)
                {
                    this.lblBorderColor.Visible = false;
                    this.cmbBorderColor.Visible = false;
                }
                else
                {
                    this.lblBorderColor.Visible = true;
                    this.cmbBorderColor.Visible = true;
                }
            }
        }

        /// <summary>
        /// No color is passed; the handler only signals the active form that the border selection
        /// changed.
        /// </summary>
        private void cmbBorderColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.setBorderColor();
            }
        }

        private void cmbArrowSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.setArrowSize();
            }
        }

        private void cmbTriangleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != currentActiveForm)
            {
                currentActiveForm.setTriangleType();
            }
        }



        /// <summary>
        /// Each New submenu handler passes the position of its model in signModels; a new model
        /// needs its entry added to the list and a handler with the matching index.
        /// </summary>
        private void wVTM5CToolStripMenuItem_Click(object sender, EventArgs e)
        {


            newMessage(0);
        }

        private void wMMBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(1);
        }

        private void wVTMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(2);
        }

        private void wEMBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(3);
        }

        private void wVMBM_10_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(4);
        }

        private void wVMBM_11_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(5);
        }

        private void wVTMM_L_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(6);
        }

        private void wVTMM_M_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(7);
        }

        private void wVTMM_L_5C_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(8);
        }

        private void wMTOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(9);
        }

        private void wVTMMM5CToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(10);
        }

        private void wSPDTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.newMessage(11);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {

            docManager.OpenDocument("");

            showVersion();


        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveActiveMessage();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveAsActiveMessage();
        }

        private void recentFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //unhandled event
        }



        private void showVersion()
        {

            //Add the version number to the application titlebar

            this.Text = this.Text + " - Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

        }

        public void setShiftKeyState(bool bShift)
        {
            bShiftKeyPressed = bShift;
        }

        /// <summary>
        /// Shortcut that creates the message visibly.
        /// </summary>
        public MessageForm newMessage(int nIndex)
        {
            return newMessage(nIndex, true);
        }

        /// <summary>
        /// Requires docManager to exist, so it can only run after InitializeHelperObjects; nIndex
        /// must be a valid position in signModels, otherwise List indexing throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public MessageForm newMessage(int nIndex, bool bVisible)
        {



            MessageForm newForm = new MessageForm(signModels[nIndex]);
            // The form keeps its sign index so the model can be found again by position.
            newForm.setSignIndex(nIndex);

            // The current DocManager is handed to the new form, which keeps it for saving;
            // initializeDocManager then builds a fresh manager for the toolbox so the next new or
            // open does not reuse the form's manager.
            this.docManager.FormOwner = newForm;
            newForm.setDocManager(this.docManager);

            initializeDocManager();

            openFormList.Add(newForm);

            // The new form becomes active before its page editor selection is refreshed, so any
            // toolbox updates that this triggers go to the new form.
            setActiveMessageForm(newForm);
            newForm.setSelectedPageEditor(newForm.getSelectedPageEditor());
            // With bVisible false the form is created, registered and made active but neither
            // positioned nor shown.
            if (bVisible)
            {
                PositionForm(newForm);
                currentActiveForm.Show();
            }
            return newForm;
        }

        /// <summary>
        /// Creates the manager if none exists yet, so a file can be opened before ToolBox_Load has
        /// run; the opened form is built in docManager_LoadEvent.
        /// </summary>
        public void openMessage(string fileName)
        {
            if (docManager == null)
            {
                initializeDocManager();
            }
            this.docManager.OpenDocument(fileName);
            showVersion();
        }


        public void openMessage()
        {
            this.docManager.OpenDocument("");
            showVersion();
        }

        /// <summary>
        /// Saves through the active form's own manager; if the form has none, nothing is saved.
        /// Without an active form it falls back to the toolbox's manager.
        /// </summary>
        public void saveActiveMessage()
        {
            if (null != currentActiveForm)
            {
                DocManager formDocManager = currentActiveForm.getDocManager();

                if (null != formDocManager)
                {
                    formDocManager.SaveDocument(DocManager.SaveType.Save);
                }

            }
            else
            {
                docManager.SaveDocument(DocManager.SaveType.Save);
            }
        }

        /// <summary>
        /// For template saves the dialog filter is swapped to the template extension only for this
        /// one Save As, and the previous filter is put back afterwards.
        /// </summary>
        public void saveAsActiveMessage()
        {
            string oldExt = "";

            if (null != currentActiveForm)
            {
                DocManager formDocManager = currentActiveForm.getDocManager();
                if (null != formDocManager)
                {
                    if (this.saveOnlySelectedGraphics)
                    {
                        oldExt = formDocManager.DialogFilter;
                        formDocManager.DialogFilter = "LanteniaMessageGraphics templates (*.wgt)|*.wgt|All Files (*.*)|*.*";

                    }

                    formDocManager.SaveDocument(DocManager.SaveType.SaveAs);

                    if (this.saveOnlySelectedGraphics)
                    {
                        formDocManager.DialogFilter = oldExt;
                    }
                }
            }
            else
            {
                //call this directly if not using MessageForms


                if (this.saveOnlySelectedGraphics)
                {
                    oldExt = docManager.DialogFilter;
                    docManager.DialogFilter = "LanteniaMessageGraphics templates (*.wgt)|*.wgt|All Files (*.*)|*.*";

                }

                docManager.SaveDocument(DocManager.SaveType.SaveAs);

                if (this.saveOnlySelectedGraphics)
                {
                    docManager.DialogFilter = oldExt;
                }
            }
        }


        /// <summary>
        /// DocManager event handler method for the Load
        /// operation.
        /// </summary>
        /// <param name="sender">The event sender object</param>
        /// <param name="e">The SerializationEventArgs class that contains event data.</param>
        private void docManager_LoadEvent(object sender, SerializationEventArgs e)
        {
            // This event handler is called by DocManager when an open
            // file operation is initiated by the user.
            try
            {
                // Perform the deserialization, of a message window only.
                e.Formatter.Binder = new MessageBinder();
                // The binder is set before deserializing so MessageBinder controls type
                // resolution; the whole file is read as one MessageForm.
                MessageForm openedForm = (MessageForm)(e.Formatter.Deserialize(e.SerializationStream));

                // The loaded form is registered and made active through the toolbox singleton, the
                // same way newMessage does it.
                this.openFormList.Add(openedForm);

                Singleton.TOOLBOX.setActiveMessageForm(openedForm);

                openedForm.setSelectedPageEditor(openedForm.getSelectedPageEditor());

                // The manager that raised this event passes to the loaded form, and the toolbox
                // then builds a new one; new forms follow the same hand-off in newMessage.
                this.docManager.FormOwner = openedForm;
                openedForm.setDocManager(this.docManager);

                initializeDocManager();

                PositionForm(openedForm);
                openedForm.Show();

            }
            catch (ArgumentNullException exc)
            {
                // Each caught failure shows the file name and reason and sets e.Error; other
                // exception types are not caught here.
                HandleLoadException(exc, e);
            }
            catch (SerializationException exc)
            {

                HandleLoadException(exc, e);
            }
            catch (SecurityException exc)
            {
                HandleLoadException(exc, e);
            }
        }

        /// <summary>
        /// DocManager event handler method for the Save
        /// operation.
        /// </summary>
        /// <param name="sender">The event sender object</param>
        /// <param name="e">The SerializationEventArgs class that contains event data.</param>
        private void docManager_SaveEvent(object sender, SerializationEventArgs e)
        {
            // This event handler is called by DocManager when a new 
            // save operation is initiated by the user.
            // The steps to perform the operation are:
            //  1) Call the SerializationEventArgs IFormatter.Serialize() method to 
            //     perform the serialization.
            //  2) Close the SerializationStream by calling SerializationStream.Close().
            try
            {
                // The file name is captured before serializing because it is needed afterwards to
                // find the template directory.
                String fileName = e.FileName;

                // Serializes currentActiveForm, not the form that owns the manager raising the
                // event, so the active form must be the one being saved.
                e.Formatter.Serialize(e.SerializationStream, currentActiveForm);
                // Close the e.SerializationStream.
                e.SerializationStream.Close();

                //save the template directory path if saving template file(s)
                if (saveOnlySelectedGraphics)
                {
                    // Stores only the folder part of the saved path as the template directory.
                    FileInfo fInfo = new FileInfo(fileName);
                    TemplateSelectionForm.saveTemplateDirectory(fInfo.DirectoryName);
                }
            }
            catch (ArgumentNullException exc)
            {
                HandleSaveException(exc, e);
            }
            catch (SerializationException exc)
            {

                HandleSaveException(exc, e);
            }
            catch (SecurityException exc)
            {
                HandleSaveException(exc, e);
            }
        }

        /// <summary>
        /// Startup order: the managers must exist before any open or new message, and window state
        /// is restored next. Then either the command-line file is opened, or a blank message of the
        /// first sign model is created.
        /// </summary>
        private void ToolBox_Load(object sender, EventArgs e)
        {
            // Initialize the DocManager component and 
            // the DragDropManager component. Also, initialize the 
            // MruManager.
            InitializeHelperObjects();

            // Initialize the PersistWindowState object so that the
            // size and position of the window persists across executions
            // of the application.
            persistState = new PersistWindowState(registryPath, this);

            // A non-empty ArgumentFile takes priority over creating a new message.
            if (ArgumentFile.Length > 0)
            {
                //open the file if one was passed on the command line

                docManager.OpenDocument(ArgumentFile);


                //export to pipe if one was passed on the command line
                if ("" != ArgumentPipeName)
                {

                    // Exports the form that loading made active and then ends the process with
                    // code 0. This happens inside Load, before the toolbox is shown, and the
                    // FormClosing save prompt never runs.
                    currentActiveForm.exportToPipe(ArgumentPipeName);
                    //exit if exporting to pipe
                    Environment.Exit(0);


                }

            }
            else
            {
                // newMessage already positions its visible form; this call places it again using
                // the same toolbox location.
                PositionForm(this.newMessage(0));
            }

            //Add the version number to the application titlebar
            showVersion();

        }

        /// <summary>
        /// Builds a new DocManager on each call, owned by this toolbox and using the message file
        /// filter, then subscribes its handlers and starts a new document. Any previous manager
        /// stays with the form it was given to.
        /// </summary>
        private void initializeDocManager()
        {
            DocManagerData docManagerData = new DocManagerData();
            docManagerData.FormOwner = this;
            docManagerData.UpdateTitle = true;
            docManagerData.FileDialogFilter = "LanteniaMessageGraphics files (*.wgr)|*.wgr|All Files (*.*)|*.*";
            docManagerData.NewDocName = ""; //MessageForm should override this
            docManagerData.RegistryPath = registryPath;

            //Create the DocManager object
            docManager = new DocManager(docManagerData);
            // Registers the file type with the shell through DocManager, under the same registry
            // path.
            docManager.RegisterFileType("wgr", "wgrfile", "Lantenia Message Graphics File");

            // Register the SaveEvent(), LoadEvent(), OpenEvent(), 
            // DocChangedEvent() and ClearEvent() event handlers.

            // The SaveEvent() ocurrs when the application 
            // has to perform a save operation. The LoadEvent() occurs 
            // when the application has to load data from a file.
            docManager.SaveEvent += new SaveEventHandler(docManager_SaveEvent);
            docManager.LoadEvent += new LoadEventHandler(docManager_LoadEvent);

            // The OpenFileEvent() event occurs after the application
            // has opened a file, either by using the Open menu, the 
            // New menu or from a drag and drop operation, or from 
            // a most recently used file operation.
            docManager.OpenEvent += (sender, e) => {
                // Updates the recent files list after each open, adding the file on success and
                // removing it on failure. mruManager is read when the event fires, so it is
                // created after the first call to this method.
                if (e.Succeeded) mruManager.Add(e.FileName);
                else mruManager.Remove(e.FileName);
            };

            // The DocChangedEvent() event occurs after the application 
            // has marked a file as changed or unchanged.
            docManager.DocChangedEvent += (o, e) => { };

            // The ClearEvent() event occurs after the application 
            // performs a New Document request.
            docManager.ClearEvent += (o, e) => { };

            // Start a new document.
            docManager.NewDocument();

        }



        /// <summary>
        /// Must run before any new message or open, since those dereference docManager;
        /// ToolBox_Load calls it first.
        /// </summary>
        public void InitializeHelperObjects()
        {

            // Create the DocManager object and register the SaveEvent(),
            // LoadEvent(), OpenEvent(), DocChangedEvent() and ClearEvent()
            // event handlers.
            initializeDocManager();


            // Create the DragDropManager object and register its custom
            // event handler for the drag and drop operation.
            dragDropManager = new DragDropManager(this);
            // Only the first dropped file is opened; any others in the drop are ignored.
            dragDropManager.FileDroppedEvent += (sender, e) => {
                OpenDocument(e.FileArray.GetValue(0).ToString());

                //Add the version number to the application titlebar
                showVersion();


            };

            // Create the MruManager object, initialize it and register its
            // event handler so that the form can respond to user selections
            // of files from the Most Recently Used list.
            // The MruManager will manage the dynamic creation of most recently
            // used files and menu items.
            mruManager = new MruManager();
            // Initialize the MruManager object to reference the Mru menu item 
            // object, the parent menu item and the registry path.
            mruManager.Initialize(this, recentFilesToolStripMenuItem, fileToolStripMenuItem, registryPath);
            // Selecting a recent file opens it through the same path as drag and drop.
            mruManager.MruOpenEvent += (sender, e) => {
                OpenDocument(e.FileName);

                //Add the version number to the application titlebar
                showVersion();
            };
        }






        /// <summary>
        /// Handles load exceptions. Simply traps the exception
        /// message and displays it in a MessageBox.
        /// <param name="ex">The exception that occurred.</param>
        /// <param name="e">The SerializationEventArgs data container.</param>
        /// </summary>
        private void HandleLoadException(Exception ex, SerializationEventArgs e)
        {
            MessageBox.Show(this, "Open File operation failed. File name: " + e.FileName +
                "\nReason: " + ex.Message, Application.ProductName);
            // Setting Error tells DocManager the operation failed after the user has seen the
            // message.
            e.Error = true;
        }

        /// <summary>
        /// Handles save exceptions. Simply traps the exception
        /// message and displays it in a MessageBox.
        /// <param name="ex">The exception that occurred.</param>
        /// <param name="e">The SerializationEventArgs data container.</param>
        /// </summary>
        private void HandleSaveException(Exception ex, SerializationEventArgs e)
        {
            MessageBox.Show(this, "Save File operation failed. File name: " + e.FileName +
                "\nReason: " + ex.Message, Application.ProductName);
            e.Error = true;
        }

        /// <summary>
        /// Helper method for opening a document file from a drag and drop operation
        /// or a most recently used file operation.
        /// </summary>
        /// <param name="file">The file name of the document to open.</param>
        public void OpenDocument(string file)
        {
            // Uses whichever DocManager the toolbox currently holds, which is always the newest
            // one built by initializeDocManager.
            docManager.OpenDocument(file);
            showVersion();
        }

        /// <summary>
        /// Only creates or opens the settings key and closes it again; no values are read. Registry
        /// errors are written to the trace output instead of being shown.
        /// </summary>
        private void LoadSettingsFromRegistry()
        {
            try
            {
                RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(registryPath);
                settingsKey.Close();
            }
            catch (ArgumentNullException exc)
            {
                HandleRegistryException(exc);
            }
            catch (SecurityException exc)
            {
                HandleRegistryException(exc);
            }
            catch (ArgumentException exc)
            {
                HandleRegistryException(exc);
            }
            catch (ObjectDisposedException exc)
            {
                HandleRegistryException(exc);
            }
            catch (UnauthorizedAccessException exc)
            {
                HandleRegistryException(exc);
            }
        }

        /// <summary>
        /// Like LoadSettingsFromRegistry, it only makes sure the key exists and writes no values;
        /// ArgumentNullException is not among the caught types here.
        /// </summary>
        private void SaveSettingsToRegistry()
        {
            try
            {
                RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(registryPath);
                settingsKey.Close();
            }
            catch (SecurityException exc)
            {
                HandleRegistryException(exc);
            }
            catch (ArgumentException exc)
            {
                HandleRegistryException(exc);
            }
            catch (ObjectDisposedException exc)
            {
                HandleRegistryException(exc);
            }
            catch (UnauthorizedAccessException exc)
            {
                HandleRegistryException(exc);
            }
        }

        /// <summary>
        /// Handles exceptions for the Registry operations. Simply writes
        /// the exception message to debug output.
        /// </summary>
        /// <param name="ex">The exception.</param>
        private void HandleRegistryException(Exception ex)
        {
            // Failures are reported only through Trace, so they never interrupt the user.
            Trace.WriteLine("Registry operation failed: " + ex.Message);
        }




        /// <summary>
        /// Only a close started by the user asks the toolbox's current DocManager whether it may
        /// close; a false answer cancels the close.
        /// </summary>
        private void ToolBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {

                // Prompt the user to save changed files if necessary. Use a
                // CloseDocument method, since our document was opened and
                // possibly changed.
                if (!docManager.CloseDocument())
                    e.Cancel = true;
            }
            // Runs on every close attempt, including one that was just cancelled.
            SaveSettingsToRegistry();
        }

        /// <summary>
        /// Puts the child to the left of the toolbox, aligned to its top, when the child fits with
        /// room to spare; otherwise puts it just right of the toolbox. For example, toolbox X 700
        /// and child width 500 give X 200, while toolbox X 300 and width 559 with a child width of
        /// 500 give 300 + 559 = 859.
        /// </summary>
        private void PositionForm(System.Windows.Forms.Form childForm)
        {
            int displayHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int displayWidth = Screen.PrimaryScreen.WorkingArea.Width;

            Point toolBoxLocation = this.Location;
            int newX;
            int newY;
            int toolBoxHeight = this.Height;
            int toolBoxWidth = this.Width;

            int childHeight = childForm.Height;
            int childWidth = childForm.Width;

            // The test is strict, so a child that would land exactly at X 0 goes to the right
            // instead.
            if ((toolBoxLocation.X - childWidth) > 0)
            {
                newX = toolBoxLocation.X - childWidth;
                newY = toolBoxLocation.Y;
            }
            else
            {
                newX = toolBoxLocation.X + toolBoxWidth;
                newY = toolBoxLocation.Y;
            }
            childForm.Location = new Point(newX, newY);
        }

        public void showTemplateSelectionForm()
        {


            // Uses the shared TemplateSelectionForm instance, so repeated calls show the same
            // window rather than opening new ones.
            templateSelectionForm = TemplateSelectionForm.Instance;

            templateSelectionForm.Show();

        }

        private void lblEnterText_Click(object sender, EventArgs e)
        {

        }


    }
}
