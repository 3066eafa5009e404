using System;
using UnityEngine;
using Random = System.Random;

public static class NumericFuncs
{
    /// <summary>
    /// Алгоритм Евклида поиска НОД
    /// </summary>
    public static UInt64 gcd(UInt64 a, UInt64 b)
    {
        // gcd(a, 0) is a, so gcd(0, 0) is 0.
        return b == 0 ? a : gcd(b, a % b);
    }

    //Возведение в степень Mod числа m
    //Бинарный метод.
    //a - Число
    //b - Степень
    //m - Число для берущего остаток

    public static UInt64 mul(UInt64 a, UInt64 b, UInt64 m)
    {
        // Computes (a * b) mod m by halving b. mul(5, 3, 7) goes 5, then 10 mod 7 = 3, then 3 + 5
        // = 8 mod 7 = 1, which is 15 mod 7.
        if (b == 0)
        {
            return 0;
        }

        if (b % 2 == 0)
        {
            var t = mul(a, b / 2, m);
            return (2 * t) % m;
        }

        return (mul(a, b - 1, m) + a) % m;
    }

    public static UInt64 pows(UInt64 a, UInt64 b, UInt64 m)
    {
        // A zero exponent gives 1 without reducing by m. pows(3, 4, 5) is 81 mod 5 = 1.
        if (b == 0)
        {
            return 1;
        }

        if (b % 2 == 0)
        {
            var t = pows(a, b / 2, m);
            return mul(t, t, m) % m;
        }

        return (mul(pows(a, b - 1, m), a, m)) % m;
    }

    //Проверяет на простоту методом Ферма
    //Параметры UInt64 - беззнаковые 8 байтовые целые числа(лонги)

    public static bool PrimeFerma(UInt64 x)
    {
        if (x < 2)
        {
            return false;
        }

        // 2 is settled here because the base below is taken modulo x - 2.
        if (x == 2)
        {
            return true;
        }

        //Methods: ferma
        for (int i = 0; i < 100; ++i)
        {
            //Генерируем зерно а
            UInt64 value = (UInt64)UnityEngine.Random.Range(0f, 1.8446744e+19f) % (x - 2) + 2;
            //Берём наибольший общий делитель
            if (gcd(value, x) != 1)
            {
                return false;
            }

            // A shared factor, or a^(x-1) not equal to 1 mod x, proves x composite. Passing all
            // 100 bases makes x only probably prime.
            if (pows(value, x - 1, x) != 1)
            {
                return false;
            }
        }

        return true;
    }

    public static bool Prime(UInt64 n)
    {
        if (n < 2)
        {
            return false;
        }

        // Trial division up to the square root, so 49 tries 2 to 7.
        for (UInt64 i = 2; i <= Mathf.Sqrt(n); i++)
        {
            if (n % i == 0)
            {
                return false;
            }
        }

        return true;
    }

    public static bool Prime(int n)
    {
        if (n < 2)
        {
            return false;
        }

        for (int i = 2; i <= Mathf.Sqrt(n); i++)
        {
            if (n % i == 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Сумма цифр в числе
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public static int DigitSum(int a)
    {
        //удаление крайнего числа и добавление в сумму каждой итерации
        int sum = 0;

        // Zero and negative numbers give 0. 472 gives 2 + 7 + 4 = 13.
        while (a > 0)
        {
            sum += a % 10;
            a /= 10;
        }

        return sum;
    }
}
