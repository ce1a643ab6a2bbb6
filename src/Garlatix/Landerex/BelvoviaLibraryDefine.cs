/*
 * Declares the two event-handler delegate signatures for Landerex receive and library events.
 */
namespace Garlatix.Landerex
{
    public delegate void LanderexReceiveEventHandler(object sender, LanderexReceiveEventArgs args);

    /// <summary>
    /// SmpLibraryの持つメソッドロジック
    /// </summary>
    public delegate void LanderexLibraryEventHandler(object sender, LanderexLibraryEventArgs args);
}
