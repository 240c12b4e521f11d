/*
 * Keeps the ordered set of PageEditor controls for one message, all sharing one page width, height
 * and colour count, and places each at a fixed slot in a two-row grid whose column count follows
 * the page limit. Pixel sizes are the logical size times a scale factor read from
 * Singleton.TOOLBOX, so reScale and refresh walk the whole list after the scale changes. One
 * editor at a time is tracked as selected, and deletePage re-packs the remaining pages into slots
 * 0, 1, 2 in list order. Serialization writes the dimensions and page count, then has each page
 * save itself with a running ordinal that the loaders replay in the same order.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using DocToolkit;

namespace ColorMessageTools {
    #region PageEditorList Class Definition
    [Serializable]
    public class PageEditorList : System.Runtime.Serialization.ISerializable {
        #region Private Member Variables
        /// <summary>
        /// Keys under which the dimensions, colours, page limit and page count are stored in the
        /// SerializationInfo; the save path and both load paths must use the same keys.
        /// </summary>
        private const string entryCount = "PageCount";
        private const string entryWidth = "Width";
        private const string entryHeight = "Height";
        private const string entryColors = "PageColors";
        private const string entryMaxPages = "MaxPages";
        /// <summary>
        /// PageEditor objects in page order; a page's index in this list is the grid slot it is
        /// given whenever pages are re-placed.
        /// </summary>
        private System.Collections.ArrayList pageEditors;
        /// <summary>
        /// Selected editor, or null before one is chosen; it is matched by reference against the
        /// list.
        /// </summary>
        private PageEditor selectedPageEditor;
        /// <summary>
        /// Gap in pixels between pages; the top row sits six gaps down and the second row one gap
        /// below the first.
        /// </summary>
        private int nMessagePanelSeparator;
        /// <summary>
        /// nWidth and nHeight are the logical page size; nScale is the multiplier addPage applies
        /// to them, kept in step by reScale and reset to 1 on load.
        /// </summary>
        private int nWidth, nHeight, nColors, nMaxPages, nScale;
        #endregion

        #region PageEditorList - Constructor
        /// <summary>
        /// Creates the list empty, with no selection, at scale 1; pages come only from addPage or
        /// the loaders.
        /// </summary>
        public PageEditorList(int nWidth, int nHeight, int nColors, 
            int nMaxPages, int nMessagePanelSeparator) {
            this.nWidth = nWidth;
            this.nHeight = nHeight;
            this.nColors = nColors;
            this.nMaxPages = nMaxPages;
            this.nScale = 1;
            this.nMessagePanelSeparator = nMessagePanelSeparator;
            pageEditors = new System.Collections.ArrayList();
            selectedPageEditor = null;
        }
        #endregion

        /// <summary>
        /// Passes the same cursor to every page in the list.
        /// </summary>
        public void setCursors(Cursor newCursor) {
            foreach (PageEditor pe in pageEditors) {
                pe.setCursor(newCursor);
            }
        }

        public int getWidth() {
            return nWidth;
        }
        public int getHeight() {
            return nHeight;
        }
        public int getCount() {
            return pageEditors.Count;
        }
        public PageEditor getByIndex(int nIndex) {
            return (PageEditor)pageEditors[nIndex];
        }
        public PageEditor getSelectedPageEditor() {
            return selectedPageEditor;
        }
        /// <summary>
        /// Returns the 1-based position of the selected editor; when nothing is selected or it is
        /// no longer in the list, the loop runs off the end and the result is getCount() + 1, e.g.
        /// 4 for three pages.
        /// </summary>
        public int getSelectedEditorPageNumber() {
            int k = 0;
            for (k = 0; k < pageEditors.Count; k++) {
                if (pageEditors[k] == selectedPageEditor) { break; }
            }
            return k + 1;
        }
        /// <summary>
        /// Clears and repaints the old selection before switching, so only one page shows a
        /// selection; ed must not be null, since it is refreshed straight away. Returns ed.
        /// </summary>
        public PageEditor setSelectedPageEditor(PageEditor ed) {
            if (null != selectedPageEditor) {
                selectedPageEditor.clearSelection();
                selectedPageEditor.Refresh();
            }
            selectedPageEditor = ed;
            selectedPageEditor.Refresh();
            return selectedPageEditor;
        }
        /// <summary>
        /// Uses the toolbox's current graphics scale, the same scale setEditorPosition reads, so
        /// page size and placement agree.
        /// </summary>
        public void reScale(int nOldScale) {
            reScale(nOldScale, Singleton.TOOLBOX.getGraphicsScale());
        }
        /// <summary>
        /// Resizes each page to the logical size times nNewScale, re-places it in its slot, and has
        /// its graphics convert coordinates from the old scale to the new one before repainting.
        /// nScale is set last, so pages added afterwards get the new size.
        /// </summary>
        public void reScale(int nOldScale, int nNewScale) {
            for (int k = 0; k < pageEditors.Count; k++) {
                PageEditor ed = (PageEditor)pageEditors[k];
                ed.reSize(nWidth * nNewScale, nHeight * nNewScale);
                setEditorPosition(ed, k);
                ed.GraphicsList.reScale(nOldScale, nNewScale);
                ed.Invalidate();
            }
            nScale = nNewScale;
        }
        /// <summary>
        /// Only invalidates each page, so it is repainted on the next paint cycle without being
        /// resized or moved.
        /// </summary>
        public void refresh() {
            for (int k = 0; k < pageEditors.Count; k++) {
                PageEditor ed = (PageEditor)pageEditors[k];
                ed.Invalidate();
            }
        }
        /// <summary>
        /// Computes a page's pixel rectangle from its slot. With 6 pages the grid is three columns
        /// by two rows, with 10 it is five by two; column c starts at c*width + (c+1)*separator.
        /// For example width 40 at scale 2 (80 px) and separator 3 put slot 4 of a 6-page grid at
        /// Left 80+6 = 86, Top height + 21. Any other page limit, or a slot outside the grid,
        /// leaves Left and Top unchanged and only sets the size.
        /// </summary>
        public void setEditorPosition(PageEditor pe, int nPageIndex) {
            int width = nWidth * Singleton.TOOLBOX.getGraphicsScale();
            int height = nHeight * Singleton.TOOLBOX.getGraphicsScale();
            switch (nMaxPages) {
                case 6: {
                    switch (nPageIndex) {
                        case 0:
                            pe.Left = nMessagePanelSeparator;
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 1:
                            pe.Left = width + (nMessagePanelSeparator * 2);
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 2:
                            pe.Left = (width * 2) + (nMessagePanelSeparator * 3);
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 3:
                            pe.Left = nMessagePanelSeparator;
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                        case 4:
                            pe.Left = width + (nMessagePanelSeparator * 2);
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                        case 5:
                            pe.Left = (width * 2) + (nMessagePanelSeparator * 3);
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                    } // inner switch
                    break;
                } // case 6
                case 10: {
                    switch (nPageIndex) {
                        case 0:
                            pe.Left = nMessagePanelSeparator;
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 1:
                            pe.Left = width + (nMessagePanelSeparator * 2);
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 2:
                            pe.Left = (width * 2) + (nMessagePanelSeparator * 3);
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 3:
                            pe.Left = (width * 3) + (nMessagePanelSeparator * 4);
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 4:
                            pe.Left = (width * 4) + (nMessagePanelSeparator * 5);
                            pe.Top = nMessagePanelSeparator * 6;
                            break;
                        case 5:
                            pe.Left = nMessagePanelSeparator;
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                        case 6:
                            pe.Left = width + (nMessagePanelSeparator * 2);
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                        case 7:
                            pe.Left = (width * 2) + (nMessagePanelSeparator * 3);
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                        case 8:
                            pe.Left = (width * 3) + (nMessagePanelSeparator * 4);
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                        case 9:
                            pe.Left = (width * 4) + (nMessagePanelSeparator * 5);
                            pe.Top = height + (nMessagePanelSeparator * 7);
                            break;
                    } // inner switch
                    break;
                } // case 10
            } // outer switch
            pe.Width = width;
            pe.Height = height;
        } // setEditorPosition
        /// <summary>
        /// Places the editor at the given slot and then appends it; the slot is used as given, so
        /// callers pass the index the page will take in the list.
        /// </summary>
        public PageEditor addPage(PageEditor pageEditor, int nPageIndex) {
            setEditorPosition(pageEditor, nPageIndex);
            pageEditors.Add(pageEditor);
            return pageEditor;
        }
        /// <summary>
        /// Creates a page at the current scale, numbered by the current count, and appends it in
        /// the next free slot; with two pages it gets slot 2.
        /// </summary>
        public PageEditor addPage() {
            int pageCount = pageEditors.Count;
            PageEditor pageEditor = new PageEditor(nWidth * nScale, nHeight * nScale, 
                nWidth, nHeight, nColors, pageCount);
            return addPage(pageEditor, pageCount);
        }
        /// <summary>
        /// Removes every entry equal by reference to ed and disposes it, then rebuilds the list in
        /// the same order and re-places each remaining page in slots 0, 1, 2 so no gap is left. If
        /// nothing remains a fresh page is added, so the list is never left empty, and the first
        /// page becomes the selection whatever was selected before.
        /// </summary>
        public PageEditor deletePage(PageEditor ed) {

            System.Collections.ArrayList pes = new System.Collections.ArrayList();
            foreach (PageEditor pe in pageEditors) {
                if (pe != ed) {
                    pes.Add(pe);
                } else {
                    pe.Dispose();
                }
            }
            pageEditors.Clear();
            int j = 0;
            foreach (PageEditor pe in pes) {
                pageEditors.Add(pe);
                setEditorPosition(pe, j++);
                pe.Invalidate();
            }
            if (0 >= pageEditors.Count) {
                addPage();
            }
            setSelectedPageEditor((PageEditor)pageEditors[0]);
            return selectedPageEditor;
        }
        #region PageEditorList Serialization
        /// <summary>
        /// Reads the page editors starting at orderNumber and keeps this object's colour count and
        /// page limit, since only width, height and count are read here. Scale goes back to 1 and
        /// the separator to 3, because neither is stored.
        /// </summary>
        public virtual void LoadFromStream(SerializationInfo info, ref int orderNumber) {
            int ordinal = orderNumber;
            nScale = 1;
            nWidth = info.GetInt32(entryWidth);
            nHeight = info.GetInt32(entryHeight);
            int pageCount = info.GetInt32(entryCount);
            pageEditors = new System.Collections.ArrayList();
            selectedPageEditor = null;
            nMessagePanelSeparator = 3;
            // Each page is created at logical size, reads its own data, and is placed; the first
            // page becomes the selection directly, without the repaint setSelectedPageEditor would
            // do.
            for (int i = 0; i < pageCount; ++i) {
                PageEditor pageEditor = new PageEditor(nWidth, nHeight, nWidth, nHeight, nColors, i);
                pageEditor.LoadFromStream(info, ref ordinal);
                addPage(pageEditor, i);
                if (0 == i) selectedPageEditor = pageEditor;
            }
        }
        /// <summary>
        /// Deserialization constructor. It follows the same steps as LoadFromStream, and also reads
        /// the colours and the page grid that LoadFromStream keeps from its own list.
        /// </summary>
        protected PageEditorList(SerializationInfo info, StreamingContext context) {
            // Starts at 0, the value GetObjectData starts from when it writes the pages.
            int ordinal = 0;
            nScale = 1;
            nWidth = info.GetInt32(entryWidth);
            nHeight = info.GetInt32(entryHeight);
            nColors = info.GetInt32(entryColors);
            nMaxPages = info.GetInt32(entryMaxPages);
            int pageCount = info.GetInt32(entryCount);
            pageEditors = new System.Collections.ArrayList();
            selectedPageEditor = null;
            nMessagePanelSeparator = 3;
            for (int i = 0; i < pageCount; ++i) {
                PageEditor pageEditor = new PageEditor(nWidth, nHeight, nWidth, nHeight, nColors, i);
                pageEditor.LoadFromStream(info, ref ordinal);
                addPage(pageEditor, i);
                if (0 == i) selectedPageEditor = pageEditor;
            }
        } // PageEditorList( SerializationInfo)
        /// <summary>
        /// Writes width, height, colours, page grid and page count, then each page in list order
        /// with a shared running ordinal. Both load paths read the pages back in this same order.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue(entryWidth, nWidth);
            info.AddValue(entryHeight, nHeight);
            info.AddValue(entryColors, nColors);
            info.AddValue(entryMaxPages, nMaxPages);
            info.AddValue(entryCount, pageEditors.Count);
            int ordinal = 0;
            foreach (PageEditor pageEditor in pageEditors) {
                pageEditor.SaveToStream(info, ref ordinal);
            }
        } // get object data
        #endregion
    }
    #endregion
}
