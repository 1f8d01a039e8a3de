/*
 * Advances a version 1 save to version 2 by rewriting JSonVersion only; the actualizer selects it
 * through FromVersion 1 and logs any exception.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.Data.State
{
    public sealed class GameState1To2Converter : IDataConverter
    {
        public JObject Convert(JObject obj)
        {
			try
			{
				obj["JSonVersion"] = 2;
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
				Debug.LogException(ex);
			}
        	return obj;
        }

        public int FromVersion
        {
            get { return 1; }
        }
    }
}
