/*
 * Shows progress in the status bar, driven by a polling timer. Load adds a ToolStripProgressBar to
 * the status bar and starts the timer. On each tick, finished entries (Percent 1 or more) are
 * removed from the application's shared progress list, and one entry is tracked. The bar shows
 * that entry's percentage and name, or hides when no entry remains. Percent is treated as a 0–1
 * fraction and scaled by 100 for display, and the timer switches itself off once the bar has been
 * disposed.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Frame;
using System.Windows.Forms;
using TALDANEX.Types;
using Application = TALDANEX.Frame.Application;

namespace TALDANEX.Plugin.Standard
{
    /// <summary>进度条插件。
    /// 
    /// 实现工具栏进度条。
    /// </summary>
    class ProgressCtrlPlugin : IPlugin
    {
        private Application m_Application;
        private bool m_IsLoaded = false;

        /// <summary>创建进度条Timer实例。
        Timer timer = new Timer();

        /// <summary>创建进度条ToolStripProgressBar实例。
        ToolStripProgressBar m_ToolProgreBar = new ToolStripProgressBar();

        /// <summary>创建进度实例。
        private IProgress m_CurrentProgress;//进度接口IProgress

        #region IPlugin 成员

        /// <summary>插件名称。
        public string Name
        {
            get { return "进度条"; }
        }

        /// <summary> 插件加载状态。 
        public bool IsLoaded
        {
            get { return m_IsLoaded; }
        }

        /// <summary>实现类的加载方法。
        public void Load(Application TALDANEXApplication)
        {
            m_Application = TALDANEXApplication;
            m_Application.UI.StatusBar.Items.Add(m_ToolProgreBar);
            // No Interval is set, so ticks come at the Windows Forms Timer default of 100 ms.
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            m_IsLoaded = true;
        }

        /// <summary>实现类的注销方法。
        public void UnLoad()
        {
            // Only clears the flag; the bar stays in the status bar and the timer keeps ticking
            // until the bar is disposed.
            m_IsLoaded = false;
        }

        /// <summary>清除完成的进度。
        private void RemoveCompletedProgress()
        {
            for (int i = 0; i < m_Application.UI.Progresses.Count; i++)
            {
                IProgress tempProgress = m_Application.UI.Progresses[i];
                // An entry at Percent 1 or more counts as finished and is dropped from the shared
                // list.
                if (tempProgress.Percent >= 1)
                    m_Application.UI.Progresses.Remove(tempProgress);
            }

            // Clearing the tracked entry when it finishes lets GetCurrentProgress pick the next
            // one on the following tick.
            if (m_CurrentProgress != null && m_CurrentProgress.Percent >= 1)
                m_CurrentProgress = null;
        }

        /// <summary>事件-EventHandler。
        private void timer_Tick(object sender, EventArgs e)
        {
            // Once the bar has been disposed, the timer is turned off so later ticks no longer
            // touch it.
            if (m_ToolProgreBar.IsDisposed)
                timer.Enabled = false;
            else
            {
                RemoveCompletedProgress();
                IProgress currentProgress = GetCurrentProgress();
                if (currentProgress == null)
                {
                    this.m_ToolProgreBar.Visible = false;
                }
                else
                {
                    this.m_ToolProgreBar.Visible = true;
                    // Example: Percent 0.456 becomes 45.6, and the cast truncates it to 45, which
                    // fits the bar's default 0–100 range.
                    this.m_ToolProgreBar.Value = (int)(currentProgress.Percent * 100);
                    // The name is followed directly by the percentage with no separator; name "导出"
                    // at 0.456 gives "导出45%".
                    this.m_ToolProgreBar.ToolTipText = currentProgress.Name + ((int)(currentProgress.Percent * 100)).ToString() + "%";
                }
            }
        }

        /// <summary>获取进度工具按钮实例。
        private IProgress GetCurrentProgress()
        {
            // A tracked entry is kept until it finishes, even if more are added. The first list
            // item is taken only when nothing is tracked.
            if (m_Application.UI.Progresses.Count > 0 && m_CurrentProgress == null)
            {
                m_CurrentProgress = m_Application.UI.Progresses[0];
            }
            else if (m_Application.UI.Progresses.Count == 0)
            {
                // An empty list drops the tracked entry, which makes the tick hide the bar.
                m_CurrentProgress = null;
            }
            return m_CurrentProgress;
        }

        /// <summary>进度条鼠标按下事件。
        private void m_ToolProgreBar_MouseDown(object sender, MouseEventArgs e)
        {
        }
        #endregion

    }
}
