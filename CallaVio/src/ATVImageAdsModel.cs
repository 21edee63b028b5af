/*
 * Defines image ad and native ad records, and a list-backed store for image ads whose FindByID
 * scans in insertion order and returns the first id match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATVImageAds
{
	public string id;
	public string url;
	public int duration;

}

public class ATVNativeAds
{
	public string id;
	public string url;
	public int sceneID;
	public int characterID;
}

public class ATVImageAdsModel : ATVAbstractModel {

	private List<ATVImageAds> items = new List<ATVImageAds>();

	public ATVImageAdsModel(){}

	public void Add(ATVImageAds _item){

		items.Add(_item);

	}

	public ATVImageAds[] ListAll(){

		return items.ToArray();

	}

	public ATVImageAds FindByID(string _id){
		foreach(ATVImageAds item in items){
			if(item.id.Equals(_id)){
				return item;
			}
		}
		return null;
	}
}
