/*
 * Keeps an ordered list of state snapshots and a cursor just past the current one. Append drops
 * every snapshot past the cursor before adding, and Undo and Redo move the cursor one step and
 * call Execute on the snapshot that becomes current. DoClick is raised only after a change
 * actually happens.
 */
using System;
using System.Collections.Generic;

namespace TALDANEX.Frame.Commands
{
    /// <summary>
    /// 命令历史:每个命令是一个状态,撤消回到前一个状态,重做回到后一个状态。每次变化后触发 DoClick
    /// </summary>
    public class CommandCtrl
    {
        private List<ICommand> m_Commands = new List<ICommand>();

        /// <summary>
        /// 当前状态之后的位置
        /// </summary>
        private int m_Position = 0;

        public event EventHandler DoClick;

        public bool CanUndo
        {
            // Undo needs a snapshot before the current one, so with a single appended command
            // there is nothing to undo.
            get { return m_Position > 1; }
        }

        public bool CanRedo
        {
            get { return m_Position < m_Commands.Count; }
        }

        /// <summary>
        /// 追加命令,丢弃已撤消的命令
        /// </summary>
        public void Append(ICommand command)
        {
            m_Commands.RemoveRange(m_Position, m_Commands.Count - m_Position);
            m_Commands.Add(command);
            m_Position = m_Commands.Count;
            OnDoClick();
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            // With three commands and the cursor at 3, Undo moves it to 2 and restores snapshot
            // index 1; Redo then restores index 2 and returns the cursor to 3.
            m_Position--;
            m_Commands[m_Position - 1].Execute();
            OnDoClick();
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            m_Commands[m_Position].Execute();
            m_Position++;
            OnDoClick();
        }

        private void OnDoClick()
        {
            if (DoClick != null)
                DoClick(this, EventArgs.Empty);
        }
    }
}
