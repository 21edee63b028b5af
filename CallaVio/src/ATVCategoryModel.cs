/*
 * Holds category records in the order they are added and returns them as an array copy or by id.
 * FindByID scans in insertion order and returns the first item whose id matches, or null when none
 * does.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATVCategory 
{
	public string id;
	public int index;
	public string name;
	public int count;
	public string color;
    public string pictURL;
	
}

public class ATVCategoryModel : ATVAbstractModel 
{

    public List<ATVCategory> Items
    { get; private set; }


	public ATVCategoryModel()
    {
        Items = new List<ATVCategory>();
	}

	public void Add(ATVCategory _item)
	{
		Items.Add(_item);
	}

	public ATVCategory[] ListAll()
	{
        return Items.ToArray();
	}

	public ATVCategory FindByID(string _id)
	{
		foreach(ATVCategory item in Items)
		{
			if(item.id.Equals(_id))
				return item;
		}
		return null;
	}

    public void Sort()
    {
    }
}
