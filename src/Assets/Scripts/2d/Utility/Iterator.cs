/*
 * Keeps an index cycling through 0 to length-1: Inc wraps to 0 past the end, Dec wraps to the last
 * index, and the implicit int conversion returns the current value.
 */
using UnityEngine;

public class Iterator
{
    private int length;
    private int current;
    public Iterator(int len)
    {
        length = len;
        current = 0;
    }

    public int Inc()
    {
        current++;
        if (current >= length)
        {
            current = 0;
        }
        return current;
    }

    public int Dec()
    {
        current--;
        if (current < 0)
        {
            current = length - 1;
            // A length of 0 gives -1 here, so the index is held at 0.
            if (current < 0)
            {
                current = 0;
            }
        }
        return current;
    }

    public int Value { get { return current; } }
    public int Length { get { return length; } }

    public static implicit operator int(Iterator v)
    {
        return v.Value;
    }

}
