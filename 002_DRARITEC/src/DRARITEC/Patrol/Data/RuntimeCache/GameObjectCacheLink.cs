/*
 * Non-generic RuntimeCacheLink subclasses for GameObject and Texture, so Unity can serialize them
 * as fields.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.Data.RuntimeCache
{
    [Serializable]
    public class GameObjectCacheLink : RuntimeCacheLink<GameObject>
    {
    }

    [Serializable]
    public class TextureCacheLink : RuntimeCacheLink<Texture>
    {
    }
}
