/*
 * Holds one node of the value tree that the IMAP parser builds: a byte buffer for an atom, quoted
 * string, literal or key, plus parent, first-child and next-sibling links. Children form a singly
 * linked chain from mChild through mNext. Each node caches its text as a ByteString and as a
 * string until the next append clears both caches.
 */
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mail
{
        internal class ListItem
        {
                public ListItem mParent;               // Parent item in heirarchy
                public ListItem mChild;                // Child item in heirarchy
                public ListItem mNext;                 // Next item at same level
                /// <summary>
                /// Set by the parser when an atom reads NIL in any letter case.
                /// </summary>
                public bool mIsNil;                    // IsNil flag for NIL handling

                private ByteStringBuilder mBuffer;     // The value or key
                private ByteString mByteString;        // Cached from mBuffer
                private string mString;                // Cached from mBuffer

                public ListItem()
                {
                        mParent = null;
                        mChild = null;
                        mNext = null;
                        mIsNil = false;
                        mBuffer = new ByteStringBuilder();
                        mByteString = null;
                        mString = null;
                }

                public ByteString ToByteString()
                {
                        // The cast to object makes this a reference test even if ByteString
                        // defines its own == operator.
                        if ((object)mByteString == null)
                        {
                                mByteString = mBuffer.ToByteString();
                        }
                        return mByteString;
                }

                public override string ToString()
                {
                        if (mString == null)
                        {
                                ByteString bstr = ToByteString();
                                // Decoded as ASCII from the cached ByteString, so bytes above 0x7F
                                // appear as '?'.
                                mString = System.Text.Encoding.ASCII.GetString(bstr.Data, bstr.Offset, bstr.Length);
                        }
                        return mString;
                }

                public void Reserve(int len)
                {
                        mBuffer.Capacity = len;
                }

                public void Append(ByteString bstr)
                {
                        mByteString = null;
                        mString = null;
                        mBuffer.Append(bstr);
                }

                public void AppendByte(byte c)
                {
                        mByteString = null;
                        mString = null;
                        mBuffer.Append(c);
                }

                /// <summary>
                /// Walks the whole child chain to append at its end, so children stay in insertion
                /// order, including siblings added after a child.
                /// </summary>
                public void AddChild(ListItem item)
                {
                        item.mParent = this;
                        ListItem last = null;
                        for (ListItem p = mChild; p != null; p = p.mNext)
                                last = p;
                        if (last == null)
                                mChild = item;
                        else
                                last.mNext = item;
                }

                public void AddSibling(ListItem item)
                {
                        // Inserts the item right after this node under the same parent; the node
                        // that was next now follows the new one.
                        item.mParent = mParent;
                        item.mNext = mNext;
                        mNext = item;
                }
        }
}
