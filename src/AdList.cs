/*
 * Plain data shapes that LitJSON's JsonMapper fills from the ad server's listing JSON: an ad list
 * holds its slots, and each slot holds link, image and placement fields.
 */
using System.Collections.Generic;
using LitJson;

public class AdList {
	public int id_advert {get;set;}
	public List<AdStruct> slots {get;set;}
	public List<int> containers {get;set;}
}

public class AdStruct {
	public string slotid {get;set;}
	public bool active {get;set;}
	
	public string adurl {get;set;}
	public string imgurl {get;set;}
	
	public string hd {get;set;}
	public float x {get;set;}
	public float y {get;set;}
	
	public int updatetime {get;set;}
}
