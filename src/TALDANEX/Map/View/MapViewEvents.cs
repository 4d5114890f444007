/*
 * Declares the map view's event delegate types, all taking the sending view and a MapEventArgs.
 * Also declares a base class of virtual handlers that do nothing, so a subclass overrides only the
 * events it needs.
 */
using TALDANEX.Types;

namespace TALDANEX.Map.View
{
    /// <summary>
    /// Passing the view first lets one handler serve several views.
    /// </summary>
    public delegate void OnAfterPaintEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnKeyDownEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnKeyPressEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnKeyUpEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseClickEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseDBClickEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseDownEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseLeaveEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseMoveEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseUpEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnViewChangedEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnMouseEnterEventHandler(MapView MapView, MapEventArgs eventArgs);
    public delegate void OnContextMenueEventHandler(MapView MapView, MapEventArgs eventArgs);

    /// <summary>
    /// 地图视图事件,视图在自身的 C# 事件之后调用
    /// </summary>
    public abstract class AMapViewEvents
    {
        /// <summary>
        /// Hooks exist for key down, press and up, and for mouse click, double click, down, enter
        /// and move. Mouse up, leave, view change, after-paint and context menu have delegate types
        /// above but no hook here.
        /// </summary>
        public virtual void OnKeyDown(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnKeyPress(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnKeyUp(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnMouseClick(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnMouseDBClick(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnMouseDown(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnMouseEnter(MapView MapView, MapEventArgs eventArgs) { }
        public virtual void OnMouseMove(MapView MapView, MapEventArgs eventArgs) { }
    }
}
