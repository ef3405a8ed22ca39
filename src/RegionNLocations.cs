/*
 * Serializable record pairing one region name with the names of its locations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RegionNLocations 
{
	public string 			 regionName;
	public List<string> 	 locationName;  
}
