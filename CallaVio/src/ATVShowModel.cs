/*
 * Holds shows in a list, plus a per-id table of extra category data. Lookups scan the list in
 * order. Append merges another model, skips ids already present and copies their extra entries.
 * Sort then renumbers each show's index to its list position, and Clean empties both the list and
 * the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ATVShow
{
	public string id;
	public int index;
	public string pictURL;
	public string sharePictUrl;
	public string name;
	public int sceneID;
	public int characterID;
	public string uploadtime;
	public string downloadurl;
	public string description;
	
	public int comments;
	
	public int likesup;
	public int likesdown;
	
	public int size;
	public int duration;
}

public class ATVShowModel : ATVAbstractModel
{
	public struct External
	{
		public ATVCategory category;
	}
	
	
    private Dictionary<string, External> external = new Dictionary<string, External>();
    private List<ATVShow> items = new List<ATVShow>();
	
	public int requestIndex = 0;
	
	public ATVShowModel()
	{
	}
	
	public void Add(ATVShow _record)
	{
        items.Add(_record); 
	}

	public void Remove(ATVShow _show)
	{
		// ATVShow does not override Equals, so this matches by reference and an equal-looking copy
		// is not removed.
		if(items.Contains(_show))
			items.Remove(_show);
	}
	
	public void AddExternal(string _identifier, External _item)
	{
        if(external.ContainsKey(_identifier))
            return;
        this.external.Add(_identifier, _item);
	}
	
	public ATVShow[] ListAll()
	{
        return items.ToArray();
	}
	
	public ATVShow FindByID(string _id)
	{
        foreach(ATVShow item in items)
		{
			// Equals is called on the argument, so a null id throws here instead of returning
			// null.
			if(_id.Equals(item.id))
                return item; 
		}
        return null;
	}
	
	public External FindExternal(string _identifier)
	{
        if(external.ContainsKey(_identifier))
            return this.external[_identifier];
		return default(External);
	}

	public ATVShow FindByIndex(int _index)
	{
		// Only indexes at or past Count return null; a negative index reaches the list indexer,
		// which throws.
		if(_index < items.Count)
            return items[_index];
		return null;
	}	
	
		
	public ATVShow Last
	{
		get {
			if(items.Count > 0 )
				return items[items.Count-1];
			
			return null;
		}

	}

	public void Sort()
	{
		SortByIndex();
	}

	public void Append(ATVShowModel _other)
	{
        if(_other == null)
            return;
		foreach(ATVShow item in _other.ListAll())
		{
			ATVShow target = FindByID(item.id);
			if(target== null)
            {
				items.Add(item);
                // When the other model has no extra entry for the id, a default struct with a null
                // category is stored under it.
                ATVShowModel.External ext = _other.FindExternal(item.id);
                AddExternal(item.id, ext);
            }
		}
		Sort();
	}

	public void Clean()
	{
		items.Clear();
		external.Clear();
	}
	
	private void SortByIndex()
	{
		int index = 0;
		items.ForEach(
			(ATVShow _item) =>{
				_item.index = index++;
			}
			);		
	}

	private void SortTime()
	{
		items.Sort(
            (ATVShow _left, ATVShow _right) => {
                DateTime left = Convert.ToDateTime(_left.uploadtime);
				DateTime right = Convert.ToDateTime(_right.uploadtime);
				return DateTime.Compare(right, left);
			}
		);
		
		int index = 0;
		items.ForEach(
			(ATVShow _item) =>{
				_item.index = index++;
			}
		);
	}

}
