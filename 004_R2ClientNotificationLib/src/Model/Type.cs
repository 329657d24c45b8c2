using System;

namespace R2ClientNotificationLib.Model
{
    /// <summary>
    /// Type of event sent
    /// </summary>
    public enum Type { NOTIFICATION, ACTION, REQUEST, RESPONSE };
}
