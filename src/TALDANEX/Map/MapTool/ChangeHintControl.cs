/*
 * Keeps one shared instance that records, in a text file named ChangeHint.txt beside the assembly,
 * the names passed to WriteHint during a session. ShowHint shows the list left by the previous
 * session, once. WriteHint rewrites the whole file from the in-memory list for each new name, so
 * before its first write it loads the old contents into m_LastChange for ShowHint to display
 * later. IsFirst limits the dialog to one showing per instance, and TALDANEXApplication, when set,
 * supplies the dialog's owner window. Errors are swallowed, except that read and write failures
 * raise a message box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TALDANEX.Frame;
using TALDANEX.Frame.Extension;
using SD.Tools.DataInput;
using System.IO;
using System.Windows.Forms;
using TALDANEX.Utilities.Control;
using AxInterop.MyDataInPut;

namespace TALDANEX.Map.MapTool
{
    using File = System.IO.File;
    /// <summary>
    /// 修改提示控制类
    /// </summary>
    public class ChangeHintControl
    {

        #region 属性和字段
        /// <summary>
        /// 初始化ChangeHintControl
        /// </summary>
        private static readonly ChangeHintControl m_ChangeHintControl = new ChangeHintControl();
        /// <summary>
        /// 收集修改文件
        /// </summary>
        private List<string> m_CurrentlyChange = new List<string>();

        /// <summary>
        /// 返回最后的修改地物
        /// </summary>
        public string LastChange
        {
            get { return m_LastChange; }
        }
        /// <summary>
        /// 保存上次的修改地物
        /// </summary>
        private string m_LastChange = "";
        /// <summary>
        /// 判断是否为第一次运行
        /// </summary>
        private bool IsFirst = false;
        /// <summary>
        /// 判断是否是第一次写入
        /// </summary>
        private bool IsFirstWrite = false;
        /// <summary>
        /// 操作地图类
        /// </summary>
        private TALDANEX.Frame.Application ab;
        /// <summary>
        /// 文件路径
        /// </summary>
        private string Path = "";
        /// <summary>
        /// 文件名
        /// </summary>
        private string MyFileName = "";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数：
        /// </summary>
        private ChangeHintControl()
        {
            // Uses the folder of the assembly's location, so the hint file sits beside the binary
            // rather than in the working directory.
            Path = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);
            MyFileName = Path + @"\ChangeHint.txt";
        }
        #endregion
        /// <summary>
        /// 获取操作SDP地图应用
        /// </summary>
        public TALDANEX.Frame.Application TALDANEXApplication
        {
            get { return ab; }
            set { ab = value; }
        }

        /// <summary>
        /// 设置或更改修改地物
        /// </summary>
        public List<string> CurrentlyChange
        {
            get { return m_CurrentlyChange; }
            set { m_CurrentlyChange = value; }
        }

        /// <summary>
        /// 获取ChangeHintControl实例
        /// </summary>
        /// <returns></returns>
        public static ChangeHintControl GetChangeHintControl()
        {
            return m_ChangeHintControl;
        }
        #region 方法

        /// <summary>
        /// 弹出修改提示
        /// </summary>
        public void ShowHint()
        {
            try
            {
                // Only the first call that completes does anything; an exception thrown before
                // IsFirst is set leaves it false, so a later call tries again.
                if (!IsFirst)
                {
                    // The read is skipped when WriteHint has already loaded the previous contents,
                    // which the file itself no longer holds after a write.
                    if (m_LastChange == "")
                    {
                        //读取上次修改地物
                        ReadHint();
                    }
                    if (m_LastChange != "")
                    {
                        Changehint ch1 = new Changehint();
                        //将上次修改地物写入显示窗体
                        ch1.write(this.m_LastChange);
                        // The active map view owns the modal dialog when there is one; otherwise
                        // the dialog opens with no owner.
                        if (this.TALDANEXApplication != null && this.TALDANEXApplication.Map != null && this.TALDANEXApplication.Map.ActivedMapview != null)
                        {
                            ch1.ShowDialog(this.TALDANEXApplication.Map.ActivedMapview);
                        }
                        else
                            ch1.ShowDialog();
                    }
                    IsFirst = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 读取上次修改地物
        /// </summary>
        private void ReadHint()
        {
            // A missing file means nothing was recorded earlier, so m_LastChange keeps its current
            // value.
            if (!File.Exists(MyFileName))
            {
                return;
            }
            
            StreamReader sr = null;
            // Encoding.Default is the system ANSI code page, the same encoding WriteHint uses, so
            // written names read back unchanged.
            try
            {
                //由文件地址读取当前修改的地物文件名
                sr = new StreamReader(MyFileName, System.Text.Encoding.Default);
                // The whole file, including its trailing CR LF, becomes the text shown by
                // ShowHint; on a read error m_LastChange keeps its old value.
                m_LastChange = sr.ReadToEnd();
            }
            catch (Exception)
            {
                MessageBox.Show("读文本文件发生错误！请检查源文件是否是文本文件？", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// 保存当前修改地物信息
        /// </summary>
        /// <param name="MetassName">保存修改的文件名</param>
        public void WriteHint(string MetassName)
        {
            try
            {
                // Before the first write replaces the file, its previous contents are loaded into
                // m_LastChange so ShowHint can still show the last session's list; nothing is
                // loaded when ShowHint has already run.
                if (!IsFirstWrite)
                {
                    if (!IsFirst)
                    {
                        ReadHint();
                        IsFirstWrite = true;
                    }
                }
                if (MetassName != null)
                {
                    // A repeated name changes nothing and leaves the file untouched; the
                    // comparison is the list's default case-sensitive string equality.
                    if (!CurrentlyChange.Contains(MetassName))
                    {
                        string rString = "";
                        // The name is added before the write, so a failed write still leaves it in
                        // the list, and the next new name rewrites it to the file.
                        CurrentlyChange.Add(MetassName);
                        int c = CurrentlyChange.Count;
                        for (int i = 0; i < c; i++)
                        {
                            // Example: with a.dll already listed, adding b.dll writes a.dll CR LF
                            // b.dll CR LF.
                            rString += CurrentlyChange[i] + "\r\n";
                        }
                        StreamWriter sw = null;
                        try
                        {
                            // append is false, so the file is replaced with the full list every
                            // time.
                            sw = new StreamWriter(MyFileName, false, System.Text.Encoding.Default);
                            sw.Write(rString);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("写文本文件发生错误！", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        finally
                        {
                            if (sw != null)
                            {
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
