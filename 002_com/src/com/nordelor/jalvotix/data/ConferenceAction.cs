namespace com.nordelor.jalvotix.data
{
    public enum ConferenceAction
    {
        /// <summary>
        /// Values are set by hand; do not reorder them if they are saved or compared as numbers.
        /// </summary>
        Schedule = 0,
        Insert = 1,
        Monitor = 2,
        Join = 3,
        CopyLink = 4,

        // names the add-in's forms use for the same actions
        Preview = Schedule,
        JoinMonitorAndInviteOthers = Insert,
        CreateConference = Schedule,
        ManageConference = Insert,
        MonitorConference = Monitor,
        JoinConference = Join,
        CopyMeetingLink = CopyLink
    }
}
