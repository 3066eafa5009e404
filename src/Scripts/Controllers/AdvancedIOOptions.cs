/*
 * Maps option names to static actions on an InteractableObject and, at Start, gives every listed
 * option the InteractableObject on this object as its target. Init must run before GetMethod,
 * which reads the shared table and logs and returns null for unknown names. An AdvancedOption
 * builds its Method lazily on first access as a closure that looks the name up and calls it on
 * target, so the lookup happens each time the action runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvancedIOOptions : MonoBehaviour
{
    public List<AdvancedOption> options;

    void Start()
    {      
        for (int i = 0; i < options.Count; i++)
        {
            options[i].target = GetComponent<InteractableObject>();
        }
    }

    static bool _loaded = false;
    static Dictionary<string, System.Action<InteractableObject>> _methods = null;

    public static void Init()
    {
        // Runs once; later calls keep the existing table.
        if (_loaded)
            return;
        _methods = new Dictionary<string, System.Action<InteractableObject>>();
        _methods.Add("RotateObject", RotateObject);
        _methods.Add("OpenDoor", OpenDoor);
        _methods.Add("Sleep", Sleep);
        _loaded = true;
    }


    public static System.Action<InteractableObject> GetMethod(string name)
    {
        if (_methods.ContainsKey(name))
        {
            return _methods[name];
        }
        else
        {
            print("_methods don't contains >> " + name);
            return null;
        }
    }

    static void RotateObject(InteractableObject obj)
    {
        obj.transform.Rotate(0, 90, 0);
    }
    static void OpenDoor(InteractableObject obj)
    {
        Animator anim = obj.GetComponent<Animator>();
        // Toggles the Closed flag and enables the NavMeshObstacle only while closed, so the
        // obstacle blocks navigation only when the door is shut.
        anim.SetBool("Closed", !anim.GetBool("Closed"));
        obj.GetComponent<NavMeshObstacle>().enabled = anim.GetBool("Closed");
    }
    static void Sleep(InteractableObject obj)
    {
        MainController.Instance.Sleep();
    }
}

[System.Serializable]
public class AdvancedOption
{
    public string MethodName;
    public Sprite Icon;
    public InteractableObject target;
    private System.Action method;
    public System.Action Method
    {
        get
        {
            if(method==null)
            {
                method=()=> { AdvancedIOOptions.GetMethod(MethodName)(target); };
            }
            return method;
        }
        set
        {
            method = value;
        }
    }
}
