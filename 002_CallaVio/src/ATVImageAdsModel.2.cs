using UnityEngine;
using System.Collections.Generic;

public class ATVImageAdsModel : ATVAbstractModel {

	private List<ATVImageAds> items = new List<ATVImageAds>();

	public ATVImageAdsModel(){}

	public void Add(ATVImageAds _item){

		items.Add(_item);

	}

	public ATVImageAds[] ListAll(){

		return items.ToArray();

	}

	/// <summary>
	/// First match in insertion order wins; every stored item's id must be non-null.
	/// </summary>
	public ATVImageAds FindByID(string _id){
		foreach(ATVImageAds item in items){
			if(item.id.Equals(_id)){
				return item;
			}
		}
		return null;
	}
}
