// Stands in for Outlook's items (Microsoft.Office.Interop.Outlook AppointmentItem, MailItem, MeetingItem
// and a mail's ItemProperties) in the Outlook stand-in. Each item keeps its subject or location, its
// body and the caret in the body; Display opens its inspector window.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace OutlookStandIn
{
    /// <summary>What every item holds: the text its window shows and where the caret is.</summary>
    public abstract class OutlookItem
    {
        protected readonly OutlookApplication App;
        private string body = "";

        protected OutlookItem(OutlookApplication app)
        {
            App = app;
        }

        /// <summary>Raised when the body or the subject/location changes, so the window shows it.</summary>
        public event Action Changed;

        /// <summary>The heading the window shows and edits: the location, or the subject.</summary>
        public abstract string Heading { get; set; }
        public abstract string Kind { get; }

        public string Body
        {
            get { return body; }
            set { body = value ?? ""; Caret = Math.Min(Caret, body.Length); RaiseChanged(); }
        }

        /// <summary>Insertion point in the body; the window keeps it where the user clicked.</summary>
        public int Caret { get; set; }

        /// <summary>Inserts text at the caret and moves the caret past it.</summary>
        internal void InsertAtCaret(string text)
        {
            int at = Math.Min(Caret, body.Length);
            body = body.Insert(at, text);
            Caret = at + text.Length;
            RaiseChanged();
        }

        /// <summary>Replaces a stretch of the body, keeping a caret after it in the same place relative to its end.</summary>
        internal void ReplaceRange(int start, int length, string text)
        {
            body = body.Remove(start, length).Insert(start, text);
            if (Caret >= start + length) Caret += text.Length - length;
            RaiseChanged();
        }

        protected void RaiseChanged()
        {
            Changed?.Invoke();
        }

        public void Display(object Modal)
        {
            App.Display(this, Modal is bool modal && modal);
        }
    }

    public class OutlookAppointment : OutlookItem, AppointmentItem
    {
        private string location = "";

        public OutlookAppointment(OutlookApplication app) : base(app)
        {
        }

        public override string Kind { get { return MeetingStatus == OlMeetingStatus.olNonMeeting ? "Appointment" : "Meeting"; } }
        public override string Heading { get { return Location; } set { Location = value; } }

        /// <summary>Empty until the item is sent (saved to the server).</summary>
        public string EntryID { get; set; } = "";

        public string Location
        {
            get { return location; }
            set { location = value ?? ""; RaiseChanged(); }
        }

        public OlMeetingStatus MeetingStatus { get; set; } = OlMeetingStatus.olNonMeeting;
    }

    public class OutlookMail : OutlookItem, MailItem
    {
        private string subject = "";

        public OutlookMail(OutlookApplication app, bool sent) : base(app)
        {
            ItemProperties = new OutlookItemProperties(new OutlookItemProperty("Subject", this), new OutlookItemProperty("Sent", sent));
        }

        public override string Kind { get { return IsSent ? "Sent mail" : "Mail"; } }
        public override string Heading { get { return Subject; } set { Subject = value; } }

        internal bool IsSent
        {
            get { foreach (OutlookItemProperty p in ItemProperties) if (p.Name == "Sent") return (bool)p.Value; return false; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value ?? ""; RaiseChanged(); }
        }

        public ItemProperties ItemProperties { get; }
    }

    /// <summary>A meeting request received.</summary>
    public class OutlookMeetingRequest : OutlookItem, MeetingItem
    {
        public OutlookMeetingRequest(OutlookApplication app) : base(app)
        {
        }

        public override string Kind { get { return "Meeting request"; } }
        public string Subject { get; set; } = "";
        public override string Heading { get { return Subject; } set { Subject = value; RaiseChanged(); } }
    }

    public class OutlookItemProperty : ItemProperty
    {
        private readonly OutlookMail subjectOf;
        private object value;

        public OutlookItemProperty(string name, object value)
        {
            Name = name;
            this.value = value;
        }

        internal OutlookItemProperty(string name, OutlookMail subjectOf)
        {
            Name = name;
            this.subjectOf = subjectOf;
        }

        public string Name { get; }

        public object Value
        {
            get { return subjectOf != null ? subjectOf.Subject : value; }
            set { if (subjectOf != null) subjectOf.Subject = (string)value; else this.value = value; }
        }
    }

    public class OutlookItemProperties : ItemProperties
    {
        private readonly List<ItemProperty> properties;

        public OutlookItemProperties(params ItemProperty[] properties)
        {
            this.properties = new List<ItemProperty>(properties);
        }

        public IEnumerator GetEnumerator()
        {
            return properties.GetEnumerator();
        }
    }
}
