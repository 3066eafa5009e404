/*
 * Slide-out panel. Open fills the upper and bottom images over 0.75 s and slides the button by
 * translation_distance, Close reverses both, and OpenOrClose toggles by the opened flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MusicByAnimation : MonoBehaviour
{
    public Transform button;
    public Image upper, bottom, button_image;
    public float translation_distance;
    private bool opened;
    private bool in_process;

    public Sprite to_right, to_left;

    public void Open()
    {
        // Calls are ignored while an animation runs. The flag clears only when the 0.75 s bottom
        // fill ends, and by then the 0.55 s button slide is done.
        if (in_process)
        {
            return;
        }
        opened = true;
        in_process = true;

        upper.DOFillAmount(1, 0.75f);
        bottom.DOFillAmount(1, 0.75f).OnComplete(() => {
            in_process = false;
        });

        button_image.sprite = to_left;
        // The target is relative to the position read when the call starts, so out and back cancel
        // each other.
        button.DOLocalMoveX(button.localPosition.x + translation_distance, 0.55f);
    
    }

    public void Close()
    {
        if (in_process)
        {
            return;
        }
        opened = false;
        in_process = true;

        upper.DOFillAmount(0, 0.75f);
        bottom.DOFillAmount(0, 0.75f).OnComplete(() => {
            in_process = false;
        });

        button_image.sprite = to_right;
        button.DOLocalMoveX(button.localPosition.x - translation_distance, 0.55f);
    
    }

    public void OpenOrClose()
    {
        if (opened)
            Close();
        else
            Open();
    
    }
}
