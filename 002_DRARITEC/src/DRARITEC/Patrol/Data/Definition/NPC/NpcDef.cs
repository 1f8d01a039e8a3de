/*
 * Serializable NPC entry holding a name, an interactive object ID, two portrait cache links, a
 * season-quest flag and mumble phrases.
 */
using UnityEngine;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Data.RuntimeCache;

namespace DRARITEC.Patrol.Data.Definition.NPC {
    [global::System.Serializable]
    public class NpcDef {
        /// <summary>
        /// Because of the as cast, this returns null rather than throwing when the link's value
        /// isn't a Texture2D.
        /// </summary>
        public Texture2D RegularPortrait { get { return RegularPortraitLink.Value as Texture2D; } }
        public Texture2D PhonePortrait { get { return PhonePortraitLink.Value as Texture2D; } }

        public string Name;
        public InteractiveObjectID ID;
        public TextureCacheLink RegularPortraitLink; //Texture2D
        public TextureCacheLink PhonePortraitLink;   //Texture2D
        public bool CanGenerateSeasonQuest = false;
        public string[] MumblePhrases;
    }
}
