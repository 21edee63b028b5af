/*
 * Keeps native ad entries in insertion order, returning copies as an array or finding one by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATVNativeAdsModel : ATVAbstractModel {

	private List<ATVNativeAds> items = new List<ATVNativeAds>();

	public ATVNativeAdsModel(){}

	public void Add(ATVNativeAds _item){

		items.Add(_item);

	}

	public ATVNativeAds[] ListAll(){

		return items.ToArray();

	}

	public ATVNativeAds FindByID(string _id){
		foreach(ATVNativeAds item in items){
			// The first match wins when ids repeat, and an item with a null id throws here.
			if(item.id.Equals(_id)){
				return item;
			}
		}
		return null;
	}
}
