// Stand-in for Plugin.Messaging (the phone's mail client): records every e-mail the app hands over.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Plugin.Messaging
{
    public interface IMessaging
    {
        IEmailTask EmailMessenger { get; }
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }

        void SendEmail(IEmailMessage email);
    }

    public interface IEmailMessage
    {
        IReadOnlyList<string> To { get; }

        string Subject { get; }

        string Body { get; }

        IReadOnlyList<EmailAttachment> Attachments { get; }
    }

    public class EmailAttachment
    {
        public string FilePath { get; set; }

        public string ContentType { get; set; }

        /// <summary>The attached file's text when the e-mail was sent (null if the file was missing).</summary>
        public string Text { get; set; }
    }

    /// <summary>Mutable: each call changes this builder and returns it.</summary>
    public class EmailMessageBuilder
    {
        private readonly Message _message = new Message();

        public EmailMessageBuilder To(string to)
        {
            _message.ToList.Add(to);
            return this;
        }

        public EmailMessageBuilder Subject(string subject)
        {
            _message.Subject = subject;
            return this;
        }

        public EmailMessageBuilder Body(string body)
        {
            _message.Body = body;
            return this;
        }

        public EmailMessageBuilder WithAttachment(string filePath, string contentType)
        {
            _message.AttachmentList.Add(new EmailAttachment { FilePath = filePath, ContentType = contentType });
            return this;
        }

        public IEmailMessage Build() => Message.Copy(_message, false);

        internal class Message : IEmailMessage
        {
            internal List<string> ToList { get; } = new List<string>();

            internal List<EmailAttachment> AttachmentList { get; } = new List<EmailAttachment>();

            public IReadOnlyList<string> To => ToList;

            public string Subject { get; set; }

            public string Body { get; set; }

            public IReadOnlyList<EmailAttachment> Attachments => AttachmentList;

            internal static Message Copy(IEmailMessage message, bool readAttachments)
            {
                var copy = new Message { Subject = message.Subject, Body = message.Body };
                copy.ToList.AddRange(message.To);
                copy.AttachmentList.AddRange(message.Attachments.Select(a => new EmailAttachment
                {
                    FilePath = a.FilePath,
                    ContentType = a.ContentType,
                    Text = readAttachments && File.Exists(a.FilePath) ? File.ReadAllText(a.FilePath) : a.Text
                }));
                return copy;
            }
        }
    }

    public class EmailTask : IEmailTask
    {
        /// <summary>Whether the phone has a mail account set up; the host decides.</summary>
        public bool CanSendEmail { get; set; } = true;

        public List<IEmailMessage> Sent { get; } = new List<IEmailMessage>();

        /// <summary>
        /// Opens no mail app, unlike Plugin.Messaging, which hands the message to the platform's
        /// mail composer; here it only stores a copy in Sent, with each attachment's text read when
        /// the e-mail is sent.
        /// </summary>
        public void SendEmail(IEmailMessage email)
        {
            var sent = EmailMessageBuilder.Message.Copy(email, true);
            lock (Sent)
            {
                Sent.Add(sent);
            }
        }
    }

    public class MessagingImplementation : IMessaging
    {
        public EmailTask Email { get; } = new EmailTask();

        IEmailTask IMessaging.EmailMessenger => Email;
    }
}
