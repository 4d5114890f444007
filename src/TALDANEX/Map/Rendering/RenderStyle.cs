namespace TALDANEX.Map.Rendering {

    /// <summary>
    /// Определяет режим прорисовки объекта на экране.
    /// </summary>
    public enum RenderStyle {

        /// <summary>
        /// Режим прорисовки по умолчанию.
        /// </summary>
        General = 0,

        /// <summary>
        /// Режим прорисовки выделенного объекта.
        /// </summary>
        Selected = 1,

        /// <summary>
        /// Режим прорисовки для подсветки.
        /// </summary>
        HighBright = 2
    }
}
