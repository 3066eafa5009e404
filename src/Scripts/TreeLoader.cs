/*
 * Tracks the level's trees by child index. Start registers all children, destroys those whose
 * indices the saved level data lists, and records trees destroyed later so DestroyedTreesIDs can
 * report them. Both dictionaries are static, so Start must run before the property is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeLoader : MonoBehaviour {

	public static Dictionary<int, GameObject> all_trees;
	public static Dictionary<int, GameObject> destroyed_trees;

	void Start () 
	{
		all_trees = new Dictionary<int, GameObject>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i).gameObject;
			all_trees.Add(i, t);
		}
			
		destroyed_trees = new Dictionary<int, GameObject>();
		var to_delete = new List<GameObject>();
		foreach (var d in StaticData.level_data.destroyed_trees)
		{
			var tree = transform.GetChild(d).gameObject;
			// A repeated index in the saved list makes Add throw.
			destroyed_trees.Add(d, tree);
			to_delete.Add(tree);
		}

		for (int i = 0; i < to_delete.Count; i++)
		{
			GameObject.Destroy(to_delete[i]);
		}	

		foreach (var at in all_trees)
		{
			if (destroyed_trees.ContainsKey(at.Key))
				continue;
			
			int id = at.Key;
			at.Value.GetComponent<InteractableObject>().OnDestroyed += (obj) => 
			{
				if (!destroyed_trees.ContainsKey(id))
				{
					destroyed_trees.Add(id, at.Value);
				}
			};
		}
	}

	public static List<int> DestroyedTreesIDs
	{
		get 
		{
			var ret = new List<int>();
			foreach (var t in destroyed_trees)
				ret.Add(t.Key);
			return ret;
		}
	}
}
