/*
 * Shows a sectioned table, with headers, footers, rounded cells and accessory icons, on top of an
 * Android ListView. PTTableView builds and places the list from a frame and raises selection and
 * end-of-list events. SetDataSource wraps a caller's PTTblViewDataSource in the nested
 * TBDataSource adapter. The adapter maps each section to consecutive list positions (header, rows,
 * footer) and maps positions back to IndexPath values. Each drawn cell stores its IndexPath string
 * in ContentDescription, so click handlers on reused cells read what the cell currently shows. The
 * expected order is construct, AddToView, then SetDataSource; Refresh redraws after data changes.
 */
using System;
using System.Drawing;
using Android.Views;
using Android.Views.Animations;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Graphics;
using Color = Android.Graphics.Color;

namespace Zaltatia.UIKit
{
	public class PTTableView : PTObj
	{
		protected Android.Widget.ListView m_mainobj;
		protected Android.Widget.FrameLayout.LayoutParams lp;
		protected Android.Widget.RelativeLayout.LayoutParams lp2;
		protected PTContext m_parent;
		/// <summary>
		/// Not read anywhere in the code shown here.
		/// </summary>
		public bool ForceScroll = false;
		protected bool Rounded=false;
		/// <summary>
		/// Number of trailing list items that rolodex snapping treats as padding and never selects.
		/// </summary>
		public int extraPadding = 0;

		public event OnLastReached OnLastReachedEvent;
		public event OnSelect OnSelectEvent;
		public event OnSelect OnAccessorySelectEvent;
		/// <summary>
		/// When set, a row is chosen by where scrolling stops, not by a tap; SetDataSource then
		/// skips hooking the data source's click event.
		/// </summary>
		private bool Rolodex = false;
		/// <summary>
		/// The callback is handed to Transition.FadeIN and is also called from AnimationEnd here.
		/// </summary>
		public override void AnimFadeIn(double toAlpha, double Duration_Sec, Action Callback = null)
		{
			var s = Transition.FadeIN(toAlpha, Duration_Sec, Callback);
			m_mainobj.StartAnimation(s);
			s.AnimationEnd += (a, b) => {
				if (Callback != null) {
					Callback();
				}
			};
		}
		/// <summary>
		/// When the fade ends, the list is also hidden, so Visible must be set back before it shows
		/// again.
		/// </summary>
		public override void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback)
		{
			var s = Transition.FadeOUT(toAlpha, Duration_Sec, Callback);
			m_mainobj.StartAnimation(s);
			s.AnimationEnd += (a, b) => {
				m_mainobj.Visibility = ViewStates.Invisible;
				if (Callback != null) {
					Callback();
				}
			};
		}

		public void SetOverHeadView (PTView View)
		{
		}

		public event OnClick OnClickEvent;

		public override bool Visible {
			get { return base.Visible; }
			set {
				// Only the list's visibility changes; base.Visible is not updated, so the getter
				// can return a stale value.
				m_mainobj.Visibility = (value) ? ViewStates.Visible : ViewStates.Invisible;
			}
		}
		public override double AlphaPerc {
			get {
				return base.AlphaPerc;
			}
			set {
				base.AlphaPerc = value;
				// Maps a 0–100 percentage to a 0–255 alpha, e.g. 50 gives (int)127.5 = 127. This
				// needs the list to have a background drawable.
				m_mainobj.Background.SetAlpha((int)(((value / 100)) * (255)));
			}
		}
		/// <summary>
		/// With RoundCorner the list is drawn at 90% of the frame width and moved right by 5%, e.g.
		/// X=0, width 400 gives width 360 at left margin 20. lp2 keeps the full width but gets the
		/// same offset.
		/// </summary>
		public PTTableView (PTContext Parent, System.Drawing.RectangleF Frame,bool RoundCorner,bool AndroidRolodex=false) : base (Parent, Frame)
		{
			Rolodex = AndroidRolodex;
			m_parent = Parent;



			this.Rounded = RoundCorner;
			if (Rounded) {
				lp = new Android.Widget.FrameLayout.LayoutParams ((int)(Frame.Width * 90f / 100f), (int)(Frame.Height));
				lp.SetMargins ((int)(Frame.X + (Frame.Width * 5f / 100f)), (int)(Frame.Y), 0, 0);
				lp2 = new Android.Widget.RelativeLayout.LayoutParams ((int)(Frame.Width ), (int)(Frame.Height));
				lp2.SetMargins ((int)(Frame.X + (Frame.Width * 5f / 100f)), (int)(Frame.Y), 0, 0);
			} else {
				lp = new Android.Widget.FrameLayout.LayoutParams ((int)(Frame.Width), (int)(Frame.Height));
				lp.SetMargins ((int)(Frame.X ), (int)(Frame.Y), 0, 0);
				lp2 = new Android.Widget.RelativeLayout.LayoutParams ((int)(Frame.Width), (int)(Frame.Height));
				lp2.SetMargins ((int)(Frame.X ), (int)(Frame.Y), 0, 0);
			}
			lp.Gravity = GravityFlags.Top;
			m_mainobj = new Android.Widget.ListView (Parent);
			m_mainobj.LayoutParameters = lp;
			m_mainobj.SetBackgroundColor (Color.Blue);
			if (Rolodex) {
				// -1000 marks that no first visible item has been recorded yet.
				int lastSelected = -1000;
				m_mainobj.Scroll += (sender, e) => {
					System.Console.WriteLine("-+--+--+-+-+-+-+-+-+-+ Fvisible: "+e.FirstVisibleItem);
					if(lastSelected==-1000)
					{
						lastSelected=e.FirstVisibleItem;
					}
					// A jump of more than 20 rows in one scroll callback is undone by restoring
					// the last recorded row. Smaller moves just update the record.
					if(Math.Abs(e.FirstVisibleItem-lastSelected)>20)
					{
						m_mainobj.SetSelection(lastSelected);
					}else
					{
						lastSelected=e.FirstVisibleItem;
					}
				};
				m_mainobj.ScrollStateChanged += (sender, e) => {
					
					// When scrolling stops, the row just below the first visible one is taken and
					// then reduced by one, so normally the first visible row is selected. E.g.
					// FirstVisible 10 gives cVis 11 and selects row 10 in section 0.
					if(e.ScrollState==ScrollState.Idle)
					{
						int FirstVisible=m_mainobj.FirstVisiblePosition;
						int lastVisible=m_mainobj.LastVisiblePosition;
						int cVis=FirstVisible+1;
						
						// A negative last position means no rows are on screen, so nothing is
						// selected.
						if(lastVisible<0)
							return;
						Console.WriteLine(cVis);
						// This keeps the selection out of the padding rows. E.g. Count 30,
						// extraPadding 5, FirstVisible 26 gives cVis 27, which is capped to 24, so
						// row 23 is selected.
						if(cVis>=(m_mainobj.Count-extraPadding))
						{
							cVis=(m_mainobj.Count-extraPadding)-1;
						}
							
						
						if(OnSelectEvent!=null)
							OnSelectEvent(0,cVis-1);
						// SetSelection is posted to the UI thread so it runs after this
						// scroll-state callback returns.
						PTInvokeOnUIThread(()=>{
							m_mainobj.SetSelection(cVis-1);});
					}
				};
			}
			if (RoundCorner) {

				m_mainobj.SetBackgroundColor (Android.Graphics.Color.Transparent);
				var sh = new Android.Graphics.Drawables.PaintDrawable ();
				sh.Paint.Color = new Color (255, 255, 255, 255);
				m_mainobj.Divider = sh;
				// Rounded tables keep a null colour, so the BackgroundColor setter clears the list
				// background and cells draw their own rounded fills.
				BackgroundColor = null;
			} else {
				m_mainobj.SetBackgroundColor (Color.White);
				BackgroundColor = new ARGB (100, 255, 255, 255);
			}

			m_mainobj.Scroll += (sender, e) =>
			{


				// Scroll events can arrive before SetDataSource has set an adapter.
				if (this.m_mainobj == null || m_mainobj.Adapter == null)
				{
				  return;
				}
				
				
				// One past the last visible position. IndexPathCalculator returns null for it only
				// when it lies past the final item, so the event fires on every scroll callback
				// while the list end is visible.
				int lastInScreen = e.FirstVisibleItem + e.VisibleItemCount;
				if (((TBDataSource)m_mainobj.Adapter).IndexPathCalculator (lastInScreen) == null)
				{
				     if (OnLastReachedEvent != null)
				      	OnLastReachedEvent(this);
				}
				
			};
			// A transparent cache hint stops the list from filling its background with a solid
			// colour while it scrolls.
			m_mainobj.CacheColorHint = Color.Transparent;

		}
		/// <summary>
		/// Uses the FrameLayout parameters, which include the rounded-corner width reduction.
		/// </summary>
		public override void AddToView (PTContext Parent)
		{
			Parent.AddContentView (m_mainobj, lp);
		}
		/// <summary>
		/// Passes lp2, so the list keeps lp2 as its LayoutParameters, and the Frame setter keeps
		/// using it.
		/// </summary>
		public override void AddToView (Android.Widget.RelativeLayout Parent)
		{
			Parent.AddView (m_mainobj, lp2);
		}
		/// <summary>
		/// SelectedRow and SelectedSection are ignored unless both are given. Each call adds new
		/// handlers, and earlier ones stay attached.
		/// </summary>
		public void SetDataSource (PTTblViewDataSource source, int SelectedRow = -1, int SelectedSection = -1)
		{
			// Geometry is copied from lp, so a rounded table reports its reduced width, e.g. 360
			// with horpadref 18.
			source.tablewidth = lp.Width;
			source.horpadref = lp.Width * 5 / 100;
			source.SourceParent = m_parent;
			source.BackgroundColor = BackgroundColor;
			source.Rounded = Rounded;
			var temp = new TBDataSource (source);
			temp.m_context = m_parent;
			m_mainobj.Adapter = temp;
			// Makes the list rebuild every cell from the new adapter.
			temp.NotifyDataSetInvalidated ();

			if (SelectedRow != -1 && SelectedSection != -1) {
				var ind = new IndexPath ();
				ind.Row = SelectedRow;
				ind.Section = SelectedSection;
				// Turns the section/row pair into a flat list position, which counts header and
				// footer items.
				var Position = temp.IndexFromIndexPath (ind);
				m_mainobj.SetSelection (Position);
				Refresh (this.m_parent);
			}

			if (!Rolodex) {
				source.OnClickEvent += delegate(int Section, int Row) {

					// Checking that the adapter is still temp stops handlers left over from an
					// earlier SetDataSource call from raising events.
					if (m_mainobj.Adapter == temp && source.Clickable (Section, Row)) {
						if (OnSelectEvent != null)
							OnSelectEvent (Section, Row);
					}
				};
			}
			source.OnAccessoryClickEvent += delegate(int Section, int Row) {

				if (m_mainobj.Adapter == temp && source.Clickable (Section, Row)) {
					if (OnAccessorySelectEvent != null)
						OnAccessorySelectEvent (Section,Row);
				}
			};
			// Positions here also include header and footer items, so path.Row is -1 for them. If
			// the position is past the end, path is null.
			m_mainobj.ItemSelected += delegate(object sender, AdapterView.ItemSelectedEventArgs e) {
				var path = temp.IndexPathCalculator (e.Position);
				if (m_mainobj.Adapter == temp && OnSelectEvent != null)
					OnSelectEvent (path.Section, path.Row);
			};
		}
		public override void Refresh (PTContext Parent)
		{
			base.Refresh (Parent);
			// The adapter cast and notify are wrapped so that a failure during refresh is ignored.
			try {
				if (m_mainobj == null || m_mainobj.Adapter == null) {
					return;
				}

				((TBDataSource)this.m_mainobj.Adapter).NotifyDataSetInvalidated ();
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Adapter that flattens the source's sections into list positions. It asks the source for
		/// counts on every call, so it never holds a copy of the data.
		/// </summary>
		class TBDataSource : BaseAdapter
		{
			

			
			public TBDataSource (PTTblViewDataSource source)
			{
				m_source = source;
			}
			public PTTblViewDataSource m_source = null;
			public PTContext m_context;
			/// <summary>
			/// Each section uses its rows plus two positions, one for the header and one for the
			/// footer. The default five sections of 25 rows give 5 × 27 = 135. With zero sections
			/// it is a flat list of RowInSection(0) rows.
			/// </summary>
			public override int Count {
				get 
				{
					int result = 0;
					if (m_source.SectionCount () == 0) {
						return m_source.RowInSection (0);
					} else {
						for (int I = 0; I < m_source.SectionCount (); I++)
						{
							result++;
							result += m_source.RowInSection (I);
							result++;
						
						}
					}
					return result;
				}
			}
			public override long GetItemId (int position)
			{
				return position;
			}
			/// <summary>
			/// The position itself is the item, boxed as a Java object.
			/// </summary>
			public override Java.Lang.Object GetItem (int position)
			{
				return position;
			}
			/// <summary>
			/// Inverse of IndexPathCalculator for data rows. E.g. 25 rows per section, section 2,
			/// row 3: 27 + 27 for the earlier sections, +1 for the header, +3, giving 58.
			/// </summary>
			public int IndexFromIndexPath (IndexPath value)
			{
				int ret = 0;
				if (this.m_source.SectionCount () == 0) {
					ret = value.Row;
				} else {
					for (int i = 0; i < value.Section; i++) {
						ret = ret + this.m_source.RowInSection (i) + 2;
					}
					ret = ret + 1 + value.Row;
				}
				return ret;
			}
			/// <summary>
			/// Walks sections in order, counting a header, the rows and then a footer, until the
			/// count reaches position. Headers and footers come back with Row -1. A position past
			/// the end returns null.
			/// </summary>
			public IndexPath IndexPathCalculator (int position)
			{

				IndexPath res = new IndexPath ();
				int Index = 0;

				if (this.m_source.SectionCount () == 0) {
					// In the flat layout there are no headers or footers, and every item is in
					// section 0.
					if (position >= this.m_source.RowInSection (0))
						return null;
					res.isfooter = false;
					res.isheader = false;
					res.Row = position;
					res.Section = 0;
					return res;
				} else {
					for (int I = 0; I < this.m_source.SectionCount (); I++) {

						if (Index == position) {
							res.Section = I;
							res.isheader = true;
							res.Row = -1;
							res.isfooter = false;
							return res;
						}
						Index++;
						for (int I2 = 0; I2 < this.m_source.RowInSection (I); I2++) {
							if (Index == position) {
								res.Section = I;
								res.Row = I2;
								res.isfooter = false;
								res.isheader = false;
								return res;
							}
							Index++;
						}
						if (Index == position) {
							res.Section = I;
							res.Row = -1;
							res.isfooter = true;
							res.isheader = false;
							return res;
						}
						Index++;
					}
				}
				return null;
			}

		
			public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
			{
				RelativeLayout temp=null;
				// Android passes back a cell made earlier by this method, so it is always a
				// RelativeLayout. The cell's old children are removed below before redrawing.
				if (convertView != null) {
					temp = (RelativeLayout)convertView;
				} else {
					temp = new RelativeLayout (m_context);
					// This click handler is attached once, when the cell is created. It parses
					// ContentDescription when the tap happens, so a reused cell reports the path
					// it shows now. Rows of -1 (header and footer) are ignored.
					temp.Click+= (object a, System.EventArgs b) => {

						if (IndexPath.FromString (temp.ContentDescription).Row != -1) {
							var Row = IndexPath.FromString (temp.ContentDescription).Row;
							var Section = IndexPath.FromString (temp.ContentDescription).Section;
							this.m_source.StartSelectionEvent(Section, Row);
						}
					};
				}
				temp.RemoveAllViews ();
				var PathToDraw = IndexPathCalculator (position);
				var cdef = new PTTblViewDataSource.CellDefinition ();
				cdef.Cell = temp;
				// A null path is returned as an empty cell; this happens only if the position is
				// past the end.
				if (PathToDraw == null) {
					System.Console.WriteLine ("----------------------------PATH NULL");
					return temp;
				}
				if (PathToDraw.isheader) {

					m_source.GetHeader (PathToDraw.Section, cdef);
				} else if (PathToDraw.isfooter) {
					m_source.GetFooter (PathToDraw.Section,cdef);
				} else {
					m_source.GetCell (PathToDraw.Section, PathToDraw.Row,cdef);
				}
				// Written for every drawn cell, so a click reads the path of the latest bind.
				temp.ContentDescription = PathToDraw.ToString ();
				// Runs after the source has filled cdef, because rounding uses the
				// cdef.BackgroundColor that GetCell may have set. Setaccessory likewise reads
				// cdef.Accessory.
				m_source.DispenseHeaderForCell (PathToDraw.Section, PathToDraw.Row, cdef);
				m_source.Setaccessory (PathToDraw.Section,PathToDraw.Row, cdef);
				// Adds an image one unit wide whose height is the footer, header or row height
				// from the source, to set the cell's height.
				if (PathToDraw.isfooter) {
					new PTImage (m_context, new RectangleF (0, 0, 1, m_source.FooterHeight(PathToDraw.Section)), false,false,false).AddToView(cdef.Cell);
				} else if (PathToDraw.isheader) {
					new PTImage (m_context, new RectangleF (0, 0, (float)1, m_source.HeaderHeight (PathToDraw.Section)), false,false,false).AddToView (cdef.Cell);
				} else {
					new PTImage (m_context, new RectangleF (0, 0, (float)1, m_source.RowHeight (PathToDraw.Section, PathToDraw.Row)), false,false,false).AddToView (cdef.Cell);
				}
				return temp;
			}

		}
		public override System.Drawing.RectangleF Frame {
			get {
				return new System.Drawing.RectangleF (lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height);
			}
			set {
				base.Frame = value;
				lp.SetMargins ((int)(value.X), (int)(value.Y), 0, 0);
				lp.Height = (int)(value.Height);
				lp.Width = (int)(value.Width);
				lp2.SetMargins ((int)(value.X), (int)(value.Y), 0, 0);
				lp2.Height = (int)(value.Height);
				lp2.Width = (int)(value.Width);
				// Keeps whichever parameter object the list uses now (lp2 after the RelativeLayout
				// overload, lp otherwise). The rounded 90% inset from the constructor is not
				// applied here.
				m_mainobj.LayoutParameters = (m_mainobj.LayoutParameters == lp2) ? (ViewGroup.LayoutParams)lp2 : lp;
			}
		}
		public override ARGB BackgroundColor {
			get {
				return base.BackgroundColor;
			}
			set {
				base.BackgroundColor = value;
				// A rounded table always gets a transparent list background, whatever the colour.
				if (BackgroundColor != null && !Rounded) {
					this.m_mainobj.SetBackgroundColor (new Color (BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A));
				} else {
					m_mainobj.SetBackgroundColor (Color.Transparent);
				}
			}
		}
		/// <summary>
		/// Removal is posted to the parent's message queue, so the view leaves its parent after the
		/// current UI work. A list that never had a parent is not released here.
		/// </summary>
		public override void Dispose ()
		{
			ViewGroup vg = (ViewGroup) this.m_mainobj.Parent;
			if (vg != null) {
				vg.Post (new Action (delegate {
					vg.RemoveView (this.m_mainobj);
					this.m_mainobj.Dispose ();
				})

				);
			}
		}
		/// <summary>
		/// Base data source with sample content: five sections of 25 rows, each drawn as a 60-high
		/// label. Subclasses override the counts, heights and GetCell. PTTableView sets the layout
		/// fields before use.
		/// </summary>
		public class PTTblViewDataSource
		{
			public float horpadref = 0;
			public float verpadref = 0;
			public float tablewidth = 0;
			public float tableheight = 32;
			public bool Rounded = false;
			public ARGB BackgroundColor = new ARGB (0, 255, 255, 255);

			public PTContext SourceParent;
			/// <summary>
			/// Several names are aliases of three values, so Detail, DisclosureIndicator, EDIT and
			/// blue_arrow all load the details icon, and Delete loads the close icon.
			/// </summary>
			public enum AccessoryType
			{
				None,
				Details,
				Close,
				Detail = Details, DisclosureIndicator = Details, EDIT = Details, blue_arrow = Details,
				Delete = Close,
				NONE = None, none = None
			}
			public delegate void OnAccessoryClick (int Section, int Row);
			public delegate void OnClick (int Section, int Row);
			public event OnClick OnClickEvent;
			public event OnAccessoryClick OnAccessoryClickEvent;
			public PTTblViewDataSource ()
			{
			
			}

			public virtual void GetHeader (int Section, CellDefinition CellParent)
			{
					// The default header is a 15-high transparent label inset by horpadref on both
					// sides, with no text.
					PTLabel L = new PTLabel (SourceParent, new System.Drawing.RectangleF (this.horpadref, 0, this.tablewidth - this.horpadref * 2, 15),false);
					L.BackgroundColor = new ARGB (0, 255, 255, 255);
					L.AddToView (CellParent.Cell);
				
			}
			public virtual void GetFooter (int Section, CellDefinition CellParent)
			{
			}
			public virtual float FooterHeight (int Section)
			{
				return 0;
			}
			/// <summary>
			/// Only rounded tables are affected. The corner radius is 1/32 of the table width, e.g.
			/// 360 gives 11.25. Corner values come in pairs in the order top-left, top-right,
			/// bottom-right, bottom-left.
			/// </summary>
			public void DispenseHeaderForCell (int Section, int Row, CellDefinition CellParent)
			{
				if (this.Rounded) {
					float r = this.tablewidth / 32;

					CellParent.Cell.SetBackgroundColor (Android.Graphics.Color.Transparent);
					if (Row != -1) {

						// A section with a single row gets all four corners rounded.
						if (Row == 0 && Row == RowInSection(Section) - 1) {
							var sg = new Android.Graphics.Drawables.PaintDrawable ();
							if (CellParent.BackgroundColor == null) {
								sg.Paint.Color = Android.Graphics.Color.Transparent;
							} else {
								sg.Paint.Color = new Android.Graphics.Color (((CellParent.BackgroundColor.R)), ((CellParent.BackgroundColor.G)), ((CellParent.BackgroundColor.B)), ((CellParent.BackgroundColor.A)));
							}
							sg.SetCornerRadii (new float[] {
								r,
								r,
								r,
								r,
								r,
								r,
								r,
								r
							});										
							CellParent.Cell.SetBackgroundDrawable (sg);
						} else if (Row == 0) {
							var sg = new Android.Graphics.Drawables.PaintDrawable ();
							if (CellParent.BackgroundColor == null) {
								sg.Paint.Color = Android.Graphics.Color.Transparent;
							} else {
								sg.Paint.Color = new Android.Graphics.Color (((CellParent.BackgroundColor.R)), ((CellParent.BackgroundColor.G)), ((CellParent.BackgroundColor.B)), ((CellParent.BackgroundColor.A)));
							}
							sg.SetCornerRadii (new float[] {
								r,
								r,
								r,
								r,
								0,
								0,
								0,
								0
							});										
							CellParent.Cell.SetBackgroundDrawable (sg);

						} else if (Row == RowInSection(Section) - 1) {

							var sg = new Android.Graphics.Drawables.PaintDrawable ();
							if (CellParent.BackgroundColor == null) {
								sg.Paint.Color = Android.Graphics.Color.Transparent;
							} else {
								sg.Paint.Color = new Android.Graphics.Color (((CellParent.BackgroundColor.R)), ((CellParent.BackgroundColor.G)), ((CellParent.BackgroundColor.B)), ((CellParent.BackgroundColor.A)));
							}
							sg.SetCornerRadii (new float[] {
								0,
								0,
								0,
								0,
								r,
								r,
								r,
								r
							});										
							CellParent.Cell.SetBackgroundDrawable (sg);
							// Rows below the first get a 1-high dark line across their top edge
							// that acts as a separator.
							new PTImage (this.SourceParent, new RectangleF (0, 0, this.tablewidth, 1),false,false,false) {
								BackgroundColor = new ARGB (180, 0, 0, 0)
							}.AddToView (CellParent.Cell);
						
						} else {  
							var sg = new Android.Graphics.Drawables.PaintDrawable ();
							if (CellParent.BackgroundColor == null) {
								sg.Paint.Color = Android.Graphics.Color.Transparent;
							} else {
								sg.Paint.Color = new Android.Graphics.Color (((CellParent.BackgroundColor.R)), ((CellParent.BackgroundColor.G)), ((CellParent.BackgroundColor.B)), ((CellParent.BackgroundColor.A)));
							}
							sg.SetCornerRadii (new float[] {
								0,
								0,
								0,
								0,
								0,
								0,
								0,
								0
							});										
							CellParent.Cell.SetBackgroundDrawable (sg);
							new PTImage (this.SourceParent, new RectangleF (0, 0, this.tablewidth, 1),false,false,false) {
								BackgroundColor = new ARGB (180, 0, 0, 0)
							}.AddToView (CellParent.Cell);
						
						}
					} else {
						// Header and footer items (Row -1) stay transparent.
						CellParent.Cell.SetBackgroundColor (Android.Graphics.Color.Transparent);
					}
				}
			}

			public class CellDefinition
			{
				public RelativeLayout Cell;
				public AccessoryType Accessory;
				/// <summary>
				/// GetCell overrides can change this before DispenseHeaderForCell reads it. A null
				/// value gives a transparent rounded fill.
				/// </summary>
				public ARGB BackgroundColor = new ARGB (255, 255, 255, 255);
				public virtual void SetBackGround (ARGB color)
				{
					if (color != null) {
						BackgroundColor = color;
						Cell.SetBackgroundColor (new Color (color.R, color.G, color.B, color.A));
					} else {
						Cell.SetBackgroundColor (Color.Transparent);
					}
				}
			}
			/// <summary>
			/// Raised by the cell click handler in TBDataSource.GetView. PTTableView listens only
			/// when the table is not in rolodex mode.
			/// </summary>
			public void StartSelectionEvent (int Section, int Row)
			{

				if (OnClickEvent != null) {
					OnClickEvent (Section, Row);
				}
			}


			/// <summary>
			/// Used both to attach accessory click handlers and to filter row and accessory events
			/// in PTTableView.
			/// </summary>
			public virtual bool Clickable (int Section, int Row)
			{
				return true;
			}

			public virtual void GetCell (int Section, int Row, CellDefinition CellParent)
			{
				var label = new PTLabel (this.SourceParent, new RectangleF (this.horpadref, 0, this.tablewidth - this.horpadref * 2, 60),false);
				label.Text = "Row : " + Row.ToString () + " Section : " + Section.ToString ();
				label.SetTextColor (new ARGB (255, 0, 0, 0));
				label.FontSize = (float)14;
				label.AddToView (CellParent.Cell);
			}
			/// <summary>
			/// Same layout as Setaccessory: a square 60% of the row height, right-aligned inside
			/// horpadref and centred vertically. E.g. row 60, width 360, pad 18 gives a 36-wide
			/// square at (306, 12).
			/// </summary>
			public RectangleF GetAccessoryPosition (int Section, int Row, CellDefinition Parent)
			{
				var accwidth = this.RowHeight (Section, Row) * 0.6f;
				var accho = this.tablewidth - this.horpadref - accwidth;
				var accver = this.RowHeight (Section, Row) / 2 - accwidth / 2;
								
				return new RectangleF (accho,accver,accwidth,accwidth);
			}
			public void Setaccessory (int Section, int Row, CellDefinition Parent)
			{
				// GetCell must set Parent.Accessory for an icon to appear. The icon is loaded from
				// the app's assets each time a cell is drawn.
				if (Parent.Accessory != AccessoryType.None) {
					var accwidth = this.RowHeight (Section, Row) * 0.6f;
					var accho = this.tablewidth - this.horpadref - accwidth;
					var accver = this.RowHeight (Section, Row) / 2 - accwidth / 2;


					RelativeLayout.LayoutParams acclp = new RelativeLayout.LayoutParams ((int)accwidth, (int)accwidth);


					acclp.SetMargins ((int)accho, (int)accver, 0, 0);


					var accimage = new ImageView (this.SourceParent);
					accimage.LayoutParameters = acclp;


					Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options ();
					options.InScaled = true;
					System.IO.Stream imgstream;
				

					if (Parent.Accessory == PTTblViewDataSource.AccessoryType.Close) {
						imgstream = this.SourceParent.Application.Assets.Open ("icons/icn_msgv_close.png");
					} else {
						imgstream = this.SourceParent.Application.Assets.Open ("icons/icn_msgv_details.png");
					}
					Android.Graphics.Bitmap docBmp = Android.Graphics.BitmapFactory.DecodeStream (imgstream, null, options);
					accimage.SetImageBitmap (docBmp);
				
					// Section and Row are captured per drawn cell. A reused cell loses this image
					// when GetView calls RemoveAllViews, so the handler does not outlive its row.
					if (this.Clickable(Section,Row)) {
						accimage.Click += delegate(object a, EventArgs b) {
							

							if (OnAccessoryClickEvent != null) {
								OnAccessoryClickEvent (Section, Row);
							}

						};
					}
					accimage.SetBackgroundColor (Color.Transparent);
					Parent.Cell.AddView (accimage);
				}
			}
			/// <summary>
			/// Returning 0 switches the adapter to a flat list of RowInSection(0) rows with no
			/// headers or footers.
			/// </summary>
			public virtual int SectionCount ()
			{
				return 5;
			}
			public virtual int RowInSection (int Section)
			{
				return 25;
			}
			public virtual float HeaderHeight (int Section)
			{
				return 0;
			}
			public virtual float RowHeight (int Section, int Row)
			{
				return 60;
			}
		}
		public delegate void OnAccessorySelect(int Section,int Row);
		public delegate void OnClick (int itemtag);
		public delegate void OnLastReached(PTTableView source);
		public delegate void OnSelect(int Section,int Row);
		/// <summary>
		/// Identifies an item as a header (Row -1, isheader), a footer (Row -1, isfooter) or a data
		/// row.
		/// </summary>
		public class IndexPath
		{
			public int Section;
			public int Row;
			public bool isfooter;
			public bool isheader;
			public override string ToString ()
			{
				// Pipe-separated text, e.g. section 2 row 3 gives "2|3|False|False". FromString
				// reads back this exact layout.
				return Section.ToString () + "|" + Row.ToString () + "|" + isfooter.ToString () + "|" + isheader.ToString ();
			}
			public static IndexPath FromString (string value)
			{
				var ret = new IndexPath ();
				// The value must have at least four pipe-separated fields, with integers first and
				// boolean text after.
				ret.Section = Convert.ToInt32 (value.Split (new char[] { '|' }) [0]);
				ret.Row = Convert.ToInt32 (value.Split (new char[] { '|' }) [1]);
				ret.isfooter = Convert.ToBoolean (value.Split (new char[] { '|' }) [2]);
				ret.isheader = Convert.ToBoolean (value.Split (new char[] { '|' }) [3]);
				return ret;
			}
		}
	}
}
