/*
 * Builds the toolbar and status-bar side of the window. The constructor adds a message label to
 * the status strip and creates one ToolBars for the container plus an Actions that feeds it.
 * AddAction turns each IAction into an item on the toolbar of its group and keeps the action in
 * the item's Tag. A click runs the action, then refreshes the text, hint and enabled state of
 * every item on every toolbar from its action.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX.Types;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 应用程序的界面:工具条、状态条、消息、共用控件和进度
    /// </summary>
    public class UI
    {
        private Control m_ToolBarContainer;
        private StatusStrip m_StatusBar;
        private ToolStripStatusLabel m_MessageLabel = new ToolStripStatusLabel();
        private ToolBars m_ToolBars;
        private Actions m_Actions;
        private UIControls m_Controls = new UIControls();
        private List<IProgress> m_Progresses = new List<IProgress>();

        /// <param name="toolBarContainer">放置工具条的容器</param>
        /// <param name="statusBar">状态条</param>
        public UI(Control toolBarContainer, StatusStrip statusBar)
        {
            m_ToolBarContainer = toolBarContainer;
            m_StatusBar = statusBar;
            m_MessageLabel.Name = "MessageLabel";
            m_StatusBar.Items.Add(m_MessageLabel);
            m_ToolBars = new ToolBars(toolBarContainer);
            // Actions shares this ToolBars instance, so its items land in the same per-group
            // toolbars that ToolBars lays out and refreshes.
            m_Actions = new Actions(m_ToolBars);
        }

        public Actions Actions
        {
            get { return m_Actions; }
        }

        public ToolBars ToolBars
        {
            get { return m_ToolBars; }
        }

        public StatusStrip StatusBar
        {
            get { return m_StatusBar; }
        }

        public Control ToolBarContainer
        {
            get { return m_ToolBarContainer; }
        }

        /// <summary>
        /// 按名称共用的控件,如 "MapSheet"
        /// </summary>
        public UIControls Controls
        {
            get { return m_Controls; }
        }

        /// <summary>
        /// 正在进行的进度
        /// </summary>
        public List<IProgress> Progresses
        {
            get { return m_Progresses; }
        }

        /// <summary>
        /// 在状态条上显示提示消息
        /// </summary>
        public void ShowMessage(string message)
        {
            m_MessageLabel.Text = message;
        }
    }

    /// <summary>
    /// 按名称保存的控件,没有的名称返回 null
    /// </summary>
    public class UIControls
    {
        private Dictionary<string, Control> m_Controls = new Dictionary<string, Control>();

        public Control this[string name]
        {
            get
            {
                Control ret;
                // A missing name gives null instead of throwing; assigning through the indexer
                // replaces any control already stored under that name.
                m_Controls.TryGetValue(name, out ret);
                return ret;
            }
            set { m_Controls[name] = value; }
        }
    }

    /// <summary>
    /// 动作:把 IAction 按 Type 和 Group 变成工具条按钮、分割按钮或菜单项
    /// </summary>
    public class Actions
    {
        private ToolBars m_ToolBars;

        /// <summary>
        /// 组中还没有分割按钮时先保存的菜单项
        /// </summary>
        private Dictionary<string, List<ToolStripItem>> m_PendingItems = new Dictionary<string, List<ToolStripItem>>();

        public Actions(ToolBars toolBars)
        {
            m_ToolBars = toolBars;
        }

        /// <summary>
        /// "Button"、"ToolStripButton" 成为按钮,"ToolStripSplitButton" 成为分割按钮,
        /// "ToolStripMenuItem" 成为同组最后一个分割按钮的下拉项
        /// </summary>
        public void AddAction(IAction action)
        {
            string group = action.Group;
            // The group's toolbar is created on first use, so each distinct group string gets its
            // own ToolStrip.
            ToolStrip toolBar = m_ToolBars.GetToolBar(group);
            ToolStripItem item;
            // Type must not be null, and surrounding spaces are ignored. Any value other than the
            // two named below, including Button and ToolStripButton, becomes a ToolBarButtonBase.
            switch (action.Type.Trim())
            {
                case "ToolStripSplitButton":
                    ToolStripSplitButton split = new ToolStripSplitButton();
                    split.ButtonClick += new EventHandler(Item_Click);
                    List<ToolStripItem> pending;
                    // Menu items that arrived before any split button in this group become this
                    // button's drop-down items, in arrival order.
                    if (m_PendingItems.TryGetValue(group, out pending))
                    {
                        split.DropDownItems.AddRange(pending.ToArray());
                        m_PendingItems.Remove(group);
                    }
                    item = split;
                    toolBar.Items.Add(item);
                    break;
                case "ToolStripMenuItem":
                    item = new ToolStripMenuItem();
                    item.Click += new EventHandler(Item_Click);
                    ToolStripSplitButton owner = null;
                    // Scanning to the end picks the last split button in the toolbar's item list
                    // as the owner.
                    foreach (ToolStripItem i in toolBar.Items)
                        if (i is ToolStripSplitButton)
                            owner = (ToolStripSplitButton)i;
                    if (owner != null)
                        owner.DropDownItems.Add(item);
                    else
                    {
                        // Without a split button, the item waits in m_PendingItems and appears
                        // nowhere until a split button for this group is added.
                        if (!m_PendingItems.ContainsKey(group))
                            m_PendingItems.Add(group, new List<ToolStripItem>());
                        m_PendingItems[group].Add(item);
                    }
                    break;
                default:
                    item = new TALDANEX.Frame.Form.ToolBarButtonBase();
                    item.Click += new EventHandler(Item_Click);
                    toolBar.Items.Add(item);
                    break;
            }
            // The item is set up after it has been placed, and Tag is what Item_Click and
            // ToolBars.Update use to find the action again.
            item.Tag = action;
            item.Text = action.Title;
            item.ToolTipText = action.Hint;
            item.Image = action.Image;
            item.Enabled = action.Enabled;
        }

        private void Item_Click(object sender, EventArgs e)
        {
            IAction action = (IAction)((ToolStripItem)sender).Tag;
            action.Execute(sender, e);
            // Update refreshes every toolbar, not only the clicked one, so an action's effect on
            // other actions' Title, Hint or Enabled shows at once; images are not refreshed.
            m_ToolBars.Update();
        }
    }

    /// <summary>
    /// 工具条,每个组一条
    /// </summary>
    public class ToolBars
    {
        private Control m_Container;
        private Dictionary<string, ToolStrip> m_ToolBars = new Dictionary<string, ToolStrip>();

        public ToolBars(Control container)
        {
            m_Container = container;
        }

        /// <summary>
        /// 取得组的工具条,没有时建立
        /// </summary>
        public ToolStrip GetToolBar(string group)
        {
            ToolStrip ret;
            if (!m_ToolBars.TryGetValue(group, out ret))
            {
                ret = new ToolStrip();
                ret.Name = group;
                ret.SizeChanged += new EventHandler(ToolBar_SizeChanged);
                m_ToolBars.Add(group, ret);
                m_Container.Controls.Add(ret);
            }
            return ret;
        }

        /// <summary>
        /// Mono 的工具条面板在一条工具条改变大小的途中重排各条,这一条随后又回到原来的位置:
        /// 窗口建立时最后几条留在 (0,0),压在第一条下面。大小改变之后再把每条放到同一行前一条的右边
        /// </summary>
        private void ToolBar_SizeChanged(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, so size changes made before the container's
            // handle exists are ignored. Posting the call defers Arrange until the current layout
            // work is over.
            if (m_Container.IsHandleCreated)
                m_Container.BeginInvoke(new MethodInvoker(Arrange));
        }

        private void Arrange()
        {
            // Bars are taken in the dictionary's enumeration order, and only consecutive bars with
            // equal Top share a row. y starts at -1 so the first bar begins a row: bars at Top 0
            // of widths 100 and 80, then one at Top 25, get Lefts 0, 100 and 0.
            int x = 0, y = -1;
            foreach (ToolStrip toolBar in m_ToolBars.Values)
            {
                if (toolBar.Top != y)
                {
                    x = 0;
                    y = toolBar.Top;
                }
                toolBar.Left = x;
                x += toolBar.Width;
            }
        }

        /// <summary>
        /// 按动作重新设置各项的文字、提示和可用状态
        /// </summary>
        public void Update()
        {
            foreach (ToolStrip toolBar in m_ToolBars.Values)
                Update(toolBar.Items);
        }

        private void Update(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                // Items without an IAction in Tag keep their state, but their drop-down items are
                // still visited.
                IAction action = item.Tag as IAction;
                if (action != null)
                {
                    item.Text = action.Title;
                    item.ToolTipText = action.Hint;
                    item.Enabled = action.Enabled;
                }
                if (item is ToolStripDropDownItem)
                    Update(((ToolStripDropDownItem)item).DropDownItems);
            }
        }

        /// <summary>
        /// 设置组中标题为 title 的项是否可用
        /// </summary>
        public void ChangeToolBarItemStat(string group, string title, bool enabled)
        {
            ToolStrip toolBar;
            // An unknown group is ignored; within a known group, every item whose Text equals
            // title, at any depth, is changed.
            if (m_ToolBars.TryGetValue(group, out toolBar))
                ChangeItemStat(toolBar.Items, title, enabled);
        }

        /// <summary>
        /// The next ToolBars.Update, which runs after any action click, sets Enabled again from
        /// each item's action, so on action items this change lasts only until then.
        /// </summary>
        private void ChangeItemStat(ToolStripItemCollection items, string title, bool enabled)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text == title)
                    item.Enabled = enabled;
                if (item is ToolStripDropDownItem)
                    ChangeItemStat(((ToolStripDropDownItem)item).DropDownItems, title, enabled);
            }
        }
    }
}
