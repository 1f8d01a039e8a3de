/*
 * Editor context-menu helper that copies tagged lights into a two-configuration LightmapMagic
 * setup.
 */
using System.Linq;
using System;
using UnityEngine;

public class LightMagicImportByTags : MonoBehaviour 
{
	[SerializeField]
	private LightmapMagic LightmapMagic;

	[ContextMenu("AddLights")]
	public void AddLights()
	{
		LightmapConfig[] configs = LightmapMagic.configurations;
		
		// Runs only with exactly two configurations, treating them as opposite states.
		if (configs.Count() == 2)
		{
			LightmapConfig config1 = configs[0];
			LightmapConfig config2 = configs[1];
			
			InverseAddLight(config1, config2);
			InverseAddLight(config2, config1);
		}
	}
	
	private void InverseAddLight(LightmapConfig on, LightmapConfig off)
	{
		var tag = "LightOn_" + on.name;
		
		if (ExistingTag(tag))
		{
			var lights = GameObject.FindGameObjectsWithTag(tag);
			
			if (lights.Any())
			{
				// Lights tagged LightOn_<name> are powered on by that configuration and powered
				// off by the other one.
				on.lightsToPowerOn = AddLight(on.lightsToPowerOn, lights);
				off.lightsToPowerOff = AddLight(off.lightsToPowerOff, lights);
			}
		}
	}
	
	private UnityEngine.Light[] AddLight(UnityEngine.Light[] lightsToPower, GameObject[] lights)
	{
		foreach(var light in lights)
		{
			var lightComponrnt = light.GetComponent<UnityEngine.Light>();
			
			// Appends each Light not already listed, growing the array by one and enabling the
			// light; lights already present are left untouched.
			if(!lightsToPower.Contains(lightComponrnt))
			{
				var len = lightsToPower.Count() + 1;
				
				Array.Resize(ref lightsToPower, len);
				
				lightsToPower[len - 1] = lightComponrnt;
				
				lightsToPower[len - 1].enabled = true;
			}
		}
		
		return lightsToPower;
	}
	
	private bool ExistingTag(string searchTag)
	{
		return false;
	}
}
