// Stand-in for CustomControls.Common.CustomEventArgs of the component library (not available):
// the two event arguments the viewer passes between its page view, the pop-up host and the main
// window.
using System;

namespace CustomControls.Common.CustomEventArgs
{
    /// <summary>
    /// Raised when other media starts (true) or stops (false) playing, so the background music
    /// can pause or go on.
    /// </summary>
    public class ControlBGMusicEventArgs : EventArgs
    {
        public ControlBGMusicEventArgs(bool isPlaying)
        {
            this.IsPlaying = isPlaying;
        }

        public bool IsPlaying { get; private set; }
    }

    /// <summary>
    /// Carries the component view whose content is to be shown in the pop-up host window.
    /// </summary>
    public class ShowControlHostInWindowEventArgs : EventArgs
    {
        public ShowControlHostInWindowEventArgs(object content)
        {
            this.Content = content;
        }

        public object Content { get; private set; }
    }
}
