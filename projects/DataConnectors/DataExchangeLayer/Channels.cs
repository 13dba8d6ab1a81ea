/*
 * Pairs an import channel and an export channel. Both are created by the constructor, so neither
 * is null after reading a file that omits it.
 */
using System.Xml.Serialization;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer {
    public class Channels {
        private Channel _import;
        private Channel _export;

        public Channels() {
            Import = new Channel();
            Export = new Channel();
        }

        public Channel Import {
            get { return _import; }
            set { _import = value; }
        }
        
        
        public Channel Export {
            get { return _export; }
            set { _export = value; }
        }
    }
}
