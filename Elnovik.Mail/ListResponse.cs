namespace Elnovik.Mail
{
        /// <summary>The ListResponse class is a response to the IMAP LIST command.</summary>
        public class ListResponse : BaseListResponse
        {
                /// <summary>
                /// rootItem holds flags, delimiter and name as children, in that order.
                /// </summary>
                internal ListResponse(ListItem rootItem) : base("LIST", rootItem) { }
        }
}
