/*
 * Holds car templates and finds one by object name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0649

public class CarTemplateSet : MonoBehaviour
{
	public List<CarTemplate> list = new List<CarTemplate>();
	
	public CarTemplate GetByName (string name)
	{
		// First throws InvalidOperationException when no name matches.
		return list.Where (c => c.name == name).First ();
	}

	public List<CarTemplate> List {
		get {
			return list;
		}
	}

	public List<CarTemplate> GetAll ()
	{
		return list;
	}
}
