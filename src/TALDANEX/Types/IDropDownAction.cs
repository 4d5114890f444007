using System;

namespace TALDANEX.Types
{
    /// <summary>
    /// Describes the interface for an Action with Drop-Down items.
    /// </summary>
    /// <remarks>
    /// It's an <see cref="IAction"/> type that has <see cref="IDropDownAction.DropDownActions"/>.
    /// </remarks>
    public interface IDropDownAction : IAction
    {
        /// <summary>
        /// Array of further actions offered as drop-down items; each is itself an IAction.
        /// </summary>
        IAction[] DropDownActions { get; }
    }
}
