using UnityEngine;


namespace Template
{
    public static class TransformExtention
    {
        /// <summary>
        /// Shared scratch value overwritten by every call; do not rely on its contents afterwards.
        /// </summary>
        public static Vector3 tmp_vect;

        /// <summary>
        /// Устанавливает позицию по оси Х
        /// </summary>
        /// <param name="x"></param>
        public static void SetX(this Transform trans, float x)
        {
            // position returns a copy, so one component is changed on the copy and the whole
            // vector is written back.
            tmp_vect = trans.position;
            tmp_vect.x = x;
            trans.position = tmp_vect;
        }

        /// <summary>
        /// Устанавливает позицию по оси Y
        /// </summary>
        /// <param name="y"></param>
        public static void SetY(this Transform trans, float y)
        {
            tmp_vect = trans.position;
            tmp_vect.y = y;
            trans.position = tmp_vect;
        }

        /// <summary>
        /// Устанавливает позицию по оси Z
        /// </summary>
        /// <param name="z"></param>
        public static void SetZ(this Transform trans, float z)
        {
            tmp_vect = trans.position;
            tmp_vect.z = z;
            trans.position = tmp_vect;
        }
    }
}
