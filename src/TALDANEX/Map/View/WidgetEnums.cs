namespace TALDANEX.Map.View
{
    using System;

    /// <summary>
    /// 枚?集合?
    /// </summary>
    public class WidgetEnums
    {
        /// <summary>
        /// 初始化 WidgetEnums 的新实例?
        /// </summary>
        public WidgetEnums()
        {
        }

        /// <summary>
        /// 定??扉??式?
        /// </summary>
        [Flags]
        public enum AnchorStyles
        {
            /// <summary>
            /// ?法扉?。
            /// </summary>
            None = 0,

            /// <summary>
            /// ??扉?。
            /// </summary>
            Top = 1,

            /// <summary>
            /// ??扉?。
            /// </summary>
            Bottom = 2,

            /// <summary>
            /// ??扉?。
            /// </summary>
            Left = 4,

            /// <summary>
            /// ??扉?。
            /// </summary>
            Right = 8
        }
    }
}
