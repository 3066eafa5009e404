// The project's assets as the host serves them through Resources: placeholder art, clips, data and prefabs.
using UnityEngine;

public static class GameAssets
{
    public static void Register()
    {
        Resources.Register("Shaders/Outlined_Diffuse_Bumped", new Shader("Outlined_Diffuse_Bumped"));
    }
}
