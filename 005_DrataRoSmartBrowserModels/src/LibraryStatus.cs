using System;

namespace DrataRo.SmartBrowser.Models
{
    /// <summary>
    /// Synchronization state of a library or of one family entry. Flags: a library can have missing,
    /// modified and new families at once.
    /// </summary>
    [Flags]
    public enum LibraryStatus
    {
        None = 0,
        Missing = 1,
        Modified = 2,
        New = 4,
        PrewiewImages = 8,
        DWFX3D = 16,
        Schedule = 32,
        JustUpdated = 64
    }
}
