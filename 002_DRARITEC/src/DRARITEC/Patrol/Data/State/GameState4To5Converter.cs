/*
 * Advances a version 4 save to version 5 by writing JSonVersion only, keyed by FromVersion 4;
 * exceptions are logged and the object is returned.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using DRARITEC.Patrol.Interactivity.Character;

namespace DRARITEC.Patrol.Data.State
{
    public class GameState4To5Converter : IDataConverter
    {
        public int FromVersion
        {
            get { return 4; }
        }

        public JObject Convert(JObject obj)
        {
            try
            {
                obj["JSonVersion"] = 5;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                Debug.LogException(ex);
            }

            return obj;
        }
    }
}
