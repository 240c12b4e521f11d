/*
 * Turns a picture into a small bitmap of sign colors and lets the user touch it up by hand. A
 * loaded image (a dropped file, a pasted image or a pasted file) is kept as bmOriginal and mapped
 * pixel by pixel to the nearest sign color in bmOriginalMapped. Both are fitted into a preview of
 * at most 300 pixels a side and resized to the chosen scale percent, giving bmScaled and
 * bmScaledMapped. Dragging the crop box cuts an nWidth by nHeight window out of both, giving
 * bmCropped and bmMapped, which callers read through getMappedBitmap. Edit mode draws on a copy,
 * bmEdit, with pencil, fill, Shift lines, rectangle copy and paste, clear, negative and Ctrl-Z
 * undo, and only Accept copies it back into bmMapped; bool flags shared by the mouse, key and
 * button handlers decide what a click means.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static ColorMessageTools.LanteniaGraphics;
using System.Collections.Generic;
using colortools;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.IO;
using System.Runtime.Serialization;

namespace ColorMessageTools
{
	public class BackgroundEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlOriginalImage;
		private System.Windows.Forms.Panel pnlMappedImage;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel pnlCroppedImage;
        private Button btnEditBitmap;
        /// <summary>
        /// scaleSelector and contrastSelector report percentages through the callbacks set in
        /// Initialize; they are shown outside edit mode and hidden inside it, while
        /// colorSelectorInstance is the reverse.
        /// </summary>
        private PercentSelector scaleSelector;
        private ColorSelector colorSelectorInstance;
        private GroupBox gbCroppedImage;
        private GroupBox gbMappedToSign;
        private GroupBox gbOriginalImage;
        private Panel pnlHelpText;
        private Label lblHelp;
        private ToolTip toolTip1;
        private Button btnDiscardEdits;
        private Button btnFillBrush;
        private Button btnClearScreen;
        private MagnificationSelector magnificationSelector;
        private Button btnPencilBrush;
        private Button btnRectSel;
        private Button btnNegative;
        private PercentSelector contrastSelector;
        private Label lblCursorCoordinates;

        /// <summary>
        /// Size limit of the original-image preview; initImage shrinks larger pictures to fit it,
        /// and for smaller pictures uses it to set the largest percentage the scale selector
        /// offers.
        /// </summary>
        private const int nOriginalMaxWidth  = 300;
        private const int nOriginalMaxHeight = 300;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Key prefix for the serialized bitmap; the order number is appended, so order 3 is stored
        /// under "Background3".
        /// </summary>
        const string entryBackground   = "Background";

        /// <summary>
        /// Current size in pixels of bmScaled and bmScaledMapped; the original-panel paint outlines
        /// this area after a scale change.
        /// </summary>
        private int nScaleX;
        private int nScaleY;
        /// <summary>
        /// Bitmap coordinates of the last mouse release on the mapped panel in edit mode, used as
        /// the start point of Shift lines.
        /// </summary>
        private int nCurrentEditPointX;
        private int nCurrentEditPointY;
        /// <summary>
        /// Size of the picture after fitting it into the preview limits; scale percentages are
        /// applied to this size, not to the file's own size.
        /// </summary>
        private int nOriginalScaledX;
        private int nOriginalScaledY;
        /// <summary>
        /// Contrast percentage; mapColorRGB multiplies the distance to black by nContrast/100
        /// before comparing it with the other colors.
        /// </summary>
        private int nContrast;
        /// <summary>
        /// True from a press on the original panel until its release; while set, mouse moves drag
        /// the crop box.
        /// </summary>
        private bool bCropping;
        /// <summary>
        /// Whether the original panel's paint draws the crop box; cleared during a drag, when the
        /// crop cursor already shows the box.
        /// </summary>
        private bool bDrawCropBox;
        /// <summary>
        /// Set after a scale change so the next paint of the original panel outlines the scaled
        /// area in white and updates the crop box limits; that paint clears it again.
        /// </summary>
        private bool bScaling;
        private bool bEditing;
        /// <summary>
        /// Set by a press on the mapped panel in pencil or selection mode and cleared on release,
        /// on enter and on leave; pencil moves draw and selection moves resize only while it is
        /// set.
        /// </summary>
        private bool bMouseDown;
        private bool bShowingCropCursor;
        /// <summary>
        /// Kept in a field because the mouse handlers need the Shift state between key events.
        /// </summary>
        private bool bShiftKey;
        /// <summary>
        /// Edit tools: bFilling selects flood fill, bEditRectSelect rectangle selection and
        /// bPasteRect pasting of bmCopy; with none set the pencil is used. MouseDown tests them in
        /// the order selection, fill, paste.
        /// </summary>
        private bool bFilling;
        private bool bEditRectSelect;
        private bool bPasteRect;
        /// <summary>
        /// Selection rectangle in mapped-panel pixels, not bitmap pixels; Ctrl-C divides by
        /// nDisplayScale to find the bitmap area. It starts at 1 by 1 so the first outline has a
        /// size.
        /// </summary>
        private int nEditSelectLeft;
        private int nEditSelectTop;
        private int nEditSelectWidth;
        private int nEditSelectHeight;
		/// <summary>
		/// Loaded picture at full size; null until an image is loaded, which several handlers test
		/// to know whether there is anything to crop.
		/// </summary>
		private System.Drawing.Bitmap bmOriginal;
        /// <summary>
        /// bmOriginal with every pixel replaced by its nearest sign color.
        /// </summary>
        private System.Drawing.Bitmap bmOriginalMapped;
        /// <summary>
        /// Preview-sized versions of bmOriginal and bmOriginalMapped at the current scale; the crop
        /// box cuts from these.
        /// </summary>
        private System.Drawing.Bitmap bmScaled;
        private System.Drawing.Bitmap bmScaledMapped;
		/// <summary>
		/// Sign-sized result; it is replaced rather than drawn on by each crop, scale or contrast
		/// change, by setMappedImage and LoadFromStream, and by Accept while editing.
		/// </summary>
		private System.Drawing.Bitmap bmMapped;
        /// <summary>
        /// Working copy in edit mode; each change pushes the previous bitmap onto
        /// mappedBitmapChangeHistory and draws on a new copy.
        /// </summary>
        private System.Drawing.Bitmap bmEdit;
        /// <summary>
        /// Copy of bmEdit taken at each mouse release in edit mode; Shift-line previews start from
        /// it and releasing Shift restores it, so only the latest preview line is seen.
        /// </summary>
        private System.Drawing.Bitmap bmEditSave;
        /// <summary>
        /// nWidth by nHeight cut of bmScaled at the crop box, shown unmapped in the cropped panel;
        /// it is non-null only once an image has been loaded.
        /// </summary>
        private System.Drawing.Bitmap bmCropped;
        /// <summary>
        /// Picture of the crop box, turned into the cursor while dragging.
        /// </summary>
        private System.Drawing.Bitmap bmCropCursor;
        /// <summary>
        /// Last Ctrl-C selection, pasted centered on the click point; a 1 by 1 bitmap until
        /// something is copied.
        /// </summary>
        private System.Drawing.Bitmap bmCopy;
		private CropBox cropBox;
        private LanteniaGraphics signGraphics;
        /// <summary>
        /// Magnification of the cropped and mapped panels; every mapped-panel mouse position is
        /// divided by it to get bitmap coordinates.
        /// </summary>
        private int nDisplayScale;
        private Color prevMappedPanelColor;
        private Color prevOriginalPanelColor;
        private Color colorActivePanel;
        /// <summary>
        /// Undo stack of bitmaps replaced by edits; Ctrl-Z pops the last one back into bmEdit.
        /// </summary>
        List<System.Drawing.Bitmap> mappedBitmapChangeHistory;
        /// <summary>
        /// Used with BeginInvoke so a dropped file is opened after the drop handler returns.
        /// </summary>
        private DelagateOpenFile m_DelagateOpenFile;
        private MapFill myMapFill;
        private int nWidth;
        private int nHeight;
        private int nColors;

        /// <summary>
        /// The sizes are stored before Initialize because Initialize builds bmMapped, the crop box
        /// and the sign graphics from them.
        /// </summary>
        public BackgroundEditor(int nWidth, int nHeight, int nColors)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.nWidth  = nWidth;
            this.nHeight = nHeight;
            this.nColors = nColors;
            // Lets the form see key presses before the focused child control, so Ctrl-Z, Ctrl-C,
            // Ctrl-V, Shift and Escape work wherever focus is.
            this.KeyPreview = true;
            // The group boxes' colors are saved here, before Initialize highlights either one, so
            // highlightEditRegion and highlightCropRegion can restore them.
            prevMappedPanelColor  = gbMappedToSign.BackColor;
            prevOriginalPanelColor = gbOriginalImage.BackColor;
            colorActivePanel = SystemColors.ActiveBorder;
            mappedBitmapChangeHistory = new List<System.Drawing.Bitmap>();
            nCurrentEditPointX = 0;
            nCurrentEditPointY = 0;
            bShiftKey = false;
            bFilling = false;
            bEditing = false;
            bEditRectSelect = false;
            bPasteRect = false;
            nEditSelectLeft = 0;
            nEditSelectTop = 0;
            nEditSelectWidth = 1;
            nEditSelectHeight = 1;
            // A 1 by 1 placeholder so setEditCursor has a bitmap to size the paste cursor from
            // before anything is copied.
            bmCopy = new Bitmap(1,1);
            
            showHelp( HelpSelection.eHELP_NONE );
            myMapFill = new MapFill( nWidth, nHeight );
            bmEditSave = null;
            // Initialize ends edit mode, which relies on the label, selectors and buttons created
            // by InitializeComponent above.
            Initialize();

            m_DelagateOpenFile = new DelagateOpenFile(OpenBackgroundImageFile);
            this.DoubleBuffered = true;


            // Add tool tips to buttons
            toolTip1.SetToolTip(btnEditBitmap,   "Edit final bitmap image");
            toolTip1.SetToolTip(btnDiscardEdits, "Discard bitmap edits");
            toolTip1.SetToolTip(btnOK,           "Accept bitmap image");
            toolTip1.SetToolTip(btnCancel,       "Discard changes");
            toolTip1.SetToolTip(magnificationSelector, "Set magnification of final image");
            toolTip1.SetToolTip(btnFillBrush,    "Fill an area with selected color");
            toolTip1.SetToolTip(btnPencilBrush,  "Draw with selected color");
            toolTip1.SetToolTip(btnClearScreen,  "Clear bitmap");
            toolTip1.SetToolTip(btnNegative,     "Invert Colors");
            toolTip1.SetToolTip(btnRectSel,      "Select Area");

            colorSelectorInstance.setNColors(nColors);
            scaleSelector.setLabels("Scale", "Select Scale", "Current Scale");
            contrastSelector.setLabels("Contrast", "Select Contrast", "Current Contrast");
            // 100 leaves the distance to black unweighted.
            nContrast = 100;
            contrastSelector.setValue(nContrast);
            lblCursorCoordinates.Visible = false;

        }
        #region Serialization
        /// <summary>
        /// Reads the bytes stored under the key built from orderNumber and decodes them into
        /// bmMapped. The MemoryStream is left open, which a Bitmap built from a stream needs for as
        /// long as it is used.
        /// </summary>
        public virtual void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            string sBackground = entryBackground + orderNumber.ToString() ;
            Byte [] imageByte = (Byte []) info.GetValue( sBackground, typeof(Byte[]) );
            MemoryStream ms = new MemoryStream( imageByte );
            bmMapped = new Bitmap( ms );

        }
        /// <summary>
        /// Writes bmMapped as BMP bytes under the same key LoadFromStream reads, so both must be
        /// called with the same orderNumber.
        /// </summary>
        public virtual void SaveToStream(SerializationInfo info, int orderNumber)
        {
            string sBackground = entryBackground + orderNumber.ToString() ;
            MemoryStream ms = new MemoryStream();
            bmMapped.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp );
            info.AddValue( sBackground, ms.ToArray() );
        }
        #endregion
        /// <summary>
        /// Resets scaling and contrast to their starting values without touching the bitmaps;
        /// initImage calls it before computing the real preview size.
        /// </summary>
        public void initScale()
        {
            nScaleX = 1;
            nScaleY = 1;
            nOriginalScaledX = 1;
            nOriginalScaledY = 1;
            bCropping = false;
            bDrawCropBox = true;
            bScaling  = false;
            scaleSelector.setValue(100);
            nContrast = 100;
            contrastSelector.setValue(nContrast);
        }

        /// <summary>
        /// Resets the editor to an empty state: no picture, a new sign-sized bmMapped, a new crop
        /// box with its cursor bitmap, and the selector callbacks. The style flags make the form
        /// paint itself double buffered.
        /// </summary>
        public void Initialize()
		{   
			 SetStyle(ControlStyles.UserPaint |
				 ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);

            bmOriginal = null;
            bmOriginalMapped = null;
            bmScaled = null;
            bmScaledMapped = null;
            bmMapped = new Bitmap(nWidth,nHeight);
            LanteniaGraphics.clearBitmap(bmMapped);

			bmCropped  = null;
            endEditBitmap();

            bShowingCropCursor = false;
			cropBox = new CropBox(nWidth, nHeight);
            // The crop box is drawn once into a bitmap of the cursor size; a press on the original
            // panel turns that bitmap into the drag cursor.
            bmCropCursor = new Bitmap( cropBox.getCursorSize().Width, cropBox.getCursorSize().Height );
            cropBox.draw(Graphics.FromImage(bmCropCursor) );

            signGraphics = new LanteniaGraphics( nWidth, nHeight );

            // The selectors call back into this form on each change; the bool in the scale and
            // contrast callbacks tells whether the mouse was released.
            scaleSelector.setScaleValueCallback( new PercentSelector.updateScaleValue(updateScaleValue) );
            contrastSelector.setScaleValueCallback( new PercentSelector.updateScaleValue(updateContrastValue) );

            colorSelectorInstance.setColorSelectorCallback( new ColorSelector.updateColorSelection(updateColorSelection) );
            magnificationSelector.setMagnificationSelectorCallback( new MagnificationSelector.updateMagnificationSelection(updateMagnificationSelection) );

            initScale();
        }
        /// <summary>
        /// Sets the mapped image to a copy of an existing bitmap
        /// </summary>
        /// <param name="bmp">
        /// Bitmap image already matching the sign colors
        /// </param>
        public void setMappedImage(System.Drawing.Bitmap bmp)
        {
            // new Bitmap(bmp) makes a separate bitmap, so later changes here do not alter the
            // caller's image.
            bmMapped = new Bitmap( bmp );

        }
        /// <summary>
        /// Current scaled preview size in pixels (nScaleX, nScaleY), not a percentage.
        /// </summary>
        public Size getScale()
        {
            Size scale = new Size( nScaleX, nScaleY );
            return scale;
        }
        /// <summary>
        /// Returns the field itself, not a copy; cleanOnExit leaves it in place so it can be read
        /// after the form closes.
        /// </summary>
        public System.Drawing.Bitmap getMappedBitmap()
        {
            return bmMapped;
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void BackgroundEditor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
             
		}

        /// <summary>
        /// Fitted preview size, before the scale percentage is applied.
        /// </summary>
        private Size getOriginalImageSize()
        {
            Size size = new Size(nOriginalScaledX, nOriginalScaledY);
            return size;
        }
		/// <summary>
		/// Draws the scaled preview at the top left, then the crop box unless a drag is running.
		/// After a scale change it outlines the new scaled area and limits the crop box to it;
		/// clearing bScaling afterwards makes this happen once per change.
		/// </summary>
		private void pnlOriginalImage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            if( null != bmScaled )
            {
                e.Graphics.DrawImage( bmScaled, 0, 0 );
                if( bDrawCropBox )
                    cropBox.draw( e.Graphics );
                if( bScaling )
                {
                    Rectangle r = new Rectangle( 0, 0, nScaleX, nScaleY );
                    Pen p = new Pen( Color.White );
                    e.Graphics.DrawRectangle( p, r );
                    cropBox.setMaxSizes( nScaleX, nScaleY );
                }
                bScaling = false;
            }
            
		}

        /// <summary>
        /// Nearest-neighbor drawing without smoothing makes each sign pixel a solid square
        /// nDisplayScale wide: one bitmap column at magnification 4 fills 4 panel columns. In edit
        /// mode bmEdit is drawn instead of bmMapped, which is why Discard Edits only needs to leave
        /// edit mode.
        /// </summary>
        private void pnlMappedImage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.None;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            if (bEditing)
            {
                Rectangle r1 = new Rectangle(0, 0, nWidth * nDisplayScale, nHeight * nDisplayScale);
                e.Graphics.DrawImage(bmEdit, r1);
                if (bEditRectSelect)
                {
                    Pen selectPen = new Pen(Color.Brown)
                    {
                        DashStyle = DashStyle.DashDotDot
                    };
                    // The selection is kept in panel pixels, so it is drawn without scaling.
                    Rectangle r2 = new Rectangle(nEditSelectLeft, nEditSelectTop, nEditSelectWidth, nEditSelectHeight);
                    e.Graphics.DrawRectangle(selectPen, r2);
                }
            }
            else
            {
                if (null != bmMapped)
                {
                    Rectangle r = new Rectangle(0, 0, nWidth * nDisplayScale, nHeight * nDisplayScale);
                    e.Graphics.DrawImage(bmMapped, r);
                }
            }
        }
        /// <summary>
        /// Same stretching as the mapped panel, showing the crop before color mapping.
        /// </summary>
        private void pnlCroppedImage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (null != bmCropped)
            {
                Rectangle r = new Rectangle(0, 0, nWidth * nDisplayScale, nHeight * nDisplayScale);
                e.Graphics.DrawImage(bmCropped, r);
            }
        }
        /// <summary>
        /// Marks the mapped group box as active and returns the original group box to its saved
        /// color.
        /// </summary>
        private void highlightEditRegion()
        {
            gbMappedToSign.BackColor = colorActivePanel;
            gbOriginalImage.BackColor = prevOriginalPanelColor;
        }
        /// <summary>
        /// The original group box is marked only when there is a picture to crop.
        /// </summary>
        private void highlightCropRegion()
        {
            gbMappedToSign.BackColor = prevMappedPanelColor;
            if (null != bmOriginal)
                gbOriginalImage.BackColor = colorActivePanel;
        }
        /// <summary>
        /// Switches the controls to edit mode: coordinates and color selector shown, scale and
        /// contrast hidden, tool buttons shown. bmEdit must be set first, since the mapped paint
        /// draws it as soon as bEditing is true.
        /// </summary>
        public void beginEditBitmap()
        {
            bEditing = true;
            lblCursorCoordinates.Visible = true;
            scaleSelector.Visible = false;
            contrastSelector.Visible = false;
            colorSelectorInstance.Visible = true;
             highlightEditRegion();
            setEditCursor();
            setOriginalImageCursor(Cursors.Default);

            // Manipulate Buttons
            btnEditBitmap.Enabled = false;
            btnDiscardEdits.Enabled = true;
            btnPencilBrush.Visible = true;
            btnFillBrush.Visible = true;
            btnClearScreen.Visible = true;
            btnNegative.Visible = true;
            btnRectSel.Visible = true;
            
            pnlMappedImage.Invalidate();
        }
        /// <summary>
        /// Leaves edit mode and restores the crop-mode controls. bmEdit is not copied back, so
        /// edits are lost unless btnOK_Click moved them into bmMapped before calling this.
        /// </summary>
        public void endEditBitmap()
        {
            bEditing = false;
            lblCursorCoordinates.Visible = false;
            scaleSelector.Visible = true;
            contrastSelector.Visible = true;
            colorSelectorInstance.Visible = false;
            highlightCropRegion();
            clearEditCursor();
            if (null != bmOriginal)
                setOriginalImageCursor(Cursors.Hand);
            // Restore Buttons
            btnEditBitmap.Enabled = true;
            btnDiscardEdits.Enabled = false;
            btnPencilBrush.Visible = false;
            btnFillBrush.Visible = false;
            btnClearScreen.Visible = false;
            btnNegative.Visible = false;
            btnRectSel.Visible = false;

            pnlMappedImage.Invalidate();
        }
        /// <summary>
        /// Rebuilds bmMapped from the original picture at the current scale, crop position and
        /// contrast, dropping any edits. bmCropped is non-null only once an image is loaded, so
        /// nothing happens without one.
        /// </summary>
        public void resetImage()
        {
            bFilling = false;
            endEditBitmap();
            if (null != bmCropped)
            {
                bmOriginalMapped = mapColors( bmOriginal );
                bmScaledMapped  = LanteniaGraphics.resizeImage(bmOriginalMapped, nScaleX, nScaleY, false);
                bmMapped = LanteniaGraphics.cropImage(bmScaledMapped, cropBox.getXStart(), cropBox.getYStart(), nWidth, nHeight);
            }
        }
        /// <summary>
        /// Stores the given bitmap itself plus its color-mapped copy; the private overload expects
        /// both fields set.
        /// </summary>
        public void initImage(Bitmap bmOrig)
        {
            bmOriginal = bmOrig;
            bmOriginalMapped = mapColors(bmOrig);
            initImage();
        }

        /// <summary>
        /// Resets scale and modes, fits the picture into the preview, cuts the first crop and
        /// resizes the panels. Later scaling depends on nOriginalScaledX and nOriginalScaledY set
        /// here.
        /// </summary>
        private void initImage()
        {
            initScale();
            bmScaled = bmOriginal;
            bmScaledMapped = bmOriginalMapped;
            bCropping = false;
            bScaling  = false;
            bShowingCropCursor = false;
            endEditBitmap();
            bMouseDown = false;
            highlightCropRegion();

            //-----------------------------
            // Since the max of the Original image is 300 by 300,
            // determine the initial scale based on how much scaling
            // must occur to get the image to fit in this window
            // 
            int scale = 100;
            // Only pictures smaller than 300 in both directions get a maximum above 100 percent: a
            // 150 by 100 picture gives min(2.0, 3.0) * 100 = 200, so it can be scaled up to fill
            // the preview.
            if( bmOriginal.Width < nOriginalMaxWidth && bmOriginal.Height < nOriginalMaxHeight )
            {
                double xScale = Convert.ToDouble(nOriginalMaxWidth)/Convert.ToDouble(bmOriginal.Width);
                double yScale = Convert.ToDouble(nOriginalMaxHeight)/Convert.ToDouble(bmOriginal.Height);
                scale = Convert.ToInt32( Math.Min(xScale, yScale) * 100 );  
            }
            scaleSelector.setMaximum(scale);
            //-----------------------------
            // Scale the bitmaps to fit the preview window
            nOriginalScaledX = bmOriginal.Width;
            nOriginalScaledY = bmOriginal.Height;
            // The two checks run in sequence so a picture too large both ways ends within both
            // limits: 1000 by 2000 becomes 300 by 600 here, then 150 by 300 below; 640 by 480
            // becomes 300 by 225 here and skips the second check.
            if( nOriginalScaledX > nOriginalMaxWidth )
            {
                nOriginalScaledY = Convert.ToInt32(Convert.ToDouble(nOriginalScaledY) * (Convert.ToDouble(nOriginalMaxWidth)/Convert.ToDouble(nOriginalScaledX)) );
                nOriginalScaledX = nOriginalMaxWidth;
                bmScaled = LanteniaGraphics.resizeImage(bmOriginal, nOriginalScaledX, nOriginalScaledY, true);
                bmScaledMapped = LanteniaGraphics.resizeImage(bmOriginalMapped, nOriginalScaledX, nOriginalScaledY, false);
            }
            if( nOriginalScaledY > nOriginalMaxHeight )
            {
                nOriginalScaledX = Convert.ToInt32(Convert.ToDouble(nOriginalScaledX) * (Convert.ToDouble(nOriginalMaxHeight)/Convert.ToDouble(nOriginalScaledY)) );
                nOriginalScaledY = nOriginalMaxHeight;
                bmScaled = LanteniaGraphics.resizeImage(bmOriginal, nOriginalScaledX, nOriginalScaledY, true);
                bmScaledMapped = LanteniaGraphics.resizeImage(bmOriginalMapped, nOriginalScaledX, nOriginalScaledY, false);
            }

            // A scale of 100 percent now means this fitted size.
            nScaleX = nOriginalScaledX;
            nScaleY = nOriginalScaledY;
            // reset the percent scale to 100%
            scaleSelector.setValue(100);
            

            showScale();

            //-----------------------------
            // Since the bitmap that is shown in the original 
            // scaled images may not yet fit on the sign, make sure 
            // we are not going to try to show the another image
            // that will not fit
            
            bmCropped = LanteniaGraphics.cropImage(bmScaled, 0, 0, nWidth, nHeight);
            // Both first cuts start at the top-left corner of the preview, wherever the crop box
            // currently is.
            bmMapped  = LanteniaGraphics.cropImage(bmScaledMapped, 0, 0, nWidth, nHeight);

            // The panel is enlarged by the maximum percentage: the 150 by 100 example gives a 300
            // by 200 panel.
            Size size =  getOriginalImageSize();
            size.Width =  (size.Width  * scale)/100;
            size.Height = (size.Height * scale)/100;
            pnlOriginalImage.Size = size;
            pnlOriginalImage.Invalidate();
            // Limits the crop box to the preview bitmap, then resizes the cropped and mapped
            // panels for the current magnification.
            cropBox.setMaxSizes( bmScaled.Width, bmScaled.Height );
            updateMagnificationSelection( magnificationSelector.getMagnification() );
        }
        delegate void DelagateOpenFile( string sFile );
        /// <summary>
        /// Loads the file and runs the same setup as a pasted image; any failure to read or map it
        /// is shown in a message box.
        /// </summary>
        private void OpenBackgroundImageFile(string sFile)
        {
            try
            {
                bmOriginal = new Bitmap( sFile, false );
                bmOriginalMapped = mapColors(bmOriginal);
                scaleSelector.setValue(100);
                initImage();
                showHelp(HelpSelection.eHELP_ORIGINAL_READY_TO_CROP);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }
        public void pnlOriginalImage_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only the first dropped file is opened; data that is not a file list gives null and
            // is ignored.
            Array data = ((Array)e.Data.GetData(DataFormats.FileDrop));
            if (data != null)
            {
                initScale();
                string sFile = data.GetValue(0).ToString();
                // BeginInvoke queues the load on the form's message loop, so it runs after this
                // handler returns and the drop has finished.
                this.BeginInvoke(m_DelagateOpenFile, new object[] { sFile } );
            }
        }
		private void showScale()
        {
            // Percentage relative to the picture's own width: a 640-pixel-wide picture shown 300
            // wide reports 300/640 * 100 = 46.875, rounded to 47.
            double scale = Convert.ToDouble(nScaleX)/Convert.ToDouble(bmOriginal.Width);
            scale *= 100;
            scaleSelector.showScale(Convert.ToInt32(scale));
        }
        /// <summary>
        /// Rebuilds only for callbacks with bMouseUp false; the others do nothing here.
        /// nOriginalScaledX 300 at 150 percent gives nScaleX 450. Zero percent is skipped, as it
        /// would ask for a zero-sized bitmap. The crops are recut at the unchanged crop box
        /// position and all three panels repaint.
        /// </summary>
        private void updateScaleValue( int nScale, bool bMouseUp)
        {
            if( null != bmOriginal )
            {
                // force this to only update image on a mouse up after dragging.
                if( false == bMouseUp )
                {
                    double scale = Convert.ToDouble(nScale)/100;
                    if (scale > 0)
                    {
                        nScaleX = Convert.ToInt32(Convert.ToDouble(nOriginalScaledX) * scale);
                        nScaleY = Convert.ToInt32(Convert.ToDouble(nOriginalScaledY) * scale);

                        bmScaled = LanteniaGraphics.resizeImage(bmOriginal, nScaleX, nScaleY, true);
                        bmScaledMapped = LanteniaGraphics.resizeImage(bmOriginalMapped, nScaleX, nScaleY, false);
                        bScaling = true;
                        showScale();
                        bmCropped = LanteniaGraphics.cropImage(bmScaled, cropBox.getXStart(), cropBox.getYStart(), nWidth, nHeight);
                        bmMapped  = LanteniaGraphics.cropImage(bmScaledMapped, cropBox.getXStart(), cropBox.getYStart(), nWidth, nHeight);
                        pnlOriginalImage.Invalidate();
                        pnlCroppedImage.Invalidate();
                        pnlMappedImage.Invalidate();
                    }
                }
            }
        }
        private void showContrast()
        {
            contrastSelector.showScale(nContrast);
        }
        /// <summary>
        /// The field is set first because mapColors reads nContrast. While dragging (bMouseUp
        /// false) only the sign-sized bmCropped is remapped, which is quick; on release the whole
        /// bmScaled is remapped and recut, so later crop moves also use the new contrast.
        /// </summary>
        private void updateContrastValue(int nContrast, bool bMouseUp)
        {
            this.nContrast = nContrast;

            showContrast();

            if (false == bMouseUp)
            {
                if (null != bmCropped)
                {
                    bmMapped = mapColors(bmCropped);
                    pnlMappedImage.Invalidate(); 
                }
            }
            else
            {
                if (null != bmCropped)
                {
                    bmScaledMapped = mapColors(bmScaled);
                    bmMapped = LanteniaGraphics.cropImage(bmScaledMapped, cropBox.getXStart(), cropBox.getYStart(), nWidth, nHeight);
                    pnlMappedImage.Invalidate();
                }
            }
        }


		/// <summary>
		/// In crop mode a press starts a drag: the crop box gets the press position as hot spot and
		/// its picture becomes the cursor at that spot, so the box painted on the panel is turned
		/// off to avoid showing it twice.
		/// </summary>
		private void pnlOriginalImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (!bEditing)
            {
                if (null != bmOriginal)
                {
                    showHelp(HelpSelection.eHELP_ORIGINAL_CROPPING);
                    bCropping = true;
                    cropBox.setHotSpot(e.X, e.Y);
                    setOriginalImageCursor(bmCropCursor, cropBox.getHotSpot().X, cropBox.getHotSpot().Y);
                    bShowingCropCursor = true;
                    bDrawCropBox = false;
                    pnlOriginalImage.Invalidate();
                }
            }
		}

		/// <summary>
		/// Ends a drag and returns to the hand cursor; the panel repaints only if a drag was
		/// running, to draw the box at its new place.
		/// </summary>
		private void pnlOriginalImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (null != bmOriginal)
            {
                showHelp(HelpSelection.eHELP_ORIGINAL_READY_TO_CROP);
                setOriginalImageCursor(Cursors.Hand);
                bShowingCropCursor = false;
                bDrawCropBox = true;
                if (bCropping)
                    pnlOriginalImage.Invalidate();
                bCropping = false;
            }
        }

		/// <summary>
		/// The box moves with the mouse and both crops are cut again at the same position, so the
		/// cropped and mapped panels stay in step. No color mapping runs here, since bmScaledMapped
		/// is already mapped.
		/// </summary>
		private void pnlOriginalImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( bCropping )
			{
                if (!bShowingCropCursor)
                {
                    setOriginalImageCursor(bmCropCursor, cropBox.getHotSpot().X, cropBox.getHotSpot().Y);
                    bShowingCropCursor = true;
                    pnlOriginalImage.Invalidate();
                }
                cropBox.move(e.X, e.Y);
                bmCropped = LanteniaGraphics.cropImage(bmScaled, cropBox.getXStart(), cropBox.getYStart(), nWidth, nHeight);
                bmMapped  = LanteniaGraphics.cropImage(bmScaledMapped, cropBox.getXStart(), cropBox.getYStart(), nWidth, nHeight);
                pnlMappedImage.Invalidate();
                pnlCroppedImage.Invalidate();
                bDrawCropBox = false;
            }
		}

		private void pnlOriginalImage_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
            // Any drag is accepted as a copy; pnlOriginalImage_DragDrop checks that the data is a
            // file list.
            e.Effect = DragDropEffects.Copy;
		}

        /// <summary>
        /// Drops the picture bitmaps and the undo history but keeps bmMapped for getMappedBitmap.
        /// Accept, Cancel and FormClosing all call it, so it can run twice, which only repeats the
        /// clearing.
        /// </summary>
        private void cleanOnExit()
        {
            bmOriginal = null;
            bmOriginalMapped = null;
            bmScaled = null;
            bmScaledMapped = null;
            bmCropped = null;
            mappedBitmapChangeHistory.Clear();
        }
        /// <summary>
        /// While editing, bmEdit becomes the result before endEditBitmap, which would otherwise
        /// drop it. Setting DialogResult closes the form when it is shown as a dialog.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (bEditing)
            {
                bmMapped = bmEdit;
                endEditBitmap();
            }
            DialogResult = DialogResult.OK;
            cleanOnExit();
        }

        /// <summary>
        /// bmMapped stays as the last crop; endEditBitmap drops any edits held in bmEdit.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            endEditBitmap();
            cleanOnExit();
        }

        private void btnEditBitmap_Click(object sender, EventArgs e)
        {
            if( !bEditing )
            {
                // Edits work on a copy, so Discard Edits can simply drop it. The undo history and
                // the shift snapshot of an earlier edit go with it, or Ctrl-Z would bring it back.
                bmEdit = new Bitmap( bmMapped );
                mappedBitmapChangeHistory.Clear();
                bmEditSave = null;
                beginEditBitmap();
                Invalidate();
            }
        }

        private void btnDiscardEdits_Click(object sender, EventArgs e)
        {
            // bmEdit is simply no longer drawn; the mapped paint falls back to bmMapped.
            if( bEditing )
            {
                endEditBitmap();
                Invalidate();
            }
        }

        private void btnFill_Click(object sender, EventArgs e)
        {
            
        }
		/// <summary>
		/// Convert RGB to XYZ color space
		/// </summary>
		/// <param name="red">Red (0-255)</param>
		/// <param name="green">Green (0-255)</param>
		/// <param name="blue">Blue (0-255)</param>
		/// <returns>XYZ color space</returns>
		public CIEXYZ RGBtoXYZ(int red, int green, int blue)
		{
			// normalize red, green, blue values
			double rLinear = red/255.0;
			double gLinear = green/255.0;
			double bLinear = blue/255.0;

			// convert to a sRGB form
			double r = (rLinear > 0.04045) ? System.Math.Pow((rLinear + 0.055) / 1.055, 2.4) : (rLinear / 12.92);
			// Each channel is linearized: values at or below 0.04045 are divided by 12.92, larger
			// ones use ((v + 0.055) / 1.055)^2.4, so 255 gives 1.0. The matrix below turns white
			// (1, 1, 1) into about (0.9505, 1.0, 1.089).
			double g = (gLinear > 0.04045) ? System.Math.Pow((gLinear + 0.055) / 1.055, 2.4) : (gLinear / 12.92);
			double b = (bLinear > 0.04045) ? System.Math.Pow((bLinear + 0.055) / 1.055, 2.4) : (bLinear / 12.92);

			// converts
			 return new CIEXYZ(
				(r * 0.4124 + g * 0.3576 + b * 0.1805),
				(r * 0.2126 + g * 0.7152 + b * 0.0722),
				(r * 0.0193 + g * 0.1192 + b * 0.9505));
		}

		/// <summary>
		/// Used to convert XYZ to Lab colorspace (also requires Y)
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		private static double Fxyz(double t)
		{
			// Cube root above 0.008856 and a straight line below it; f(1) is 1, so a color whose Y
			// equals the reference Y gets L = 116 - 16 = 100.
			return ((t > 0.008856) ? System.Math.Pow(t, (1.0/3.0)) : (7.787*t + 16.0 / 116.0));
		}

		/// <summary>
		/// Convert XYZ to CIE Lab colorspace relative to a D65 reference white
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <returns></returns>
		public CIELab XYZtoLab(double x, double y, double z)
		{
			// Standard Lab formulas against the CIEXYZ.D65 reference: L from Y, A from the X-Y
			// difference and B from the Y-Z difference of the transformed ratios.
			CIELab result = CIELab.Empty;
			result.L = 116.0 * Fxyz(y / CIEXYZ.D65.Y) - 16.0;
			result.A = 500.0 * (Fxyz(x / CIEXYZ.D65.X) - Fxyz(y / CIEXYZ.D65.Y));
			result.B = 200.0 * (Fxyz(y / CIEXYZ.D65.Y) - Fxyz(z / CIEXYZ.D65.Z));
			return result;
		}

        /// <summary>
        /// Calc Standard Distance
        /// </summary>
        /// <param name="cReference"></param>
        /// <param name="cCandidate"></param>
        /// <returns></returns>
        private double calcDistance(Color cReference, Color cCandidate)
        {
            // Euclidean distance in RGB; black to white is sqrt(3 * 255^2), about 441.7.
            double r = Convert.ToDouble(cReference.R) - Convert.ToDouble(cCandidate.R);
            double g = Convert.ToDouble(cReference.G) - Convert.ToDouble(cCandidate.G);
            double b = Convert.ToDouble(cReference.B) - Convert.ToDouble(cCandidate.B);

            return Math.Sqrt(r * r + g * g + b * b);

        }

        private CIELab ColorToCIELab(Color color)
        {
            // sRGB to XYZ to Lab; alpha is ignored.
            CIEXYZ cx1 = RGBtoXYZ( color.R, color.G, color.B);
            CIELab cl1 = XYZtoLab(cx1.X, cx1.Y, cx1.Z);
            return cl1;
        }
        
        /// <summary>
        /// Calc Distance using the CIELab Colorspace
        /// 
        /// </summary>
        /// <param name="cReference"></param>
        /// <param name="cCandidate"></param>
        /// <returns></returns>
        private double calcLABDistance(Color cReference, Color cCandidate)
        {
            // CIE76 color difference: the straight-line distance between the two Lab points.
            CIELab l1 = ColorToCIELab(cCandidate);
            CIELab l2 = ColorToCIELab(cReference);

            double L = l2.L - l1.L;
            double A = l2.A - l1.A;
            double B = l2.B - l1.B;


            double d = Math.Sqrt(L * L + A * A + B * B);
            return d;
        }

        /// <summary>
        /// Find the difference in degrees of two angles
        /// </summary>
        /// <param name="angle1"></param>
        /// <param name="angle2"></param>
        /// <returns></returns>
        private float angleCompare(float angle1, float angle2)
        {
            // Shortest difference around a 360-degree circle: 350 and 10 give 180 - |180 - 340| =
            // 20. This holds for inputs from 0 to 360.
            float diff = 180 - Math.Abs(180 - Math.Abs(angle1 - angle2));
            return diff;
        }

        private Color mapColorHue(Color inColor)
        {
            Color candidateColor = LanteniaGraphics.COLOR_BLACK;
            float brightness = inColor.GetBrightness();
            float sat        = inColor.GetSaturation();
            // GetBrightness is HSL lightness. With one color, pixels below 0.4 lightness become
            // black and the rest amber; with five, dark pixels become black, pale ones (saturation
            // below 0.4) white, and only saturated ones go through the RGB match. Any other color
            // count returns black.
            switch (nColors)
            {
                case 1:
                    if( brightness < 0.4 )
                        candidateColor = LanteniaGraphics.COLOR_BLACK;
                    else           // all other areas return orange.
                        candidateColor = LanteniaGraphics.COLOR_AMBER;
                    break;
                case 5:
                    if( brightness < 0.4 )
                        candidateColor = LanteniaGraphics.COLOR_BLACK;
                    else if ( sat < 0.4)
                        candidateColor = LanteniaGraphics.COLOR_WHITE;
                    else
                        candidateColor = mapColorRGB(inColor); // do RGB mapping
                    break;
            }
            return candidateColor;
        }
        private Color mapColorRGB(Color inColor)
        {
            Color candidateColor = LanteniaGraphics.COLOR_BLACK;
			// 
			// Standard Distance looks at the standard deviation in RGB to figure
			// out which color matches best to the input pixel.
			// 
			double stdDistance = 10000000.0;
            double stdBlack     = calcDistance(LanteniaGraphics.COLOR_BLACK, inColor);
            candidateColor = LanteniaGraphics.COLOR_BLACK;
            // Black starts as the candidate with its distance scaled by nContrast/100: at 50 its
            // distance halves, so more pixels become black; at 200 it doubles, so fewer do. The
            // large start value is replaced at once.
            stdDistance = stdBlack * (nContrast*1.0/100.0);

            double stdAmber     =  calcDistance(LanteniaGraphics.COLOR_AMBER, inColor);
			// A strict greater-than keeps the earlier color on a tie, so black beats amber at
			// equal distance, and so on down the list.
			if (stdDistance > stdAmber )
			{
                candidateColor = LanteniaGraphics.COLOR_AMBER;
				stdDistance = stdAmber;
			}
            // With one color only black and amber compete; with more, white, red, green and blue
            // are tried too.
            if (1 < nColors)
            {
                double stdWhite     =  calcDistance(LanteniaGraphics.COLOR_WHITE, inColor);
                if (stdDistance > stdWhite)
                {
                    candidateColor = LanteniaGraphics.COLOR_WHITE;
                    stdDistance = stdWhite;
                }
                double stdRed =   calcDistance(LanteniaGraphics.COLOR_RED, inColor);
                if (stdDistance > stdRed)
                {
                    candidateColor = LanteniaGraphics.COLOR_RED;
                    stdDistance = stdRed;
                }
                double stdGreen =   calcDistance(LanteniaGraphics.COLOR_GREEN, inColor);
                if (stdDistance > stdGreen)
                {
                    candidateColor = LanteniaGraphics.COLOR_GREEN;
                    stdDistance = stdGreen;
                }
                double stdBlue =   calcDistance(LanteniaGraphics.COLOR_BLUE, inColor);
                if (stdDistance > stdBlue)
                {
                    candidateColor = LanteniaGraphics.COLOR_BLUE;
                    stdDistance = stdBlue;
                    
                }
            }
			return candidateColor;
        }
        private Color mapColorLAB(Color inColor)
        {
			// Same nearest-color search in Lab space, over all six colors whatever nColors is and
			// without the contrast weight; ties keep the earlier color.
			double Distance = 10000000.0;
            double stdCalc;

            Color candidateColor = LanteniaGraphics.COLOR_BLACK;
            stdCalc = calcLABDistance(LanteniaGraphics.COLOR_BLACK, inColor);
			if (Distance > stdCalc)
			{
                candidateColor = LanteniaGraphics.COLOR_BLACK;
				Distance = stdCalc;
			}
            stdCalc = calcLABDistance(LanteniaGraphics.COLOR_WHITE, inColor);
			if (Distance > stdCalc)
			{
                candidateColor = LanteniaGraphics.COLOR_WHITE;
				Distance = stdCalc;
			}
            stdCalc = calcLABDistance(LanteniaGraphics.COLOR_AMBER, inColor);
			if (Distance > stdCalc)
			{
                candidateColor = LanteniaGraphics.COLOR_AMBER;
				Distance = stdCalc;
			}
            stdCalc =   calcLABDistance(LanteniaGraphics.COLOR_RED, inColor);
			if (Distance > stdCalc)
			{
                candidateColor = LanteniaGraphics.COLOR_RED;
				Distance = stdCalc;
			}
            stdCalc =   calcLABDistance(LanteniaGraphics.COLOR_GREEN, inColor);
			if (Distance > stdCalc)
			{
                candidateColor = LanteniaGraphics.COLOR_GREEN;
				Distance = stdCalc;
			}
            stdCalc =   calcLABDistance(LanteniaGraphics.COLOR_BLUE, inColor);
			if (Distance > stdCalc)
			{
                candidateColor = LanteniaGraphics.COLOR_BLUE;
				Distance = stdCalc;
			}

			return candidateColor;
		}
        private Bitmap mapColors3( Bitmap inMap )
        {
            int x,y;
            // Per-pixel GetPixel and SetPixel version of mapColors with the same RGB match.
            Bitmap outBitmap = new Bitmap(inMap.Width, inMap.Height );
            for ( y = 0; y < inMap.Height; y++ )
            {
                for ( x = 0; x < inMap.Width; x++ )
                {
                    outBitmap.SetPixel( x, y, mapColorRGB( inMap.GetPixel( x, y) ) );
                }
            }
            return outBitmap;
        }
        private unsafe Bitmap mapColors( Bitmap inMap )
        {
            int x, y;
            Bitmap outBitmap = new Bitmap(inMap.Width, inMap.Height );
			// Both bitmaps are locked as 24-bit RGB, so GDI+ hands over three bytes per pixel in
			// blue, green, red order, whatever format the bitmap stores.
			System.Drawing.Imaging.BitmapData inBmpData = inMap.LockBits(new Rectangle(0, 0, inMap.Width, inMap.Height), 
				System.Drawing.Imaging.ImageLockMode.ReadWrite, 
				System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData outBmpData = outBitmap.LockBits(new Rectangle(0, 0, outBitmap.Width, outBitmap.Height), 
				System.Drawing.Imaging.ImageLockMode.ReadWrite, 
				System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			// Rows are stride bytes apart, which can exceed width * 3 because rows are padded to
			// four bytes: a 5-pixel row uses 15 bytes but strides 16. Pixel (x, y) starts at x * 3
			// + y * stride.
			int inMapStride  = inBmpData.Stride;
            int outMapStride = outBmpData.Stride;
            Color tempColor;

            byte* inPtr  = (byte*)(void*)(inBmpData.Scan0);
            byte* outPtr = (byte*)(void*)(outBmpData.Scan0);

            for ( y = 0; y < inMap.Height; y++ )
            {
                for ( x = 0; x < inMap.Width; x++ )
                {
                    int blue = inPtr[(x * 3  ) + y * inMapStride];
					int green = inPtr[(x * 3 +1) + y * inMapStride];
					int red = inPtr[(x * 3 +2) + y * inMapStride];
                    // The alpha of 128 has no effect on the match, which reads only R, G and B.
                    tempColor = mapColorRGB( Color.FromArgb(128, red, green, blue) ) ; 
					outPtr[(x * 3    )  + y * outMapStride] = tempColor.B;
					outPtr[(x * 3 +1 )  + y * outMapStride] = tempColor.G;
					outPtr[(x * 3 +2 )  + y * outMapStride] = tempColor.R;
                }
            }
			// Unlocking writes the mapped bytes back into outBitmap.
			inMap.UnlockBits(inBmpData);
			outBitmap.UnlockBits(outBmpData);
            return outBitmap;
        }
        private void setOriginalImageCursor( System.Drawing.Bitmap bmp, int nXHotSpot, int nYHotSpot)
        {
            // A cursor made from the bitmap with the given hot spot, at magnification 1.
            Cursor cursor = LanteniaGraphics.CreateCursor( bmp, nXHotSpot, nYHotSpot, 1);
            pnlOriginalImage.Cursor = cursor;
            
        }
        private void setOriginalImageCursor(Cursor myCursor)
        {
            pnlOriginalImage.Cursor = myCursor;
        }

        private void clearEditCursor()
        {
            pnlMappedImage.Cursor = Cursors.Default;
        }
        private void setEditCursor()
        {
            // Cursor chosen by precedence: selection, then paste, then fill, then pencil; the .cur
            // files are resources looked up next to this type.
            if (bEditRectSelect)
            {
                this.pnlMappedImage.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "RectSelect.cur");
            }
            else if (bPasteRect)
            {
                // The hot spot is the scaled center of bmCopy, matching where a click pastes it: a
                // 9 by 5 copy at magnification 4 gives (4 * 4, 2 * 4) = (16, 8).
                int half_width  = bmCopy.Width  / 2 * nDisplayScale;
                int half_height = bmCopy.Height / 2 * nDisplayScale;
                pnlMappedImage.Cursor = LanteniaGraphics.CreateCursor(this.bmCopy, half_width, half_height, nDisplayScale);
            }
            else
            {
                if (bFilling)
                    pnlMappedImage.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "Fill.cur");
                else
                    pnlMappedImage.Cursor = new System.Windows.Forms.Cursor(this.GetType(), "Pencil.cur");
            }
        }
        private void updateColorSelection( LanteniaGraphics.ColorSelection eColor)
        {

        }
        private void updateMagnificationSelection(int nMagnification)
        {
            // Both sign-sized panels become sign size times magnification, e.g. 80 pixels wide at
            // 3 gives 240, and their group boxes 20 pixels more (260) to leave room around them.
            nDisplayScale = nMagnification;
            Size size = new Size(nWidth*nDisplayScale, nHeight*nDisplayScale);
            pnlMappedImage.Size = size;
            pnlCroppedImage.Size = size;
            size.Width += 20;
            size.Height += 20;
            gbCroppedImage.Size = size;
            gbMappedToSign.Size = size;
            pnlCroppedImage.Invalidate();
            pnlMappedImage.Invalidate();
        }

        /// <summary>
        /// Integer line drawing that steps x, y or both on each pass depending on the doubled
        /// error, plotting every point including both ends. From (0,0) to (3,1): delX 3, delY 1,
        /// error 2; it plots (0,0), (1,0), (2,1), (3,1). It stops early if a coordinate steps below
        /// zero.
        /// </summary>
        private void drawLine(int nXStart, int nYStart, int nXEnd, int nYEnd, Color color)
        {
            // adapted from http://en.wikipedia.org/wiki/Bresenham's_line_algorithm
            int delX = Math.Abs(nXEnd - nXStart);
            int delY = Math.Abs(nYEnd - nYStart);
            int stepX = 1;
            int stepY = 1;
            int errorXY = delX - delY;
            int doubleErr = 0;

            if (nXStart > nXEnd)
                stepX = -1;
            if (nYStart > nYEnd)
                stepY = -1;
            while (true)
            {
                drawPixel(nXStart, nYStart, color);
                if (nXStart == nXEnd && nYStart == nYEnd)
                {
                    return;
                }
                else
                {
                    doubleErr = 2 * errorXY;
                    if (doubleErr > -delY)
                    {
                        errorXY -= delY;
                        nXStart += stepX;
                        if (nXStart < 0)
                        {
                            return;
                        }
                    }
                    if (doubleErr < delX)
                    {
                        errorXY += delX;
                        nYStart += stepY;
                        if (nYStart < 0)
                        {
                            return;
                        }
                    }
                }
            }
            
            
        }

        /// <summary>
        /// Points outside the bitmap move to the nearest edge instead of reaching SetPixel out of
        /// range, so a drag past the border paints the edge pixel: an x of -3 becomes 0.
        /// </summary>
        private void drawPixel(int nXCenter, int nYCenter, Color color)
        {
            if (nXCenter < 0)
                nXCenter = 0;
            if (nXCenter >= bmEdit.Width)
                nXCenter = bmEdit.Width - 1;
            if (nYCenter < 0)
                nYCenter = 0;
            if (nYCenter >= bmEdit.Height)
                nYCenter = bmEdit.Height - 1;
            
            bmEdit.SetPixel(nXCenter, nYCenter, color);
        }

        private void pnlMappedImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (bEditing)
            {
                // Shows bitmap coordinates: panel x 37 at magnification 4 is pixel 9.
                lblCursorCoordinates.Text = "Cursor Coordinates: (" + e.X / nDisplayScale + ", " + e.Y / nDisplayScale + ")";
                if (bEditRectSelect)
                {
                    if (bMouseDown)
                    {
                        // The selection grows toward the mouse: left and top move to it when it is
                        // at or before them, otherwise right and bottom do. From a press at (10,
                        // 10), moving to (30, 25) gives left 10, top 10, width 20, height 15.
                        int left   = nEditSelectLeft;
                        int right  = nEditSelectWidth  + left;
                        int top    = nEditSelectTop;
                        int bottom = nEditSelectHeight + top;

                        // This rectagle represents the area to repaint. Inlcude an extra line 
                        // so that the last rectange will have all symbols erased (on each 
                        // side invalidate an area that is one pixel larger than required).
                        Rectangle oldRect = new Rectangle(nEditSelectLeft, nEditSelectTop, nEditSelectWidth + 2, nEditSelectHeight + 2);
                        
                        if (left < e.X)
                            right = e.X;
                        else
                            left = e.X;
                        if (top < e.Y)
                            bottom = e.Y;
                        else
                            top = e.Y;
                        nEditSelectLeft = left;
                        nEditSelectTop = top;
                        nEditSelectWidth = right - left;
                        nEditSelectHeight = bottom - top;
                        Rectangle newRect = new Rectangle(left, top, (right - left) + 2, (bottom - top) + 2);
                        // Both the old and the new outline areas repaint, so the previous outline
                        // is erased.
                        pnlMappedImage.Invalidate(oldRect);
                        pnlMappedImage.Invalidate(newRect);
                        
                    }
                }
                else
                {
                    // A pencil drag paints only the pixel under each reported mouse position and
                    // repaints a square two magnified pixels wide around it.
                    int nXCenter = e.X / nDisplayScale;
                    int nYCenter = e.Y / nDisplayScale;
                    Color color = LanteniaGraphics.colorSelectionToRGB(colorSelectorInstance.getSelectedColor());
                    if (bMouseDown)
                    {
                        drawPixel(nXCenter, nYCenter, color);
                        pnlMappedImage.Invalidate(new Rectangle(e.X - nDisplayScale, e.Y - nDisplayScale, nDisplayScale * 2, nDisplayScale * 2));
                    }
                    else
                    {
                        // With Shift held and no stroke in progress, bmEdit is rebuilt from the
                        // last release snapshot and a line drawn to the mouse, so each move
                        // replaces the previous preview instead of adding to it.
                        if (bShiftKey)
                        {
                            if (null != bmEditSave)
                            {
                                bmEdit = new Bitmap(bmEditSave);
                                drawLine(nCurrentEditPointX, nCurrentEditPointY, nXCenter, nYCenter, color);
                                pnlMappedImage.Invalidate();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tests run in the order selection, fill, edit mode, so selection and fill come before
        /// paste and pencil.
        /// </summary>
        private void pnlMappedImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (bEditing)
            {
                lblCursorCoordinates.Text = "Cursor Coordinates: (" + e.X / nDisplayScale + ", " + e.Y / nDisplayScale + ")";
            }
            if (bEditRectSelect)
            {
                // A press restarts the selection: the old outline is erased and a new 1 by 1
                // selection is anchored at the press point in panel pixels.
                Rectangle oldRect = new Rectangle(nEditSelectLeft, nEditSelectTop, nEditSelectWidth + 2, nEditSelectHeight + 2);
                // This rectagle represents the area to repaint. Inlcude an extra line 
                // so that the last rectange will have all symbols erased (on each 
                // side invalidate an area that is one pixel larger than required).
                pnlMappedImage.Invalidate(oldRect);
                nEditSelectLeft = e.X;
                nEditSelectTop = e.Y;
                nEditSelectWidth = 1;
                nEditSelectHeight = 1;
                bMouseDown = true;
            }
            else if (bFilling)
            {
                // Each change pushes the current bitmap onto the undo stack and works on a new
                // copy, so Ctrl-Z can hand back the pushed one unchanged. The fill starts at the
                // clicked bitmap pixel with the selected color.
                mappedBitmapChangeHistory.Add(bmEdit);
                bmEdit = new Bitmap(bmEdit);
                myMapFill.Fill(bmEdit, new Point(e.X / nDisplayScale, e.Y / nDisplayScale), LanteniaGraphics.colorSelectionToRGB(colorSelectorInstance.getSelectedColor()));
                pnlMappedImage.Invalidate();
            }
            else if (bEditing)
            {
                
                if (bPasteRect)
                {
                    mappedBitmapChangeHistory.Add(bmEdit);
                    bmEdit = new Bitmap(bmEdit);
                    Graphics g = Graphics.FromImage(bmEdit);
                    // Centers the copy on the click: at bitmap point (20, 10) a 9 by 5 copy is
                    // drawn from (16, 8).
                    Point paste_position = new Point(e.X / nDisplayScale - bmCopy.Width / 2, e.Y / nDisplayScale - bmCopy.Height / 2);
                    g.DrawImage(bmCopy, paste_position);
                    pnlMappedImage.Invalidate();
                    g.Dispose();
                }
                else
                {
                    int nXCenter = e.X / nDisplayScale;
                    int nYCenter = e.Y / nDisplayScale;
                    Color color = LanteniaGraphics.colorSelectionToRGB(colorSelectorInstance.getSelectedColor());
                    // Save current bitmap so that
                    // if the user does a Shift-Drag, 
                    // they can discard the intermediate
                    // drags
                    mappedBitmapChangeHistory.Add(bmEdit);
                    bmEdit = new Bitmap(bmEdit);
                    bMouseDown = true;
                    // A Shift press after an earlier release makes the preview line permanent: the
                    // line from the last release point is drawn into the new copy. Otherwise a
                    // single pixel starts a pencil stroke.
                    if (bShiftKey && null != bmEditSave )
                    {
                        showHelp(HelpSelection.eHELP_MAPPED_EDITING_SHIFT);
                        pnlMappedImage.Invalidate(new Rectangle(nCurrentEditPointX * nDisplayScale, nCurrentEditPointY * nDisplayScale, e.X, e.Y));
                        drawLine(nCurrentEditPointX, nCurrentEditPointY, nXCenter, nYCenter, color);
                        pnlMappedImage.Invalidate(new Rectangle(e.X, e.Y, nDisplayScale, nDisplayScale));
                    }
                    else
                    {
                        showHelp(HelpSelection.eHELP_MAPPED_EDITING);
                        drawPixel(nXCenter, nYCenter, color);
                        pnlMappedImage.Invalidate(new Rectangle(e.X, e.Y, nDisplayScale, nDisplayScale));
                    }
                }


                
            }
        }
        
        private void pnlMappedImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (bEditing)
            {
                if (!bShiftKey)
                {
                    if (bEditRectSelect)
                    {
                        showHelp(HelpSelection.eHELP_MAPPED_EDITING_SELECT_AREA);
                    }
                    else if (bPasteRect)
                    {
                        showHelp(HelpSelection.eHELP_MAPPED_EDITING_PASTE_AREA);
                    }
                    else
                    {
                        showHelp(HelpSelection.eHELP_MAPPED_READY_TO_EDIT);
                    }
                }
                else
                {
                    showHelp(HelpSelection.eHELP_MAPPED_EDITING_SHIFT);
                }
                // Each release in edit mode records the point and a snapshot; they are the start
                // and the restore image for the next Shift line.
                nCurrentEditPointX = e.X / nDisplayScale;
                nCurrentEditPointY = e.Y / nDisplayScale;
                bmEditSave = new Bitmap(bmEdit);

            }
            // bMouseDown is cleared on every release, in or out of edit mode.
            bMouseDown = false;
        }

        private void BackgroundEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on any close of the form, including the title-bar button.
            cleanOnExit();
        }
        /// <summary>
        /// Restores the bitmap pushed before the latest change; with an empty stack nothing
        /// happens. Popped bitmaps are not kept, so there is no redo.
        /// </summary>
        private void unDoBMEdit()
        {
            if (bEditing)
            {
                int nHistoryCount = mappedBitmapChangeHistory.Count;
                if (nHistoryCount > 0)
                {
                    bmEdit = mappedBitmapChangeHistory[nHistoryCount - 1];
                    mappedBitmapChangeHistory.RemoveAt(nHistoryCount - 1);
                    pnlMappedImage.Invalidate();
                }
            }
        }
        private void BackgroundEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control)
            {
                // The key's name is compared, e.g. Keys.Z gives "Z".
                switch ( e.KeyCode.ToString().ToUpper() )
                {
                    case "Z":
                        unDoBMEdit(); break;
                    case "V":
                        try
                        {
                            // A pasted picture, or the first pasted file, replaces the current
                            // image through initImage, which also leaves edit mode and drops
                            // unaccepted edits. Only file names ending in JPG, BMP or PNG, in any
                            // case, are loaded; others are ignored.
                            if (Clipboard.ContainsImage())
                            {
                                initImage(new Bitmap(Clipboard.GetImage()));
                            }
                            else
                            {
                                if (Clipboard.ContainsFileDropList())
                                {
                                    System.Collections.Specialized.StringCollection Files = Clipboard.GetFileDropList();
                                    if (Files[0].ToUpper().EndsWith("JPG"))
                                    {
                                        // The file's Image is copied into a new Bitmap and
                                        // disposed, so the file is not held open afterwards.
                                        using (System.Drawing.Image newImage = Image.FromFile(Files[0]))
                                            initImage(new Bitmap(newImage));
                                    }
                                    else if (Files[0].ToUpper().EndsWith("BMP"))
                                    {
                                        using (System.Drawing.Image newImage = Image.FromFile(Files[0]))
                                            initImage(new Bitmap(newImage));
                                    }
                                    else if (Files[0].ToUpper().EndsWith("PNG"))
                                    {
                                        using (System.Drawing.Image newImage = Image.FromFile(Files[0]))
                                            initImage(new Bitmap(newImage));
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A paste that gives no readable image is shown to the user, and the picture stays.
                            MessageBox.Show(this, ex.Message, "Error");
                        }
                        break;
                    case "C":
                        // Ctrl-C acts only in selection mode. It turns the panel-pixel selection
                        // into bitmap pixels, adding one so a partly covered pixel is kept: left
                        // 40, top 12, width 30, height 9 at magnification 4 copies an 8 by 3 area
                        // from (10, 3). Paste mode then starts.
                        if (bEditRectSelect)
                        {
                            // Copy out rectangle of bitmap.
                            // Enable Pasting after copy.
                            bmCopy = LanteniaGraphics.cropImage(bmEdit, nEditSelectLeft / nDisplayScale, nEditSelectTop / nDisplayScale,
                                                                           nEditSelectWidth / nDisplayScale + 1, nEditSelectHeight / nDisplayScale + 1);
                            bPasteRect = true;
                            bEditRectSelect = false;
                            pnlMappedImage.Invalidate();
                            setEditCursor();
                            showHelp(HelpSelection.eHELP_MAPPED_EDITING_PASTE_AREA);
                            
                        }
                        break;
                }
                
            }
            else
            {
                
                switch (e.KeyCode)
                {
                    // Only the flag is set here; Shift lines are drawn by the mouse handlers.
                    case Keys.ShiftKey:
                        bShiftKey = true;
                        break;
                    case Keys.Escape:
                        // Escape leaves selection and paste modes; the cursor falls back to fill
                        // or pencil depending on bFilling.
                        bEditRectSelect = false;
                        bPasteRect = false;
                        setEditCursor();
                        pnlMappedImage.Invalidate();
                        if (bEditing)
                        {
                            showHelp(HelpSelection.eHELP_MAPPED_READY_TO_EDIT);
                        }
                        else
                        {
                            showHelp(HelpSelection.eHELP_NONE);
                        }
                        break;
                }
            }
           
        }
        private void BackgroundEditor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Keys keystroke = e.KeyCode;
            switch (keystroke)
            {
                // Releasing Shift puts back the release snapshot, removing the unfinished preview
                // line.
                case Keys.ShiftKey:
                    if (bShiftKey && null != bmEditSave)
                    {
                        bmEdit = bmEditSave;
                        pnlMappedImage.Invalidate();
                    }
                    bShiftKey = false;
                    break;
            }
        }
        /// <summary>
        /// One member per help text; showHelp has a case for each.
        /// </summary>
        enum HelpSelection
        {
            eHELP_NONE,
            eHELP_ORIGINAL_READY_TO_CROP,
            eHELP_ORIGINAL_CROPPING,
            eHELP_ORIGINAL_DRAG_DROP,
            eHELP_ORIGINAL_EDITING,
            eHELP_CROPPED,
            eHELP_MAPPED_READY_TO_EDIT,
            eHELP_MAPPED_EDITING,
            eHELP_MAPPED_EDITING_SHIFT,
            eHELP_MAPPED_EDITING_SELECT_AREA,
            eHELP_MAPPED_EDITING_PASTE_AREA,
            eHELP_MAPPED
        }
        /// <summary>
        /// Replaces the help label text and repaints its panel.
        /// </summary>
        private void showHelp(HelpSelection eHelp)
        {

            switch (eHelp)
            {
                case HelpSelection.eHELP_NONE:
                    lblHelp.Text = "";
                    break;
                case HelpSelection.eHELP_ORIGINAL_READY_TO_CROP:
                    lblHelp.Text = "Press the left mouse button\n";
                    lblHelp.Text += "to select the portion\n";
                    lblHelp.Text += "that will be displayed";
                    break;
                case HelpSelection.eHELP_ORIGINAL_CROPPING:
                    lblHelp.Text = "Move the cropping box\n";
                    lblHelp.Text += "to select the portion\n";
                    lblHelp.Text += "that will be displayed";
                    break;
                case HelpSelection.eHELP_ORIGINAL_DRAG_DROP:
                    lblHelp.Text = "Drag an image to this box\n";
                    break;
                case HelpSelection.eHELP_ORIGINAL_EDITING:
                    lblHelp.Text = "This shows the portion\n";
                    lblHelp.Text += "of the image being edited\n";
                    break;
                case HelpSelection.eHELP_MAPPED_READY_TO_EDIT:
                    lblHelp.Text = "Select a color and press the \n";
                    lblHelp.Text += "left mouse button to draw.\n";
                    lblHelp.Text += "Release the left mouse button\n";
                    lblHelp.Text += "and press the shift key to\n";
                    lblHelp.Text += "draw straight lines.\n";
                    lblHelp.Text += "Press Ctrl-Z to undo previous draw";
                    break;
                case HelpSelection.eHELP_MAPPED_EDITING:
                    lblHelp.Text = "Move the mouse to draw.\n";
                    lblHelp.Text += "Press Ctrl-Z to undo previous draw";
                    break;
                case HelpSelection.eHELP_MAPPED_EDITING_SHIFT:
                    lblHelp.Text = "Move the mouse to draw.\n";
                    lblHelp.Text += "Press the left mouse button\n";
                    lblHelp.Text += "to finalize the line.";
                    lblHelp.Text += "Press Ctrl-Z to undo previous draw";
                    break;
                case HelpSelection.eHELP_CROPPED:
                    lblHelp.Text = "This shows the portion\n";
                    lblHelp.Text += "of the image that will\n";
                    lblHelp.Text += "be displayed";
                    break;
                case HelpSelection.eHELP_MAPPED:
                    lblHelp.Text = "This shows the image\n";
                    lblHelp.Text += "that will be displayed\n";
                    lblHelp.Text += "on the sign";
                    break;
                case HelpSelection.eHELP_MAPPED_EDITING_SELECT_AREA:
                    lblHelp.Text = "Draw Rectangle\n";
                    lblHelp.Text += "to select an area.\n";
                    lblHelp.Text += "Press Ctrl-C to copy the area";
                    break;
                case HelpSelection.eHELP_MAPPED_EDITING_PASTE_AREA:
                    lblHelp.Text = "Left Mouse Button\n";
                    lblHelp.Text += "to paste image\n";
                    lblHelp.Text += "Press Ctrl-Z to undo previous draw";
                    break;
            }
            pnlHelpText.Invalidate();
        }
        /// <summary>
        /// The help text follows the edit tool. bMouseDown is cleared so a button pressed before
        /// entering does not draw.
        /// </summary>
        private void pnlMappedImage_MouseEnter(object sender, EventArgs e)
        {
            if (bEditing)
            {
                if (bEditRectSelect)
                {
                    showHelp(HelpSelection.eHELP_MAPPED_EDITING_SELECT_AREA);
                }
                else if (bPasteRect)
                {
                    showHelp(HelpSelection.eHELP_MAPPED_EDITING_PASTE_AREA);
                }
                else
                {
                    showHelp(HelpSelection.eHELP_MAPPED_READY_TO_EDIT);
                }
            }
            else
            {
                showHelp(HelpSelection.eHELP_MAPPED);
            }
            bMouseDown = false;
        }

        /// <summary>
        /// Clearing bMouseDown here stops a stroke or selection once the mouse leaves.
        /// </summary>
        private void pnlMappedImage_MouseLeave(object sender, EventArgs e)
        {
            showHelp(HelpSelection.eHELP_NONE);
            bMouseDown = false;
        }

        /// <summary>
        /// The help shown depends on whether an image is loaded and on edit mode.
        /// </summary>
        private void pnlOriginalImage_MouseEnter(object sender, EventArgs e)
        {
            if (null != bmOriginal)
            {
                if (bEditing)
                {
                    showHelp(HelpSelection.eHELP_ORIGINAL_EDITING);
                }
                else
                {
                    showHelp(HelpSelection.eHELP_ORIGINAL_READY_TO_CROP);
                }
            }
            else
            {
                showHelp(HelpSelection.eHELP_ORIGINAL_DRAG_DROP);
            }
        }

        private void pnlOriginalImage_MouseLeave(object sender, EventArgs e)
        {
            showHelp(HelpSelection.eHELP_NONE);
        }

        private void pnlCroppedImage_MouseEnter(object sender, EventArgs e)
        {
            showHelp(HelpSelection.eHELP_CROPPED);
        }

        private void pnlCroppedImage_MouseLeave(object sender, EventArgs e)
        {
            showHelp(HelpSelection.eHELP_NONE);
        }


        /// <summary>
        /// Fill mode clears selection and paste so setEditCursor and MouseDown pick fill.
        /// </summary>
        private void btnFillBrush_Click(object sender, EventArgs e)
        {
            bEditRectSelect = false;
            bPasteRect = false;
            bFilling = true;
            setEditCursor();
            pnlMappedImage.Invalidate();
        }

        /// <summary>
        /// With all three tool flags cleared, presses draw with the pencil.
        /// </summary>
        private void btnPencilBrush_Click(object sender, EventArgs e)
        {
            bFilling = false;
            bEditRectSelect = false;
            bPasteRect = false;
            setEditCursor();
            pnlMappedImage.Invalidate();
        }

        /// <summary>
        /// Pushes the current bitmap for undo and replaces it with a new sign-sized bitmap filled
        /// with black. bmEditSave is dropped so releasing Shift cannot bring back the picture from
        /// before the clear.
        /// </summary>
        private void btnClearScreen_Click(object sender, EventArgs e)
        {

            bEditRectSelect = false;

            mappedBitmapChangeHistory.Add(bmEdit);
            bmEditSave = null;

            bmEdit = new Bitmap(nWidth, nHeight);
            Brush myBrush = new SolidBrush(LanteniaGraphics.COLOR_BLACK);
            Graphics gg = Graphics.FromImage(bmEdit);
            gg.FillRectangle(myBrush, 0, 0, nWidth, nHeight);
            gg.Dispose();
            myBrush.Dispose();
            pnlMappedImage.Invalidate();
        }

        private void btnNegative_Click(object sender, EventArgs e)
        {
            bEditRectSelect = false;
            bPasteRect = false;
            // Swaps colors pixel by pixel on a new copy, with the old one pushed for undo. With
            // one color, black becomes amber and anything else black; with five, black and white,
            // amber and blue, red and green trade places, and other colors stay. Other color
            // counts leave pixels as they are.
            mappedBitmapChangeHistory.Add(bmEdit);
            bmEdit = new Bitmap(bmEdit);
            for (int x = 0; x < nWidth; x++)
            {
                for (int y = 0; y < nHeight; y++)
                {
                    Color pixelColor = bmEdit.GetPixel(x,y);
                    switch (nColors)
                    {
                        case 1:
                            if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_BLACK, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_AMBER;
                            }
                            else
                            {
                                pixelColor = LanteniaGraphics.COLOR_BLACK;
                            }
                            break;
                        case 5:
                            if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_BLACK, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_WHITE;
                            }
                            else if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_WHITE, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_BLACK;
                            }
                            else if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_AMBER, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_BLUE;
                            }
                            else if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_BLUE, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_AMBER;
                            }
                            else if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_RED, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_GREEN;
                            }
                            else if (LanteniaGraphics.colorEquals(LanteniaGraphics.COLOR_GREEN, pixelColor))
                            {
                                pixelColor = LanteniaGraphics.COLOR_RED;
                            }
                            break;
                    }
                    bmEdit.SetPixel(x,y,pixelColor);
                }
                pnlMappedImage.Invalidate();
            }
        }

        private void btnRectSel_Click(object sender, EventArgs e)
        {
            // Selection mode; the selection itself starts with the next press on the mapped panel.
            bEditRectSelect = true;
            bPasteRect = false;
            bFilling = false;
            setEditCursor();
            pnlMappedImage.Invalidate();
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundEditor));
            this.pnlOriginalImage = new System.Windows.Forms.Panel();
            this.pnlMappedImage = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlCroppedImage = new System.Windows.Forms.Panel();
            this.btnEditBitmap = new System.Windows.Forms.Button();
            this.gbCroppedImage = new System.Windows.Forms.GroupBox();
            this.gbMappedToSign = new System.Windows.Forms.GroupBox();
            this.gbOriginalImage = new System.Windows.Forms.GroupBox();
            this.pnlHelpText = new System.Windows.Forms.Panel();
            this.lblHelp = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnDiscardEdits = new System.Windows.Forms.Button();
            this.btnFillBrush = new System.Windows.Forms.Button();
            this.btnClearScreen = new System.Windows.Forms.Button();
            this.btnPencilBrush = new System.Windows.Forms.Button();
            this.btnRectSel = new System.Windows.Forms.Button();
            this.btnNegative = new System.Windows.Forms.Button();
            this.lblCursorCoordinates = new System.Windows.Forms.Label();
            this.contrastSelector = new ColorMessageTools.PercentSelector();
            this.colorSelectorInstance = new ColorMessageTools.ColorSelector();
            this.magnificationSelector = new ColorMessageTools.MagnificationSelector();
            this.scaleSelector = new ColorMessageTools.PercentSelector();
            this.gbCroppedImage.SuspendLayout();
            this.gbMappedToSign.SuspendLayout();
            this.gbOriginalImage.SuspendLayout();
            this.pnlHelpText.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOriginalImage
            // 
            this.pnlOriginalImage.AllowDrop = true;
            this.pnlOriginalImage.BackColor = System.Drawing.SystemColors.ControlText;
            this.pnlOriginalImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlOriginalImage.Location = new System.Drawing.Point(6, 23);
            this.pnlOriginalImage.Name = "pnlOriginalImage";
            this.pnlOriginalImage.Size = new System.Drawing.Size(200, 100);
            this.pnlOriginalImage.TabIndex = 0;
            this.pnlOriginalImage.MouseLeave += new System.EventHandler(this.pnlOriginalImage_MouseLeave);
            this.pnlOriginalImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlOriginalImage_Paint);
            this.pnlOriginalImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlOriginalImage_MouseMove);
            this.pnlOriginalImage.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlOriginalImage_DragDrop);
            this.pnlOriginalImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlOriginalImage_MouseDown);
            this.pnlOriginalImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlOriginalImage_MouseUp);
            this.pnlOriginalImage.DragEnter += new System.Windows.Forms.DragEventHandler(this.pnlOriginalImage_DragEnter);
            this.pnlOriginalImage.MouseEnter += new System.EventHandler(this.pnlOriginalImage_MouseEnter);
            // 
            // pnlMappedImage
            // 
            this.pnlMappedImage.Location = new System.Drawing.Point(6, 16);
            this.pnlMappedImage.Name = "pnlMappedImage";
            this.pnlMappedImage.Size = new System.Drawing.Size(111, 36);
            this.pnlMappedImage.TabIndex = 1;
            this.pnlMappedImage.MouseLeave += new System.EventHandler(this.pnlMappedImage_MouseLeave);
            this.pnlMappedImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMappedImage_Paint);
            this.pnlMappedImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlMappedImage_MouseMove);
            this.pnlMappedImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlMappedImage_MouseDown);
            this.pnlMappedImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlMappedImage_MouseUp);
            this.pnlMappedImage.MouseEnter += new System.EventHandler(this.pnlMappedImage_MouseEnter);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(534, 600);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(428, 600);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "Accept";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlCroppedImage
            // 
            this.pnlCroppedImage.Location = new System.Drawing.Point(6, 16);
            this.pnlCroppedImage.Name = "pnlCroppedImage";
            this.pnlCroppedImage.Size = new System.Drawing.Size(118, 36);
            this.pnlCroppedImage.TabIndex = 10;
            this.pnlCroppedImage.MouseLeave += new System.EventHandler(this.pnlCroppedImage_MouseLeave);
            this.pnlCroppedImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCroppedImage_Paint);
            this.pnlCroppedImage.MouseEnter += new System.EventHandler(this.pnlCroppedImage_MouseEnter);
            // 
            // btnEditBitmap
            // 
            this.btnEditBitmap.Location = new System.Drawing.Point(414, 401);
            this.btnEditBitmap.Name = "btnEditBitmap";
            this.btnEditBitmap.Size = new System.Drawing.Size(94, 32);
            this.btnEditBitmap.TabIndex = 19;
            this.btnEditBitmap.Text = "Edit Bitmap";
            this.btnEditBitmap.UseVisualStyleBackColor = true;
            this.btnEditBitmap.Click += new System.EventHandler(this.btnEditBitmap_Click);
            // 
            // gbCroppedImage
            // 
            this.gbCroppedImage.Controls.Add(this.pnlCroppedImage);
            this.gbCroppedImage.Location = new System.Drawing.Point(12, 39);
            this.gbCroppedImage.Name = "gbCroppedImage";
            this.gbCroppedImage.Size = new System.Drawing.Size(262, 146);
            this.gbCroppedImage.TabIndex = 22;
            this.gbCroppedImage.TabStop = false;
            this.gbCroppedImage.Text = "Cropped Image";
            // 
            // gbMappedToSign
            // 
            this.gbMappedToSign.BackColor = System.Drawing.SystemColors.Control;
            this.gbMappedToSign.Controls.Add(this.pnlMappedImage);
            this.gbMappedToSign.Location = new System.Drawing.Point(449, 39);
            this.gbMappedToSign.Name = "gbMappedToSign";
            this.gbMappedToSign.Size = new System.Drawing.Size(262, 146);
            this.gbMappedToSign.TabIndex = 23;
            this.gbMappedToSign.TabStop = false;
            this.gbMappedToSign.Text = "Mapped To Sign";
            // 
            // gbOriginalImage
            // 
            this.gbOriginalImage.Controls.Add(this.pnlOriginalImage);
            this.gbOriginalImage.Location = new System.Drawing.Point(18, 291);
            this.gbOriginalImage.Name = "gbOriginalImage";
            this.gbOriginalImage.Size = new System.Drawing.Size(334, 320);
            this.gbOriginalImage.TabIndex = 24;
            this.gbOriginalImage.TabStop = false;
            this.gbOriginalImage.Text = "Original Image";
            // 
            // pnlHelpText
            // 
            this.pnlHelpText.Controls.Add(this.lblHelp);
            this.pnlHelpText.Location = new System.Drawing.Point(358, 480);
            this.pnlHelpText.Name = "pnlHelpText";
            this.pnlHelpText.Size = new System.Drawing.Size(308, 100);
            this.pnlHelpText.TabIndex = 26;
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(24, 23);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(13, 13);
            this.lblHelp.TabIndex = 0;
            this.lblHelp.Text = "?";
            // 
            // btnDiscardEdits
            // 
            this.btnDiscardEdits.Location = new System.Drawing.Point(414, 439);
            this.btnDiscardEdits.Name = "btnDiscardEdits";
            this.btnDiscardEdits.Size = new System.Drawing.Size(94, 31);
            this.btnDiscardEdits.TabIndex = 27;
            this.btnDiscardEdits.Text = "Discard Edits";
            this.btnDiscardEdits.UseVisualStyleBackColor = true;
            this.btnDiscardEdits.Click += new System.EventHandler(this.btnDiscardEdits_Click);
            // 
            // btnFillBrush
            // 
            this.btnFillBrush.Image = ((System.Drawing.Image)(resources.GetObject("btnFillBrush.Image")));
            this.btnFillBrush.Location = new System.Drawing.Point(440, 324);
            this.btnFillBrush.Name = "btnFillBrush";
            this.btnFillBrush.Size = new System.Drawing.Size(32, 33);
            this.btnFillBrush.TabIndex = 28;
            this.btnFillBrush.UseVisualStyleBackColor = true;
            this.btnFillBrush.Click += new System.EventHandler(this.btnFillBrush_Click);
            // 
            // btnClearScreen
            // 
            this.btnClearScreen.Location = new System.Drawing.Point(478, 324);
            this.btnClearScreen.Name = "btnClearScreen";
            this.btnClearScreen.Size = new System.Drawing.Size(69, 33);
            this.btnClearScreen.TabIndex = 30;
            this.btnClearScreen.Text = "Clear";
            this.btnClearScreen.UseVisualStyleBackColor = true;
            this.btnClearScreen.Click += new System.EventHandler(this.btnClearScreen_Click);
            // 
            // btnPencilBrush
            // 
            this.btnPencilBrush.Image = ((System.Drawing.Image)(resources.GetObject("btnPencilBrush.Image")));
            this.btnPencilBrush.Location = new System.Drawing.Point(402, 324);
            this.btnPencilBrush.Name = "btnPencilBrush";
            this.btnPencilBrush.Size = new System.Drawing.Size(32, 33);
            this.btnPencilBrush.TabIndex = 29;
            this.btnPencilBrush.UseVisualStyleBackColor = true;
            this.btnPencilBrush.Click += new System.EventHandler(this.btnPencilBrush_Click);
            // 
            // btnRectSel
            // 
            this.btnRectSel.Image = ((System.Drawing.Image)(resources.GetObject("btnRectSel.Image")));
            this.btnRectSel.Location = new System.Drawing.Point(402, 363);
            this.btnRectSel.Name = "btnRectSel";
            this.btnRectSel.Size = new System.Drawing.Size(32, 33);
            this.btnRectSel.TabIndex = 32;
            this.btnRectSel.UseVisualStyleBackColor = true;
            this.btnRectSel.Click += new System.EventHandler(this.btnRectSel_Click);
            // 
            // btnNegative
            // 
            this.btnNegative.Location = new System.Drawing.Point(478, 362);
            this.btnNegative.Name = "btnNegative";
            this.btnNegative.Size = new System.Drawing.Size(69, 33);
            this.btnNegative.TabIndex = 33;
            this.btnNegative.Text = "Negative";
            this.btnNegative.UseVisualStyleBackColor = true;
            this.btnNegative.Click += new System.EventHandler(this.btnNegative_Click);
            // 
            // lblCursorCoordinates
            // 
            this.lblCursorCoordinates.AutoSize = true;
            this.lblCursorCoordinates.Location = new System.Drawing.Point(456, 9);
            this.lblCursorCoordinates.Name = "lblCursorCoordinates";
            this.lblCursorCoordinates.Size = new System.Drawing.Size(99, 13);
            this.lblCursorCoordinates.TabIndex = 35;
            this.lblCursorCoordinates.Text = "Cursor Coordinates:";
            // 
            // contrastSelector
            // 
            this.contrastSelector.Location = new System.Drawing.Point(724, 324);
            this.contrastSelector.Name = "contrastSelector";
            this.contrastSelector.Size = new System.Drawing.Size(150, 150);
            this.contrastSelector.TabIndex = 34;
            // 
            // colorSelectorInstance
            // 
            this.colorSelectorInstance.Location = new System.Drawing.Point(615, 303);
            this.colorSelectorInstance.Name = "colorSelectorInstance";
            this.colorSelectorInstance.Size = new System.Drawing.Size(156, 147);
            this.colorSelectorInstance.TabIndex = 21;
            this.colorSelectorInstance.Visible = false;
            // 
            // magnificationSelector
            // 
            this.magnificationSelector.Location = new System.Drawing.Point(893, 39);
            this.magnificationSelector.Name = "magnificationSelector";
            this.magnificationSelector.Size = new System.Drawing.Size(87, 188);
            this.magnificationSelector.TabIndex = 31;
            // 
            // scaleSelector
            // 
            this.scaleSelector.Location = new System.Drawing.Point(602, 324);
            this.scaleSelector.Name = "scaleSelector";
            this.scaleSelector.Size = new System.Drawing.Size(150, 150);
            this.scaleSelector.TabIndex = 20;
            // 
            // BackgroundEditor
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(982, 634);
            this.Controls.Add(this.lblCursorCoordinates);
            this.Controls.Add(this.contrastSelector);
            this.Controls.Add(this.btnNegative);
            this.Controls.Add(this.btnRectSel);
            this.Controls.Add(this.colorSelectorInstance);
            this.Controls.Add(this.magnificationSelector);
            this.Controls.Add(this.btnClearScreen);
            this.Controls.Add(this.btnPencilBrush);
            this.Controls.Add(this.btnFillBrush);
            this.Controls.Add(this.btnDiscardEdits);
            this.Controls.Add(this.pnlHelpText);
            this.Controls.Add(this.gbOriginalImage);
            this.Controls.Add(this.gbMappedToSign);
            this.Controls.Add(this.gbCroppedImage);
            this.Controls.Add(this.scaleSelector);
            this.Controls.Add(this.btnEditBitmap);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BackgroundEditor";
            this.Text = "Background Editor";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BackgroundEditor_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BackgroundEditor_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackgroundEditor_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BackgroundEditor_KeyDown);
            this.gbCroppedImage.ResumeLayout(false);
            this.gbMappedToSign.ResumeLayout(false);
            this.gbOriginalImage.ResumeLayout(false);
            this.pnlHelpText.ResumeLayout(false);
            this.pnlHelpText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}

}
