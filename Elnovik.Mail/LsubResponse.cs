namespace Elnovik.Mail
{
        /// <summary>The LsubResponse class is the response to the IMAP LSUB request.</summary>
        public class LsubResponse : BaseListResponse
        {
                /// <summary>
                /// Same tree shape as LIST: flags, delimiter and name children.
                /// </summary>
                internal LsubResponse(ListItem rootItem)
                        : base("LSUB", rootItem) { }
        }
}
