/*
 * Custom NLog target that renders the FileName layout for each event and appends the rendered
 * event to that file only if it already exists, so a missing file silently drops the event.
 */
using NLog;
using NLog.Layouts;
using NLog.Targets;

namespace CyleDor.Logger
{
    [Target("ConditionalFile")]
    public sealed class ConditionalFileTarget : TargetWithLayout
    {
        public string FileName { get; set; }

        protected override void Write(LogEventInfo logEvent)
        {
            string renderedFileName = new SimpleLayout(FileName).Render(logEvent);

            if (System.IO.File.Exists(renderedFileName))
            {
                string renderedLogEvent = this.Layout.Render(logEvent);

                System.IO.File.AppendAllText(renderedFileName, renderedLogEvent + "\n");
            }
        }
    }
}
