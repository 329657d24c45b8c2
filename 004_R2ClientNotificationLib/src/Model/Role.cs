/*
 * Two roles, Leader or Participant, carried by CSAMessage's Role property.
 */
namespace R2ClientNotificationLib.Model
{
    public enum Role { Leader, Participant };
}
