/*
 * Turns a mouse or touch drag into one of four swipe directions and reports it both as a
 * SendMessage call on this GameObject and through the OnSlide event. Update starts tracking on
 * press and ends it on release, or early once the drag passes maxPixelDistance. Calculate then
 * drops drags shorter than minPixelDistance and picks the direction. All distances are in screen
 * pixels.
 */
using System;
using UnityEngine;

public class SlideTracker : MonoBehaviour
{
    /// <summary>
    /// Максимальная дистанция, которая вызовет Swipe сообщение
    /// </summary>
    public float maxPixelDistance = 200;

    /// <summary>
    /// Drags no longer than this, in pixels, send no swipe.
    /// </summary>
    public float minPixelDistance = 50;

    /// <summary>
    /// These flags gate only the SendMessage calls; OnSlide fires for every recognized swipe.
    /// </summary>
    [Header("SendMessages")]
    public bool Up = true, Bottom = true, Left = true, Right = true;

    /// <summary>
    /// Стартовая позиция мыши
    /// </summary>
    private Vector3 startInput;

    /// <summary>
    /// Проверялся ли данный свапт
    /// </summary>
    private bool analizing;

    /// <summary>
    /// Проверка свайпов нескольких типов
    /// </summary>
    public event Action<Dir4> OnSlide;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartAnalize();
        }

        //Конец свайпа
        if (Input.GetMouseButtonUp(0) && analizing)
            Calculate();


        //Проверка достижения максимальной дистанции
        if (Input.GetMouseButton(0) && GetDistance() > maxPixelDistance && analizing)
        {
            // Ending the swipe as soon as it is long enough lets it fire while the button is still
            // held. Clearing analizing stops later frames and the release from firing it again.
            Calculate();
            analizing = false;
        }
    }

    private void Calculate()
    {
        if (GetDistance() > minPixelDistance)
        {
            //Проверка на определённый тип свайпа
            Dir4 direction = GetDirection();
            switch (direction)
            {
                case Dir4.Bottm:
                    if (Bottom)
                    {
                        SendMessage("OnSlideDown");
                    }

                    if (OnSlide != null)
                    {
                        OnSlide(Dir4.Bottm);
                    }

                    break;
                case Dir4.Top:
                    if (Up)
                    {
                        SendMessage("OnSlideTop");
                    }

                    if (OnSlide != null)
                    {
                        OnSlide(Dir4.Top);
                    }

                    break;
                case Dir4.Left:
                    if (Left)
                    {
                        SendMessage("OnSlideLeft");
                    }

                    if (OnSlide != null)
                    {
                        OnSlide(Dir4.Left);
                    }

                    break;
                case Dir4.Right:
                    if (Right)
                    {
                        SendMessage("OnSlideRight");
                    }

                    if (OnSlide != null)
                    {
                        OnSlide(Dir4.Right);
                    }

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Начало проверки
    /// </summary>
    private void StartAnalize()
    {
        analizing = true;
        startInput = Input.mousePosition;
    }

    private float GetDistance()
    {
        return Vector3.Distance(startInput, Input.mousePosition);
    }

    /// <summary>
    /// Проверка на определённый тип свайпа
    /// </summary>
    /// <returns>Тип свайпа</returns>
    private Dir4 GetDirection()
    {
        // This is start minus current, so a positive value means the pointer moved left or down.
        // The larger axis wins and a tie goes to the vertical: from (100,100) to (300,150), x is
        // -200 and y is -50, so the result is Right.
        float x = startInput.x - Input.mousePosition.x;
        float y = startInput.y - Input.mousePosition.y;

        if (Mathf.Abs(x) > Mathf.Abs(y))
        {
            return x > 0 ? Dir4.Left : Dir4.Right;
        }
        else
        {
            return y > 0 ? Dir4.Bottm : Dir4.Top;
        }
    }
}
