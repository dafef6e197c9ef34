/*
 * Wraps a Dialog loaded from the root of an XML document and reads only the front of its queue:
 * its formatted text, its raw speaker and its audio file. PrintMessage sends the front text to the
 * GameMaster tagged "GameMaster". Callers should check IsDialogActive before the other calls,
 * because each of them uses First(), which throws on an empty queue.
 */
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Communication
{
    public class MessagePrinter
    {
        private Dialog _dialog;
        private GameMaster _gameMaster;

        public MessagePrinter(XDocument xDoc)
        {
            _dialog = new Dialog(xDoc.Root);
        }
        public void PrintMessage()
        {
            var infoText = _dialog.ShowCollection().First().ToString();
            // Writes only when the front message differs from the shown text, so repeated calls
            // change nothing until the queue advances.
            if (GetGameMaster().InfoText == infoText) { return; }
            GetGameMaster().SetInfoText(infoText);
        }

        public string GetMessage()
        {
            return _dialog.ShowCollection().First().ToString();
        }

        public string SayFromWhom()
        {
            return _dialog.ShowCollection().First().SayFromWhom();
        }

        public string SayAudioFile()
        {
            return _dialog.ShowCollection().First().SayAudioFile();
        }

        public void RemoveFirstMessageFromQueue()
        {
            _dialog.RemoveMessageFromQueue(_dialog.ShowCollection().First());
        }

        public bool IsDialogActive()
        {
            return _dialog.ShowCollection().Any();
        }

        private GameMaster GetGameMaster()
        {
            // The lookup runs once and is cached. Unity's bool test on a destroyed component is
            // false, so the lookup also runs again after the GameMaster is destroyed.
            if (!_gameMaster)
            {
                _gameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
            }
            return _gameMaster;
        }
    }
}
