namespace BrideDex.Bridge.VisualStudio.Wrapper
{
    using EnvDTE;

    public partial class VisualStudio
    {
        /// <summary>Follows the build a client asked for: its begin and end, and the build pane it writes.</summary>
        private void BindBuildEvents()
        {
            // Both event sources are kept in fields because DTE event objects stop raising events
            // once they are garbage collected.
            var events = this.DTE.Events;
            this.buildEvents = events.BuildEvents;
            this.buildEvents.OnBuildBegin += this.BuildEvents_OnBuildBegin;
            this.buildEvents.OnBuildDone += this.BuildEvents_OnBuildDone;
            this.outputWindowEvents = events.get_OutputWindowEvents(OutputWindowBuild);
            this.outputWindowEvents.PaneUpdated += this.OutputWindowEvents_PaneUpdated;
        }

        /// <summary>
        /// The null checks let this run when binding never happened or was already cleared.
        /// </summary>
        private void ClearBuildEvents()
        {
            if (this.buildEvents != null)
            {
                this.buildEvents.OnBuildBegin -= this.BuildEvents_OnBuildBegin;
                this.buildEvents.OnBuildDone -= this.BuildEvents_OnBuildDone;
                this.buildEvents = null;
            }
            if (this.outputWindowEvents != null)
            {
                this.outputWindowEvents.PaneUpdated -= this.OutputWindowEvents_PaneUpdated;
                this.outputWindowEvents = null;
            }
        }

        /// <summary>
        /// Any write to the build pane resends the build status.
        /// </summary>
        private void OutputWindowEvents_PaneUpdated(OutputWindowPane pane) => this.SendBuildStatus();
    }
}
