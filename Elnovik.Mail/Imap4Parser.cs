/*
 * Reads IMAP server responses byte by byte from a Socket and turns each complete line into a
 * response object that is appended to the Imap4Client. ParseOneResponse resets the per-response
 * fields and reads the tag, then the keyword. FETCH, LIST/LSUB and STATUS go to their own parsers,
 * and every other line goes to ParseParams as plain text; each path ends in DeliverResponse, which
 * picks the response class from mTag, mKeyword, mParams, mNumber and mRootItem. The nested parsers
 * build a shared ListItem tree and report progress with S_CONTINUE, S_OK or S_ERROR. Read mirrors
 * every byte into a trace buffer when Imap4Client.TraceOutput is enabled.
 */
using System;
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mail
{
        internal class Imap4Parser
        {
                /// <summary>
                /// Compared case-insensitively with a FETCH key when '[' follows it, so only a BODY
                /// key may carry a section specifier.
                /// </summary>
                private static readonly ByteString BODY = new ByteString("BODY");

                /// <summary>
                /// End of input, or a byte the expected grammar does not allow at that point; the
                /// rest of the line is left unread.
                /// </summary>
                public const int S_ERROR = -1;
                /// <summary>
                /// Returned by DeliverResponse for a continuation request or a tagged OK, NO or
                /// BAD, which ends the loop in ParseAllResponses.
                /// </summary>
                public const int S_OK = 0;
                /// <summary>
                /// Inside a response it means the element just parsed is complete and more may
                /// follow; after delivery it means the response did not finish a command, so
                /// ParseAllResponses reads another.
                /// </summary>
                public const int S_CONTINUE = 1;

                /// <summary>
                /// A literal announced as {1000000} reserves 8192 bytes before its data is read,
                /// while a {20} literal reserves 20.
                /// </summary>
                private const int LITERAL_RESERVE = 8192;  // initial capacity limit for literals

                private Imap4Client mClient;         // client
                private string mTag;               // tag
                private string mKeyword;           // keyword or command 
                private string mParams;              // response params
                /// <summary>
                /// Set when a keyword token starts with a digit, as the 23 in "* 23 FETCH", and
                /// passed to the EXISTS, RECENT, EXPUNGE and FETCH responses.
                /// </summary>
                private int mNumber;                 // number or count
                /// <summary>
                /// Tree built by the LIST/LSUB, STATUS and FETCH parsers; it is null for every
                /// other response because StartNext clears it.
                /// </summary>
                private ListItem mRootItem;        // LIST and LSUB items
                /// <summary>
                /// Collects the bytes of the tag, the keyword or the params text; each is decoded
                /// as ASCII and the buffer cleared before the next token starts.
                /// </summary>
                private ByteArrayBuilder mBuffer;    // buffer
                /// <summary>
                /// Holds the current trace line; Read flushes it at each LF and ParseOneResponse
                /// flushes whatever remains.
                /// </summary>
                private StringBuilder mTraceBuffer; // buffer the trace output

                // Constructor
                public Imap4Parser(Imap4Client client)
                {
                        mClient = client;
                        mTag = "";
                        mKeyword = "";
                        mParams = "";
                        mNumber = 0;
                        mRootItem = null;
                        mBuffer = new ByteArrayBuilder(40);
                        mTraceBuffer = new StringBuilder(8192);
                }

                // Parse all of the input and return when io error
                public int ParseAllResponses(Socket socket)
                {
                        // Stops at the first S_OK (a tagged completion or a continuation request)
                        // or S_ERROR; untagged data keeps the loop going.
                        int status = S_CONTINUE;
                        while (status == S_CONTINUE)
                                status = ParseOneResponse(socket);
                        return status;
                }

                // Parse one response and return
                public int ParseOneResponse(Socket socket)
                {
                        int status = S_ERROR;

                        try
                        {
                                // Clearing first keeps values from the previous response out of
                                // this one, including bytes left in mBuffer by a parse that failed
                                // mid-token.
                                StartNext();
                                status = ParseTag(socket);
                        }
                        finally
                        {
                                // Runs even when a parser throws, so the partial line read so far
                                // still reaches the trace before the buffer is emptied.
                                if (Imap4Client.TraceOutput.Enabled)
                                {
                                        System.Diagnostics.Trace.Write(mTraceBuffer.ToString());
                                        mTraceBuffer.Length = 0;
                                        System.Diagnostics.Trace.Flush();
                                }
                        }
                        return status;
                }

                /// <summary>
                /// Reads the tag: '*' for untagged data, an atom such as A0001 for a command
                /// completion, and a tag beginning with '+' for a continuation request. The first
                /// byte must be '*' or an atom char and the later bytes atom chars. The tag must
                /// end at a space or CR; any other terminator, or end of input, gives S_ERROR.
                /// </summary>
                private int ParseTag(Socket socket)
                {
                        // The first trace line of each response gets this prefix; later lines of
                        // the same response, such as those inside a multi-line literal, do not.
                        if (Imap4Client.TraceOutput.Enabled)
                        {
                                mTraceBuffer.Append("S: ");
                        }

                        int status = S_ERROR;
                        // A negative value here means the stream ended between responses.
                        int c = Read(socket);

                        if (c < 0)
                        {
                                return status;
                        }
                        c = c & 0xff;

                        if (c == '*' || CharMap.IsAtomChar(c))
                        {
                                mBuffer.Append(c);
                                while (true)
                                {
                                        c = Read(socket);

                                        if (c < 0)
                                                goto endParseTag;

                                        c = c & 0xff;
                                        if (!CharMap.IsAtomChar(c))
                                                break;
                                        mBuffer.Append(c);
                                }
                                // A tag ending at CR, as in "+\r\n", leaves the LF for the next
                                // parser: ParseParams then delivers empty params, and ParseKeyword
                                // an empty keyword.
                                if (c == ' ' || c == '\r')
                                {
                                        mTag = Encoding.ASCII.GetString(mBuffer.Array, 0, mBuffer.Length);
                                        mBuffer.Clear();
                                        // A continuation line has no keyword, so all text after
                                        // the '+' and its space becomes mParams.
                                        if (mTag[0] == '+')
                                                status = ParseParams(socket);
                                        else
                                                status = ParseKeyword(socket);
                                }
                        }
                endParseTag :
                        return status;
                }

                /// <summary>
                /// Reads alphanumeric keyword bytes after the tag. A space ends the keyword and
                /// chooses how the rest of the line is parsed, an LF ends a bare keyword line, and
                /// any other byte gives S_ERROR. A leading number loops back: "* 5 EXISTS\r\n" sets
                /// mNumber to 5 at the first space, then reads EXISTS, skips CR and delivers at LF.
                /// </summary>
                private int ParseKeyword(Socket socket)
                {
                        int status = S_ERROR;

                        while (true)
                        {
                                int c = Read(socket);

                                if (c < 0)
                                        break;
                                c = c & 0xff;
                                if (CharMap.IsAlphanum(c))
                                {
                                        mBuffer.Append(c);
                                        continue;
                                }
                                if (c == ' ')
                                {
                                        // starting one of options
                                        mKeyword = Encoding.ASCII.GetString(mBuffer.Array, 0, mBuffer.Length);
                                        mBuffer.Clear();

                                        // Check for a number "4 EXPUNGE" or "23 FETCH ..."
                                        if (mKeyword.Length > 0 && CharMap.IsDigit((byte)mKeyword[0]))
                                        {
                                                // int.Parse throws, rather than returning S_ERROR,
                                                // if the token does not fit an int or is not all
                                                // digits.
                                                mNumber = int.Parse(mKeyword);
                                                // Clearing the keyword lets the next token, such as
                                                // FETCH, be read as the real keyword.
                                                mKeyword = "";
                                                continue;
                                        }

                                        // Check for needs specialized parsing
                                        if (String.Compare(mKeyword, "FETCH", true) == 0)
                                        {
                                                // These parsers start right after the space, so each
                                                // expects the opening byte of its first element
                                                // next.
                                                status = ParseFetchResponse(socket);
                                                break;
                                        }
                                        if (String.Compare(mKeyword, "LIST", true) == 0
                                           || String.Compare(mKeyword, "LSUB", true) == 0)
                                        {
                                                status = ParseListResponse(socket);
                                                break;
                                        }
                                        if (String.Compare(mKeyword, "STATUS", true) == 0)
                                        {
                                                status = ParseStatusResponse(socket);
                                                break;
                                        }

                                        // all remaining "OK", "NO", "BAD", "OVERQUOTA", "SEARCH" ...
                                        status = ParseParams(socket);
                                        break;
                                }
                                if (c == '\n')
                                {
                                        // simple "tag OK\r\n" or "tag RECENT\r\n"
                                        mKeyword = Encoding.ASCII.GetString(mBuffer.Array, 0, mBuffer.Length);
                                        mBuffer.Clear();
                                        // mParams stays empty here, so a bare "A1 OK\r\n" yields
                                        // an OkResponse with no text.
                                        status = DeliverResponse();
                                        break;
                                }
                                // CR is skipped without ending the keyword, so both CRLF and a
                                // bare LF end the line.
                                if (c == '\r')
                                        continue;
                                // Any other byte, such as '[' right after the keyword, stops with
                                // S_ERROR.
                                break;
                        }
                        return status;
                }

                /// <summary>
                /// Takes everything up to LF as the response text, dropping every CR, and delivers
                /// it. End of input before the LF gives S_ERROR and nothing is delivered.
                /// </summary>
                private int ParseParams(Socket socket)
                {
                        int status = S_ERROR;

                        while (true)
                        {
                                int c = Read(socket);

                                if (c < 0)
                                        break;

                                c = c & 0xff;
                                if (c == '\n')
                                {
                                        // Encoding.ASCII turns any byte above 0x7F into '?'.
                                        mParams = Encoding.ASCII.GetString(mBuffer.Array, 0, mBuffer.Length);
                                        mBuffer.Clear();
                                        status = DeliverResponse();
                                        break;
                                }

                                if (c != '\r')
                                        mBuffer.Append(c);
                        }
                        return status;
                }

                //* LIST (\HasNoChildren) "/" INBOX/Old/Stuff
                //* LIST () NIL NIL

                private int ParseListResponse(Socket socket)
                {
                        // Parses the part after "LIST " or "LSUB " into three children of
                        // mRootItem: a list item holding the flags, the hierarchy delimiter (a
                        // quoted string or the NIL atom) and the mailbox name (quoted, atom or
                        // literal). CRLF must follow before delivery. For the first example above,
                        // the flags item has one child, \HasNoChildren. Each expected byte is
                        // checked in order, and the first mismatch or end of input returns S_ERROR
                        // without delivering.
                        int status = S_ERROR;
                        
                        // The root item will contain oldFlags, delim, and name
                        mRootItem = new ListItem();

                        // The '(' must be the very first byte after the keyword's space.
                        int c = Read(socket);
                        if (c == '(')
                        {
                                // Get flags in ()
                                ListItem oldFlags = new ListItem();
                                mRootItem.AddChild(oldFlags);
                                // ParseList consumes everything through the matching ')' and
                                // returns S_CONTINUE only when it reaches it.
                                status = ParseList(socket, oldFlags);
                                
                                if (status == S_CONTINUE)
                                {
                                        // Should have ' ' or NEL
                                        status = S_ERROR;
                                        c = Read(socket);
                                        if (c == ' ')
                                        {
                                                c = Read(socket);
                                                if (c == '"')
                                                {
                                                        ListItem delim = new ListItem();
                                                        mRootItem.AddChild(delim);
                                                        status = ParseQuoted(socket, delim);
                                                }
                                                else if (c == 'N' || c == 'n')
                                                {
                                                        // The N already read is stored first, so ParseAtom
                                                        // completes NIL and sets mIsNil on the delimiter
                                                        // item.
                                                        ListItem delim = new ListItem();
                                                        mRootItem.AddChild(delim);
                                                        delim.AppendByte((byte)c);
                                                        status = ParseAtom(socket, delim);
                                                }

                                                if (status == S_CONTINUE)
                                                {
                                                        // Should have ' '
                                                        status = S_ERROR;
                                                        c = Read(socket);
                                                        if (c == ' ')
                                                        {
                                                                c = Read(socket);
                                                                if (c >= 0)
                                                                {
                                                                        c = c & 0xff;
                                                                        if (c == '"')
                                                                        {
                                                                                ListItem leaf = new ListItem();
                                                                                mRootItem.AddChild(leaf);
                                                                                status = ParseQuoted(socket, leaf);
                                                                        }
                                                                        else if (CharMap.IsAtomChar(c))
                                                                        {
                                                                                ListItem leaf = new ListItem();
                                                                                mRootItem.AddChild(leaf);
                                                                                leaf.AppendByte((byte)c);
                                                                                status = ParseAtom(socket, leaf);
                                                                        }
                                                                        else if (c == '{')
                                                                        {
                                                                                ListItem leaf = new ListItem();
                                                                                mRootItem.AddChild(leaf);
                                                                                status = ParseLiteral(socket, leaf);
                                                                        }
                                                                        // The name must be followed directly by CR and LF;
                                                                        // anything else leaves status at S_ERROR.
                                                                        if (status == S_CONTINUE)
                                                                        {
                                                                                c = Read(socket);
                                                                                if (c == '\r')
                                                                                {
                                                                                        c = Read(socket);
                                                                                        if (c == '\n')
                                                                                                status = DeliverResponse();
                                                                                }
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                }
                        }
                        return status;
                }

                //* 2 FETCH (UID 2095)
                //* 2 FETCH (FLAGS ())
                //* 1 FETCH (BODY[HEADER.FIELDS ("date" "subject" "from" "content-type" "to" "cc" "mime-version" "x-attachments" "x-mailer" "x-verify" "Content-Transfer-Encoding")] {529}

                private int ParseFetchResponse(Socket socket)
                {
                        // Parses the parenthesised attribute list after "<n> FETCH ". mRootItem is
                        // the list itself and parentItem never changes, so every key and value
                        // sits at one level. Keys are added with AddChild, and each value is
                        // linked as its key's next sibling. "(UID 2095 FLAGS (\Seen))" gives root
                        // children UID, 2095, FLAGS and a list item whose child is \Seen.
                        int status = S_ERROR;
                        int c = Read(socket);

                        if (c == '(')
                        {
                                // The root item wil contain key value pairs in a heirarchy
                                ListItem item = new ListItem();
                                mRootItem = item;
                                ListItem parentItem = item;
                                
                                status = S_CONTINUE;
                                while (status == S_CONTINUE)
                                {
                                        // Get key
                                        status = S_ERROR;
                                        c = Read(socket);
                                        if (c >= 0)
                                        {
                                                c = c & 0xff;
                                                // Each key must start with a letter, spaces between
                                                // pairs are skipped, and ')' closes the list; any
                                                // other byte, including end of input, gives S_ERROR.
                                                if (CharMap.IsAlpha(c) && parentItem != null)
                                                {
                                                        item = new ListItem();
                                                        // AddChild walks to the end of the chain, past the
                                                        // sibling value of the previous key, so pairs stay
                                                        // in arrival order.
                                                        parentItem.AddChild(item);
                                                        item.AppendByte((byte)c);
                                                        status = ParseFetchKeyword(socket, item);
                                                }
                                                else if (c == ' ')
                                                        status = S_CONTINUE;
                                                else if (c == ')')
                                                {
                                                        status = S_CONTINUE;
                                                        break;
                                                }
                                        }
                                }
                                // The closing ')' must be followed directly by CRLF.
                                if (status == S_CONTINUE)
                                {
                                        status = S_ERROR;
                                        c = Read(socket);
                                        if (c == '\r')
                                        {
                                                c = Read(socket);
                                                if (c == '\n')
                                                        status = DeliverResponse();
                                        }
                                }
                        }
                        return status;
                }

                /// <summary>
                /// Reads the rest of a FETCH key and then its value. Key bytes are letters, digits
                /// and '.', as in RFC822.SIZE, and a space ends the key. '[' is accepted only after
                /// BODY; ParseBodySection then takes the section and the space after it. One value
                /// follows: a list, a quoted string, a literal or an atom. Any other byte gives
                /// S_ERROR.
                /// </summary>
                private int ParseFetchKeyword(Socket socket, ListItem item)
                {
                        int status = S_CONTINUE;

                        while (status == S_CONTINUE)
                        {
                                status = S_ERROR;
                                int c = Read(socket);

                                if (c >= 0)
                                {
                                        c = c & 0xff;
                                        if (CharMap.IsAlphanum(c) || c == '.')
                                        {
                                                item.AppendByte((byte)c);
                                                status = S_CONTINUE;
                                        }
                                        else if (c == ' ')
                                        {
                                                status = S_CONTINUE;
                                                break;
                                        }
                                        else if (c == '[')
                                        {
                                                // "BODY[HEADER.FIELDS ("date" "subject" "from" "content-type" "to" "cc" "mime-version" "x-attachments" "x-mailer" "x-verify" "Content-Transfer-Encoding")]"
                                                ByteString bstr = item.ToByteString();
                                                // A key other than BODY followed by '[' leaves
                                                // status at S_ERROR and ends the loop.
                                                if (ByteString.Compare(bstr, BODY, true) == 0)
                                                {
                                                        item.Append(bstr);
                                                        item.AppendByte((byte)c);
                                                        status = ParseBodySection(socket, item);
                                                        break;
                                                }
                                        }
                                }
                        }

                        // that's either S_CONTINUE, ' ', or S_ERROR

                        if (status == S_CONTINUE)
                        {
                                // Has been line terminated, last char was ' '
                                // get a value, can be (, ", {, or atom char
                                status = S_ERROR;
                                // The opening byte decides the kind of value and is consumed; only
                                // for an atom is it kept as content.
                                int c = Read(socket);

                                if (c >= 0)
                                {
                                        if (c == '(')
                                        {
                                                ListItem value = new ListItem();
                                                // AddSibling places the value straight after its key
                                                // under the same parent, and ParseFetchResponse
                                                // relies on this to keep key and value paired.
                                                item.AddSibling(value);
                                                status = ParseList(socket, value);
                                        }
                                        else if (c == '"')
                                        {
                                                ListItem value = new ListItem();
                                                item.AddSibling(value);
                                                status = ParseQuoted(socket, value);
                                        }
                                        else if (c == '{')
                                        {
                                                ListItem value = new ListItem();
                                                item.AddSibling(value);
                                                status = ParseLiteral(socket, value);
                                        }
                                        else if (CharMap.IsAtomChar(c))
                                        {
                                                ListItem value = new ListItem();
                                                item.AddSibling(value);
                                                value.AppendByte((byte)c);
                                                status = ParseAtom(socket, value);
                                        }
                                }
                        }
                        return status;
                }

                /// <summary>
                /// Copies the section specifier through the first ']' into the key item, then an
                /// optional partial range such as &lt;0&gt; through its '&gt;', and then requires
                /// one space before the value. For "BODY[TEXT]&lt;0&gt; {529}" the bytes
                /// TEXT]&lt;0&gt; are appended and the space is consumed, which leaves '{' for the
                /// value. End of input or a missing space gives S_ERROR.
                /// </summary>
                private int ParseBodySection(Socket socket, ListItem item)
                {
                        int status = S_ERROR;
                        int c;

                        // "]"
                        while (true)
                        {
                                // The first ']' ends the section, so bytes such as the quoted
                                // field names inside HEADER.FIELDS (...) are copied exactly as
                                // they arrive.
                                c = Read(socket);

                                if (c < 0)
                                        goto endParseBodySection;

                                item.AppendByte((byte)c);
                                if (c == ']')
                                        break;
                        }

                        // " "
                        status = S_CONTINUE;


                        // "<x>"
                        if (status == S_CONTINUE)
                        {
                                // Peek leaves the byte in the stream when it is not '<', so the
                                // space check below still sees it.
                                int cc = socket.Peek();       // No reading since not found

                                if (cc == '<')
                                {
                                        status = S_ERROR;
                                        while (true)
                                        {
                                                cc = Read(socket);

                                                if (cc < 0)
                                                        goto endParseBodySection;

                                                item.AppendByte((byte)cc);
                                                if (cc == '>')
                                                        break;
                                        }
                                        status = S_CONTINUE;
                                }
                        }

                        // " " but only if there is a literal following
                        if (status == S_CONTINUE)
                        {
                                status = S_ERROR;
                                c = Read(socket);
                                if (c == ' ')
                                {
                                        status = S_CONTINUE;
                                }
                        }

                endParseBodySection :
                        return status;
                }

                /// <summary>
                /// Parses "&lt;mailbox&gt; (&lt;name&gt; &lt;value&gt; ...)" after "STATUS " into
                /// two children of mRootItem: the mailbox name (quoted, atom or literal) and a list
                /// item whose children alternate names and numbers, such as MESSAGES, 231, UIDNEXT,
                /// 44292. CRLF must follow the closing ')'; any mismatch returns S_ERROR.
                /// </summary>
                private int ParseStatusResponse(Socket socket)
                {
                        int status = S_ERROR;
                        int c;

                        // The root item wil contain key value pairs 
                        mRootItem = new ListItem();

                        // First value is an atom, a quoted string or a literal
                        c = Read(socket);
                        if (c >= 0)
                        {
                                if (c == '"')
                                {
                                        ListItem root = new ListItem();
                                        mRootItem.AddChild(root);
                                        status = ParseQuoted(socket, root);
                                }
                                else if (CharMap.IsAtomChar(c))
                                {
                                        ListItem root = new ListItem();
                                        root.AppendByte((byte)c);
                                        mRootItem.AddChild(root);
                                        status = ParseAtom(socket, root);
                                }
                                else if (c == '{')
                                {
                                        ListItem root = new ListItem();
                                        mRootItem.AddChild(root);
                                        status = ParseLiteral(socket, root);
                                }
                        }

                        // " "
                        if (status == S_CONTINUE)
                        {
                                status = S_ERROR;
                                c = Read(socket);
                                if (c == ' ')
                                {
                                        // '('
                                        c = Read(socket);
                                        if (c == '(')
                                        {
                                                // The item will contain key value pairs 
                                                ListItem root = new ListItem();
                                                mRootItem.AddChild(root);
                                                status = ParseList(socket, root);
                                        }
                                }
                        }

                        // CRLF ends the response
                        if (status == S_CONTINUE)
                        {
                                status = S_ERROR;
                                c = Read(socket);
                                if (c == '\r')
                                {
                                        c = Read(socket);
                                        if (c == '\n')
                                                status = DeliverResponse();
                                }
                        }
                        return status;
                }

                // Status response contains responses that are "well formed"
                // that is, literals, quoted, atoms, or recursive lists

                // Parse a list of values.  item is the list to add
                // subsequent nodes to
                private int ParseList(Socket socket, ListItem rootItem)
                {
                        // Called after the opening '(' has been consumed, with rootItem standing
                        // for that open list. item acts as a cursor: '(' adds a child list and
                        // descends into it, and ')' climbs back through mParent. The ')' that
                        // matches the opening one returns S_CONTINUE. Spaces are skipped, while
                        // quoted strings, literals and atoms, including flags that start with a
                        // backslash, become children of the current level. "A (B C) D)" gives
                        // rootItem the children A, a list holding B and C, and D. Any other byte,
                        // or end of input, gives S_ERROR.
                        ListItem item = rootItem;
                        int status = S_CONTINUE;

                        while (status == S_CONTINUE)
                        {
                                status = S_ERROR;
                                int c = Read(socket);

                                if (c >= 0)
                                {
                                        if (c == '(' && item != null)
                                        {
                                                ListItem subitem = new ListItem();
                                                item.AddChild(subitem);
                                                item = subitem;
                                                status = S_CONTINUE;
                                        }
                                        else if (c == ')' && item != null)
                                        {
                                                status = S_CONTINUE;
                                                if (item == rootItem)
                                                        break;
                                                item = item.mParent;
                                        }
                                        else if (c == ' ')
                                                status = S_CONTINUE;
                                        else if (c == '"' && item != null)
                                        {
                                                ListItem subitem = new ListItem();
                                                item.AddChild(subitem);
                                                status = ParseQuoted(socket, subitem);
                                        }
                                        else if (c == '{' && item != null)
                                        {
                                                ListItem subitem = new ListItem();
                                                item.AddChild(subitem);
                                                status = ParseLiteral(socket, subitem);
                                        }
                                        else if (CharMap.IsAtomChar(c) || c == '\\')
                                        {
                                                // backslash included for \* and \Seen e.g.
                                                if (item != null)
                                                {
                                                        ListItem subitem = new ListItem();
                                                        item.AddChild(subitem);
                                                        subitem.AppendByte((byte)c);
                                                        status = ParseAtom(socket, subitem);
                                                }
                                        }
                                }
                        }
                        return status;
                }

                //   quoted         = DQUOTE *QUOTED-CHAR DQUOTE
                //   QUOTED-CHAR    = <any TEXT-CHAR except quoted-specials> / quoted-pair
                //   TEXT-CHAR      = <any CHAR except CR and LF>
                //   quoted-specials = DQUOTE / "\"
                //   quoted-pair    = "\" quoted-specials
                private int ParseQuoted(Socket socket, ListItem item)
                {
                        // Called after the opening quote; it appends the content to item and
                        // consumes the closing quote. A backslash is dropped and the byte after it
                        // kept, so the bytes a, backslash, quote, b store a, quote, b. End of
                        // input before the closing quote gives S_ERROR.
                        int status = S_ERROR;

                        while (true)
                        {
                                int c = Read(socket);

                                if (c < 0)
                                        break;

                                if (c == '"')
                                {
                                        status = S_CONTINUE;
                                        break;
                                }
                                else if (c == '\\')
                                {
                                        c = Read(socket);
                                        if (c < 0)
                                                break;
                                        item.AppendByte((byte)c);
                                        continue;
                                }
                                item.AppendByte((byte)c);
                        }

                        return status;
                }

                /// <summary>
                /// Reads a literal after its '{': the decimal byte count, the closing '}',
                /// everything through the next LF, then exactly that many raw bytes into item.
                /// "{5}\r\nhello" stores hello, and "{0}\r\n" stores nothing and succeeds. A
                /// non-digit before '}', an overflowing count or end of input gives S_ERROR.
                /// </summary>
                private int ParseLiteral(Socket socket, ListItem item)
                {
                        int len = 0;
                        int status = S_CONTINUE;

                        while (status == S_CONTINUE)
                        {
                                status = S_ERROR;
                                int c = Read(socket);
                                if (c >= 0)
                                {
                                        int n = c - '0';
                                        if (0 <= n && n <= 9)
                                        {
                                                // Rejects a count past int.MaxValue. With len at
                                                // 214748364, a next digit of 7 gives 2147483647 and
                                                // is accepted; 8 fails, because (2147483647 - 8) /
                                                // 10 is 214748363.
                                                if (len > (int.MaxValue - n) / 10)
                                                        break;
                                                len *= 10;
                                                len += n;
                                                status = S_CONTINUE;
                                        }
                                        else if (c == '}')
                                        {
                                                // Capping the reservation means a large declared
                                                // count does not allocate its full size before any
                                                // byte arrives.
                                                item.Reserve(Math.Min(len, LITERAL_RESERVE));
                                                status = S_CONTINUE;
                                                break;
                                        }
                                }
                        }
                        // That will leave the '}'as last char read so far

                        while (status == S_CONTINUE)
                        {
                                // Bytes between '}' and LF, normally just CR, are discarded.
                                status = S_ERROR;
                                int c = Read(socket);
                                if (c >= 0)
                                {
                                        status = S_CONTINUE;
                                        if (c == '\n')
                                                break;
                                }
                        }
                        // That will leave the '\n' as last char read so far

                        while (status == S_CONTINUE && len > 0)
                        {
                                status = S_ERROR;
                                int c = Read(socket);
                                if (c >= 0)
                                {
                                        // Literal bytes are stored raw, including CR, LF and bytes
                                        // above 0x7F.
                                        item.AppendByte((byte)(c & 0xff));
                                        --len;
                                        status = S_CONTINUE;
                                }
                        }
                        return status;
                }

                private int ParseAtom(Socket socket, ListItem item)
                {
                        // Extends an atom whose first byte the caller has already stored. Peek is
                        // used so the byte that ends the atom, such as a space, ')' or CR, stays
                        // in the stream for the caller, and only accepted bytes are read. End of
                        // input gives S_ERROR.
                        int status = S_ERROR;
                        while (true)
                        {
                                int c = socket.Peek();
                                if (c < 0)
                                        goto endParseAtom;

                                c = c & 0xff;
                                if (!CharMap.IsAtomChar(c))
                                        break;
                                Read(socket);
                                item.AppendByte((byte)c);
                        }
                        status = S_CONTINUE;
                // The NIL test covers the whole text, including the caller's first byte, and
                // ignores case; it also runs after end of input.
                endParseAtom :
                        if (String.Compare("NIL", item.ToString(), true) == 0)
                                item.mIsNil = true;
                        return status;
                }

                /// <summary>
                /// mRootItem is replaced rather than reused, so a tree already passed to a response
                /// object stays with that object.
                /// </summary>
                private void StartNext()
                {
                        mTag = "";
                        mKeyword = "";
                        mParams = "";
                        mNumber = 0;
                        mRootItem = null;
                        mBuffer.Clear();
                }

                /// <summary>
                /// Chooses a response class from mTag and the case-insensitive mKeyword and appends
                /// it to the client. Text responses take mParams; LIST, LSUB and STATUS take
                /// mRootItem; EXISTS, RECENT and EXPUNGE take mNumber; FETCH takes both. An unknown
                /// keyword, or a null client, appends nothing and returns S_CONTINUE.
                /// </summary>
                private int DeliverResponse()
                {
                        int status = S_CONTINUE;

                        if (mClient != null)
                        {
                                // The tag must be exactly "+", and this check runs before any
                                // keyword test.
                                if (String.Compare(mTag, "+") == 0)
                                {
                                        ContinuationResponse response = new ContinuationResponse(mParams);
                                        mClient.AppendResponse(response);
                                        status = S_OK;
                                }
                                else if (String.Compare(mKeyword, "OK", true) == 0)
                                {
                                        OkResponse response = new OkResponse(mTag, mParams);
                                        mClient.AppendResponse(response);
                                        // An untagged "* OK" is status data and parsing goes on; a
                                        // tagged one completes a command and returns S_OK, as do
                                        // NO and BAD below. mTag is never empty here, because
                                        // ParseTag stored at least one byte.
                                        if (mTag[0] != '*') status = S_OK;
                                }
                                else if (String.Compare(mKeyword, "NO", true) == 0)
                                {
                                        NoResponse response = new NoResponse(mTag, mParams);
                                        mClient.AppendResponse(response);
                                        if (mTag[0] != '*') status = S_OK;
                                }
                                else if (String.Compare(mKeyword, "BAD", true) == 0)
                                {
                                        BadResponse response = new BadResponse(mTag, mParams);
                                        mClient.AppendResponse(response);
                                        if (mTag[0] != '*') status = S_OK;
                                }
                                else if (String.Compare(mKeyword, "PREAUTH", true) == 0)
                                {
                                        // PREAUTH and BYE leave status at S_CONTINUE, so parsing
                                        // goes on to the next line.
                                        PreauthResponse response = new PreauthResponse(mParams);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "BYE", true) == 0)
                                {
                                        ByeResponse response = new ByeResponse(mParams);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "CAPABILITY", true) == 0)
                                {
                                        CapabilityResponse response = new CapabilityResponse(mParams);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "LIST", true) == 0)
                                {
                                        ListResponse response = new ListResponse(mRootItem);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "LSUB", true) == 0)
                                {
                                        LsubResponse response = new LsubResponse(mRootItem);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "STATUS", true) == 0)
                                {
                                        StatusResponse response = new StatusResponse(mRootItem);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "SEARCH", true) == 0)
                                {
                                        SearchResponse response = new SearchResponse(mParams);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "FLAGS", true) == 0)
                                {
                                        FlagsResponse response = new FlagsResponse(mParams);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "EXISTS", true) == 0)
                                {
                                        ExistsResponse response = new ExistsResponse(mNumber);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "RECENT", true) == 0)
                                {
                                        RecentResponse response = new RecentResponse(mNumber);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "EXPUNGE", true) == 0)
                                {
                                        ExpungeResponse response = new ExpungeResponse(mNumber);
                                        mClient.AppendResponse(response);
                                }
                                else if (String.Compare(mKeyword, "FETCH", true) == 0)
                                {
                                        FetchResponse response = new FetchResponse(mNumber, mRootItem);
                                        mClient.AppendResponse(response);
                                }
                        }
                        return status;
                }

                /// <summary>
                /// Reads one value from the socket and, when tracing is on, adds a readable form of
                /// it to mTraceBuffer; the value is returned unchanged either way.
                /// </summary>
                private int Read(Socket socket)
                {
                        int c = socket.Read();
                        if (Imap4Client.TraceOutput.Enabled)
                        {
                                // Printable ASCII from space to tilde is copied as is.
                                if (' ' <= c && c <= '~')
                                        mTraceBuffer.Append((char)c);
                                else if (c == '\n')
                                {
                                        // LF is shown as \n, then the line is written and the
                                        // buffer emptied, so a long response is traced line by
                                        // line.
                                        mTraceBuffer.Append("\\n\n");
                                        System.Diagnostics.Trace.Write(mTraceBuffer.ToString());
                                        mTraceBuffer.Length = 0;
                                        System.Diagnostics.Trace.Flush();
                                }
                                else if (c == '\r')
                                        mTraceBuffer.Append("\\r");
                                else if (c == '\t')
                                        mTraceBuffer.Append("\\t");
                                else if (unchecked(c == -1))
                                        mTraceBuffer.Append("<EOF>");
                                else
                                {
                                        // Other values are shown as a backslash and two characters
                                        // from Ascii.HexChars, chosen by the high and the low
                                        // nibble; 0x1B picks index 1 and then index 11.
                                        mTraceBuffer.Append('\\');
                                        mTraceBuffer.Append(Ascii.HexChars[(c >> 4) & 0x0f]);
                                        mTraceBuffer.Append(Ascii.HexChars[c & 0x0f]);
                                }
                        }
                        return c;
                }
        }
}
