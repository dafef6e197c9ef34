/*
 * Holds one dialog message read from the Body, FromWhom, ToWhom and Audio child elements. ToString
 * replaces a known speaker key with its display name from a fixed table and formats "speaker: body
 * " followed by a newline. SayFromWhom returns the speaker exactly as read from the XML.
 */
using System.Collections.Specialized;
using System.Xml.Linq;

namespace Communication
{
    public struct MessageStruct
    {
        private readonly string _toWhom;
        private readonly string _messageBody;
        private string _fromWhom;
        private readonly string _audioFile;

        private readonly NameValueCollection _nameExchange;

        public MessageStruct(XContainer message)
        {
            // A missing child element casts to null instead of throwing, so any of these fields
            // can be null.
            _messageBody = (string)message.Element("Body");
            _fromWhom = (string)message.Element("FromWhom");
            _toWhom = (string)message.Element("ToWhom");
            _audioFile = (string)message.Element("Audio");
            _nameExchange = new NameValueCollection
            {
                { "Grandma", "Babcia" },
                { "Player", "Mariusz" },
                { "Streetcarer", "Dozorca" },
                { "Crowd", "Tłum" },
                { "Boss", "Potwór" },
                { "HoleInWall", "Dziura w ścianie" },
                {"waterTower", "Wieża" }
            };
        }

        public string SayFromWhom()
        {
            return _fromWhom;
        }

        public string SayAudioFile()
        {
            return _audioFile;
        }

        public override string ToString()
        {
            // For example, FromWhom "Boss" formats with its mapped name, and an unmapped speaker
            // is printed as read. Because this is a struct, the replacement changes only the copy
            // that ToString runs on.
            var value = _nameExchange[_fromWhom];
            if (value != null) _fromWhom = value;
            return string.Format("{0}: {1} \n", _fromWhom, _messageBody);
        }
    }
}
