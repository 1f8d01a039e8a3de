/*
 * Keeps the saved record of started spells, one entry per spell type with the time it was last
 * started. It passes spell and NPC definition lookups through to MagicDb and NpcDb. OnInjected
 * binds the saved list from the game state and must run before the spell methods, which all read
 * that list.
 */
using DRARITEC.Patrol.Data.Definition.Magic;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Magic;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;

using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.InteractiveObject;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Models
{
    public sealed class MagicModel : IDependent
   {
       [Dependency] public ISaveController SaveController { private get; set; }
       [Dependency] public MagicDB MagicDb { get; set; }

       [Dependency] public NpcDB NpcDb { get; set; }

       [Dependency] public ICurrentTimeProvider CurrentTimeProvider { get; set; }

       /// <summary>
       /// Same list as GameState.SpellsList, so new entries and new start times go straight into
       /// the saved state.
       /// </summary>
       private List<SpellActive> _spellActiveBook;
 
       public MagicModel()
       {
            
       }

       public  bool IsFirstTimeMagic(SpellType spellType)
       {
           return !_spellActiveBook.Any(x => x.SpellType == spellType); 
       }
     
       /// <summary>
       /// Creates an entry the first time a spell type is started. After that it reuses the
       /// existing entry and only resets SpellStart to now, so the list keeps one entry per type
       /// and the caller gets the stored object.
       /// </summary>
       public SpellActive StartTimeMagic(SpellType spellType) 
       {
           var timeNow = CurrentTimeProvider.CurrentTimeUtc;
           var spell = new SpellActive
           {
               SpellType = spellType,
               SpellStart = timeNow
           };
           if (IsFirstTimeMagic(spellType))
           {
               _spellActiveBook.Add(spell);
           }
           else
           {
               spell = _spellActiveBook.FirstOrDefault(x => x.SpellType == spellType);
               spell.SpellStart = timeNow;
           }
           return spell;
       }

       /// <summary>
       /// Returns null with a warning when the spell type has never been started.
       /// </summary>
       public SpellActive GetSpellState(SpellType spellType)
       {
          var spell = _spellActiveBook.FirstOrDefault(x => x.SpellType == spellType);
          if (spell != null)
              return spell;

          Debug.LogWarning($"Can't find spell");

          return null;
       }

      
       /// <summary>
       /// Returns the live list itself rather than a copy.
       /// </summary>
       public List<SpellActive> GetSpellList()
       {
           return _spellActiveBook;
       }

       public string GetMagicVideo(SpellType spellType)
        {
            MagicDef magic =MagicDb.GetSpell(spellType);
            
            return magic.SpellMovie;
        }

       public MagicDef GetMagicDbParams(SpellType spellType)
       {
           return MagicDb.GetSpell(spellType);
       }


       public NpcDef GetCurrentNpc(InteractiveObjectID interactiveObjectID)
       {
           var npc = NpcDb.Get(interactiveObjectID);

           return npc;
       }
       

       public void OnInjected()
       {
            _spellActiveBook = SaveController.GameState.SpellsList;
       }
      
   }
}
