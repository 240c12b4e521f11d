/*
 * Keeps an ordered list of DrawObjects in which index 0 is on top: Add inserts at the front, and
 * both Draw overloads paint from the last index down to 0. Selection is a flag on each object, and
 * the Selection enumeration, SelectionCount, DeleteSelection, the move-to-front and move-to-back
 * methods and the properties dialog all act on flagged objects. SaveToStream and LoadFromStream
 * share a running key counter that both must advance in the same order. ShowPropertiesDialog
 * snapshots the list before the dialog opens and adds an undo command only when a property was
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Globalization;

namespace ColorMessageTools 
{
	/// <summary>
	/// This class stores a list of DrawObjects.
	/// The user can add and remove DrawObjects
	/// from this list and also find DrawObjects at a
	/// specific position.
	/// </summary>
	public class GraphicsList
	{
		private const string entryCount = "Count";
		private const string entryType = "Type";
		protected List<DrawObject> graphicsList;

		public GraphicsList() 
		{
			graphicsList = new List<DrawObject>();
		}

		public void SaveToStream(SerializationInfo info, ref int nOrderNumber)
		{
			// The count is filtered the same way as the loop below, so it matches the number of
			// objects written. Example starting at 5 with one object: the keys are Count5 and
			// Type6, the object's own keys start at 7, and then one number is skipped.
			info.AddValue(entryCount + nOrderNumber++, Singleton.TOOLBOX.saveOnlySelectedGraphics ? SelectionCount : graphicsList.Count);
			foreach(DrawObject o in graphicsList)
			{
				// && binds tighter than ||, so an object is written when all objects are being
				// saved, or when it is selected.
				if( Singleton.TOOLBOX.saveOnlySelectedGraphics && o.Selected || Singleton.TOOLBOX.saveOnlySelectedGraphics == false)
				{
					info.AddValue(String.Format(CultureInfo.InvariantCulture,"{0}{1}", entryType, nOrderNumber++), o.GetType().FullName);
					o.SaveToStream(info,ref nOrderNumber);
					nOrderNumber++;//buffer between graphics
				}
			}
		}
		
		public void LoadFromStream(SerializationInfo info, ref int nOrderNumber)
		{
			int nCount = info.GetInt32(entryCount + nOrderNumber++);
			Assembly assembly = Assembly.GetExecutingAssembly();
			
			for ( int i = 0; i < nCount; ++i ) 
			{
				string typename = info.GetString(String.Format(CultureInfo.InvariantCulture,"{0}{1}", entryType, nOrderNumber++));
				// The type name is looked up in this assembly only; CreateInstance returns null
				// when no such type is found there, and the next line then throws.
				var o = (DrawObject)assembly.CreateInstance(typename);
				o.LoadFromStream(info, ref nOrderNumber);
				nOrderNumber++;//buffer between graphics
				// The object is appended rather than added through Add, so the loaded list keeps
				// the order in which it was saved.
				graphicsList.Add(o);
			}
		}

		public GraphicsList clone()
		{
			GraphicsList newList = new GraphicsList();

			int iCount = graphicsList.Count;

			for (int i = 0; i < iCount; i++)
			{
				// Each object is copied through its own Clone, and the copy is unselected so the
				// new list starts with no selection.
				DrawObject gfxObj = graphicsList[i].Clone();
				gfxObj.Selected = false;
				// Appended, not put in front by Add, so the copy keeps this list's drawing order.
				newList.graphicsList.Add(gfxObj);
			}

			return newList;
		}

		public void clearSelection()
		{
			int iCnt = graphicsList.Count;
			for (int i = 0; i < iCnt; i++)
			{
				graphicsList[i].Selected = false;
			}
		}

		public void Draw(Graphics g)
		{
			Draw(g, 0, 0, 1);
		}
		
		public void Draw(Graphics g, int nOffsetX, int nOffsetY, int nScale)
		{
			int n = graphicsList.Count;

			// Painting from the back means index 0 is painted last and ends up on top. Each
			// tracker is drawn right after its own object, so an object painted later can cover
			// it.
			for (int i = n - 1; i >= 0; i--) 
			{
				DrawObject o = graphicsList[i];
				o.Draw(g, nOffsetX, nOffsetY, nScale);
				if(o.Selected) o.DrawTracker(g);
			}
		}

		public void Draw(Byte[,] bm)
		{
			Draw(bm, 0, 0, 1);
		}

		public void Draw(Byte[,] bm, int nOffsetX, int nOffsetY, int nScale)
		{
			int n = graphicsList.Count;

			for (int i = n - 1; i >= 0; i--)
			{

				DrawObject o = graphicsList[i];
				o.Draw(bm, nOffsetX, nOffsetY, nScale);

				if(o.Selected) o.DrawTracker(bm);
			}
		}

		public void Dump()
		{
			Trace.WriteLine("");
			foreach (DrawObject o in graphicsList)
			{
				o.Dump();
			}
		}

		public bool Clear()
		{
			// Reports whether anything was actually removed.
			bool result = graphicsList.Count > 0;
			graphicsList.Clear();
			return result;
		}

		public Int32 Count { get { return graphicsList.Count; } }
		
		public DrawObject this[Int32 index] 
		{
			get 
			{
				// An index out of range returns null instead of throwing.
				if ( index < 0 || index >= graphicsList.Count ) return null; else return graphicsList[index];
			}
		}

		public void reScale(int nOldScale, int nNewScale)
		{
			foreach (DrawObject o in graphicsList)
			{
				o.reScale(nOldScale, nNewScale);
			}
		}

		public int SelectionCount
		{
			get { int nSelectCnt = 0;
				foreach( DrawObject gd in Selection ) 
				{
					nSelectCnt++ ;
				}
				return nSelectCnt;
			}
		}

		// Create a simple helper property that returns
		// a list of selected objects
		public IEnumerable<DrawObject> Selection
		{
			get { foreach( DrawObject gd in graphicsList ) 
				{
					if( gd.Selected ) yield return gd;
				}
			}
		}

		public void Add(DrawObject obj)
		{
			graphicsList.Insert(0, obj);  // Add element at the BEGINNING of the list for how paint() paints
		}

		public void Remove(DrawObject obj)
		{
			graphicsList.Remove(obj);
		}

		public DrawObject Find(DrawObject obj)
		{ 
			// Objects are matched by ID, not by reference; the result is null when no object
			// matches.
			return graphicsList.Find(o => o.ID == obj.ID); 
		}


		public void SelectObject(DrawObject obj) { obj.Selected = true; }

		public void Insert(int index, DrawObject obj)
		{
			// An index equal to Count is rejected along with out-of-range indexes, so this method
			// cannot append, and a rejected call does nothing.
			if (index >= 0 && index < graphicsList.Count)
			{
				graphicsList.Insert(index, obj);
			}
		}

		public void Replace(int index, DrawObject obj)
		{
			if (index >= 0 && index < graphicsList.Count)
			{
				graphicsList.RemoveAt(index);
				graphicsList.Insert(index, obj);
			}
		}

		public void RemoveAt(int index)
		{
			graphicsList.RemoveAt(index);
		}

		public DrawObject GetByIndex(int nIndex) 
		{
			DrawObject o = null;

			// Only the upper bound is checked, so a negative index reaches the List indexer, which
			// throws ArgumentOutOfRangeException.
			if (graphicsList.Count > nIndex) 
			{
				o = graphicsList[nIndex];
			}
			return o;
		}

		public void DeleteLastAddedObject()
		{
			if(graphicsList .Count > 0)
				graphicsList.RemoveAt(0); // Remove element at the BEGINNING of the list
		}

		public void SelectInRectangle(Rectangle rectangle)
		{
			// Clearing first makes the rectangle replace the current selection instead of
			// extending it.
			UnselectAll();
			foreach (DrawObject o in graphicsList)
			{
				if (o.IntersectsWith(rectangle)) o.Selected = true;
			}
		}

		public void UnselectAll()
		{
			foreach (DrawObject o in graphicsList)
			{
				o.Selected = false;
			}
		}

		public void SelectAll()
		{
			foreach (DrawObject o in graphicsList)
			{
				o.Selected = true;
			}
		}

		public Boolean DeleteSelection()
		{
			var changed = false;
			int n = graphicsList.Count;

			// Going backwards keeps RemoveAt from shifting the indexes that have not been visited
			// yet.
			for (int i = n - 1; i >= 0; i--) 
			{
				if(graphicsList[i].Selected) 
				{
					graphicsList.RemoveAt(i);
					changed = true;
				}
			}
			return changed;
		}

		public bool MoveSelectionToFront()
		{
			int i, iCount;
			// build list of objects to move
			var list = new List<DrawObject>();

			iCount = graphicsList.Count;
			// Example: A selected at index 1 and B at index 3. The backward scan collects [B, A],
			// and inserting B then A at index 0 gives [A, B, ...], so they keep their relative
			// order and are now on top.
			for (i = iCount -1; i >= 0; i--)
			{
				if(graphicsList[i].Selected) 
				{
					list.Add(graphicsList[i]);
					graphicsList.RemoveAt(i);
				}
			}
			iCount = list.Count;
			for (i = 0; i < iCount; i ++)
			{	
				graphicsList.Insert(0, list[i]);
			}
			return (iCount > 0);
		}
		
		public bool MoveSelectionToBack()
		{
			int i,iCount;
			// build list of objects to move
			var list = new List<DrawObject>();

			iCount = graphicsList.Count;
			for (i = iCount -1; i >= 0; i--)
			{
				if(graphicsList[i].Selected) 
				{
					list.Add(graphicsList[i]);
					graphicsList.RemoveAt(i);
				}
			}
			iCount = list.Count;
			// The collected list is in reverse order, so appending from its end restores the
			// original order. Example: [B, A] appends A, then B.
			for (i = iCount -1; i >= 0; i--)
			{	
				graphicsList.Add(list[i]);
			}
			return (iCount > 0);
		}


		private bool ApplyProperties(ImagePropertiesDialog dlg)
		{
			var changed = false;
			foreach (DrawObject o in graphicsList)
			{
				if ( o.Selected )
				{
					// Holds the width each object had before the dialog's values are applied;
					// after the loop it is the width of the last selected object.
					DrawObject.LastUsedPenWidth = o.getPenWidth();
					// A pen width of 0 and eCOLOR_NONE both mean the value is left unchanged, but
					// the filled flag is always applied. The result is true whenever any object is
					// selected.
					if (0 != dlg.getPenWidth()) 
					{
						o.setPenWidth(dlg.getPenWidth());
					}

					if (LanteniaGraphics.ColorSelection.eCOLOR_NONE != dlg.getColor())
					{
						o.setColor(dlg.getColor());
					}

					o.setFilled(dlg.isFilled());
					changed = true;
				}
			}
			return changed;
		}

		public bool ShowPropertiesDialog(PageEditor parent)
		{
			DrawObject firstSelected = null;
			int cntSelected = 0;
			foreach( DrawObject o in Selection ) 
			{
				// After the loop, firstSelected holds an object only if exactly one was selected;
				// the second selected object resets it to null.
				firstSelected = (0 == cntSelected) ? o : null;
				cntSelected++ ;
			}

			if (0 == cntSelected) // Nothing selected
			{
				return false;
			}

			var dlg = new ImagePropertiesDialog(firstSelected, parent);
			// The state is captured before the dialog opens, so the undo command can return to the
			// values the objects had before it.
			var commandChangeState = new CommandChangeState(this);

			DialogResult result = dlg.ShowDialog(parent);
			dlg.Dispose();
			if(result != DialogResult.OK) return false;

			if (ApplyProperties(dlg))
			{
				commandChangeState.NewState(this);
				parent.AddCommandToHistory(commandChangeState);
			}
			return true;
		}
	}
}
