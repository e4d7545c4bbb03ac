/*
 * Turns a fixed command text into a carriage-return terminated string and its UTF-8 bytes,
 * recomputed on each access; the text AT becomes AT plus CR, three bytes.
 */
using SerialPortWrapper.Interfaces;

namespace SerialPortWrapper.Commands
{
    public abstract class CommanBase : ICommand {

        public string CommandText { get; private set; }

        protected CommanBase(string commandText) {

            this.CommandText = commandText;
        }

        public string Command {
            get { return string.Format("{0}{1}", CommandText, Constants.Cr); }
        }

        public byte[] CommandBytes {
            get { return System.Text.Encoding.UTF8.GetBytes(Command); }
        }

        public byte[] Bytes => CommandBytes;
    }

}
