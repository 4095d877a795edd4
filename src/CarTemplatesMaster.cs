/*
 * Global access point to car templates; GetOneByName returns the first template whose object name
 * matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649

public class CarTemplatesMaster : MonoInstance<CarTemplatesMaster>
{
	public List<CarTemplate> list;

	public CarTemplate GetOneByName (string s)
	{
		foreach (CarTemplate template in list) {
			if (template.name == s) {
				return template;
			}
		}
		return null;
	}

	public List<CarTemplate> GetAll ()
	{
		return list;
	}


}
