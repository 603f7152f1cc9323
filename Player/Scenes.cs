// The scene builders that the host registers under the scene names that the game loads.
// Each builder (Scenes.Title, Scenes.Field, Scenes.Battle, Scenes.Check) is in a file of its own.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Field", Field);
        Engine.RegisterScene("Battle", Battle);
        Engine.RegisterScene("Check", Check);
    }
}
