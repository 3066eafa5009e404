/*
 * Loads item prefabs from Resources into a static catalogue and lets static callers create items
 * by one-based ID, look them up by ID or name, fetch craft recipes and place items in the world.
 * Init must run first: it sets Instance and copies the inspector fields into static arrays, and
 * every static method reads those copies. Build ties the parts together. It instantiates through
 * Create, parents the item under the world transform and records it in
 * AllInteractableObjectsOnScene until the item reports destruction. It then passes the item to
 * OnBuild subscribers through Instance.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[ExecuteInEditMode]
public class IOCollection : MonoBehaviour
{
    /// <summary>
    /// Set by Init. Build calls _onBuild through it, so Build throws a NullReferenceException if
    /// Init has not run.
    /// </summary>
    public static IOCollection Instance;
    public System.Action<InteractableObject> OnBuild;

    public string path;
    public Transform world;
    public CraftRecipe[] recipes;
    public InteractableObject[] Collection;

    /// <summary>
    /// Static copies of the inspector fields, so static methods work without an instance reference.
    /// Only Init fills them.
    /// </summary>
    static CraftRecipe[] _recipes;
    static InteractableObject[] _collection;
    static Transform _world;

    /// <summary>
    /// Holds items placed by Build. Entries leave the list when the item is destroyed or passed to
    /// PutInBag, and each Init replaces it with an empty list.
    /// </summary>
    public static List<InteractableObject> AllInteractableObjectsOnScene;

    /// <summary>
    /// Загрузка предметов
    /// </summary>
    public void Init()
    {
        Instance = this;

        List<InteractableObject> tmp = new List<InteractableObject>();

        AllInteractableObjectsOnScene = new List<InteractableObject>();

        // Prefabs are named ITEM1, ITEM2 and so on under path, and loading stops at the first
        // missing number. If ITEM1 to ITEM3 exist and ITEM4 is missing, the collection has three
        // entries and ITEM5 is never loaded, even if it exists.
        int k = 0;
        while (true)
        {
            GameObject g = Resources.Load<GameObject>(this.path + "/ITEM" + (++k));
            if (g == null)
                break;

            tmp.Add(g.GetComponent<InteractableObject>());
        }

        this.Collection = tmp.ToArray();
        _collection = Collection;
        _recipes = recipes;
        _world = world;
    }

    /// <summary>
    /// Создание/Загрузка предмета из коллекции
    /// </summary>
    public static InteractableObject Create(int id)
    {
        // IDs are one-based: id 1 reads _collection[0]. An id of 0, or one above the collection
        // size, throws IndexOutOfRangeException.
        GameObject g = GameObject.Instantiate(_collection[id - 1].gameObject);
        g.name = _collection[id - 1].io_name;
        return g.GetComponent<InteractableObject>();
    }
    /// <summary>
    /// Получить иноформацию о единице предмета из коллекции по его ID
    /// </summary>
    public static InteractableObject GetInfo(int id)
    {
        return _collection[id - 1];
    }
    /// <summary>
    /// Получить иноформацию о единице предмета из коллекции по его имени
    /// </summary>
    public static InteractableObject GetInfo(string name)
    {
        // There are two passes: exact matches first, then substring matches, so an exact name wins
        // over an earlier partial one. Only the stored name is lowercased, so a query with capital
        // letters never matches. Queries of one character or fewer always return null.
        foreach (InteractableObject io in _collection)
            if (io.io_name.ToLower() == name && name.Length > 1)
                return io;
        foreach (InteractableObject io in _collection)
            if (io.io_name.ToLower().Contains(name) && name.Length > 1)
                return io;
        return null;
    }
    /// <summary>
    /// Recipe IDs are one-based indexes into the recipes array, the same as item IDs.
    /// </summary>
    public static CraftRecipe GetRecipe(int id)
    {
        return _recipes[id - 1];
    }
    public static CraftRecipe[] GetRecipe(int[] id)
    {
        List<CraftRecipe> tmp = new List<CraftRecipe>();
        // The result keeps the input order and holds one recipe per id, so a duplicate id yields
        // the same recipe twice.
        for (int k = 0; k < id.Length; k++)
        {
            tmp.Add(GetRecipe(id[k]));
        }

        return tmp.ToArray();
    }

    /// <summary>
    /// Размещение и анимация появления предмета на карте.
    /// Кодовое возведение объектов на карте возможно также прямым использованием методов Create и Transform.SetParent
    /// </summary>
    public static InteractableObject Build(int io_id, Vector3 position)
    {
        InteractableObject obj = Create(io_id);
        obj.transform.SetParent(_world);
        obj.transform.position = position;
        // Renames the object "ITEM" plus its ID, replacing the io_name that Create assigned.
        obj.name = "ITEM" + obj.ID.ToString();

        AllInteractableObjectsOnScene.Add(obj);
        // The handler receives the destroyed object and removes it, so the scene list does not
        // keep references to destroyed items.
        obj.OnDestroyed += (InteractableObject _obj) => { AllInteractableObjectsOnScene.Remove(_obj); };

        // Achievement progress is reported only while a user is signed in. The first check matches
        // any item whose lowercased name contains "block", and the others match the listed ids.
        if (Social.localUser.authenticated)
        {
            if (obj.io_name.ToLower().Contains("block"))
                Social.ReportProgress("ACHIEVEMENT_BUILDER_ID", 100f, (bool success) => { });
            if (io_id == 28)
                Social.ReportProgress("ACHIEVEMENT_CAMPFIRE_BUILDER_ID", 100f, (bool success) => { });
            if (new int[] { 54, 55, 56 }.Contains(io_id))
                Social.ReportProgress("ACHIEVEMENT_FARMER_ID", 100f, (bool success) => { });
        }

        // Subscribers run after the item is placed and registered, so they already see it in
        // AllInteractableObjectsOnScene.
        Instance._onBuild(obj);

        return obj;
    }

    void _onBuild(InteractableObject io)
    {
        if (OnBuild != null)
            OnBuild(io);
    }

    public static void PutInBag(InteractableObject io, Container cont)
    {
        // Only removes the item from the scene list; the GameObject is not destroyed here.
        AllInteractableObjectsOnScene.Remove(io);
    }

    public CraftRecipe FindIORecipe(InteractableObject io)
    {
        // Returns the first recipe whose result is this item's ID, or null if none matches. It
        // reads the instance field rather than the static copy.
        foreach (CraftRecipe cr in recipes)
            if (cr.result_item_id == io.ID)
                return cr;

        return null;
    }
}
