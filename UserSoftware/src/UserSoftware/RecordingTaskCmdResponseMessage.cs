/*
 * Message payload that carries a single recording task command value as a response.
 */
namespace UserSoftware
{
    public class RecordingTaskCmdResponseMessage
    {
        public RECORDING_TASK_CMD RecordingTaskCmdResponse { get; set; }
    }
}
