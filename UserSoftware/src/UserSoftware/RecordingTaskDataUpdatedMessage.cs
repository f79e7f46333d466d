/*
 * Message payload that carries a measurement buffer in its UserMeasBuffer property.
 */
namespace UserSoftware
{
    public class RecordingTaskDataUpdatedMessage 
    {
        public Meas_Buffer UserMeasBuffer { get; set; }
    }
}
