using System.Collections.Generic;
using drataVio.models.profiles;

namespace drataVio.models {
    /// <summary>
    /// A lost battle the player may answer: the opponent and the line-up that won it.
    /// </summary>
    public sealed class Revenge {
        public int battleID;
        public IProfile opponent;
        public Dictionary<string, int> units;
        public Dictionary<string, int> positions;
        public string skin;
    }
}
