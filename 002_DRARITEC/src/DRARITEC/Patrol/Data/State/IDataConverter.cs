/*
 * JObject conversion step, labelled by the integer FromVersion it applies to.
 */
using System;
using Newtonsoft.Json.Linq;

namespace DRARITEC.Patrol.Data.State
{
    public interface IDataConverter
    {
        int FromVersion { get; }
		JObject Convert(JObject obj);
	}
}
