/*
 * Asset holding item and recipe lists, with lookups into the item list only.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsInfo : ScriptableObject
{
    public List<InteractableObject> objects;
    public List<InteractableObject> recipes;
    public InteractableObject GetByID(int id)
    {
        foreach(InteractableObject io in objects)
        {
            if (io.ID == id)
            {
                return io;
            }
        }
        return null;
    }

    /// <summary>
    /// Exact name matches win over substring ones, and queries shorter than two characters return
    /// null.
    /// </summary>
    public InteractableObject GetInfo(string name)
    {
        foreach (InteractableObject io in objects)
        {
            if(io.io_name == name && name.Length > 1)
            {
                return io;
            }
        }
        // Substring pass: returns the first item whose name contains the query.
        foreach (InteractableObject io in objects)
        {
            if (io.io_name.Contains(name) && name.Length > 1)
            {
                return io;
            }
        }
        return null;
    }
}
