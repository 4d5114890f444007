/*
 * Dialog that lists an edited shape's vertices in an editable list view and writes table edits
 * back to the object held in MapEdit, which may be a MapEdit or an EditTool. Selecting a row sets
 * that object's PointIndex and redraws the view, and a right-click menu inserts or deletes
 * vertices. QueDing_Click applies the table and redraws, while TiJiao_Click applies it and calls
 * Refer. QuXiao_Click or closing the form calls Cancel. When applying, X and Y come from the table
 * and Z from the stored points, and circles and closed areas are adjusted to stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX.Math;
using TALDANEX.Types;
using TALDANEX.Entities.Geometries;
using TALDANEX.Map.Layers.Types;
using TALDANEX.Map.Elements;

namespace TALDANEX.Map.MapTool
{
    public partial class MapEditForm : Form
    {
        /// <summary>
        /// Only set by the second constructor; the handlers that reach the map view or the UI
        /// through it need that constructor.
        /// </summary>
        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// Builds the right-click menu in code: two items wired to the public insert and delete
        /// handlers, attached through the ListViewEx property after InitializeComponent has created
        /// the list.
        /// </summary>
        public MapEditForm()
        {
            InitializeComponent();
            //创建右键菜单
            ContextMenuStrip things = new ContextMenuStrip();
            ToolStripItem[] strip = { new ToolStripMenuItem("插入"), new ToolStripMenuItem("删除") };
            strip[0].Click += new EventHandler(插入ToolStripMenuItem_Click);
            strip[1].Click += new EventHandler(删除ToolStripMenuItem_Click);
            things.Items.AddRange(strip);
            this.ListViewEx.ContextMenuStrip = things;
        }

        /// <summary>
        /// Same menu setup as the parameterless constructor, plus storing the application used for
        /// redraws and messages.
        /// </summary>
        public MapEditForm(TALDANEX.Frame.Application _Application)
        {
            m_Application = _Application;
            InitializeComponent();
            ContextMenuStrip things = new ContextMenuStrip();
            ToolStripItem[] strip = { new ToolStripMenuItem("插入"), new ToolStripMenuItem("删除") };
            strip[0].Click += new EventHandler(插入ToolStripMenuItem_Click);
            strip[1].Click += new EventHandler(删除ToolStripMenuItem_Click);
            things.Items.AddRange(strip);
            this.ListViewEx.ContextMenuStrip = things;

        }

        /// <summary>
        /// 控件区
        /// </summary>
        public 可编辑listview.ListViewEx ListViewEx
        {
            get { return listViewEx1; }
        }

        /// <summary>
        /// Holds either a MapEdit or an EditTool; each handler tests the runtime type with is
        /// before casting, and any other value is ignored.
        /// </summary>
        object m_MapEdit;

        /// <summary>
        /// 编辑对象
        /// </summary>
        public object MapEdit
        {
            get { return m_MapEdit; }
            set { m_MapEdit = value; }
        }

        public void 插入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The property and the type share a name: on the left of is it reads the property, on
            // the right it names the type.
            if (MapEdit is MapEdit)
            {
                if (listViewEx1.SelectedItems.Count > 0)
                {

                    ((MapEdit)MapEdit).PointIndex = Int32.Parse(listViewEx1.SelectedItems[0].SubItems[0].Text.ToString());
                    // The selected row's index column gives both PointIndex and the insert
                    // position; that row's X and Y are copied into a new point handed to
                    // InsertPoint.
                    int pointIndex = Int32.Parse(listViewEx1.SelectedItems[0].SubItems[0].Text.ToString());
                    PointD p = new PointD();
                    p.X = Double.Parse(listViewEx1.SelectedItems[0].SubItems[1].Text.ToString());
                    p.Y = Double.Parse(listViewEx1.SelectedItems[0].SubItems[2].Text.ToString());
                    ((MapEdit)MapEdit).InsertPoint(p, pointIndex);
                }
            }
        }

        public void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MapEdit is MapEdit)
            {
                if (listViewEx1.SelectedItems.Count > 0)
                {
                    ((MapEdit)MapEdit).PointIndex = Int32.Parse(listViewEx1.SelectedItems[0].SubItems[0].Text.ToString());
                    ((MapEdit)MapEdit).Delete();
                    // Only the first selected row's index reaches Delete, while every selected row
                    // is removed from the list.
                    foreach (ListViewItem item in listViewEx1.SelectedItems)
                        item.Remove();
                }
            }
        }

        private void QueDing_Click(object sender, EventArgs e)
        {
            try
            {
                int count = listViewEx1.Items.Count;
                // PointD is a value type here: the array starts with default elements whose X and
                // Y are filled in place from columns 1 and 2; an unparsable cell throws into the
                // empty catch and nothing is applied.
                PointD[] points = new PointD[count];
                for (int i = 0; i < count; i++)
                {
                    points[i].X = Double.Parse(listViewEx1.Items[i].SubItems[1].Text.ToString());
                    points[i].Y = Double.Parse(listViewEx1.Items[i].SubItems[2].Text.ToString());
                }
                if (MapEdit is MapEdit)
                {
                    MapEdit mapEdit = MapEdit as MapEdit;
                    PointD[] stored = mapEdit.EditPoints;
                    // Z is not read from the table; it is copied by position from the stored
                    // points, so rows beyond the stored count keep the default Z.
                    for (int i = 0; i < count && i < stored.Length; i++)
                        points[i].Z = stored[i].Z;
                    if (mapEdit.IsEditCircle)
                    {//编辑圆

                        PointD[] ps = mapEdit.EditPoints;
                        // For a circle, a row whose point differs from the stored one makes
                        // VisitCircle rebuild the whole array from the center and that point, and
                        // later iterations compare against the rebuilt array. If the table has
                        // fewer rows than stored points, points[i] throws and the catch leaves the
                        // edit unapplied.
                        for (int i = 0; i < ps.Length; i++)
                        {
                            if (!ps[i].Equals(points[i]))
                            {
                                Point c = mapEdit.CircleCenter;
                                points = mapEdit.VisitCircle(new PointD(c.X, c.Y, c.Z), points[i]);
                            }
                        }
                    }
                    else
                    {
                        if (mapEdit.IsArea)
                        {
                            // A closed area keeps its first and last vertex equal. If the first
                            // point matches the stored one, the last row was edited, so the first
                            // takes its value; otherwise the last copies the first. Example:
                            // stored (0,0),(5,0),(5,5),(0,0) with the last row changed to (1,1)
                            // makes the first (1,1), and its row is rewritten.
                            if (!points[0].Equals(points[points.Length - 1]))
                            {
                                if (mapEdit.EditPoints[0].Equals(points[0]))
                                {
                                    points[0] = points[points.Length - 1];
                                    listViewEx1.Items[0].SubItems[1].Text = Convert.ToString(points[0].X);
                                    listViewEx1.Items[0].SubItems[2].Text = Convert.ToString(points[0].Y);
                                }
                                else
                                {
                                    points[points.Length - 1] = points[0];
                                    listViewEx1.Items[count - 1].SubItems[1].Text = Convert.ToString(points[0].X);
                                    listViewEx1.Items[count - 1].SubItems[2].Text = Convert.ToString(points[0].Y);
                                }
                            }
                        }
                    }


                    ((MapEdit)MapEdit).EditPoints = points;
                    
                }

                // Runs whether or not MapEdit holds a MapEdit, so the view is redrawn either way;
                // a parse failure above skips it through the catch.
                m_Application.Map.ActivedMapview.ChangeRenderState();
            }
            catch
            {

            }
        }

        private void QuXiao_Click(object sender, EventArgs e)
        {

            try
            {
                // Cancels whichever edit object is held and reports it, then hides rather than
                // closes, so FormClosing does not run and the form can be shown again.
                if (MapEdit is MapEdit)
                {
                    ((MapEdit)((System.Object)MapEdit)).Cancel();
                }
                if (MapEdit is EditTool)
                {
                    ((EditTool)MapEdit).Cancel();
                }
                m_Application.UI.ShowMessage("取消编辑");

                this.Hide();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Same table-to-points steps as QueDing_Click, but ends by calling Refer on the edit
        /// object and triggers no redraw.
        /// </summary>
        private void TiJiao_Click(object sender, EventArgs e)
        {
            try
            {
                int count = listViewEx1.Items.Count;
                PointD[] points = new PointD[count];

                //摘取表格信息
                for (int i = 0; i < count; i++)
                {
                    points[i].X = double.Parse(listViewEx1.Items[i].SubItems[1].Text.ToString());
                    points[i].Y = double.Parse(listViewEx1.Items[i].SubItems[2].Text.ToString());
                }
                if (MapEdit is MapEdit)
                {
                    MapEdit mapEdit = MapEdit as MapEdit;
                    PointD[] stored = mapEdit.EditPoints;
                    for (int i = 0; i < count && i < stored.Length; i++)
                        points[i].Z = stored[i].Z;

                    if (mapEdit.IsEditCircle)
                    {//编辑圆

                        PointD[] ps = mapEdit.EditPoints;
                        for (int i = 0; i < ps.Length; i++)
                        {
                            if (!ps[i].Equals(points[i]))
                            {
                                Point c = mapEdit.CircleCenter;
                                points = mapEdit.VisitCircle(new PointD(c.X, c.Y, c.Z), points[i]);
                            }
                        }
                    }
                    else
                    {
                        if (mapEdit.IsArea)
                        {
                            if (!points[0].Equals(points[points.Length - 1]))
                            {
                                if (mapEdit.EditPoints[0].Equals(points[0]))
                                {
                                    points[0] = points[points.Length - 1];
                                    listViewEx1.Items[0].SubItems[1].Text = Convert.ToString(points[0].X);
                                    listViewEx1.Items[0].SubItems[2].Text = Convert.ToString(points[0].Y);
                                }
                                else
                                {
                                    points[points.Length - 1] = points[0];
                                    listViewEx1.Items[count - 1].SubItems[1].Text = Convert.ToString(points[0].X);
                                    listViewEx1.Items[count - 1].SubItems[2].Text = Convert.ToString(points[0].Y);
                                }
                            }
                        }
                    }

                    ((MapEdit)MapEdit).EditPoints = points;
                    ((MapEdit)MapEdit).Refer();//保存
                }
            }
            catch
            {

            }
        }

        private void listViewEx1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The event also fires on deselection; acting only when a row is selected leaves
            // PointIndex on the last chosen vertex. The Int32.Parse calls here are not guarded.
            if (listViewEx1.SelectedItems.Count > 0)
            {
                if (MapEdit is MapEdit)
                    ((MapEdit)MapEdit).PointIndex = Int32.Parse(listViewEx1.SelectedItems[0].SubItems[0].Text.ToString());
                if (MapEdit is EditTool)
                    ((EditTool)MapEdit).PointIndex = Int32.Parse(listViewEx1.SelectedItems[0].SubItems[0].Text.ToString());
                this.m_Application.Map.ActivedMapview.ChangeRenderState();
            }
        }

        private void MapEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing through the window frame cancels the edit like QuXiao_Click, but without the
            // message.
            if (MapEdit != null)
            {
                if (MapEdit is MapEdit)
                    ((MapEdit)MapEdit).Cancel();
                if (MapEdit is EditTool)
                    ((EditTool)MapEdit).Cancel();
            }
        }

        private void listViewEx1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Visibility is only adjusted for a MapEdit; for an EditTool the menu keeps
                    // whatever state it had.
                    if (MapEdit is MapEdit)
                    {
                        MapEdit mapEdit = MapEdit as MapEdit;
                        ContextMenuStrip conStrip = ListViewEx.ContextMenuStrip;
                        ToolStripItemCollection conItems = conStrip.Items;
                        int conItemsCount = conStrip.Items.Count;

                        // Every item is made visible first, then hidden again when no row is
                        // selected, so an empty selection shows no entries.
                        for (int i = 0; i < conItemsCount; i++)
                        {
                            conItems[i].Visible = true;
                        }
                        if (listViewEx1.SelectedItems == null || listViewEx1.SelectedItems.Count < 1)
                        {
                            for (int i = 0; i < conItemsCount; i++)
                            {
                                conItems[i].Visible = false;
                            }
                        }
                        else
                        {
                            // In point or circle editing, insert and delete are hidden while any
                            // other items stay visible; with only these two items the menu then
                            // shows nothing.
                            if (mapEdit.IsEditPoint || mapEdit.IsEditCircle)
                            {
                                for (int i = 0; i < conItemsCount; i++)
                                {
                                    conItems[i].Visible = true;
                                    string conItemText = conItems[i].Text;
                                    if (conItemText == "插入" || conItemText == "删除")
                                    {
                                        conItems[i].Visible = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
