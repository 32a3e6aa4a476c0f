/*
 * Describes a named attachment: its raw bytes, content type, encoding and part reference.
 */
namespace Priveren.Web.Mail {
	public interface IAttachment {
		string Name { get; set; }
		byte[] Content { get; set; }
		string ContentType { get; set; }
		string Encoding { get; set; }
		string PartReference { get; set; }
	}
}
