using Newtonsoft.Json;
using UnityEngine;
using drataVio.models.profiles;
using scene;

namespace drataVio.models {
    /// <summary>
    /// A computer opponent (a sector's garrison) as the server sends it.
    /// </summary>
    public class NpcProfile : INpcProfile {
        public string name { get; set; }
        public string image { get; set; }
        public string faction { get; set; }
        public int region { get; set; }

        /// <summary>
        /// The shield of the map region the sector lies in.
        /// </summary>
        [JsonIgnore]
        public Sprite shieldSprite => ResourceHolder.mapImagesNamed[region];

        public void Accept( IProfileView view ) {
            view.Visit( this );
        }
    }
}
