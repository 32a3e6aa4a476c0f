/*
 * Declares a mail message: header, flags, size, charset, date, sender and reply-to, To, Cc and Bcc
 * lists filled through the Add methods, subject, body, raw content, attachments looked up by part
 * reference, and sending on behalf of a user.
 */
using System;
using System.Collections;
using Priveren.Web.Common;

namespace Priveren.Web.Mail {
	public interface IMessage {
		string Header { get; }
		string Flags { get; set; }
		bool IsPlainText { set; get; }
		long Size { get; }
		int Reference { get; }
		string CharSet { get; }
		DateTime Date { get; set; }
		IAddress From { get; set; }
		ArrayList To { get; }
		ArrayList Cc { get; }
		ArrayList Bcc { get; }
		IAddress ReplyTo { get; }
		string Subject { get; set; }
		string Body { get; set; }
		byte[] Content { get; }
		bool HasAttachments { get; }
	    ArrayList Attachments { get; }

	    IAttachment GetAttachment(string partReference);
		void AddToAddress(IAddress address);
		void AddCcAddress(IAddress address);
		void AddBccAddress(IAddress address);
		void AddAttachment(IAttachment attachment);

		void Send(IUser user);
	}
}
