using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of GameObjects grouped by key. The pool only tracks a busy flag and never creates objects
/// or changes their active state itself.
/// </summary>
public class HashPull<T>
{
    private class Node
    {
        private GameObject item;

        /// <summary>
        /// Pool bookkeeping only, independent of GameObject.activeSelf.
        /// </summary>
        private bool isActive;

        public Node(GameObject i)
        {
            item = i;
            isActive = false;
        }

        public bool Active
        {
            get => isActive;
            set => isActive = value;
        }

        public GameObject Item => item;
    }

    private Dictionary<T, List<Node>> hash;

    public HashPull()
    {
        hash = new Dictionary<T, List<Node>>();
    }

    /// <summary>
    /// Добавление нового объекта в пул
    /// </summary>
    /// <param name="key">Тип объекта</param>
    /// <param name="item">Добавляемый объект</param>
    public void Add(T key, GameObject item)
    {
        if (!hash.ContainsKey(key))
        {
            hash.Add(key, new List<Node>());
        }

        // Duplicates are not checked; adding the same object twice gives it two slots.
        hash[key].Add(new Node(item));
    }

    /// <summary>
    /// Получение всех объектов с данным ключом
    /// </summary>
    /// <param name="key">Ключ</param>
    /// <returns>Коллекция объектов</returns>
    public List<GameObject> GetItems(T key)
    {
        if (hash.ContainsKey(key))
        {
            List<GameObject> result = new List<GameObject>();
            foreach (Node i in hash[key])
            {
                result.Add(i.Item);
            }

            return result;
        }
        else
        {
            // An unknown key gives null, not an empty list.
            return null;
        }
    }

    /// <summary>
    /// Получение первого неактивного объекта с данным ключом
    /// </summary>
    /// <param name="key">Ключ</param>
    /// <returns>Объект</returns>
    public GameObject GetItem(T key)
    {
        if (hash.ContainsKey(key))
        {
            foreach (Node i in hash[key])
            {
                // The first free slot is marked busy before being returned; if no slot is free or
                // the key is unknown, the result is null.
                if (!i.Active)
                {
                    i.Active = true;
                    return i.Item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Деактивация объекта
    /// </summary>
    /// <param name="key">Ключ объекта</param>
    /// <param name="data">Объект</param>
    public void ReturnInPull(T key, GameObject data)
    {
        if (hash.ContainsKey(key))
        {
            foreach (Node i in hash[key])
            {
                // Every slot holding this object is freed; an unknown key or object is ignored.
                if (i.Item == data)
                {
                    i.Active = false;
                }
            }
        }
    }

    /// <summary>
    /// Кол-во уникальных объектов в пуле
    /// </summary>
    public int Count
    {
        // Number of keys, not the number of pooled objects.
        get { return hash.Count; }
    }
}
