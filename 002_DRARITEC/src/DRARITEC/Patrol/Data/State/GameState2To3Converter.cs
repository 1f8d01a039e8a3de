/*
 * Upgrades a version 2 save to version 3. It folds each queued offer's IsCurrentActive and
 * IsActive flags into one OfferStatus, switches music on, and copies the attic upgrade's
 * visibility from the GUI control state into InteractiveObjectsIsVisible. Errors are logged, and
 * the partly converted object is returned.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using DRARITEC.Patrol.UI;

namespace DRARITEC.Patrol.Data.State
{
    public sealed class GameState2To3Converter : IDataConverter
    {
        public JObject Convert(JObject obj)
        {
			try
			{
				obj["JSonVersion"] = 3;
				
				JToken offerQueueToken = obj["OffersQueue"];
				if (offerQueueToken != null && offerQueueToken.HasValues)
				{

					JArray offersQueueArray = null;
					// OffersQueue is accepted either as a bare array or as a type-name wrapper
					// holding "$values".
					if (offerQueueToken is JArray)
					{
						offersQueueArray = offerQueueToken as JArray;
					}
					else if(offerQueueToken is JObject)
					{
						offersQueueArray = offerQueueToken["$values"] as JArray;
					}

					if (offersQueueArray != null)
					{
						foreach (JToken offersQueueJToken in offersQueueArray)
						{
							var jOffersQueue = (JObject)offersQueueJToken;
							
							jOffersQueue.Add("OfferStatus", JToken.FromObject(OfferStatus.Wait));

							bool isCurrentActive = false;
							bool isActive = true;

							// Status defaults to Wait. IsCurrentActive true gives Show, and
							// IsActive false gives Complete, which overrides Show because it is
							// checked last. TryParse writes false on failure, so an unreadable
							// IsActive also yields Complete.
							bool.TryParse(jOffersQueue["IsCurrentActive"].ToString(), out isCurrentActive);
							bool.TryParse(jOffersQueue["IsActive"].ToString(), out isActive);

							if (isCurrentActive)
							{
								jOffersQueue["OfferStatus"] = JToken.FromObject(OfferStatus.Show);
							}
							if (!isActive)
							{
								jOffersQueue["OfferStatus"] = JToken.FromObject(OfferStatus.Complete);
							}
							jOffersQueue.Remove("IsCurrentActive");
							jOffersQueue.Remove("IsActive");
						}
					}
				}

				// Overwrites any stored music setting with true.
				obj["IsMusicEnabled"] = JToken.FromObject(true);

				JToken guiControlsToken = obj["GuiControlsState"];
				if (guiControlsToken != null)
				{
					bool isAtticUpgradeVisible = guiControlsToken.Value<bool>("AtticUpgrade");
					JToken locationUpVis = obj["InteractiveObjectsIsVisible"];
					if (locationUpVis != null)
					{
						locationUpVis["UP_Attic_Attic"] = JToken.FromObject(isAtticUpgradeVisible);
					}
				}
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
            get { return 2; }
        }
    }
}
