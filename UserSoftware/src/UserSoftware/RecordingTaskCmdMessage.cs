/*
 * Message payload that pairs a recording task command with a recording mode.
 */
namespace UserSoftware
{
    public class RecordingTaskCmdMessage
    {
        public RECORDING_TASK_CMD RecordingTaskCmd { get; set; }
        public RECORDING_MODE RecordingMode { get; set; }
    }
}
