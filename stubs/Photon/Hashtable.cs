// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// the Hashtable that player properties travel in.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// A dictionary of properties; reading a key that is not there gives null instead of throwing.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable()
        {
        }

        public Hashtable(int capacity) : base(capacity)
        {
        }

        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set
            {
                base[key] = value;
            }
        }
    }
}
