using System;
using System.Collections.Generic;

using PelviMexUtilities;

namespace TelraDor
{
    /// <summary>
    /// The reusable messages of a data file, in the order they were loaded or added. In an XML
    /// file each message is one "CustomerMessage" child of the list's element.
    /// </summary>
    public sealed class CCustomerMessageList : IDisposable
    {
        const string MESSAGE_ELEMENT_NAME = "CustomerMessage";

        List<CCustomerMessage> m_Messages = new List<CCustomerMessage>();

        public CCustomerMessageList()
        {
        }

        public int NumberOfMessages
        {
            get { return m_Messages.Count; }
        }

        public CCustomerMessage MessageAtIndex(int Index)
        {
            return m_Messages[Index];
        }

        public void Add(CCustomerMessage Message)
        {
            m_Messages.Add(Message);
        }

        /// <summary>
        /// Replaces the contents with the given objects themselves; null gives an empty list.
        /// </summary>
        public bool LoadFromData(List<CCustomerMessage> Messages)
        {
            m_Messages.Clear();
            if (Messages != null)
            {
                m_Messages.AddRange(Messages);
            }
            return true;
        }

        /// <summary>
        /// Replaces the contents with the messages held under Element.
        /// </summary>
        public bool LoadFromData(CSimpleXmlElement Element)
        {
            m_Messages.Clear();
            List<CSimpleXmlElement> Entries = Element.GetSimpleXmlElements(MESSAGE_ELEMENT_NAME);
            if (Entries != null)
            {
                foreach (CSimpleXmlElement Entry in Entries)
                {
                    CCustomerMessage Message = new CCustomerMessage();
                    Message.LoadFromData(Entry);
                    m_Messages.Add(Message);
                }
            }
            return true;
        }

        public bool AddToData(CSimpleXmlElement Element)
        {
            foreach (CCustomerMessage Message in m_Messages)
            {
                CSimpleXmlElement MessageElement = Element.AddChildElement(MESSAGE_ELEMENT_NAME);
                Message.AddToData(MessageElement);
            }
            return true;
        }

        /// <summary>
        /// Empties the list; the message objects themselves are not touched.
        /// </summary>
        public void Dispose()
        {
            m_Messages.Clear();
        }
    }
}
