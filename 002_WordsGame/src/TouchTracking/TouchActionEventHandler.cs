namespace TouchTracking
{
    /// <summary>
    /// Follows the sender-plus-args event shape, with a dedicated TouchActionEventArgs type.
    /// </summary>
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
