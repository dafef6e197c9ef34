/*
 * Builds a queue of messages from the direct "Message" child elements of an XML container, returns
 * it for reading, and removes entries one at a time. A container with no such children gives an
 * empty queue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Communication
{
    public class Dialog
    {
        private List<MessageStruct> _messageCollection;

        public Dialog(XContainer dialog)
        {
            AppendToMessagesFromDialog(dialog);
        }

        public IEnumerable<MessageStruct> ShowCollection()
        {
            return _messageCollection;
        }

        public void RemoveMessageFromQueue(MessageStruct message)
        {
            // List.Remove uses struct equality and drops only the first equal entry, so for
            // duplicate messages only one is removed per call.
            _messageCollection.Remove(message);
        }

        private void AppendToMessagesFromDialog(XContainer dialog)
        {
            _messageCollection = dialog.Elements("Message").Select(message => new MessageStruct(message)).ToList();
        }
    }
}
