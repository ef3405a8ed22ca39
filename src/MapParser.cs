/*
 * Builds a tappable map from an XML file in Resources. The root node gives the background texture
 * for bgPlane, and each spotDetails node becomes a pin created under this object. ReadThisXml
 * drives the flow: it resets the previous thumbnail's texture, rebuilds the location thumbnails
 * for the requested region, destroys the old pins, then spawns new ones. Reading the world map
 * file also records each region's comma-separated location names in regionNLocationsList.
 * CreateLocationButtons reads that list later, so region thumbnails appear only after the world
 * map has been read once. Awake must run first to load the pin prefabs and create the lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;			

public class MapParser : MonoBehaviour {
		
	/// <summary>
	/// Region-to-location lists gathered from world map reads; a new entry is appended for each
	/// region every time worldMap is read.
	/// </summary>
	List<RegionNLocations> regionNLocationsList;
	public  Transform bgPlane;
	public  string currentLocationName;
	/// <summary>
	/// Name of the map shown before the current one; ReadThisXml sets it and UpdateBtnStates uses
	/// it to find the thumbnail to reset.
	/// </summary>
	public string prevLocationName = string.Empty;
	List<GameObject> spotsList;
	GameObject mapPin;
	GameObject lockedPin;
	/// <summary>
	/// Parent object holding the current region's thumbnails, so destroying it removes them all at
	/// once.
	/// </summary>
	GameObject locationButtons;
	
	void Awake()
	{
		mapPin = Resources.Load("Prefabs/UI/pin") as GameObject;
		lockedPin = Resources.Load("Prefabs/UI/pin_lock") as GameObject;
		spotsList = new List<GameObject>();
		regionNLocationsList = new List<RegionNLocations>();
	}
	
	void OnEnable () {
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ReadThisXml(string xmlFileName)
	{	
		// Reopening the map already shown returns at once, so pins and thumbnails are not rebuilt.
		if(currentLocationName == xmlFileName )
			return;
			
		if(currentLocationName != string.Empty)
			prevLocationName = currentLocationName;
			
		// Runs after prevLocationName has taken the old current name, so the thumbnail of the map
		// being left gets its original texture back.
		UpdateBtnStates();
		currentLocationName = xmlFileName;
		
		// Builds thumbnails only when the name matches a region recorded from an earlier world map
		// read; otherwise the existing thumbnails stay in place.
		CreateLocationButtons(xmlFileName);
		DestroyButtons();
		
	
		
		XmlDocument xmldoc = new XmlDocument();
		TextAsset txtAsset = (TextAsset)Resources.Load("XML/"+xmlFileName);
        xmldoc.LoadXml(txtAsset.text);
		
		XmlNode rootNode = xmldoc.SelectSingleNode("Locations");
		string texName = rootNode.Attributes.GetNamedItem("textureName").Value;
		bgPlane.GetComponent<TextureComponent3D>().SetMainTexture( (Resources.Load(texName.ToString())) as Texture2D );
		
		
		XmlNodeList spotNodes = xmldoc.SelectNodes("Locations/spotDetails");
		
		foreach( XmlNode spotNode in spotNodes)
		{
			string spotName = spotNode.Attributes.GetNamedItem("Name").Value;
			string spotpos = spotNode.Attributes.GetNamedItem("pos").Value;
			string[] locationArray = spotpos.Split(',');
			int locationId = System.Convert.ToInt32( spotNode.Attributes.GetNamedItem("LocationId").Value);
			
			Vector3 viewPos = new Vector3();
			viewPos.x = System.Convert.ToSingle(locationArray[0]);
			viewPos.y = System.Convert.ToSingle(locationArray[1]);
			viewPos.z = System.Convert.ToSingle(locationArray[2]);		
			
			// pos holds pixel coordinates on a 768x1024 layout: x is scaled to 0..1 and y is
			// flipped to 1 - y/1024. For example, "384,256,0" gives (0.5, 0.75, 0).
			viewPos.x = viewPos.x/ 768f;
			viewPos.y = 1- viewPos.y/1024f;
			
			GameObject spot = null;
			
			if(xmlFileName == "worldMap")
			{
				spot = Instantiate(mapPin ) as GameObject;
				
				spot.transform.GetComponent<TextureComponent3D>().viewportToWorldCoords = viewPos;
				string regionName = spotNode.Attributes.GetNamedItem("RegionName").Value;
				string spotLocationName = spotNode.Attributes.GetNamedItem("Name").Value;
				
				(spot.transform.FindChild("mapText") as Transform).GetComponent<TextMesh>().text = regionName;
				
				if(spotLocationName == UserDetails.GetInstance().selectedRegion  )
				{
					(spot.transform.FindChild("locater/Locater_Anim") as Transform).GetComponent<Renderer>().material.mainTexture = Resources.Load("Textures/Map/selectedcol") as Texture;
				}
				
			}
			else
			{
				// LocationId is 1-based, so id 3 reads locations[2]; the spot is unlocked when its
				// required level is at most the user's level.
				if(XMLDetails.GetInstance().locations[ locationId - 1].levelRequired <= UserDetails.GetInstance().levelNo)// active
				{
					spot = Instantiate(mapPin ) as GameObject;
					spot.transform.GetComponent<TextureComponent3D>().viewportToWorldCoords = viewPos;
					FlurryAndroid.logEvent(spotName+"_Unlocked");
				}
				else //inactive
				{
					spot = Instantiate(lockedPin ) as GameObject;
					
					spot.transform.GetComponent<TextureComponent3D>().viewportToWorldCoords = viewPos;
				}
				
				(spot.transform.FindChild("mapText") as Transform).GetComponent<TextMesh>().text = spotName;
			}
			
			spot.transform.GetComponent<ButtonComponent3D>().buttonName = spotName;
			
			if( spotName == UserDetails.GetInstance().selectedSpot )
			{
				(spot.transform.FindChild("locater/Locater_Anim") as Transform).GetComponent<Renderer>().material.mainTexture = Resources.Load("Textures/Map/selectedcol") as Texture;
			}
			
			
			spot.transform.parent = this.transform;	
			
			spotsList.Add(spot);
			
			// Only the world map records a region's locations. CreateLocationButtons stops at the
			// first matching region, so repeated entries do not duplicate thumbnails.
			if(xmlFileName == "worldMap") 
			{
				RegionNLocations regionNLocations = new RegionNLocations();
				regionNLocations.locationName = new List<string>();
				string[] locationNames = spotNode.Attributes.GetNamedItem("Locations").Value.Split(',');
				
				for (int i = 0; i < locationNames.Length; i++) {
					
					regionNLocations.locationName.Add(locationNames[i]);
				}
				
				regionNLocations.regionName = spotName;
				regionNLocationsList.Add(regionNLocations);
			}
			
		
			
		}
	
	}
	
	public void DestroyButtons()
	{
		if( spotsList.Count > 0 )
		{
		   for (int i = 0; i < spotsList.Count; i++)
		   {
				// Unity's null check skips pins already destroyed elsewhere; the list is then
				// cleared so the next read starts empty.
				if(spotsList[i])
					Destroy(spotsList[i]);
		   }
			
			spotsList.Clear();
		}
		
	}
	
	void CreateLocationButtons(string regionName)
	{
		for (int i = 0; i < regionNLocationsList.Count; i++) 
		{	
			if(regionNLocationsList[i].regionName == regionName)
			{
				DestroyLocationButtons();
				// Replaces any previous container, so only one region's thumbnails exist at a
				// time.
				locationButtons = new GameObject();
				
				for (int j = 0; j < regionNLocationsList[i].locationName.Count; j++) 
				{
					float gapX = 197;
					
					// Thumbnails sit in a row 197 units apart, so the third one (j = 2) sits at x
					// = 10 + 2*197 = 404.
					Vector3 position = new Vector3(10 + j*gapX , 120 , 20 );
					
					GameObject tempObject = Resources.Load("Prefabs/LocationThumbnail") as GameObject;
					GameObject locationBtnTemp = Instantiate(tempObject, position,Quaternion.Euler(0,180,0)) as GameObject;
					(locationBtnTemp.transform.FindChild("nameText")).GetComponent<TextMesh>().text = regionNLocationsList[i].locationName[j];
					
					// Each thumbnail's textures are found by location name, with the _TN_off
					// texture as the normal state and _TN_on as the pressed state.
					Texture2D upStateTex = Resources.Load("Textures/Map/" + regionNLocationsList[i].locationName[j] + "_TN_off") as Texture2D;
					Texture2D hoverStateTex = Resources.Load("Textures/Map/" + regionNLocationsList[i].locationName[j] + "_TN_on") as Texture2D;
					
					locationBtnTemp.GetComponent<TextureComponent3D>().SetMainTexture( upStateTex );
					locationBtnTemp.GetComponent<ButtonComponent3D>().SetDownStateTexture( hoverStateTex );
					locationBtnTemp.GetComponent<ButtonComponent3D>().buttonName = regionNLocationsList[i].locationName[j];
					locationBtnTemp.transform.parent = locationButtons.transform;
					locationBtnTemp.transform.name = regionNLocationsList[i].locationName[j];
					
					
					if(j == 0)
					{
						// GetChild(0) is the thumbnail just parented, so the first location starts
						// in the on state.
						ButtonComponent3D btnComp = locationButtons.transform.GetChild(0).GetComponent<ButtonComponent3D>();
						btnComp.isOnState = true;
					}
				 }
			break;

			}
		}
		
	} 
	
	public void DestroyLocationButtons()
	{
		if( locationButtons )
		   Destroy(locationButtons);
		
	}
	
	void UpdateBtnStates()
	{
		if( locationButtons )
		{
			// FindChild returns null when no thumbnail is named prevLocationName, as after the world
			// map or a region.
			Transform prevThumbnail = locationButtons.transform.FindChild(prevLocationName);
			if( prevThumbnail != null )
				prevThumbnail.GetComponent<TextureComponent3D>().LoadOriginalTexture();
		}
	}
	
}
