/*
 * Keeps comments in arrival order, plus a side table of extra data such as the commenting user,
 * keyed by id. Append merges another model and skips ids already present. For each comment it
 * adds, it copies the matching extra entry, then renumbers every comment's index by its list
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATVComment
{
	public string id;
	public string content;
	public string time;

	public int index;
}

public class ATVCommentModel : ATVAbstractModel
{
    public struct External
    {
        public ATVUser user;
    }

    public int requestIndex = 0;

    private Dictionary<string, External> external = new Dictionary<string, External>();

    private List<ATVComment> items = new List<ATVComment>();

	public ATVCommentModel()
	{
	}

	public void Add(ATVComment _item)
	{
		items.Add(_item);
	}

    /// <summary>
    /// The first entry for an identifier wins; a later entry with the same key is ignored instead
    /// of throwing.
    /// </summary>
    public void AddExternal(string _identifier, External _item)
    {
        if(!this.external.ContainsKey(_identifier))
            external.Add(_identifier, _item);
    }

	public ATVComment[] ListAll()
	{
        return items.ToArray();
	}

	public ATVComment FindByID(string _id)
	{
		foreach(ATVComment item in items)
		{
			if(_id == item.id)
                return item;
		}
		return null;
	}

    /// <summary>
    /// Returns a default struct, whose user is null, when nothing was stored for the identifier.
    /// </summary>
    public ATVCommentModel.External FindExternal(string _identifier)
    {
        if(external.ContainsKey(_identifier))
            return external[_identifier];
        return default(External);
    }


    public ATVComment Last
    {
       get 
        {
            if(items.Count > 0 )
                return items[items.Count - 1];
            return null;
        }
    }

    public void Append(ATVCommentModel _other)
    {
        foreach(ATVComment item in _other.ListAll())
        {
            ATVComment target = FindByID(item.id);
            if(target == null)
            {
                items.Add(item);
                ATVCommentModel.External ext = _other.FindExternal(item.id);
                AddExternal(item.id, ext);
            }
        }
        Sort();
    }

    public void Sort()
    {
        SortByIndex();
    }
    
    /// <summary>
    /// Nothing is reordered here: index is rewritten to follow the current list order, so three
    /// comments get 0, 1 and 2.
    /// </summary>
    private void SortByIndex()
    {
        int index = 0;
        items.ForEach(
            (ATVComment _item) =>{
                _item.index = index++;
            }
        );
    }
}
