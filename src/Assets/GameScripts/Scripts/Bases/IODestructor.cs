/*
 * Replaces an interactable object with a destroyed version when the object's OnDeath fires, then
 * removes that replacement after a delay. On the intact object, Start subscribes Destruction.
 * Destruction spawns destroyed_prefab under the same parent with the same position, scale and
 * rotation, then gives the copy's destructor the destroyed flag and a delegate that destroys the
 * copy. The copy's own Start then waits time_to_destroy seconds and calls that delegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class IODestructor : MonoBehaviour {

    public GameObject destroyed_prefab;
    protected InteractableObject io;

    public bool destroyed;
    public Action destroy_action;

    public float time_to_destroy = 5f;

    #region Mono methods
    protected virtual void Start() {
        if (destroyed) {
            StartCoroutine(crt_Wait(time_to_destroy));
            return;
        }
        io = GetComponent<InteractableObject>();
        io.OnDeath += Destruction;
    }
    #endregion

    #region Corou-methods
    protected virtual void Destruction(InteractableObject sender) {
        GameObject inst = Instantiate(destroyed_prefab);
        inst.transform.SetParent(transform.parent);
        inst.transform.position = io.transform.position;
        inst.transform.localScale = io.transform.localScale;
        inst.transform.eulerAngles = io.transform.eulerAngles;
        destroy_action = delegate () { Destroy(inst); };
        IODestructor iod = inst.GetComponent<IODestructor>();
        // These fields are set before the copy's Start runs, so the copy takes the waiting branch
        // instead of subscribing to OnDeath.
        iod.destroyed = true;
        iod.destroy_action = destroy_action;
        Destroy(io.gameObject);
    }
    #endregion
    protected virtual IEnumerator crt_Wait(float seconds) {
        yield return new WaitForSeconds(seconds);
        destroy_action();
    }
}
