/*
 * Wraps one update record whose change-log list starts empty and grows through AddChangeLog;
 * ATVUser is a plain record of id, nickname and head image URL.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATVUpdate
{
	public string version;
	public List<ATVChangelog> logs= new List<ATVChangelog>();
}

public class ATVUpdateModel
{

    public ATVUpdate Item
    { get; private set; }

	public ATVUpdateModel() 
    {
        Item = new ATVUpdate();
	}

	public void AddChangeLog(ATVChangelog _item)
	{
        Item.logs.Add(_item);
	}


}

public class ATVUser
{
	public string id ;
	public string nickname;
	public string headURL ;	
}
