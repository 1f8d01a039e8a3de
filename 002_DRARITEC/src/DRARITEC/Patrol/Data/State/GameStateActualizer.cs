/*
 * Brings a save JSON up to TargetJsonVersion by reading JSonVersion (0 if absent or not an
 * integer) and applying the converter whose FromVersion matches, repeatedly. With no match, the
 * json is returned at the target or an exception is thrown. Example: version 1 runs 1→2, 2→3, 3→4,
 * then returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.Data.State
{
    public class GameStateActualizer
    {
        public const int TargetJsonVersion = 4;

        private readonly IEnumerable<IDataConverter> _converters;

        public GameStateActualizer()
        {
            _converters = new IDataConverter[]{new GameState0To1Converter(), new GameState1To2Converter(), new GameState2To3Converter(), new GameState3To4Converter(),};
        }

        public JObject ActualizeJson(JObject json)
        {
            int passes = 0;
			
			// Caps the loop at 1000 passes; a converter that leaves the version unchanged would
			// otherwise repeat forever, and the json is returned as is.
			while (passes++ < 1000)
            {
                var jsonVer = json.GetValue("JSonVersion");
                int currentVersion = jsonVer == null || jsonVer.Type != JTokenType.Integer ? 0 : jsonVer.Value<int>();

                var converter = _converters.FirstOrDefault(x => x.FromVersion == currentVersion);

                if (converter == null)
                {
                    if (currentVersion != TargetJsonVersion)
                        throw new Exception("not converted to last version");
                    return json;
                }

                var newJson = converter.Convert(json);
                json = newJson;
			  }

			  return json;
        }
    }
}
