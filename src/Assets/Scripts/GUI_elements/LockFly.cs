/*
 * Bobs the object up to local Y 35 and shrinks it to 0.85, each in endless two-second yoyo loops.
 */
using DG.Tweening;
using UnityEngine;

namespace AnimationScript {
    public class LockFly : MonoBehaviour {

        private void Start() {
            transform.DOLocalMoveY(35, 2).SetLoops(-1, LoopType.Yoyo);
            transform.DOScale(0.85f, 2).SetLoops(-1, LoopType.Yoyo);
        }

    }
}
