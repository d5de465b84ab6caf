/*
 * Builds a multi-column picker. The constructor puts a black background and one scrolling
 * PTTableView per entry of Items side by side, centred in Frame. Each table is fed by a
 * SimpleArrayAdapter over a copy of that column's strings, padded with blank rows. Tapping a row
 * writes its index into aSelectedList, which is the same array the caller passed as SelectedItem.
 * It then raises OnSelectEvent with the column and the tapped string, and refreshes that column so
 * the highlight is redrawn.
 */
using System;
using System.Collections.Generic;

using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using System.Drawing;

namespace Zaltatia.UIKit
{
    public class PTListViewChooser : PTObj
    {
        public delegate void OnSelect(int Column, String value);
        public event OnSelect OnSelectEvent;
        public PTView ListsContainer;
        private int ccount;
        public int[] aSelectedList;

        public void Selected(int comp, String value)
        {
            if (OnSelectEvent != null)
                OnSelectEvent(comp, value);
        }

        public int[] SelectedList()
        {
            return aSelectedList;
        }

        public PTListViewChooser(PTContext Parent, RectangleF Frame, int ColumnsCount, float[] ColumnsWidth, List<String>[] Items, int[] SelectedItem)
            : base(Parent, Frame)
        {
            aSelectedList=SelectedItem;
            ccount = ColumnsCount;
            #region Extract the height of the label
            PTLabel pp = new PTLabel(Parent, Frame, false);
            pp.Text = Items[0][0];
            // Row height is one third of the screen DPI; for example, 480 DPI gives 160 px rows.
            float priorHeight = Resizer.ScreenDPI / (float)3.0;
            pp.Dispose();
            #endregion

            ListsContainer = new PTView(Parent, Frame);
            float totalWidth = 0;
            for (int i = 0; i < Items.Length;i++ )
                totalWidth += ColumnsWidth[i];
            PTImage background = new PTImage(Parent, Frame, false, false, false);
            background.BackgroundColor = new ARGB(255, 0, 0, 0);
            background.AddToView(Parent);
            ListsContainer.AddObj(background);

            // Turns the width sum into the left margin that centres the columns: Frame.Width 600
            // with two 200 px columns gives (600 - 400) / 2 = 100.
            totalWidth = (Frame.Width - totalWidth) / 2;
            float initialOffset = totalWidth + Frame.X;
            // Blank rows to append to each column: Frame.Height 300 with 100 px rows gives
            // Ceiling(3) / 2 = 1.5, truncated to 1, plus 1 = 2.
            int extraCount = (int)(Math.Ceiling(Frame.Height / priorHeight) / 2)+1;
            for (int i = 0; i < Items.Length; i++)
            {
                PTTableView tmp =new PTTableView(Parent,new RectangleF(initialOffset,Frame.Y,ColumnsWidth[i],Frame.Height),false,true);
                tmp.Description = i.ToString();
                List<String> column = new List<String>(Items[i]);
                // The adapter keeps this same list object, so the blank rows added below still
                // count in RowInSection.
                tmp.SetDataSource(new SimpleArrayAdapter(this, i, column, new RectangleF(0, 0, ColumnsWidth[i], priorHeight)),SelectedItem[i]-1,0);
                initialOffset += ColumnsWidth[i];
                for (int a = 0; a < extraCount; a++)
                    column.Add(" ");
                tmp.extraPadding=extraCount+1;
                tmp.OnSelectEvent+=delegate(int Section,int Row)
                {
                    // The column index is read back from Description; if Row lands on a padding
                    // entry, " " is reported as the value.
                    aSelectedList[Convert.ToInt32(tmp.Description)] = Row;
                    Selected(Convert.ToInt32(tmp.Description), column[Row]);
                    tmp.Refresh(Parent);
                };
                tmp.AddToView(Parent);
                ListsContainer.AddObj(tmp);
                totalWidth += ColumnsWidth[i];
            }



        }


        public override void AddToView(PTContext Parent)
        {
            ListsContainer.AddToView(Parent);
        }

        public override void Dispose()
        {
            ListsContainer.Dispose();
        }

    }
    /// <summary>
    /// Data source for one chooser column: a single section whose rows are the shared string list,
    /// drawn as centred black labels, with the chooser's current pick for this column highlighted.
    /// </summary>
    public class SimpleArrayAdapter : PTTableView.PTTblViewDataSource
    {
        private List<String> Data;
        private RectangleF ProtoCell;
        private int Index;
        private PTListViewChooser parent;

        public SimpleArrayAdapter(PTListViewChooser ListViewChooser, int index, List<String> data, RectangleF protoCell)
        {
            Data = data;
            ProtoCell = protoCell;
            parent = ListViewChooser;
            Index = index;
        }
        public override float RowHeight(int Section, int Row)
        {
            return ProtoCell.Height;
        }
        public override int RowInSection(int Section)
        {
            return Data.Count;
        }
        public override int SectionCount()
        {
            return 1;
        }
        public override float HeaderHeight(int Section)
        {
            return RowHeight(Section, 0);
        }
        public override float FooterHeight(int Section)
        {
            return 0;
        }
        public override void GetCell(int Section, int Row, CellDefinition CellParent)
        {
            // The last row is drawn 1.5 times as tall as the prototype cell, so 160 px becomes 240
            // px.
            PTLabel pp = new PTLabel(SourceParent, ((Row == (RowInSection(Section) - 1)) ? new RectangleF(ProtoCell.X, ProtoCell.Y, ProtoCell.Width, ProtoCell.Height * (float)1.5) : ProtoCell), false);
            // Reads the selection live from the chooser, so after Refresh only the tapped row gets
            // the highlight colour and every other row is white.
            if (parent.aSelectedList[Index] == Row)
            {
                pp.BackgroundColor = new ARGB(95, 168, 241, 255);
            }
            else
            {
                pp.BackgroundColor = new ARGB(255, 255, 255, 255);
            }
            pp.Text = Data[Row];
            pp.FontSize = Resizer.ScreenDPI / (float)9.0;
            pp.SetTextAlignement(PTLabel.TextAlignement.center);
            pp.SetTextColor(new ARGB(255, 0, 0, 0));
            pp.AddToView(CellParent.Cell);
        }
    }

}
