/*
 * Single-letter string codes for leg roles: leader, participant, delegate and a system role.
 */
namespace com.nordelor.jalvotix.cfg
{
    public static class CongoLegRole
    {
        public const string C20FV_LEGROLE_LEADER = "L";
        public const string C20FV_LEGROLE_PARTICIPANT = "P";
        public const string C20FV_LEGROLE_DELEGATE = "D";
        public const string C20FV_LEGROLE_SYSTEM = "S"; //for DSS bot
    }
}
